/*
 * Runs a large enemy tank with a separate base and turret that wanders around its home point and
 * fires three-shot bursts where the turret points. Each frame, Update handles death and advances
 * attackValues, aims the turret straight at the player, and fires through FireBullet while a burst
 * runs. Within think range, an Idle/Turn/Move state machine runs. Idle picks a random point near
 * homePos. Turn rotates the hull one way until it faces that point. Move walks there, undoing any
 * step that hits the map, another enemy or a zone around the player. Bullets take their direction
 * from turretRotation, so aiming and firing are linked through that field.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class EnemyTank_Large_StraightShot : EnemyTank
    {
        #region Internal State variables
        public enum TankState
        {
            Idle, Turn, Move
        }; 
        /// <summary>
        /// Drawn with the hull rotation; it also supplies the collision radius.
        /// </summary>
        public SpriteAnimatingObject tankBase = new SpriteAnimatingObject();
        /// <summary>
        /// Drawn with turretRotation, which is set every active frame to face the player.
        /// </summary>
        public SpriteAnimatingObject tankTurret = new SpriteAnimatingObject();
        public TankState tankState = TankState.Idle;
        /// <summary>
        /// Seconds left in the Idle and Turn states; Idle counts it down to pick a target, and Turn
        /// counts it down as a time limit on turning.
        /// </summary>
        public float stateTime = 0f; //time left until state changes
        public float moveTime = 0f; //time left until state changes

        public Vector2 targetPos = Vector2.Zero;
        public Vector2 homePos = Vector2.Zero;
        #endregion

        #region Other variables
        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyAttackDistance;
        public float maxThinkDistance = TheGame.globals.g_Defines.maxEnemyThinkDistance;
        public float radiansPerSecond = TheGame.globals.g_Defines.enemyRadiansPerSecond;
        /// <summary>
        /// Continuous hull heading that Turn advances; rotation is the value passed through
        /// DigitizeRotation and used for drawing.
        /// </summary>
        public float analogRotation = 0f;
        public float turretRotation = 0f;
        /// <summary>
        /// Set to the initial rotation by InitializePosAndRot; turret aiming writes only
        /// turretRotation.
        /// </summary>
        public float analogTurretRotation = 0f;
        #endregion


        #region Overrides

        public EnemyTank_Large_StraightShot()
        {
            type = EnemyManager.EnemyType.EnemyTank_Large_StraightShot;
            score = 12000;
            health = 2000;
            attackValues = new AttackValues();
            // Three bullets per burst, with a reload time 1.5 times the AttackValues default.
            attackValues.numBulletsToFire = 3f;
            attackValues.reloadTime*=1.5f;
            //base animation
            tankBase.AddAnim("idle", "Textures/Enemies/large_tank_straight_shot_base", 1, TheGame.globals.g_AnimFPS, true);
            tankBase.PlayAnim("idle");
            //turret animation
            tankTurret.AddAnim("idle", "Textures/Enemies/large_tank_straight_shot_turret", 1, TheGame.globals.g_AnimFPS, true);
            tankTurret.PlayAnim("idle");           
            // Collision radius is 0.9 times the length of the base sprite's texture-centre vector.
            radius = tankBase.GetTextureCenter().Length()*.9f;
            tankState = TankState.Idle;
            speed = TheGame.globals.g_Defines.enemyTankSpeed;
        }
        public override void InitializePosAndRot(Vector2 initPos, float initRot)
        {
            homePos = initPos;
            analogRotation = initRot;
            turretRotation = initRot;
            analogTurretRotation = initRot;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale, float worldRotation, float depth)
        {

            if (type == EnemyManager.EnemyType.None)
                return;
            if (!ShouldDraw())
                return;
            Vector2 drawPos = pos;
            //make adjustments based on world position and rotation
            Matrix rot = Matrix.CreateRotationZ(worldRotation);
            drawPos -= worldPos;
            drawPos = Vector2.Transform(drawPos, rot);
            drawPos += screenPos;

            tankBase.Draw(spriteBatch, drawPos, scale, worldRotation + rotation, depth);
            // The turret is drawn at a layer depth 0.002 lower than the base; whether that puts it
            // above or below depends on the SpriteBatch sort mode.
            tankTurret.Draw(spriteBatch, drawPos, scale, worldRotation + turretRotation, depth-.002f);
        }
        public override void CreateDeathDecal()
        {
            Decal decal;
            // Two rubble decals are placed at the death spot, each keeping the rotation its part
            // had, so the wreck matches the last pose.
            decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.TankLargeBaseRubble, true); 
            decal.position = pos;
            decal.rotation = rotation;
            decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.TankLargeTurretRubble, true); 
            decal.position = pos;
            decal.rotation = turretRotation;
        }
        public override void CreateDeathFX()
        {
            FX fx;
            fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
            fx.SetPos(pos);
            fx.rotation = 0;
            fx.rotation -= TheGame.playerTank.rotation;
            deathEffects.Add(fx);
        }
        public override void Update(float updateTime)
        {
            if (shouldDelete || type == EnemyManager.EnemyType.None)
                return;
            if (health <= 0)
            {
                UpdateDeadState(updateTime);
                return;
            }

            attackValues.Update(updateTime); //update attack stats
            // Inactive tanks skip the rest of Update unless a burst is in progress.
            if (!ShouldUpdate() && attackValues.attackState != AttackValues.attackEnum.attacking)
                return;

            Vector2 toPlayer = TheGame.playerTank.pos - pos;
            float distToPlayer = toPlayer.LengthSquared();
            toPlayer.Normalize();

            // Adding or subtracting acos(x) around π/2 and then removing π/2 gives the signed
            // angle of toPlayer, with a sign that follows y. For example, toPlayer (0,-1) gives
            // acos 0 = π/2, so π/2 − π/2 − π/2 = −π/2.
            turretRotation = (MathHelper.Pi / 2f);
            float turretRot = (float)Math.Acos(toPlayer.X);
            if (toPlayer.Y < 0)
                turretRotation -= turretRot;
            else
                turretRotation += turretRot;
            turretRotation -= MathHelper.Pi/2f;
            // The turret follows the player even when the tank is beyond think range, because this
            // runs before that check.
            turretRotation = DigitizeRotation(turretRotation);

            //////
            // ATTACK LOGIC
            //////
            toPlayer = TheGame.playerTank.pos - pos;
            // toPlayer was reassigned just above without normalising, so StartAttack receives the
            // full offset. FireBullet aims by turretRotation rather than by the attack heading.
            distToPlayer = toPlayer.LengthSquared();
             
            if (attackValues.IsReadyToAttack() && distToPlayer < maxAttackDistance*maxAttackDistance)
                attackValues.StartAttack(toPlayer);

            if (attackValues.CanContinueAttack()) 
            {
                attackValues.ContinueAttack();
                FireBullet();
            }

            // Beyond think range, the sprites stop animating and the hull neither turns nor moves,
            // though the turret still aims and fires.
            if (distToPlayer > maxThinkDistance*maxThinkDistance)
                return;

            tankBase.Update(updateTime);
            tankTurret.Update(updateTime);
            switch (tankState)
            {
                case TankState.Idle:
                    {
                        stateTime -= updateTime;
                        if (stateTime <= 0f)
                        {
                            stateTime = 0f;
                            targetPos = homePos;
                            //create random target position around base
                            Vector2 offsetDir = new Vector2(0, 1);
                            float rOffsetDir = (float)TheGame.globals.g_Random.NextDouble() * MathHelper.Pi * 2f;
                            Matrix rOffsetMat = Matrix.CreateRotationZ(rOffsetDir);
                            offsetDir = Vector2.Transform(offsetDir, rOffsetMat);
                            // The offset length is between one and five map texture sizes. For
                            // example, with a size of 64 and NextDouble 0.25, mag is 64 and the
                            // offset is 128.
                            float mag = (float)TheGame.globals.g_Random.NextDouble()*4f*TheGame.globals.g_Map.GetMapTextureSize();
                            offsetDir *= mag+1f* TheGame.globals.g_Map.GetMapTextureSize();
                            targetPos += offsetDir;
                            // Unlike the smaller tank, this one turns to face the target before
                            // moving, and Turn gets 5 seconds.
                            tankState = TankState.Turn;
                            stateTime = 5f;
                        }
                        return;
                    }
                case TankState.Move:
                    {
                        if (stateTime < 0f)
                        {
                            tankState = TankState.Idle;
                            stateTime = 2f;
                            return;
                        }
                        //now move towards destination
                        Vector2 dirVec = targetPos - pos;
                        // Within 15 units of the target (15 squared is 225), the tank idles for 2
                        // to 6 seconds.
                        if (dirVec.LengthSquared() < 225)
                        {
                            tankState = TankState.Idle;
                            stateTime = 2f;
                            stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4f);
                            return;
                        }
                        dirVec.Normalize();
                        dirVec *= speed * updateTime;
                        // The previous position is kept so that each collision test below can
                        // cancel this frame's step.
                        Vector2 lastPt = pos;
                        pos += dirVec;
                        //test for collisions
                        //Collision with map
                        Vector2 collisionPt = Vector2.Zero;
                        if (TheGame.globals.g_Map.IsMapCollisionRay(lastPt, pos, radius, ref collisionPt))
                        {
                            stateTime = 1.5f;
                            pos = lastPt;
                            tankState = TankState.Idle;
                            stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4f);
                            return;
                        }
                        //Collision with enemy
                        Enemy hitEnemy = TheGame.globals.g_Enemies.CheckCollision(lastPt, pos, radius, ref collisionPt, false, this, false);
                        if (hitEnemy != null && hitEnemy != this)
                        {
                            stateTime = 1.5f;
                            pos = lastPt;
                            tankState = TankState.Idle;
                            stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4f);
                            return;
                        }
                        // The player zone is three times the player's radius plus this tank's
                        // radius, because CollideRayToCircle adds the two.
                        if(Collision.CollideRayToCircle(lastPt, pos, radius, TheGame.playerTank.pos, TheGame.playerTank.radius * 3f, ref collisionPt))
                        {
                            stateTime = 1.5f;
                            pos = lastPt;
                            tankState = TankState.Idle;
                            stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4f);
                        }
                        break;

                    }
                case TankState.Turn:
                    {
                        // Turning has a time limit: if the hull has not lined up after 5 seconds,
                        // the tank goes back to Idle and later picks a new target.
                        stateTime -= updateTime;
                        if (stateTime < 0f)
                        {
                            tankState = TankState.Idle;
                            stateTime = 2f;
                            return;
                        }
                        Vector2 analogHeading = new Vector2(1, 0);
                        Matrix tempMat1 = Matrix.CreateRotationZ(analogRotation);
                        analogHeading = Vector2.Transform(analogHeading, tempMat1);
                        Vector2 targetDir = targetPos - pos;
                        targetDir.Normalize();
                        // A dot product above 0.995 means the hull is within about 5.7 degrees of
                        // the target direction, which is close enough to start moving with an 8
                        // second state time.
                        if (Vector2.Dot(targetDir, analogHeading) > .995f)
                        {
                            tankState = TankState.Move;
                            stateTime = 8f;
                        }
                        else
                        {
                            // The hull always turns in the positive direction, so reaching a
                            // target can take nearly a full turn. The wrap keeps analogRotation at
                            // or below 2π.
                            analogRotation += radiansPerSecond * updateTime;
                            while (analogRotation > MathHelper.Pi * 2f)
                                analogRotation -= MathHelper.Pi * 2f;
                            rotation = analogRotation;
                            // Only the digitised copy is drawn; analogRotation keeps the exact
                            // value so that small steps add up.
                            rotation = DigitizeRotation(rotation);
                        }
                        break;
                    }
            }
        }

        public void FireBullet()
        {
            // These bullets collide with both the map and tanks.
            CollisionFlags flags = CollisionFlags.Map;
            flags |= CollisionFlags.Tank;
            Projectile newBullet = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SolidBullet, false);
            Vector2 bulletPos = pos;
            newBullet.position = bulletPos;
            Vector2 heading = new Vector2(1, 0);
            Matrix tempMat = Matrix.CreateRotationZ(turretRotation);
            // The unit vector (1,0) is rotated by turretRotation, so the shot leaves along the
            // turret's drawn direction, with no random spread.
            heading = Vector2.Transform(heading, tempMat);
            newBullet.heading = heading;
            newBullet.rotation = turretRotation;
            newBullet.speed = TheGame.globals.g_Defines.projectileSpeed;
            newBullet.collisionFlags = flags;
            TheGame.globals.g_Audio.PlaySound("EnemyBulletShort");
        }
        #endregion


    }
}
