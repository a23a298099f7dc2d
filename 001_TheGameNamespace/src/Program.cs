/*
 * Entry point: creates the game, runs its loop, and disposes it once Run returns.
 */
namespace TheGameNamespace
{
    static class Program
    {
        static void Main( string[] args )
        {
            using( TheGame game = new TheGame()  )
            {
                game.Run();
            }
        }
    }
}
