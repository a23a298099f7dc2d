namespace TheGameNamespace;


/// <summary>
/// The main class.
/// </summary>
internal static class Program
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static void Main(string[] args)
    {
        // Run blocks until the game exits, and using then disposes it.
        using (TheGame game = new TheGame())
        {
            // "TheGame edit" starts the map editor instead of the menus.
            TheGame.globals.isEditMapModeActive = (args.Length > 0 && args[0] == "edit");
            game.Run();
        }
    }
}
