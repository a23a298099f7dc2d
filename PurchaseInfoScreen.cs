/*
 * Shows a purchase information image with no title or menu items. B or Escape dismisses it with
 * the cancel sound, and A or Enter dismisses it with the select sound. PurchaseScreen adds it when
 * the marketplace cannot be shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace;

public class PurchaseInfoScreen : MenuScreen
{
    public PurchaseInfoScreen()
        : base()
    {
        title = "";
        LoadBackground();

        // The cancel button is hidden but still enabled, so B and Escape still close the screen.
        isCancelButtonVisible = false;
        isCancelButtonEnabled = true;
    }

    public override void LoadBackground()
    {
        background = TheGame.globals.g_Content.Load<Texture2D>("Textures/UI/purchaseinfo");
    }

    public override void Update(float updateTime)
    {
        if (isCancelButtonEnabled == true)
        {
            if (TheGame.IsNewButtonPress(Buttons.B) || TheGame.IsNewKeyPress(Keys.Escape))
            {
                PlaySound("MenuCancel");

                DismissScreen();
                return;
            }
        }

        if (isOKButtonEnabled == true)
        {
            if (TheGame.IsNewButtonPress(Buttons.A) || TheGame.IsNewKeyPress(Keys.Enter))
            {
                PlaySound("MenuSelect");

                DismissScreen();
            }
        }
    }
}
