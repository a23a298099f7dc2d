/*
 * Drives the player's tank each frame. It reads both gamepad thumbsticks (and keyboard keys as an
 * override), sorts each into one of four directions, and turns the pair into tread-style moves:
 * forward, back, strafe or rotate. It then pulls movement back on decals, map walls and enemies.
 * The triggers fire bullets or drop a charged nuke, and the shoulder buttons aim the nuke. Update
 * runs a two-second death explosion before anything else; when it ends, OnEndDeathAnim spends a
 * life and ResetTank either respawns the tank or opens the game-over screen. Draw shows either the
 * explosion or the tank parts and nuke reticle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TheGameNamespace
{
    /// <summary>
    /// Holds the tank's position, its turn angle, the fire and nuke timers, and the sprite objects
    /// for the body, the two treads, the nuke reticle and the explosion.
    /// </summary>
    public class Attanck
    {
        /// <summary>
        /// Coarse direction of one stick; zero means the stick is inside the dead zone and no
        /// override key is held.
        /// </summary>
        private enum joystick
        {
            zero,
            up,
            down,
            left,
            right
        }


        public Vector2  pos;
        /// <summary>
        /// Collision radius, passed to the decal, map and enemy checks in Update.
        /// </summary>
        public float    radius = 42;
        /// <summary>
        /// Angle in radians, kept in the range 0 to 2π by the wrap loops at the end of Update.
        /// </summary>
        public float    rotation;
        public float    speed;
        public float    rotationSpeed;
        /// <summary>
        /// Only the extra part (multiplier − 1) is added during a tight turn, so a multiplier of 1
        /// makes a tight turn no faster than a one-tread turn.
        /// </summary>
        public float    tightTurnRotationMultiplier;

        /// <summary>
        /// Seconds since the last bullet or nuke; a bullet may fire only once this exceeds
        /// tankTimeBetweenBullets.
        /// </summary>
        public float timeSinceLastShot;
        /// <summary>
        /// Seconds since the last nuke; aiming a new nuke needs more than 0.75 s.
        /// </summary>
        public float timeSinceLastNuke;

        public  SpriteAnimatingObject   tankbody;
        public  SpriteAnimatingObject   leftTread;
        public  SpriteAnimatingObject   rightTread;
        public  SpriteAnimatingObject   deathAnim;
        /// <summary>
        /// Above zero while the explosion plays; Update and Draw both switch on it, and it is
        /// cleared to zero when the explosion ends.
        /// </summary>
        public float   deathAnimTimeRemaining;
        
        /// <summary>
        /// Bullets this tank has fired that are still live; its length caps how many shots can be
        /// in flight.
        /// </summary>
        protected List<Projectile>    bullets;

        /// <summary>
        /// Unit direction the shots travel, taken from the rotated heading with Y flipped to screen
        /// space; it is updated every live frame.
        /// </summary>
        protected Vector2 currentHeading = Vector2.Zero;

        public float testtimer;

        protected float TwoPi = (float)Math.PI * 2;
        public int numShotsToKill = 1;
        /// <summary>
        /// True while the nuke reticle is out and being aimed; in that state movement is suspended
        /// and releasing the aim input fires.
        /// </summary>
        public bool isNuking;
        protected int maxNumBullets = 3;
        public SpriteAnimatingObject nukeTarget;
        /// <summary>
        /// Reticle distance in front of the tank; it grows while aiming and sets how far the nuke
        /// flies before detonating.
        /// </summary>
        public float nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;
        /// <summary>
        /// Counts down each frame after a nuke; while it is above zero, firing, aiming and movement
        /// are all blocked.
        /// </summary>
        protected float nukeRecoveryTime;

        public Attanck() 
        {
             tankbody = new SpriteAnimatingObject();
             // The body loops "idle"; "fire" plays once, and UpdateAnimatingObjects switches back
             // to idle when it finishes.
             tankbody.AddAnim("idle", "Textures/Tank/tank", 1, TheGame.globals.g_Defines.animFPS, true);
             tankbody.AddAnim("fire", "Textures/Tank/tank_fire", 1, 9, false);
             tankbody.PlayAnim("idle");

            leftTread   = new SpriteAnimatingObject();
            leftTread.AddAnim("forward",     "Textures/Tank/tank_lefttread_forward",  2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("backward",    "Textures/Tank/tank_lefttread_backward", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("left",        "Textures/Tank/tank_lefttread_left",     2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("right",       "Textures/Tank/tank_lefttread_right",    2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("idle",        "Textures/Tank/tank_lefttread_idle",     1, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.PlayAnim("idle");
            rightTread = new SpriteAnimatingObject();
            rightTread.AddAnim("forward",    "Textures/Tank/tank_righttread_forward",  2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("backward",   "Textures/Tank/tank_righttread_backward", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("left",       "Textures/Tank/tank_righttread_left",     2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("right",      "Textures/Tank/tank_righttread_right",    2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("idle",      "Textures/Tank/tank_righttread_idle",    1, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.PlayAnim("idle");

            nukeTarget = new SpriteAnimatingObject();
            nukeTarget.AddAnim("idle", "Textures/FX/nuke_target", 3, 5, true);
            nukeTarget.PlayAnim("idle");
            
            speed                       = TheGame.globals.g_Defines.tankSpeed; 
            rotationSpeed               = TheGame.globals.g_Defines.tankRotationSpeed;
            tightTurnRotationMultiplier = TheGame.globals.g_Defines.tankTightTurnMultiplier;
            // Starting at the full cooldown lets the first shot go out as soon as any time has
            // passed, since the check uses a strict greater-than.
            timeSinceLastShot           =  TheGame.globals.g_Defines.tankTimeBetweenBullets;
            // With 0.25 s already counted, a nuke can be aimed 0.5 s after spawn, because aiming
            // needs more than 0.75 s.
            timeSinceLastNuke = .25f;
            bullets = new List<Projectile>();
            numShotsToKill = 1;
        }
       
        /// <summary>
        /// Damage only starts the explosion; the life is removed when the animation ends, in
        /// OnEndDeathAnim.
        /// </summary>
        public void KillPlayer()
        {
            StartDeathAnim();
            
        }

        public void StartDeathAnim()
        {
            // Clears aiming so the reticle is not drawn when the tank comes back.
            isNuking = false;
            deathAnim = new SpriteAnimatingObject();
            deathAnim.AddAnim("idle", "Textures/FX/Explosion_medium", 3, 6, true);
            deathAnim.PlayAnim("idle");
            // Explosion lasts 2 seconds of update time; Update counts it down and ignores input
            // until it reaches zero.
            deathAnimTimeRemaining = 2;
            TheGame.globals.g_Audio.PlaySound("ExplosionMedium");
        }


        /// <summary>
        /// Returns every per-life value to its spawn state. It then either opens the game-over
        /// screen when no lives remain or asks the game mode to spawn again.
        /// </summary>
        public void ResetTank(bool playMusic)
        {
            timeSinceLastShot = TheGame.globals.g_Defines.tankTimeBetweenBullets;
            timeSinceLastNuke = .25f;
            bullets.Clear();
            deathAnimTimeRemaining = 0;
            isNuking = false;
            nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;
            currentHeading = Vector2.Zero;
            nukeRecoveryTime = 0;
            // Toughness for the new life comes from the game mode, not the constructor's value of
            // 1.
            numShotsToKill = TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart;
            if (TheGame.globals.g_GameMode.lives <= 0)
            {
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.GameOver);
            }
            else
            {
                TheGame.globals.g_GameMode.StartSpawn(playMusic);
            }
        }

        /// <summary>
        /// Called once by Update when the explosion timer runs out; music is skipped on the last
        /// life because ResetTank goes to game over instead.
        /// </summary>
        public void OnEndDeathAnim()
        {
            TheGame.globals.g_GameMode.lives--;
            bool playMusic = true;
            if (TheGame.globals.g_GameMode.lives == 0)
            {
                playMusic = false;
            }
            ResetTank(playMusic);

        }
        
        /// <summary>
        /// Parts are drawn unrotated at the screen centre; nothing is drawn once lives reach zero,
        /// unless the explosion is still playing.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 screenCenter)
        {
            if (deathAnimTimeRemaining > 0)
            {
                deathAnim.Draw(spriteBatch, screenCenter, 1, 0, TheGame.globals.g_DrawLayers.Tank); 
            }
            else if (TheGame.globals.g_GameMode.lives > 0)
            {
                tankbody.Draw(spriteBatch, screenCenter, TheGame.globals.g_Defines.tankScale, 0, TheGame.globals.g_DrawLayers.Tank);
                leftTread.Draw(spriteBatch, screenCenter, TheGame.globals.g_Defines.tankScale, 0, TheGame.globals.g_DrawLayers.Tank);
                rightTread.Draw(spriteBatch, screenCenter, TheGame.globals.g_Defines.tankScale, 0, TheGame.globals.g_DrawLayers.Tank);

                if(isNuking)
                {
                    // Reticle sits straight above the screen centre, nukeTargetDistance pixels up,
                    // at a fixed 0.4 scale.
                    Vector2 nukePos = screenCenter;
                    nukePos.Y -= nukeTargetDistance;
                    float scale = .4f;
                    nukeTarget.Draw(spriteBatch, nukePos, scale, 0, TheGame.globals.g_DrawLayers.Tank);   
                }
            }
           
        
        }

        /// <summary>
        /// Advances every sprite by the frame time; the reticle only animates while it is visible.
        /// </summary>
        protected void UpdateAnimatingObjects( float updateTime)
        {
            tankbody.Update(updateTime);
            // Once the one-shot "fire" animation finishes, the body falls back to the looping
            // idle.
            if (!tankbody.IsCurrentAnimPlaying())
            {
                tankbody.PlayAnim("idle");
            }
            leftTread.Update(updateTime);
            rightTread.Update(updateTime);

            if (isNuking)
            {
                nukeTarget.Update(updateTime);
            }
        }

        /// <summary>
        /// Steps are ordered: death timer, animations, bullet cleanup, heading, firing, input, nuke
        /// or movement, rotation wrap, then collision. cleardebugdraw is set true whenever the tank
        /// moves.
        /// </summary>
        public void Update(float updateTime, ref bool cleardebugdraw)
        {
            if (deathAnimTimeRemaining > 0)
            {
                deathAnimTimeRemaining -= updateTime;
                deathAnim.Update(updateTime);
                if (deathAnimTimeRemaining <= 0)
                {
                    deathAnimTimeRemaining = 0;
                    OnEndDeathAnim();
                }
                // While dying, input, movement and collision are all skipped this frame.
                return;
            }


            UpdateAnimatingObjects(updateTime);


            // Clean up of bullets that should be deleted
            for (int index = bullets.Count - 1; index >= 0; index--)
            {
                // Walks backwards so RemoveAt does not shift an unvisited bullet into the current
                // index.
                if (bullets[index].shouldDelete)
                {
                    bullets.RemoveAt(index);
                }
            }

            // heading represents x+ and y+ when rotation == 0
            Vector2 heading = Vector2.Zero;
            heading.X = 0;
            // Distance moved this frame; rotating (0, d) by rotation gives the forward step, so at
            // rotation 0 the tank moves d straight up once Y is subtracted below.
            heading.Y = speed * updateTime * 1.35f;
            Matrix mat = Matrix.CreateRotationZ(rotation);
            heading = Vector2.Transform(heading, mat);

            // Normalout from heading.
            Vector2 normalOut = Vector2.Zero;
            // Perpendicular to the heading: at rotation 0, heading (0, d) gives normalOut (−d, 0),
            // so a left strafe lowers pos.X by d.
            normalOut.X = -heading.Y;
            normalOut.Y = heading.X;


            currentHeading.X = heading.X;
            // Y is negated to match the way position applies the heading (pos.Y -= heading.Y), so
            // shots go the way the tank drives.
            currentHeading.Y = -heading.Y;
            currentHeading.Normalize();

            timeSinceLastShot += updateTime;
            timeSinceLastNuke += updateTime;
            
            // Fire!
            if (TheGame.IsButtonPressed(Buttons.RightTrigger) ||
                TheGame.IsButtonPressed(Buttons.LeftTrigger))
            {
                // Uses last frame's recovery value, because nukeRecoveryTime is decremented
                // further down in this method.
                if (nukeRecoveryTime <= 0)
                {

                    if (isNuking)
                    {
                        // While aiming, only a fresh trigger press fires, so holding the trigger
                        // from an earlier shot does not release the nuke at once.
                        if (TheGame.IsNewButtonPress(Buttons.RightTrigger) ||
                            TheGame.IsNewButtonPress(Buttons.LeftTrigger))
                        {
                            FireNuke(currentHeading);
                        }
                    }
                    else if (timeSinceLastShot > TheGame.globals.g_Defines.tankTimeBetweenBullets &&
                        TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.BombOnly)
                    {

                        FireBullet(currentHeading);
                    }
                }

            }

            // A value of -1 falls back to the first controller.
            int playerIndex = TheGame.globals.g_ActivePlayerIndex;
            if (playerIndex == -1)
            {
                playerIndex = 0;
            }

                    
            GamePadThumbSticks  stick       = GamePad.GetState((PlayerIndex)playerIndex).ThumbSticks;
            Vector2             leftStick   = stick.Left;
            Vector2             rightStick  = stick.Right;
            
            joystick leftStickState = joystick.zero;
            joystick rightStickState = joystick.zero;
            Vector2 leftRight = new Vector2(-1, 0);
            Vector2 rightRight = new Vector2(1, 0);

            // Compares squared lengths, so no square root is needed; sticks inside the dead zone
            // stay zero.
            if (leftStick.LengthSquared() > TheGame.globals.g_Defines.stickDeadZone * TheGame.globals.g_Defines.stickDeadZone)
            {
                leftStick.Normalize();
                // After normalising, a dot product with (1, 0) is the stick's cosine to the right;
                // a value above stickHorizontalAngle counts as right, and the same test with (−1,
                // 0) counts as left. Otherwise the sign of Y chooses up or down, since gamepad Y
                // is positive upward.
                if (Vector2.Dot(rightRight, leftStick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                {
                    leftStickState = joystick.right;
                }
                else if (Vector2.Dot(leftRight, leftStick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                {
                    leftStickState = joystick.left;
                }
                else if (leftStick.Y > 0)
                {
                    leftStickState = joystick.up;

                }
                else
                {
                    leftStickState = joystick.down;
                }
            }
            if (rightStick.LengthSquared() > TheGame.globals.g_Defines.stickDeadZone * TheGame.globals.g_Defines.stickDeadZone)
            {
                rightStick.Normalize();
                if (Vector2.Dot(rightRight, rightStick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                {
                    rightStickState = joystick.right;
                }
                else if (Vector2.Dot(leftRight, rightStick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                {
                    rightStickState = joystick.left;
                }
                else if (rightStick.Y > 0)
                {
                    rightStickState = joystick.up;

                }
                else
                {
                    rightStickState = joystick.down;
                }
            }
        
            KeyboardState state = Keyboard.GetState();
            if (state.IsKeyDown(Keys.A))
            {
                leftStickState = joystick.left;
            }
            if (state.IsKeyDown(Keys.D))
            {
                leftStickState = joystick.right;
            }
            if (state.IsKeyDown(Keys.W))
            {
                leftStickState = joystick.up;
            }
            if (state.IsKeyDown(Keys.S))
            {
                leftStickState = joystick.down;
            }
            if (state.IsKeyDown(Keys.J))
            {
                rightStickState = joystick.left;
            }
            if (state.IsKeyDown(Keys.L))
            {
                rightStickState = joystick.right;
            }
            if (state.IsKeyDown(Keys.I))
            {
                rightStickState = joystick.up;
            }
            if (state.IsKeyDown(Keys.K))
            {
                rightStickState = joystick.down;
            }



            Vector2 oldPos = pos;
            bool positionChanged = false;
            // Recovery ticks down here, after the fire check, and is tested below before aiming or
            // moving.
            nukeRecoveryTime -= updateTime;
            if (leftStickState == joystick.zero)
            {
                leftTread.PlayAnim("idle");
            }
            if (rightStickState == joystick.zero)
            {
                rightTread.PlayAnim("idle");
            }
            // Pointing the left stick left and the right stick right together counts as the aim
            // input, without a shoulder button.
            bool isRightBumperDown = true;
            if (rightStickState != joystick.right || leftStickState != joystick.left)
            {
                isRightBumperDown = GamePad.GetState((PlayerIndex)playerIndex).IsButtonDown(Buttons.LeftShoulder) ||
                                    GamePad.GetState((PlayerIndex)playerIndex).IsButtonDown(Buttons.RightShoulder);
            }
            // Holding the aim input starts or extends the reticle and suppresses all movement this
            // frame; NoBomb mode blocks aiming.
            if(isRightBumperDown && TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.NoBomb)
            {
                if (nukeRecoveryTime <= 0)
                {
                    if (isNuking == false)
                    {
                        if (timeSinceLastNuke > .75f)
                        {
                            isNuking = true;
                            nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;
                            nukeTarget.Restart();
                        }
                    }
                    else
                    {
                        // Reticle moves out at nukeTargetSpeed per second and is clamped at
                        // nukeTargetMaxDistance.
                        nukeTargetDistance += TheGame.globals.g_Defines.nukeTargetSpeed * updateTime;
                        if (nukeTargetDistance > TheGame.globals.g_Defines.nukeTargetMaxDistance)
                        {
                            nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMaxDistance;
                        }
                    }
                }
            }
            else
            {
                if (isNuking)
                {
                    // Letting go of the aim input fires at the current reticle distance.
                    FireNuke(currentHeading);
                }
                else
                {
                    if (nukeRecoveryTime <= 0)
                    {
                        isNuking = false;
                        nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;

                        // Movement


                        positionChanged = true;

                        // Both sticks left strafes left and both right strafes right. One stick up
                        // moves forward and one down moves back unless the other stick opposes it;
                        // opposed sticks leave the tank in place.
                        if (rightStickState == joystick.left && leftStickState == joystick.left)
                        {
                            pos.X += normalOut.X;
                            pos.Y -= normalOut.Y;
                            cleardebugdraw = true;
                            leftTread.PlayAnim("left");
                            rightTread.PlayAnim("left");
                        }
                        else if (rightStickState == joystick.right && leftStickState == joystick.right)
                        {
                            pos.X -= normalOut.X;
                            pos.Y += normalOut.Y;
                            cleardebugdraw = true;
                            leftTread.PlayAnim("right");
                            rightTread.PlayAnim("right");
                        }
                        else if ((rightStickState == joystick.up && leftStickState != joystick.down) || (leftStickState == joystick.up && rightStickState != joystick.down))
                        {
                            pos.X += heading.X;
                            pos.Y -= heading.Y;
                            cleardebugdraw = true;
                            if(leftStickState == joystick.up)
                            {
                                leftTread.PlayAnim("forward");
                            }
                            if(rightStickState == joystick.up)
                            {
                                rightTread.PlayAnim("forward");
                            }
                            
                        }
                        else if ((rightStickState == joystick.down && leftStickState != joystick.up) || (leftStickState == joystick.down && rightStickState != joystick.up))
                        {
                            pos.X -= heading.X;
                            pos.Y += heading.Y;
                            cleardebugdraw = true;
                            if(leftStickState == joystick.down)
                            {
                                leftTread.PlayAnim("backward");
                            }
                            if(rightStickState == joystick.down)
                            {
                                rightTread.PlayAnim("backward");
                            }
                            
                        }
                        else
                        {
                            positionChanged = false;
                        }

                        // Rotation 
                        if ((rightStickState == joystick.up && leftStickState != joystick.up) || (leftStickState == joystick.down && rightStickState != joystick.down))
                        {
                            rotation += rotationSpeed;
                        }
                        else if ((rightStickState == joystick.down && leftStickState != joystick.down) || (leftStickState == joystick.up && rightStickState != joystick.up))
                        {
                            rotation -= rotationSpeed;
                        }

                        if (rightStickState == joystick.up && leftStickState == joystick.down)
                        {

                            // Right up with left down already got +rotationSpeed above, so this
                            // brings the total to tightTurnRotationMultiplier × rotationSpeed; for
                            // example, a multiplier of 3 gives 3 × rotationSpeed.
                            rotation += (tightTurnRotationMultiplier - 1) * rotationSpeed;
                            rightTread.PlayAnim("forward");
                            leftTread.PlayAnim("backward");
                        }
                        if (rightStickState == joystick.down && leftStickState == joystick.up)
                        {
                            rotation -= (tightTurnRotationMultiplier - 1) * rotationSpeed;
                            leftTread.PlayAnim("forward");
                            rightTread.PlayAnim("backward");
                        }
                    }
                }
            }

            // Wraps the angle back into 0 to 2π after any number of turns.
            while (rotation > TwoPi)
            {
                rotation -= TwoPi;
            }

            while (rotation < 0)
            {
                rotation += TwoPi;
            }
            
            // Check Collision
            Vector2 collisionNormal = Vector2.Zero;

            // Shake is cleared each live frame and set only while the tank is driving onto a
            // decal.
            TheGame.globals.g_Camera.isShaking = false;
            if (positionChanged && TheGame.globals.g_Decals.IsWithinDecal(pos,radius))
            {
                Vector2 posDif = pos;
                posDif -= oldPos;
                // Scales this frame's step: a step of 10 with a modifier of 0.5 becomes 5.
                posDif *= TheGame.globals.g_Defines.tankDecalCollisionModifier;
                pos = oldPos + posDif;
                TheGame.globals.g_Camera.isShaking = true;
            }
            // The ray runs from the start of the frame to the new spot, so a fast step cannot pass
            // through a wall; a hit puts the tank back at oldPos.
            if (TheGame.globals.g_Map.IsMapCollisionRay(oldPos, pos, radius, ref collisionNormal, false))
            {
                pos = oldPos;
            }
            else
            {
                // Enemies are checked only when the map did not block; touching one also cancels
                // the step.
                Enemy possibleHit = TheGame.globals.g_Enemies.CheckCollision(oldPos, pos, radius, ref collisionNormal, false, null, false);
                if (possibleHit != null)
                {
                    pos = oldPos;
                }
            }
            
        }

        /// <summary>
        /// Each hit takes one from numShotsToKill, and the explosion starts when it reaches zero or
        /// below.
        /// </summary>
        public void ApplyDamage(Projectile damageProjectile)
        {
            numShotsToKill--;
            
            if (numShotsToKill <= 0)
            {
                KillPlayer(); 
            }
        }

        protected void FireBullet(Vector2 heading)
        {
            // Caps live bullets at maxNumBullets; extra trigger input is ignored until earlier
            // bullets are removed.
            if(bullets.Count == maxNumBullets)
            {
                return;
            }
            CollisionFlags collision = CollisionFlags.Map;
            collision |= CollisionFlags.EnemyGround;
            collision |= CollisionFlags.EnemyProjectile;

            Projectile p = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, true);
            p.position = pos;
            // Spawns the shot ahead of the tank, scaled with the tank's sprite scale, so it starts
            // at the barrel rather than the centre.
            p.position += heading * TheGame.globals.g_Defines.tankBulletOffset * TheGame.globals.g_Defines.tankScale;
            p.heading = heading;
            // Negated to match the flipped screen-space Y used for the heading.
            p.rotation = -rotation;
            p.speed = TheGame.globals.g_Defines.playerProjectileSpeed;
            p.collisionFlags = collision;
            // Restarts the bullet cooldown checked in Update.
            timeSinceLastShot = 0;
            bullets.Add(p);
            TheGame.globals.g_Audio.PlaySound("TankBullet");
            tankbody.PlayAnim("fire", true);
        }

        protected void FireNuke(Vector2 heading)
        {
            NukeProjectile p = (NukeProjectile)TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.NukeProjectile, true);
            p.position = pos;
            p.position += heading * TheGame.globals.g_Defines.tankBulletOffset * TheGame.globals.g_Defines.tankScale;
            p.heading = heading;
            p.rotation = -rotation;
            p.speed = TheGame.globals.g_Defines.playerProjectileSpeed * .9f;
            // Flight time is chosen so the nuke detonates at the reticle: it starts offset × scale
            // ahead and covers the rest at p.speed. For example, a distance of 300, a muzzle
            // offset of 50 and a speed of 250 give 1 s.
            p.selfDestructTimer = (nukeTargetDistance - (TheGame.globals.g_Defines.tankBulletOffset * TheGame.globals.g_Defines.tankScale))/ p.speed;
            p.totalTravelTimer = p.selfDestructTimer;
            timeSinceLastNuke = 0;
            timeSinceLastShot = 0;
            // Starts the lockout on firing, aiming and movement, and resets both fire timers so
            // another bullet and another aim must wait.
            nukeRecoveryTime = TheGame.globals.g_Defines.nukeRecoveryTime;
            isNuking = false;
            TheGame.globals.g_Audio.PlaySound("TankBullet");
            tankbody.PlayAnim("fire", true);
        }
    }
}
