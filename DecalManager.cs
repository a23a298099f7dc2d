/*
 * Creates decals by type and keeps them in two lists, map decals and dynamic decals, with the
 * caller choosing the list at creation. Update drops decals flagged shouldDelete and updates the
 * rest. Draw renders both lists, staggering dynamic decals in depth. IsWithinDecal tests a circle
 * against every decal, and ClearList flags and empties both lists. Update and Draw walk the lists
 * back to front, which lets Update remove entries in place without skipping any.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace TheGameNamespace
{
    public class DecalManager
    {
        /// <summary>
        /// DecalNone is -1 so that the real types start at 0; DecalLast ends the list.
        /// </summary>
        public enum DecalType
        {
            DecalNone = -1,
            SmallRubble = 0,
            SmallTurret,
            Turret3Way,
            TurretSpin,
            TankSmallRubble,
            TankLargeBaseRubble,
            TankLargeTurretRubble,
            BarrierSmall,
            BarrierLarge,
            MultishotRubble,
            TurretBossRubble,

            MediumRubble,
            LargeRubble,
            MediumBlast,
            LargeBlast,
            FlyingX,

            DecalLast
        };

        //Constructor(s)---------------------
        public DecalManager()
        {
            mapDecal = new List<Decal>();
            dynamicDecal = new List<Decal>();
        }
        //Public Methods-----------
        public Decal CreateDecal(DecalManager.DecalType type, bool isDynamicDecal)
        {
            Decal newDecal = null;
            switch (type)
            {
                case DecalType.SmallRubble:
                    newDecal = new Decal_SmallRubble();
                    break;
                case DecalType.SmallTurret:
                    newDecal = new Decal_SmallTurret();
                    break;
                case DecalType.TurretSpin:
                    newDecal = new Decal_TurretSpin();
                    break;
                case DecalType.Turret3Way:
                    newDecal = new Decal_Turret3Way();
                    break;
                case DecalType.TankSmallRubble:
                    newDecal = new Decal_TankSmallRubble();
                    break;
                case DecalType.TankLargeBaseRubble:
                    newDecal = new Decal_TankLargeBaseRubble();
                    break;
                case DecalType.TankLargeTurretRubble:
                    newDecal = new Decal_TankLargeTurretRubble();
                    break;
                case DecalType.BarrierSmall:
                    newDecal = new Decal_BarrierSmall();
                    break;
                case DecalType.BarrierLarge:
                    newDecal = new Decal_BarrierLarge();
                    break;
                case DecalType.MultishotRubble:
                    newDecal = new Decal_Multishot();
                    break;
                case DecalType.TurretBossRubble:
                    newDecal = new Decal_TurretBoss();
                    break;
                case DecalType.FlyingX:
                    newDecal = new Decal_FlyingX();
                    break;
            }

            if (newDecal != null)
            {
                if (isDynamicDecal)
                    dynamicDecal.Add(newDecal);
                else
                    mapDecal.Add(newDecal);
            }
            return newDecal;
        }
        
        public void Update(float updateTime)
        {
            for (int i = mapDecal.Count - 1; i >= 0; --i)
            {
                if (mapDecal[i].shouldDelete)
                    mapDecal.RemoveAt(i);
                else
                    mapDecal[i].Update(updateTime);
            }
            for (int i = dynamicDecal.Count - 1; i >= 0; --i)
            {
                if (dynamicDecal[i].shouldDelete)
                    dynamicDecal.RemoveAt(i);
                else
                    dynamicDecal[i].Update(updateTime);
            }
        }

        /// <summary>
        /// Map decals all share the given depth. Each dynamic decal gets depth plus subFactor ×
        /// 0.0025 (0.05 split into 20 steps), with subFactor cycling from 0 to 19 in draw order.
        /// For example, the 1st drawn gets +0, the 2nd +0.0025, the 20th +0.0475, and the 21st
        /// wraps back to +0.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            int subFactor = 0;
            int divFactor = 20;
            float depthPerDecal = 0.05f/divFactor;
            
            for (int i = mapDecal.Count - 1; i >= 0; --i)
            {
                mapDecal[i].Draw(spriteBatch, worldPos, screenPos, scale, worldRotation, depth);
            }
            for (int i = dynamicDecal.Count - 1; i >= 0; --i)
            {
                dynamicDecal[i].Draw(spriteBatch, worldPos, screenPos, scale, worldRotation, depth + (subFactor * depthPerDecal));
                subFactor++;
                if (subFactor == divFactor)
                    subFactor = 0;
            }
        }

        /// <summary>
        /// Flags each decal shouldDelete before emptying the lists, so code still holding a
        /// reference sees the flag.
        /// </summary>
        public void ClearList()
        {
            for (int i = 0; i < mapDecal.Count; ++i)
            {
                mapDecal[i].shouldDelete = true;
            }
            mapDecal.Clear();

            for (int i = 0; i < dynamicDecal.Count; ++i)
            {
                dynamicDecal[i].shouldDelete = true;
            }
            dynamicDecal.Clear();
        }

        /// <summary>
        /// Uses strict less-than, so circles that only touch do not count: centres 10 apart with
        /// radii 4 and 6 give 100 &lt; 100, which is false. Comparing squared lengths avoids a
        /// square root.
        /// </summary>
        public bool DoCirclesIntersect(Vector2 pt1, float radius1, Vector2 pt2, float radius2)
        {
            if ((pt1 - pt2).LengthSquared() < (radius1 + radius2)*(radius1 + radius2))
                return true;

            return false;
        }

        /// <summary>
        /// Returns true at the first decal, map or dynamic, whose circle overlaps the given one;
        /// empty lists give false.
        /// </summary>
        public bool IsWithinDecal(Vector2 point, float radius)
        {
            for (int i = 0; i < mapDecal.Count; ++i)
            {
                if (DoCirclesIntersect(mapDecal[i].position, mapDecal[i].radius, point, radius))
                    return true;
            }
            for (int i = 0; i < dynamicDecal.Count; ++i)
            {
                if (DoCirclesIntersect(dynamicDecal[i].position, dynamicDecal[i].radius, point, radius))
                    return true;
            }

            return false;
        }

        //Protected Members-----------
        protected List<Decal> mapDecal;
        /// <summary>
        /// Holds decals created with isDynamicDecal true; these are the ones that get the staggered
        /// draw depth.
        /// </summary>
        protected List<Decal> dynamicDecal;
    }
}
