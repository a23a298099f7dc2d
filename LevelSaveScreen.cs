/*
 * Menu with the currently chosen save level name and a "Load Level" item. Left or right on the
 * name steps currentSaveLevelIndex through saveLevelNames, wrapping at both ends, and rebuilds the
 * list. Selecting the name calls WriteLevel with it, and selecting "Load Level" calls StartLevel
 * with the same index; either choice dismisses the screen. The index lives in g_GameMode, so it
 * carries over between visits to this screen and is shared with whatever else reads it there.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace;

public class LevelSaveScreen : MenuScreen
{
    public LevelSaveScreen()
        : base()
    {
        title = "Level Save";
        FillInMenuItems();
        LoadBackground();
        isCancelButtonVisible = true;
        isCancelButtonEnabled = true;
    }

    public void FillInMenuItems()
    {
        if (TheGame.globals.g_GameMode.saveLevelNames != null && TheGame.globals.g_GameMode.saveLevelNames.Count > 0)
        {
            // This assumes currentSaveLevelIndex lies in 0..Count-1, which the left and right
            // handlers maintain by wrapping.
            string s = TheGame.globals.g_GameMode.saveLevelNames[TheGame.globals.g_GameMode.currentSaveLevelIndex];
            AddMenuItem(s);
        }
		
		AddMenuItem("Load Level");
    }

    public override void HandleMenuItemSelect(string menuItemName)
	{
		// With no names only "Load Level" is listed; StartLevel then finds no level to start.
		string curLevelName = (TheGame.globals.g_GameMode.saveLevelNames != null && TheGame.globals.g_GameMode.saveLevelNames.Count > 0) ? TheGame.globals.g_GameMode.saveLevelNames[TheGame.globals.g_GameMode.currentSaveLevelIndex] : null;
	
        PlaySound("MenuSelect");

        if (menuItemName == curLevelName)
        {
        	TheGame.globals.g_GameMode.WriteLevel(curLevelName);
        }
        
        if (menuItemName == "Load Level")
        {
        	TheGame.globals.g_GameMode.StartLevel(TheGame.globals.g_GameMode.currentSaveLevelIndex);
        }
        
        // Any selection dismisses the screen, whichever branch ran above.
        DismissScreen();

        return;
	}

    public override void HandleMenuItemLeft(string menuItemName)
    {
		// With no names only "Load Level" is listed, and left does nothing.
		string curLevelName = (TheGame.globals.g_GameMode.saveLevelNames != null && TheGame.globals.g_GameMode.saveLevelNames.Count > 0) ? TheGame.globals.g_GameMode.saveLevelNames[TheGame.globals.g_GameMode.currentSaveLevelIndex] : null;
		
        if (menuItemName == curLevelName)
        {
        	// Wraps below zero to the last name; with 3 names, index 0 goes to 2.
        	TheGame.globals.g_GameMode.currentSaveLevelIndex--;
        	
        	if(TheGame.globals.g_GameMode.currentSaveLevelIndex < 0)
        	{
        		TheGame.globals.g_GameMode.currentSaveLevelIndex = TheGame.globals.g_GameMode.saveLevelNames.Count - 1;
        	}
        	
			// The list is cleared before refilling so the new name replaces the old entry instead
			// of being appended after "Load Level".
			ClearMenuItems();
			FillInMenuItems();
        }
    }

    public override void HandleMenuItemRight(string menuItemName)
    {
		string curLevelName = (TheGame.globals.g_GameMode.saveLevelNames != null && TheGame.globals.g_GameMode.saveLevelNames.Count > 0) ? TheGame.globals.g_GameMode.saveLevelNames[TheGame.globals.g_GameMode.currentSaveLevelIndex] : null;
	
        if (menuItemName == curLevelName)
        {
        	// Wraps past the end to the first name; with 3 names, index 2 goes to 0.
        	TheGame.globals.g_GameMode.currentSaveLevelIndex++;
        	
        	if(TheGame.globals.g_GameMode.currentSaveLevelIndex >= TheGame.globals.g_GameMode.saveLevelNames.Count)
        	{
        		TheGame.globals.g_GameMode.currentSaveLevelIndex = 0;
        	}
        	
			ClearMenuItems();
			FillInMenuItems();
        }
    }

    /// <summary>
    /// The list is rebuilt on each activation so it reflects the names and index as they are now,
    /// not as they were at construction.
    /// </summary>
    public override void OnAddActiveScreen()
    {
        ClearMenuItems();
        FillInMenuItems();

        base.OnAddActiveScreen();
    }
}
