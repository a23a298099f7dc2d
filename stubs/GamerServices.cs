// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, the Xbox Live service (billing and
// sign-in), which MonoGame does not have. It holds only the members the game calls. It answers
// unpaid: the game is in trial mode unless a test's own call sets it, there is no guide overlay,
// and its marketplace sells nothing, so ShowMarketplace always refuses.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new GamerPrivilegeException();
        }
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException() : base("The marketplace is not available here.")
        {
        }
    }
}
