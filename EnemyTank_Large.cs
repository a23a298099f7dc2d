/*
 * Runs the large patrol tank: each update spins the turret, starts a bullet burst when the reload
 * allows and the player is within attack range, and fires one bullet per update while the burst
 * lasts. Movement runs only within think distance, through an Idle, Turn and Move state machine
 * that keeps picking random targets around homePos. Draw maps the world position into screen space
 * and layers the turret over the base. On death, the tank leaves hull and turret rubble decals and
 * one explosion effect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    /// <summary>
    /// Patrol tank that wanders around its spawn point while a constantly spinning turret sprays
    /// bursts of 20 bullets.
    /// </summary>
    public class EnemyTank_Large : EnemyTank
    {
        /// <summary>
        /// Selects the branch of the switch in Update; the numeric values are not used anywhere
        /// else in this class.
        /// </summary>
        public enum TankState : int
        {
            Idle = 0,
            Turn = 1,
            Move = 2,
        }

        public SpriteAnimatingObject tankBase;
        public SpriteAnimatingObject tankTurret;
        public TankState tankState;
        /// <summary>
        /// One countdown in seconds shared by all states: Idle uses it as the wait before picking a
        /// target, and Turn and Move use it as a timeout.
        /// </summary>
        public float stateTime;
        public float moveTime;
        /// <summary>
        /// Set once in Idle and then read by Turn and Move until the tank returns to Idle.
        /// </summary>
        public Vector2 targetPos;
        public Vector2 homePos;
        /// <summary>
        /// Holds the smooth angle that accumulates each update; rotation and turretRotation are
        /// copies passed through DigitizeRotation, so the drawn angle can differ from this value.
        /// </summary>
        public float analogRotation;
        public float analogTurretRotation;
        public float turretRotation;
        /// <summary>
        /// These initializers read the globals when the tank is constructed, so g_Defines must
        /// already exist before any tank is created.
        /// </summary>
        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyAttackDistance;
        public float maxThinkDistance = TheGame.globals.g_Defines.maxEnemyThinkDistance;
        public float radiansPerSecond = TheGame.globals.g_Defines.enemyRadiansPerSecond;

        public EnemyTank_Large()
        {
            tankBase = new SpriteAnimatingObject();
            tankTurret = new SpriteAnimatingObject();

            type = EnemyManager.EnemyType.EnemyTank_Large;
            score = 12000;
            // 1500 health with 12000 score.
            health = 1500;
            
            attackValues = new AttackValues();
            attackValues.numBulletsToFire = 20.0f;
            // Reloads 50 percent slower than the default to offset the long burst.
            attackValues.reloadTime *= 1.5f;

            tankBase.AddAnim("idle", "Textures/Enemies/tank_large_base", 1, TheGame.globals.g_AnimFPS, true);
            tankBase.PlayAnim("idle");

            tankTurret.AddAnim("idle", "Textures/Enemies/tank_large_turret", 1, TheGame.globals.g_AnimFPS, true);
            tankTurret.PlayAnim("idle");

            // If GetTextureCenter returned (32, 24), its length of 40 would give a radius of 42.
            radius = tankBase.GetTextureCenter().Length() * 1.05f;

            tankState = TankState.Idle;
            
            speed = TheGame.globals.g_Defines.enemyTankSpeed;
        }

        /// <summary>
        /// homePos anchors every patrol target; spawning code must call this or targets centre on
        /// the origin.
        /// </summary>
        public override void InitializePosAndRot(Vector2 initPos, float initRot)
        {
            // Patrol targets in Idle are offsets from homePos, so the tank keeps circling its
            // spawn point rather than its current position.
            homePos = initPos;
            analogRotation = initRot;

            // The turret starts aligned with the hull and then spins on its own.
            turretRotation = initRot;
            analogTurretRotation = initRot;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {
            if (type == EnemyManager.EnemyType.None)
            {
                return;
            }

            if (ShouldDraw() == false)
            {
                return;
            }

            // Converts the world position to a screen position: it subtracts the camera position,
            // rotates by worldRotation, and adds screenPos. With worldRotation 0, pos (500, 300),
            // worldPos (400, 200) and screenPos (320, 240), the result is (420, 340).
            Vector2 drawPos = pos;

            Matrix matrix = Matrix.CreateRotationZ(worldRotation);
            drawPos -= worldPos;
            drawPos = Vector2.Transform(drawPos, matrix);
            drawPos += screenPos;

            tankBase.Draw(spriteBatch, drawPos, scale, worldRotation + rotation, depth);
            // The turret uses a slightly smaller layer depth than the base, so the two sprites
            // keep a fixed draw order relative to each other.
            tankTurret.Draw(spriteBatch, drawPos, scale, worldRotation + turretRotation, depth - 0.002f);
        }

        public override void CreateDeathDecal()
        {
            // Each rubble decal takes its own angle, so the wreck keeps the hull and turret facing
            // separate directions.
            Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.TankLargeBaseRubble, true);
            decal.position = pos;
            decal.rotation = rotation;
            Decal turretDecal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.TankLargeTurretRubble, true);
            turretDecal.position = pos;
            turretDecal.rotation = turretRotation;
           
        }

        public override void CreateDeathFX()
        {
            FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
            fx.SetPos(pos);
            fx.rotation = 0.0f;
            // The effect's angle comes from the player tank's rotation at the moment of death, not
            // from this tank.
            fx.rotation -= TheGame.playerTank.rotation;
            deathEffects.Add(fx);
        }

        public override void Update(float updateTime)
        {
            if (shouldDelete == true || type == EnemyManager.EnemyType.None)
            {
                return;
            }

            // A destroyed tank only advances its death state; it neither fires nor moves.
            if (health <= 0)
            {
                UpdateDeadState(updateTime);
                return;
            }

            
            // The attack timers advance before the update check, so reloading continues even when
            // the tank is otherwise skipped.
            attackValues.Update(updateTime);
            if (ShouldUpdate() == false && attackValues.attackState != AttackValues.attackEnum.attacking)
            {
                return;
            }

            // The turret turns 10 percent faster than the hull and never aims; shots go wherever
            // it currently points.
            analogTurretRotation += (radiansPerSecond * 1.1f) * updateTime;
            // Keeps the angle at or below two pi, so the float does not grow without bound.
            while (analogTurretRotation > MathHelper.TwoPi)
            {
                analogTurretRotation -= MathHelper.TwoPi;
            }

            turretRotation = analogTurretRotation;
            turretRotation = DigitizeRotation(turretRotation);
            // This vector stays unnormalized; only its squared length is used, and it is compared
            // with squared ranges to avoid a square root.
            Vector2 turretToPlayer = TheGame.playerTank.pos - pos;
            float distSqToPlayer = turretToPlayer.LengthSquared();

            if (attackValues.IsReadyToAttack() == true && distSqToPlayer < maxAttackDistance * maxAttackDistance)
            {
                // Bullets use turretRotation instead of this unnormalized vector.
                attackValues.StartAttack(turretToPlayer);
            }


            // Each update in which this passes fires one bullet. The turret turns between updates,
            // so a 20-bullet burst spreads into an arc instead of a line.
            if (attackValues.CanContinueAttack() == true)
            {
                attackValues.ContinueAttack();
                FireBullet();
            }

            // Firing has already happened above, so a distant tank still shoots but does not
            // animate or patrol.
            if (distSqToPlayer > maxThinkDistance * maxThinkDistance)
            {
                return;
            }

                

            tankBase.Update(updateTime);
            tankTurret.Update(updateTime);


            // Idle picks a target, Turn rotates toward it for up to 5 s, and Move drives for up to
            // 8 s; every failure returns to Idle.
            switch (tankState)
            {
                case TankState.Idle:
                {
                    // Idle waits for stateTime to count down before it picks the next target.
                    stateTime -= updateTime;
                    if (stateTime > 0)
                    {
                        return;
                    }
                    stateTime = 0;

                    targetPos = homePos;
                    Vector2 newPos = new Vector2(0, 1);
                    // The random angle lies in [0, 2pi). It rotates the unit vector (0, 1) to give
                    // the direction from homePos.
                    float rot = (float)TheGame.globals.g_Random.NextDouble() * MathHelper.Pi * 2;

                    Matrix matrix = Matrix.CreateRotationZ(rot);
                    newPos = Vector2.Transform(newPos, matrix);

                    // Target distance runs from 1 to 5 map texture sizes from homePos in a random
                    // direction.
                    float distance = (float)TheGame.globals.g_Random.NextDouble() * 4 * TheGame.globals.g_Map.GetMapTextureSize();
                    // With a map texture size of 64, the random part is 0 to 256, and adding 64
                    // gives a final offset of 64 to 320 units.
                    newPos *= distance + (1 * TheGame.globals.g_Map.GetMapTextureSize());

                    targetPos += newPos;

                    tankState = TankState.Turn;
                    // Turn gets 5 seconds to line up; otherwise it gives up and goes back to Idle.
                    stateTime = 5;


                    break;
                }
                case TankState.Move:
                {
                    // Move never decreases stateTime, so this timeout only fires if stateTime was
                    // already negative.
                    if (stateTime < 0)
                    {
                        tankState = TankState.Idle;
                        stateTime = 2;
                        break;
                    }
                    Vector2 vecToTarget = targetPos - pos;

                    // Arrival is within 15 units; the tank then idles for 2 to 6 seconds.
                    if (vecToTarget.LengthSquared() < (15*15))
                    {
                        tankState = TankState.Idle;
                        stateTime = 2;
                        stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4);
                        
                        break;
                    }


                    // Each update moves the tank speed times updateTime along the unit vector
                    // toward the target.
                    vecToTarget.Normalize();
                    vecToTarget *= (speed * updateTime);
                    Vector2 oldPos = pos;
                    pos += vecToTarget;

                    Vector2 newHeading = Vector2.Zero;
                    // Three checks follow: the map, other enemies, and a buffer around the player.
                    // Any hit puts the tank back at oldPos and idles it for 1.5 to 5.5 seconds.
                    if (TheGame.globals.g_Map.IsMapCollisionRay(oldPos, pos, radius, ref newHeading,false) == true)
                    {
                        stateTime = 1.5f;
                        pos = oldPos;
                        tankState = TankState.Idle;
                        stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4);
                        break;
                    }

                    Enemy hitEnemy = TheGame.globals.g_Enemies.CheckCollision(oldPos, pos, radius, ref newHeading, false, this, false);
                    if (hitEnemy != null && hitEnemy != this)
                    {
                        stateTime = 1.5f;
                        pos = oldPos;
                        tankState = TankState.Idle;
                        stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4);
                        break;
                    }

                    // The player is treated as a circle three times its real radius, so the tank
                    // stops well short of the player.
                    if (Collision.CollideRayToCircle(oldPos, pos, radius, TheGame.playerTank.pos, TheGame.playerTank.radius * 3, ref newHeading) == true)
                    {
                        stateTime = 1.5f;
                        pos = oldPos;
                        tankState = TankState.Idle;
                        stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4);
                        break;
                    }

                    
                    break;
                }
                case TankState.Turn:
                {
                    // Unlike Move, Turn counts its timer down, so a target that never lines up
                    // returns the tank to Idle with a 2-second wait.
                    stateTime -= updateTime;
                    if (stateTime < 0)
                    {
                        tankState = TankState.Idle;
                        stateTime = 2;
                        break;
                    }

                    // For the hull, local +X is forward, the same axis FireBullet uses for the
                    // turret.
                    Vector2 target = new Vector2(1, 0);
                    Matrix matrix = Matrix.CreateRotationZ(analogRotation);
                    target = Vector2.Transform(target, matrix);
                    Vector2 dir = targetPos - pos;
                    dir.Normalize();
                    float val = Vector2.Dot(dir, target);
                    // Requires alignment within about 5.7 degrees before moving.
                    if (val > 0.995f)
                    {
                        // Move gets stateTime 8, which is set here.
                        tankState = TankState.Move;
                        stateTime = 8;
                        break;
                    }

                    // Only turns one way, so a target just behind it can take nearly a full turn.
                    analogRotation += radiansPerSecond * updateTime;
                    while (analogRotation > MathHelper.TwoPi)
                    {
                        analogRotation -= MathHelper.TwoPi;
                    }

                    // Only the digitized copy is drawn and used for decals; analogRotation keeps
                    // the exact angle for the next dot test.
                    rotation = analogRotation;
                    rotation = DigitizeRotation(rotation);


                    break;
                }
            }
         }

        /// <summary>
        /// Spawns one solid bullet at the tank's centre, pointing along the current turret angle,
        /// and plays its sound. PlaySound drops repeats of EnemyBulletShort that fall within 0.05
        /// seconds of each other, but it does not cap how many overlap.
        /// </summary>
        public void FireBullet()
        {
            // The bullet collides with both map geometry and tanks.
            CollisionFlags collisionFlags = CollisionFlags.Map;
            collisionFlags |= CollisionFlags.Tank;
            Projectile newProjectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SolidBullet, false);
            Vector2 heading = pos;
            newProjectile.position = heading;
            // Local +X is the turret's firing direction.
            Vector2 headingVec = new Vector2(1.0f, 0.0f);
            // Rotating (1, 0) by turretRotation gives a unit heading. At turretRotation pi/2 it
            // becomes about (0, 1).
            Matrix matrix = Matrix.CreateRotationZ(turretRotation);
            headingVec = Vector2.Transform(headingVec, matrix);
            newProjectile.heading = headingVec;
            newProjectile.rotation = turretRotation;
            // Speed comes from the shared projectile setting, not from this tank.
            newProjectile.speed = TheGame.globals.g_Defines.projectileSpeed;
            newProjectile.collisionFlags = collisionFlags;
            TheGame.globals.g_Audio.PlaySound("EnemyBulletShort");
        }

    }
}
