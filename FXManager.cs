/*
 * Holds the visual effects created through CreateFX and drives their per-frame Update and Draw.
 * Callers keep the returned FX and position it, while the manager keeps its own reference until
 * the effect sets shouldDelete. After that, the next Update or Draw pass drops it from the list.
 * FX is the base effect type, with a position, a rotation and empty virtual Update and Draw
 * methods for subclasses to fill in.
 */
using System.Collections.Generic;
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
    public class FXManager
    {

        public enum FXType
        {
            None = -1,
            Explosion_Small,
            Explosion_Medium,
            FXLast
        }
        protected List<FX> FXList;

        public FXManager()
        {
            FXList = new List<FX>();
        }
        /// <summary>
        /// Unknown values, including None and FXLast, fall through to a small explosion. A non-null
        /// effect is therefore always added to the list and returned.
        /// </summary>
        public FX CreateFX(FXType type)
        {
            FX newFX = null;
            switch (type)
            {
                case FXType.Explosion_Small:
                    newFX = new Explosion_Small();
                    break;
                case FXType.Explosion_Medium:
                    newFX = new Explosion_Medium();
                    break;
                default:
                    newFX = new Explosion_Small();
                    break;
            }
            if (newFX != null)
            {
                FXList.Add(newFX);
                return newFX;
            }
            return newFX;
        }

        public void ClearList()
        {
            // Flags each effect before dropping it, so code still holding a reference, such as an
            // enemy's deathEffects list, sees the effect as finished.
            for(int i=0; i<FXList.Count; i++)
            {
                FXList[i].shouldDelete = true;
            }
            FXList.Clear();
        }

        public void Update(float updateTime)
        {
            // Walking backwards lets RemoveAt drop flagged effects without skipping the element
            // that slides into the freed index.
            for (int i = FXList.Count - 1; i >= 0; i--)
            {
                if (FXList[i].shouldDelete == true)
                {
                    FXList.RemoveAt(i);
                }
                else
                {
                    FXList[i].Update(updateTime);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            // Draw also prunes flagged effects, so an effect flagged between updates is never
            // drawn.
            for (int i = FXList.Count - 1; i >= 0; i--)
            {
                if (FXList[i].shouldDelete == true)
                {
                    FXList.RemoveAt(i);
                }
                else
                {
                    FXList[i].Draw(spriteBatch, worldPos, screenPos, scale, worldRotation, depth);
                }
            }
        }
    }

    public class FX : AttanckGameObject
    {
        public float rotation;
        public float duration;
        public bool isLooping;

        public bool noScreenSpaceRotation = true;

        protected FXManager.FXType type;
        /// <summary>
        /// Reached only through the virtual SetPos and GetPos, so subclasses can change how a
        /// position is applied.
        /// </summary>
        protected Vector2 pos = Vector2.Zero;

        public virtual void SetPos(Vector2 newPos)
        {
            pos = newPos;
        }

        public virtual Vector2 GetPos()
        {
            return pos;
        }

        public virtual void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
        }

        public virtual void Update(float updateTime)
        {
        }
    }
}
