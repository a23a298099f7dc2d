/*
 * Purchase prompt in which answering No sets g_ExitGame and then dismisses the prompt as
 * PurchaseScreen does.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace;

public class PurchaseLastChanceScreen : PurchaseScreen
{
    public override void HandleNo()
    {
        TheGame.globals.g_ExitGame = true;
        base.HandleNo();
    }
}
