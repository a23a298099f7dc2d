/*
 * Base for tank enemies, adding a heading and a speed; its own Update does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class EnemyTank:Enemy
    {
        public Vector2 heading;
        public float speed;
        public override void Update(float updateTime)
        {
        }

    }
}
