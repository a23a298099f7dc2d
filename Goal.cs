/*
 * A non-hostile map marker that animates in place and calls the game mode's HandleVictory once the
 * player tank comes within 60 units. Its three overrides make bullets, nukes and collisions pass
 * it by. It draws its single sprite through the same world-to-screen transform as the enemies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TheGameNamespace
{
    public class Goal : Enemy
    {
        SpriteAnimatingObject goalSprite;

        public Goal()
        {
            health = 1;
            isBoss = false;
            score = 0;
            goalSprite = new SpriteAnimatingObject();
            type = EnemyManager.EnemyType.Goal;
            // Four frames at a fifth of the global animation rate.
            goalSprite.AddAnim("idle", "Textures/Enemies/goal", 4, TheGame.globals.g_AnimFPS/5, true);
            goalSprite.PlayAnim("idle");

            // The radius is three quarters of the map texture size, while the victory test below
            // uses its own fixed 60.
            radius = TheGame.globals.g_Map.GetMapTextureSize() * .75f;
        }

        public override bool CanBulletsHit()
        {
            return false;
        }

        public override bool CanNukeHit()
        {
            return false;
        }

        public override bool IsCollideable()
        {
            return false;
        }

        public override void Update(float updateTime)
        {
            goalSprite.Update(updateTime);

            Vector2 getDist = pos;
            getDist -= TheGame.playerTank.pos;
            // A squared test against 60 * 60 = 3600. HandleVictory is called on every frame the
            // tank stays inside, not only the first.
            if (getDist.LengthSquared() < 60 * 60)
            {
                TheGame.globals.g_GameMode.HandleVictory();
            }

            // The base update still runs after the victory check.
            base.Update(updateTime);
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == EnemyManager.EnemyType.None)
                return;

            if (ShouldDraw() == false)
                return;

            Vector2 modPos = pos;

            Matrix worldRotMatrix = Matrix.CreateRotationZ(worldRotation);

            modPos -= worldPos;
            modPos = Vector2.Transform(modPos, worldRotMatrix);
            modPos += screenPos;
            goalSprite.Draw(spriteBatch, modPos, scale, worldRotation + rotation, depth);
        }
    }
}
