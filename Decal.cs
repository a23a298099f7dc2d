/*
 * Defines a decal: a sprite such as a rubble texture, placed at a world position and drawn
 * relative to the camera. The base class holds the position, collision radius, extra rotation and
 * a SpriteAnimatingObject. It forwards update and draw calls to that object unless the type is
 * DecalNone or the inherited ShouldUpdate/ShouldDraw checks refuse. Each subclass only fixes the
 * type and registers a single-frame looping "idle" animation from its own texture, then starts it.
 * DecalManager.CreateDecal chooses the subclass from the type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class Decal : AttanckGameObject
    {
        /// <summary>
        /// Added to the world rotation when drawing, so the decal keeps its own angle as the view
        /// rotates.
        /// </summary>
        public float rotation;

        //Constructor(s)---------------------
        public Decal(DecalManager.DecalType newType)
        {
            // Created before any subclass constructor body runs, so subclasses can add animations
            // to it straight away.
            animObject = new SpriteAnimatingObject();
            
            type = newType;
        }
        //Public Methods-----------
        public DecalManager.DecalType GetType()
        {
            return type;
        }

        /// <summary>
        /// The inherited check must pass, and IsCloseToPlayer, called with the decal position and
        /// -1.0, must also pass, before the decal draws.
        /// </summary>
        public override bool ShouldDraw()
        {
            if (!base.ShouldDraw())
                return false;

            return IsCloseToPlayer(position, -1.0f);
        }
        /// <summary>
        /// Converts the world position to screen space in three steps: subtract the camera's world
        /// position, rotate the offset by worldRotation, then add screenPos. For example, position
        /// (110,100) with worldPos (100,100) and a quarter-turn rotation gives offset (10,0), which
        /// rotates to (0,10) and is then shifted by screenPos. scale only reaches the sprite draw;
        /// it does not scale the offset.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == DecalManager.DecalType.DecalNone || !ShouldDraw())
                return;

            Vector2 posAdj = position;
            Matrix mat = Matrix.CreateRotationZ(worldRotation);

            posAdj -= worldPos;
            posAdj = Vector2.Transform(posAdj, mat);
            posAdj += screenPos;

            animObject.Draw(spriteBatch, posAdj, scale, worldRotation + rotation, depth);
        }

        public void Update(float updateTime)
        {
            if (type == DecalManager.DecalType.DecalNone || !ShouldUpdate())
            {
                return;
            }
            
            animObject.Update(updateTime);
        }

        //Protected Members-----------
        protected DecalManager.DecalType type;

        /// <summary>
        /// Public so the manager and subclasses can reach it. Draw and Update call it directly,
        /// relying on the base constructor to have set it.
        /// </summary>
        public SpriteAnimatingObject animObject;
        public Vector2 position = Vector2.Zero;
        /// <summary>
        /// Collision radius used by DecalManager.IsWithinDecal; defaults to 1.0.
        /// </summary>
        public float radius = 1.0f;
    }

    public class Decal_SmallRubble : Decal
    {
        /// <summary>
        /// Every subclass follows this pattern: pass its DecalType to the base, then add a
        /// one-frame looping "idle" animation at the global animation rate and play it.
        /// </summary>
        public Decal_SmallRubble()
            : base(DecalManager.DecalType.SmallRubble)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/Rubble_Small", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_SmallTurret : Decal
    {
        public Decal_SmallTurret()
            : base(DecalManager.DecalType.SmallTurret)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/Turret_Small_Rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_TurretSpin : Decal
    {
        public Decal_TurretSpin()
            : base(DecalManager.DecalType.TurretSpin)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/Turret_Spin_Rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_Turret3Way : Decal
    {
        public Decal_Turret3Way()
            : base(DecalManager.DecalType.Turret3Way)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/Turret3Way_Rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_TankSmallRubble : Decal
    {
        public Decal_TankSmallRubble()
            : base(DecalManager.DecalType.TankSmallRubble)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/Tank_Small_Rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_TankLargeBaseRubble : Decal
    {
        public Decal_TankLargeBaseRubble()
            : base(DecalManager.DecalType.TankLargeBaseRubble)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/tank_large_base_rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_TankLargeTurretRubble : Decal
    {
        public Decal_TankLargeTurretRubble()
            : base(DecalManager.DecalType.TankLargeTurretRubble)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/tank_large_turret_rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_BarrierSmall : Decal
    {
        public Decal_BarrierSmall()
            : base(DecalManager.DecalType.BarrierSmall)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/barrier breakable", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_BarrierLarge : Decal
    {
        public Decal_BarrierLarge()
            : base(DecalManager.DecalType.BarrierLarge)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/barrier breakable_large", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_Multishot : Decal
    {
        public Decal_Multishot()
            : base(DecalManager.DecalType.MultishotRubble)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/multishot_rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_TurretBoss : Decal
    {
        public Decal_TurretBoss()
            : base(DecalManager.DecalType.TurretBossRubble)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/turretBoss_rubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }

    public class Decal_FlyingX : Decal
    {
        public Decal_FlyingX()
            : base(DecalManager.DecalType.FlyingX)
        {
            if (animObject != null)
            {
                animObject.AddAnim("idle", "Textures/Decals/flyingXRubble", 1, TheGame.globals.g_AnimFPS, true);
                animObject.PlayAnim("idle");
            }
        }
    }
}
