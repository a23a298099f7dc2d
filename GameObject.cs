/*
 * Base for game objects that are updated and drawn: a deletion flag set by MarkForDelete makes
 * both ShouldUpdate and ShouldDraw return false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;




namespace TheGameNamespace
{
    public class GameObject
    {
        public bool			shouldDelete;
        public virtual bool ShouldUpdate() {
            if (shouldDelete) {
                return false;
            }
            return true;
        }
        public virtual bool ShouldDraw() {
            if (shouldDelete) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only sets the flag; nothing in this class removes the object or clears the flag again.
        /// </summary>
        public virtual void MarkForDelete() {
            shouldDelete = true;
        }
    }
}
