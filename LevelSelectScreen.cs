/*
 * Scrolling level list that shows up to numSlots names, starting at the absolute level index
 * zeroSlotMenuIndex. Moving up or down shifts the highlight inside the window until it reaches
 * upSlot or downSlot. From there the window scrolls instead, keeping the cursor near the middle;
 * at the first or last window the cursor moves all the way to the edge. Selecting adds the window
 * start to the cursor to get the level index. In trial mode, a level past the trial limit opens
 * the purchase screen; otherwise the menu screens are removed and the game starts at that level.
 * Update does not call the base, so all input for this screen is handled here.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace;

public class LevelSelectScreen : MenuScreen
{
    /// <summary>
    /// Absolute index of the level shown in the top row of the window.
    /// </summary>
    public int zeroSlotMenuIndex;
	
	public int numSlots = 7;
	
	/// <summary>
	/// upSlot is the row where moving up scrolls the window, and downSlot is the row where moving
	/// down does.
	/// </summary>
	public int upSlot = 2;
	public int downSlot = 4;
	
	public int slotsFromEnd = 2;

    public LevelSelectScreen()
        : base()
    {
        title = "Level Select";
        FillInMenuItems();
        LoadBackground();
        isCancelButtonVisible = true;
        isCancelButtonEnabled = true;
    }

    public void FillInMenuItems()
    {
        if (TheGame.globals.g_GameMode.saveLevelNames != null)
        {
            if (TheGame.globals.g_GameMode.saveLevelNames.Count > 0)
            {
				for(int n = 0; n < numSlots; n++)
				{
					int j = zeroSlotMenuIndex + n;
				
					// Near the end of the list, fewer than numSlots items are added.
					if(j < TheGame.globals.g_GameMode.saveLevelNames.Count)
					{
		                string s = TheGame.globals.g_GameMode.saveLevelNames[j];
		                AddMenuItem(s);
					}
				}
            }
        }
    }

    protected void TearDownScreens()
    {
        TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Game);

		TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.Start);
		TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.MainMenu);
        TheGame.globals.g_Screens.RemoveActiveScreen(ScreenManager.ScreenType.DifficultySelect);
    }

    public override void HandleMenuItemSelect(string menuItemName)
    {
        PlaySound("MenuSelect");
		
		// For example, a window starting at 5 with the cursor on row 3 selects level 8.
		int levelIndex = currentMenuItem + zeroSlotMenuIndex;
        if (Guide.IsTrialMode && levelIndex > TheGame.globals.g_Defines.maxTrialLevelIndex)
        {
            TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Purchase);
        }
        else
        {
            TearDownScreens();

            DismissScreen();
			
            // Rotation is reset before the level starts because the world drawing rotates
            // everything by the tank's rotation.
            TheGame.playerTank.rotation = 0.0f;
			TheGame.globals.g_GameMode.StartGame(TheGame.globals.g_GameMode.currentGameType, levelIndex);
        }
    }

    public override void Update(float updateTime)
    {
        if (isCancelButtonEnabled == true)
        {
            if (TheGame.IsNewButtonPress(Buttons.B) || TheGame.IsNewKeyPress(Keys.Escape))
            {
                HandleCancelNotify();

                PlaySound("MenuCancel");

                DismissScreen();
                return;
            }
        }

        if (TheGame.IsNewButtonPress(Buttons.LeftThumbstickUp) || TheGame.IsNewButtonPress(Buttons.DPadUp) || TheGame.IsNewKeyPress(Keys.Up))
        {
        	bool canScroll = false;
        	
        	// At the first window, up is allowed only while the cursor is below the top row.
        	if(zeroSlotMenuIndex == TheGame.globals.g_GameMode.campaignStartIndex)
        	{
	        	if(currentMenuItem > 0)
	        	{
        			canScroll = true;
				}
        	}
        	else
        	{
				canScroll = true;
			}
        	
        	if(canScroll == true)
        	{
				PlaySound("MenuItem");

				// With upSlot 2, a cursor on row 2 and a window at 5, the window moves to 4 and
				// the cursor stays on row 2. At the first window the cursor itself moves instead.
				if(currentMenuItem > upSlot || zeroSlotMenuIndex == TheGame.globals.g_GameMode.campaignStartIndex)
				{
					currentMenuItem--;
				}
				else if(currentMenuItem == upSlot)
				{
					zeroSlotMenuIndex--;
				}

				ClearMenuItems();
				FillInMenuItems();
        	}
        }
    
        if (TheGame.IsNewButtonPress(Buttons.LeftThumbstickDown) || TheGame.IsNewButtonPress(Buttons.DPadDown) || TheGame.IsNewKeyPress(Keys.Down))
        {
        	bool canScroll = false;
        	
        	// Last window start: campaignEndIndex 21 with 7 slots gives 14. Lists shorter than the
        	// window clamp it to 0.
        	int endIndex = TheGame.globals.g_GameMode.campaignEndIndex - numSlots;
        	
        	if(endIndex < 0)
        	{
        		endIndex = 0;
        	}
        	
        	// At the last window, down is allowed only until the cursor reaches the last listed
        	// item.
        	if(zeroSlotMenuIndex == endIndex)
        	{
	        	if(currentMenuItem < (menuItems.Count - 1))
	        	{
        			canScroll = true;
				}
        	}
        	else
        	{
				canScroll = true;
			}
        	
        	if(canScroll == true)
        	{
				PlaySound("MenuItem");

				// With downSlot 4, a cursor on row 4 and the window below endIndex, the window
				// advances by one and the cursor stays on row 4.
				if(currentMenuItem < downSlot || zeroSlotMenuIndex == endIndex)
				{
					currentMenuItem++;
				}
				else if(currentMenuItem == downSlot)
				{
					zeroSlotMenuIndex++;
				}

				ClearMenuItems();
				FillInMenuItems();
        	}
        }

        if (isOKButtonEnabled == true)
        {
            if (TheGame.IsNewButtonPress(Buttons.A) || TheGame.IsNewKeyPress(Keys.Enter))
            {
                HandleMenuItemSelect(menuItems[currentMenuItem]);
            }
        }
    }

    public override void LoadBackground()
    {
        background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/menu8line0");
    }

    public override void OnAddActiveScreen()
    {
        // Each activation starts from the top of the list with the cursor on the first row.
        currentMenuItem = 0;
        zeroSlotMenuIndex = 0;

        ClearMenuItems();
        FillInMenuItems();

        base.OnAddActiveScreen();
    }
}
