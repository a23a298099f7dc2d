using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TheGameNamespace
{
	/// <summary>
	/// Base for every screen. The screen manager keeps its lists by the type field, so each
	/// subclass must set it.
	/// </summary>
	public class Screen
	{
		public ScreenManager.ScreenType	type = ScreenManager.ScreenType.None;				//each screen should have a type


		public Screen()
		{

		}

		//each screen must implement this to allow type-based lists to be maintained in screen manager
		public ScreenManager.ScreenType GetType()
		{
		    // Returns the screen's own type field, which the manager uses as the key when adding
		    // and removing screens.
		    return type;
		}

		/// <summary>
		/// Hook called when the screen joins the active set. Subclasses reset their per-visit state
		/// here.
		/// </summary>
		public virtual void OnAddActiveScreen()
		{
			
		}

        public virtual void OnScreenReactivate()
        {
        }

        //subclasses should implement this to get menu-type beeps on menus
        public void PlaySound(String soundName)
        {
            // Goes through the menu sound path of the shared audio object, not the in-game sound
            // path.
            TheGame.globals.g_Audio.PlayMenuSound(soundName);
        }

        public virtual void Draw( SpriteBatch spriteBatch, float depth)
		{
		}
		public virtual void Update( float updateTime )
		{
		}
	}
}
