/*
 * Runs an enemy tank that wanders around its starting point and fires at the player tank when the
 * player is close enough. Each frame, Update first handles death and advances the attack timer in
 * attackValues, calling FireBullet while a burst is running. Then, if the player is within think
 * range, it runs an Idle/Move state machine that picks random points around homePos and walks
 * toward them. Every step is checked against the map, other enemies and a zone around the player,
 * and any hit puts the tank back where it was and sends it to Idle. Draw maps the world position
 * into screen space for the single animated sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class EnemyTankSparkle : EnemyTank
    {
        #region Internal State variables
        public enum TankState
        {
            Idle, Turn, Move
        }; 
        /// <summary>
        /// The only sprite; its texture also sets the collision radius in the constructor.
        /// </summary>
        public SpriteAnimatingObject sparkleBase = new SpriteAnimatingObject();
        public TankState tankState = TankState.Idle;
        /// <summary>
        /// Seconds counted down by the Idle state; once it reaches zero a new wander target is
        /// chosen.
        /// </summary>
        public float stateTime = 0f; //time left until state changes
        public float moveTime = 0f; //time left until state changes

        public Vector2 targetPos = Vector2.Zero;
        /// <summary>
        /// Centre of the wander area, set by InitializePosAndRot; every new target is an offset
        /// from here, not from the current position.
        /// </summary>
        public Vector2 homePos = Vector2.Zero;
        #endregion

        #region Other variables
        /// <summary>
        /// These defaults read the shared defines when the tank is constructed, so TheGame.globals
        /// must already exist by then.
        /// </summary>
        public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyAttackDistance;
        public float maxThinkDistance = TheGame.globals.g_Defines.maxEnemyThinkDistance;
        public float radiansPerSecond = TheGame.globals.g_Defines.enemyRadiansPerSecond;
        public float analogRotation = 0f;
        #endregion


        #region Overrides

        public EnemyTankSparkle()
        {
            type = EnemyManager.EnemyType.EnemyTank_Sparkle;
            score = 9500;
            health = 400;
            attackValues = new AttackValues();
            attackValues.numBulletsToFire = 1f;
            // Scales whatever reload time AttackValues starts with by 1.5.
            attackValues.reloadTime *= 1.5f;
            //base animation
            sparkleBase.AddAnim("idle", "Textures/Enemies/tank_large_sparkle", 3, (TheGame.globals.g_AnimFPS / 3f), true);
            sparkleBase.PlayAnim("idle");
            // Collision radius is 1.05 times the length of the base sprite's texture-centre
            // vector, so the circle slightly exceeds that distance.
            radius = sparkleBase.GetTextureCenter().Length()*1.05f;
            tankState = TankState.Idle;
            // Moves 20% faster than the shared enemy tank speed.
            speed = TheGame.globals.g_Defines.enemyTankSpeed*1.2f;
        }
        public override void InitializePosAndRot(Vector2 initPos, float initRot)
        {
            homePos = initPos;
            analogRotation = initRot;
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
            // World to screen: take the offset from the camera, rotate it by the world rotation,
            // then add the screen anchor. For example, pos (110,100), worldPos (100,100) and
            // worldRotation π/2 give an offset of (10,0), which rotates to (0,10) before screenPos
            // is added.
            drawPos = Vector2.Transform(drawPos, rot);
            drawPos += screenPos;

            sparkleBase.Draw(spriteBatch, drawPos, scale, worldRotation + rotation, depth);
        }
        /// <summary>
        /// Leaves no rubble decal when destroyed.
        /// </summary>
        public override void CreateDeathDecal()
        {
        }
        public override void CreateDeathFX()
        {
            FX fx;
            fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
            fx.SetPos(pos);
            fx.rotation = 0;
            // The explosion's rotation is the negative of the player tank's current rotation.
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
            // Off-screen or inactive tanks skip the rest of Update unless a burst is in progress,
            // so a burst that has started still finishes.
            if (!ShouldUpdate() && attackValues.attackState != AttackValues.attackEnum.attacking)
                return;

            Vector2 toPlayer = TheGame.playerTank.pos - pos;
            // Kept squared and compared against squared ranges below, which avoids a square root.
            float distToPlayer = toPlayer.LengthSquared();
            toPlayer.Normalize();
           
            

            // A new attack starts only when reloading has finished and the player is inside attack
            // range; it aims along the normalised direction to the player.
            if (attackValues.IsReadyToAttack() && distToPlayer < maxAttackDistance*maxAttackDistance)
                attackValues.StartAttack(toPlayer);

            // Each frame that the burst may continue, one bullet is fired.
            if (attackValues.CanContinueAttack()) 
            {
                attackValues.ContinueAttack();
                FireBullet();
            }

            // Beyond think range, attacking still runs above, but the animation does not advance
            // and the tank does not move.
            if (distToPlayer > maxThinkDistance*maxThinkDistance)
                return;

            sparkleBase.Update(updateTime);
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
                            // Random angle in [0, 2π) used to rotate the unit vector (0,1), which
                            // gives a uniformly random direction.
                            float rOffsetDir = (float)TheGame.globals.g_Random.NextDouble() * MathHelper.Pi * 2f;
                            Matrix rOffsetMat = Matrix.CreateRotationZ(rOffsetDir);
                            offsetDir = Vector2.Transform(offsetDir, rOffsetMat);
                            float mag = (float)TheGame.globals.g_Random.NextDouble()*4f*TheGame.globals.g_Map.GetMapTextureSize();
                            // The offset length is mag plus one map texture size, so it falls
                            // between one and five texture sizes. For example, with a size of 64
                            // and NextDouble 0.5, mag is 128 and the offset is 192.
                            offsetDir *= mag+1f* TheGame.globals.g_Map.GetMapTextureSize();
                            targetPos += offsetDir;
                            // Goes straight to Move without turning; the tank's sprite rotation
                            // never changes here.
                            tankState = TankState.Move; //skip turn
                            stateTime = 5f;
                        }
                        // Idle frames do no movement.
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
                        float moveSpeed = speed;
                        //now move towards destination
                        Vector2 dirVec = targetPos - pos;
                        // Arrival means being within 15 units of the target, since 225 is 15
                        // squared. The tank then idles for 2 to 6 seconds.
                        if (dirVec.LengthSquared() < 225)
                        {
                            tankState = TankState.Idle;
                            stateTime = 2f;
                            stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4f);
                            return;
                        }
                        dirVec.Normalize();
                        dirVec *= moveSpeed * updateTime;
                        // lastPt is kept so that any collision below can undo this frame's step.
                        Vector2 lastPt = pos;
                        pos += dirVec;
                        //test for collisions
                        //Collision with map
                        Vector2 collisionPt = Vector2.Zero;
                        // The swept step from lastPt to pos, widened by radius, is tested against
                        // the map.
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
                        // CheckCollision is passed this tank and may still return it, so the self
                        // check stops the tank blocking itself.
                        if (hitEnemy != null && hitEnemy != this)
                        {
                            stateTime = 1.5f;
                            pos = lastPt;
                            tankState = TankState.Idle;
                            stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4f);
                            return;
                        }
                        // CollideRayToCircle adds the tank's radius to three times the player's
                        // radius, so the tank stops before getting that close to the player.
                        if(Collision.CollideRayToCircle(lastPt, pos, radius, TheGame.playerTank.pos, TheGame.playerTank.radius * 3f, ref collisionPt))
                        {
                            stateTime = 1.5f;
                            pos = lastPt;
                            tankState = TankState.Idle;
                            stateTime += (float)(TheGame.globals.g_Random.NextDouble() * 4f);
                        }
                        break;

                    }
            }
        }

        public void FireBullet()
        {
            CollisionFlags flags = CollisionFlags.Tank;
            Projectile newBullet = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.Sparkle, false);
            Vector2 bulletPos = pos;
            newBullet.position = bulletPos;
            newBullet.heading = attackValues.attackHeading;
            attackValues.RandomizeHeading(ref newBullet.heading);
            newBullet.speed = TheGame.globals.g_Defines.projectileSpeed;
            newBullet.collisionFlags = flags;
            TheGame.globals.g_Audio.PlaySound("MultiShot");
        }
        #endregion


    }
}
