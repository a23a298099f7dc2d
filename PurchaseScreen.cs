/*
 * Yes/No purchase prompt. Yes opens the marketplace for the active player and then dismisses the
 * prompt. If that call throws GamerPrivilegeException, the PurchaseInfo screen is added instead
 * and this prompt stays open. No goes through the virtual HandleNo, so subclasses can add steps
 * before dismissal. Update closes the prompt on its own once the game is no longer in trial mode.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace;

public class PurchaseScreen : MenuScreen
{
    public PurchaseScreen()
        : base()
    {
        title = "Purchase";
        FillInMenuItems();
        LoadBackground();

        // With cancel disabled, the player has to answer Yes or No.
        isCancelButtonEnabled = false;
        isCancelButtonVisible = false;
    }

    public void FillInMenuItems()
    {
        AddMenuItem("Yes");
        AddMenuItem("No");
    }

    public virtual void HandleNo()
    {
        DismissScreen();
    }

    public override void HandleMenuItemSelect(string menuItemName)
    {
        if (menuItemName == "Yes")
        {
            PlaySound("MenuSelect");

            try
            {
                Guide.ShowMarketplace((PlayerIndex)TheGame.globals.g_ActivePlayerIndex);
            }
            catch (GamerPrivilegeException)
            {
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.PurchaseInfo);
                return;
            }

            DismissScreen();
        }

        if (menuItemName == "No")
        {
            PlaySound("MenuSelect");

            HandleNo();
        }
    }

    /// <summary>
    /// Left and right are overridden to do nothing on this screen.
    /// </summary>
    public override void HandleMenuItemLeft(string menuItemName)
    {
    }

    public override void HandleMenuItemRight(string menuItemName)
    {
    }

    public override void OnAddActiveScreen()
    {
        base.OnAddActiveScreen();
    }

    public override void Update(float updateTime)
    {
        if (Guide.IsTrialMode == false)
        {
            DismissScreen();
        }

        base.Update(updateTime);
    }
}
