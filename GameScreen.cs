/*
 * Runs and draws the in-game view. Update advances the game simulation and then the HUD each
 * frame. Draw uses two sprite batches. The first is scaled by gameScreenScale and draws the player
 * tank, map, projectiles, enemies, effects, particles and decals, all placed from the camera
 * position, a shared draw origin and the tank's rotation. The second is unscaled and draws the
 * HUD, the spawn countdown while it is active, and black side bars.
 */
namespace TheGameNamespace;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

public class GameScreen : Screen
{
	public Texture2D sideBarOverlayTexture;

	public GameScreen()
	{
        // A 1x1 white pixel is stretched over a rectangle and tinted by the color passed to Draw,
        // so Color.Black gives solid bars.
        sideBarOverlayTexture = new Texture2D(TheGame.graphics.GraphicsDevice, 1, 1);
		sideBarOverlayTexture.SetData(new Color[] { Color.White });
		
		TheGame.globals.g_HUD.Initialize();
	}

	public override void Update(float updateTime)
	{
        TheGame.UpdateGame(updateTime);
		
		TheGame.globals.g_HUD.Update(updateTime);
	}

	public override void Draw(SpriteBatch spriteBatch, float depth)
	{
		Vector2 drawPos = Vector2.Zero;

		drawPos.X = 0;
		// The origin becomes screenpos plus (0, screenpos.Y / 2); for example, screenpos (100, 40)
		// gives (100, 60).
		drawPos.Y = TheGame.screenpos.Y / 2;
		drawPos += TheGame.screenpos;

		//draw all the map stuff
		
		Matrix scaleMat = Matrix.CreateScale(TheGame.globals.g_Defines.gameScreenScale);

        // BackToFront sorts by layer depth, so the draw layers passed below decide overlap, not
        // the order of the calls.
        spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.AnisotropicClamp, DepthStencilState.Default, RasterizerState.CullNone, null, scaleMat);

        // The batch transform multiplies positions by gameScreenScale, so the origin is divided by
        // it first to land on the intended pixel. With scale 2, 60 becomes 30 and then draws at
        // 60. The int cast truncates to whole units.
        drawPos.X = (int)(drawPos.X * (1.0f / TheGame.globals.g_Defines.gameScreenScale));
        drawPos.Y = (int)(drawPos.Y * (1.0f / TheGame.globals.g_Defines.gameScreenScale));

        TheGame.playerTank.Draw(spriteBatch, drawPos);

        TheGame.globals.g_Map.DrawMap(spriteBatch, TheGame.globals.g_Camera.GetPos(), drawPos, TheGame.playerTank.rotation);

        TheGame.globals.g_Projectiles.Draw(spriteBatch, TheGame.globals.g_Camera.GetPos(), drawPos, 1.0f, TheGame.playerTank.rotation, TheGame.globals.g_DrawLayers.Projectile);

        TheGame.globals.g_Enemies.Draw(spriteBatch, TheGame.globals.g_Camera.GetPos(), drawPos, 1.0f, TheGame.playerTank.rotation, TheGame.globals.g_DrawLayers.Enemy);

        TheGame.globals.g_FX.Draw(spriteBatch, TheGame.globals.g_Camera.GetPos(), drawPos, 1.0f, TheGame.playerTank.rotation, TheGame.globals.g_DrawLayers.Projectile);

        TheGame.globals.g_Particles.Draw(spriteBatch, TheGame.globals.g_Camera.GetPos(), drawPos, 1.0f, TheGame.playerTank.rotation, TheGame.globals.g_DrawLayers.Projectile);

        TheGame.globals.g_Decals.Draw(spriteBatch, TheGame.globals.g_Camera.GetPos(), drawPos, 1.0f, TheGame.playerTank.rotation, TheGame.globals.g_DrawLayers.MapDecal);
		
		spriteBatch.End();
		
        // No transform here, so the HUD and the bars use raw viewport pixels.
        spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
        
        TheGame.globals.g_HUD.Draw(spriteBatch);
        
        if (TheGame.globals.g_SpawnCountdown.isActive == true)
        {
        	Vector2 drawpos = TheGame.screenpos;
			TheGame.globals.g_SpawnCountdown.countdownAnimation.Draw(spriteBatch, drawpos, 1.0f, 0, TheGame.globals.g_DrawLayers.HUD);
        }
        
		//draw bars
	
		Viewport viewport = TheGame.globals.g_Viewport;
	
		// The bars fill the width outside viewableScreenWidth, split evenly. A viewport of 1280
		// with 960 viewable gives 160 per side. A narrower viewport clamps to 0, leaving
		// zero-width bars.
		int barwidth = viewport.Width - TheGame.globals.g_Defines.viewableScreenWidth;
		barwidth /= 2;

		if(barwidth < 0)
		{
			barwidth = 0;
		}
		
		
		Rectangle leftRect = new Rectangle(0,0, barwidth, viewport.Height);
		Rectangle rightRect = new Rectangle(viewport.Width - barwidth, 0, barwidth, viewport.Height);
		
		spriteBatch.Draw(sideBarOverlayTexture, leftRect, Color.Black);
		spriteBatch.Draw(sideBarOverlayTexture, rightRect, Color.Black);
		
        spriteBatch.End();
	}
}
