/*
 * Adds a distance-to-player test to GameObject, which subclasses use to skip objects far from the
 * player's tank. The update and draw checks here just defer to the base deletion flag.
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
    public class AttanckGameObject : GameObject {

        public override bool ShouldUpdate() {
            if (!base.ShouldUpdate()) {
                return false;
            }
            return true;
        }
        public override bool ShouldDraw() {
            if (!base.ShouldDraw()) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// maxDistToTank2 is a squared distance, compared with the squared tank-to-pos distance.
        /// Any negative value selects a default: twice the scaled viewport width plus height,
        /// squared. For example, 1280+720 at scale 1 gives 4000, so the limit is 16,000,000.
        /// </summary>
        public virtual bool IsCloseToPlayer( Vector2 pos, float maxDistToTank2) {
      
            if (maxDistToTank2 < 0) {
                maxDistToTank2 = TheGame.globals.g_Viewport.Width + TheGame.globals.g_Viewport.Height;
                maxDistToTank2 *= (1 / TheGame.globals.g_Defines.gameScreenScale);
                maxDistToTank2 *= 2; //twice the width
                maxDistToTank2 *= maxDistToTank2;
            }
            if ((TheGame.playerTank.pos - pos).LengthSquared() > maxDistToTank2) {
                return false;
            }

            return true;
        }
    }
}
