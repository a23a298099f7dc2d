/*
 * Drives the player's tank: it reads gamepad sticks, triggers and shoulder buttons plus the WASD
 * and IJKL keys, turns them into tread-style movement and turning, bullet fire and a charged nuke
 * shot, and draws the tank at the screen centre. Update is the per-frame entry point. While
 * deathAnimTimeRemaining is above zero it only plays the explosion; when that runs out,
 * OnEndDeathAnim takes a life and ResetTank either respawns through the global game mode or shows
 * the game-over screen. Each frame's movement is first applied to pos, then damped or undone by
 * the decal, map and enemy checks. FireBullet and FireNuke hand projectiles to the global
 * projectile manager, and bullets holds this tank's live ones so their number can be capped.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace TheGameNamespace
{
    public class Attanck
    {
        /// <summary>
        /// World position of the tank's centre; it is moved in Update and reverted to the previous
        /// frame's value on a map or enemy collision.
        /// </summary>
        public Vector2 pos;
        /// <summary>
        /// Heading angle in radians; Update wraps it back into 0..2π after every turn.
        /// </summary>
        public float rotation;
        public float speed;
        /// <summary>
        /// Added to rotation once per frame, not scaled by frame time, so the turn rate follows the
        /// frame rate.
        /// </summary>
        public float rotationSpeed;
        public float tightTurnRotationMultiplier;
        /// <summary>
        /// Seconds since the last bullet or nuke; a trigger press fires a bullet only once this
        /// exceeds tankTimeBetweenBullets.
        /// </summary>
        public float timeSinceLastShot;
        /// <summary>
        /// Seconds since the last nuke; aiming can only start once this is above 0.75.
        /// </summary>
        public float timeSinceLastNuke;
        /// <summary>
        /// Collision radius used for the decal, map and enemy tests in Update.
        /// </summary>
        public float radius = 42.0f;
        public float testtimer;

        public SpriteAnimatingObject tankbody;
        public SpriteAnimatingObject leftTread;
        public SpriteAnimatingObject rightTread;

        /// <summary>
        /// Built anew by each StartDeathAnim call and only read while deathAnimTimeRemaining is
        /// above zero.
        /// </summary>
        public SpriteAnimatingObject deathAnim;
        /// <summary>
        /// Above zero means the tank is dying: Update and Draw then handle only the explosion.
        /// </summary>
        public float deathAnimTimeRemaining;

        protected Vector2 currentHeading = Vector2.Zero; // i want to be able to query the current heading for which direction i'm facing when i fire a bullet

        protected float TwoPi = (float)(Math.PI * 2.0f);

        /// <summary>
        /// Bullets this tank has fired that are still alive; Update drops entries once shouldDelete
        /// is set, which frees room under maxNumBullets.
        /// </summary>
        protected List<Projectile> bullets;
        protected int maxNumBullets = 3;
        /// <summary>
        /// True while the nuke is being aimed; the target marker is then drawn and updated, and
        /// releasing the aim input fires the nuke.
        /// </summary>
        public bool isNuking = false;
        public SpriteAnimatingObject nukeTarget;
        /// <summary>
        /// Distance in pixels above the screen centre at which the nuke marker is drawn; FireNuke
        /// also uses it to time the nuke's self-destruct.
        /// </summary>
        public float nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;
        /// <summary>
        /// Counts down every frame; while above zero, firing, aiming and movement are all blocked.
        /// </summary>
        protected float nukeRecoveryTime;

        /// <summary>
        /// Each stick, together with its key group, is reduced to one of these values per frame;
        /// zero means the stick is inside the dead zone and no key of that group is held.
        /// </summary>
        private enum joystick
        {
            zero,
            up,
            down,
            left,
            right
        };

        // constructor
        public Attanck()
        {
            //Load the assets
            tankbody = new SpriteAnimatingObject();
            // The fire animation has one frame and does not loop; UpdateAnimatingObjects switches
            // back to idle when it ends.
            tankbody.AddAnim("idle", "Textures/Tank/tank", 1, TheGame.globals.g_Defines.animFPS, true);
            tankbody.AddAnim("fire", "Textures/Tank/tank_fire", 1, 9, false);
            tankbody.PlayAnim("idle");

            leftTread = new SpriteAnimatingObject();
            leftTread.AddAnim("forward", "Textures/Tank/tank_lefttread_forward", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("backward", "Textures/Tank/tank_lefttread_backward", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("left", "Textures/Tank/tank_lefttread_left", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("right", "Textures/Tank/tank_lefttread_right", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.AddAnim("idle", "Textures/Tank/tank_lefttread_idle", 1, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            leftTread.PlayAnim("idle");

            rightTread = new SpriteAnimatingObject();
            rightTread.AddAnim("forward", "Textures/Tank/tank_righttread_forward", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("backward", "Textures/Tank/tank_righttread_backward", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("left", "Textures/Tank/tank_righttread_left", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("right", "Textures/Tank/tank_righttread_right", 2, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.AddAnim("idle", "Textures/Tank/tank_righttread_idle", 1, TheGame.globals.g_Defines.tankTreadAnimFPS, true);
            rightTread.PlayAnim("idle");

            nukeTarget = new SpriteAnimatingObject();
            nukeTarget.AddAnim("idle", "Textures/FX/nuke_target", 3, 5, true);
            nukeTarget.PlayAnim("idle");

            speed = TheGame.globals.g_Defines.tankSpeed;
            rotationSpeed = TheGame.globals.g_Defines.tankRotationSpeed;
            tightTurnRotationMultiplier = TheGame.globals.g_Defines.tankTightTurnMultiplier;

            // Starting at the full delay means a shot is allowed as soon as one more frame's time
            // has been added.
            timeSinceLastShot = TheGame.globals.g_Defines.tankTimeBetweenBullets;
            // With 0.25 already elapsed, the nuke aim opens after a further 0.5 seconds, once the
            // count passes 0.75.
            timeSinceLastNuke = 0.25f;

            bullets = new List<Projectile>();
        }

        public void KillPlayer()
        {
            StartDeathAnim();
        }

        /// <summary>
        /// Also cancels any nuke aim, so the marker disappears and releasing the aim input cannot
        /// fire during the explosion.
        /// </summary>
        public void StartDeathAnim()
        {
            isNuking = false;
            deathAnim = new SpriteAnimatingObject();
            deathAnim.AddAnim("idle", "Textures/FX/Explosion_medium", 3, 6, true);
            deathAnim.PlayAnim("idle");
            // The explosion runs for 2 seconds of update time before OnEndDeathAnim is called.
            deathAnimTimeRemaining = 2.0f;

            TheGame.globals.g_Audio.PlaySound("ExplosionMedium");

        }

        /// <summary>
        /// Returns the tank to its starting state after a death or at a level start; rotation and
        /// pos are left unchanged.
        /// </summary>
        public void ResetTank(bool playMusic)
        {
            timeSinceLastShot = TheGame.globals.g_Defines.tankTimeBetweenBullets;
            timeSinceLastNuke = 0.25f;
            // This only empties the tank's own list, which resets the bullet cap; the projectiles
            // themselves are cleared by the projectile manager in StartSpawn.
            bullets.Clear();
            deathAnimTimeRemaining = 0.0f;
            isNuking = false;

            nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;
            currentHeading = Vector2.Zero;

            nukeRecoveryTime = 0.0f;

            // With no lives left, the game-over screen is shown instead of starting a new spawn
            // countdown.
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
        /// For example, with 1 life left, lives drops to 0 and ResetTank then shows the game-over
        /// screen.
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
        /// While the tank is dying only the explosion is drawn, and once lives reaches 0 nothing is
        /// drawn.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 screenCenter)
        {
            // always used screen center for drawing because camera position matters
            if (deathAnimTimeRemaining > 0.0f)
            {
                deathAnim.Draw(spriteBatch, screenCenter, 1.0f, 0, TheGame.globals.g_DrawLayers.Tank);
            }
            else
            {
                if (TheGame.globals.g_GameMode.lives > 0)
                {
                    tankbody.Draw(spriteBatch, screenCenter, TheGame.globals.g_Defines.tankScale, 0, TheGame.globals.g_DrawLayers.Tank);
                    leftTread.Draw(spriteBatch, screenCenter, TheGame.globals.g_Defines.tankScale, 0, TheGame.globals.g_DrawLayers.Tank);
                    rightTread.Draw(spriteBatch, screenCenter, TheGame.globals.g_Defines.tankScale, 0, TheGame.globals.g_DrawLayers.Tank);

                    if (isNuking)
                    {
                        // The marker is placed straight up the screen from the tank, not rotated
                        // to the tank's heading.
                        Vector2 pos = screenCenter;

                        // apply the displacement
                        pos.Y -= nukeTargetDistance;

                        // apply the scale
                        float scale = 0.4f;


                        nukeTarget.Draw(spriteBatch, pos, scale, 0, TheGame.globals.g_DrawLayers.Tank);
                    }
                }
            }
        }

        protected void UpdateAnimatingObjects(float updateTime)
        {
            tankbody.Update(updateTime);
            // A finished non-looping fire animation falls back to idle here.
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
        /// Sets cleardebugdraw to true on any frame in which the tank translates, and leaves it
        /// unchanged otherwise.
        /// </summary>
        public void Update(float updateTime, ref bool cleardebugdraw)
        {
            // While dying, input, movement and collision are all skipped; only the explosion
            // advances.
            if (deathAnimTimeRemaining > 0.0f)
            {
                deathAnimTimeRemaining -= updateTime;

                deathAnim.Update(updateTime);

                if (deathAnimTimeRemaining <= 0.0f)
                {
                    deathAnimTimeRemaining = 0.0f;
                    OnEndDeathAnim();
                }
            }
            else
            {
                UpdateAnimatingObjects(updateTime);

                // Walking backwards keeps RemoveAt from shifting entries that have not been
                // checked yet.
                for (int i = bullets.Count - 1; i >= 0; i--)
                {
                    // bullet marked for delete
                    if (bullets[i].shouldDelete)
                    {
                        bullets.RemoveAt(i);
                    }
                }

                // forward is to the right!
                Vector2 displacement = Vector2.Zero;
                displacement.X = 0.0f;
                // This is the step length for one frame. At rotation 0 the transform leaves it as
                // (0, d), so moving forward subtracts d from pos.Y (up the screen) and
                // currentHeading becomes (0, -1).
                displacement.Y = (speed * updateTime) * 1.35f;

                Matrix displaceMatrix = Matrix.CreateRotationZ(rotation);
                displacement = Vector2.Transform(displacement, displaceMatrix);
                // i think for these rotations i should use delta time, but maybe it's ok to leave it.  it's a pretty high frame rate

                Vector2 heading = Vector2.Zero;
                // This vector is perpendicular to the forward step and is used for sideways
                // movement; at rotation 0 it is (-d, 0), so the both-sticks-left case subtracts d
                // from pos.X.
                heading.X = -displacement.Y;
                heading.Y = displacement.X;

                currentHeading.X = displacement.X;
                currentHeading.Y = -displacement.Y;


                currentHeading.Normalize();

                timeSinceLastShot += updateTime;
                timeSinceLastNuke += updateTime;

                // Only a new press counts, so holding a trigger fires once. While the nuke is
                // aimed the press fires it; otherwise a bullet goes out only if the shot delay has
                // been exceeded.
                if (TheGame.IsNewButtonPress(Buttons.RightTrigger)
                    || TheGame.IsNewButtonPress(Buttons.LeftTrigger))
                {
                    if (nukeRecoveryTime <= 0.0f)
                    {
                        if (isNuking)
                        {
                            FireNuke(currentHeading);
                        }
                        else
                        {
                            if (timeSinceLastShot > TheGame.globals.g_Defines.tankTimeBetweenBullets)
                            {
                                FireBullet(currentHeading);
                            }
                        }
                    }
                }

                // When no active player index is set (-1), the first controller is read.
                int playerIndex = TheGame.globals.g_ActivePlayerIndex;
                if (playerIndex == -1)
                {
                    playerIndex = 0;
                }

                GamePadState currentGamePadState = GamePad.GetState((PlayerIndex)playerIndex);
                GamePadThumbSticks sticks = currentGamePadState.ThumbSticks;

                Vector2 lstick = sticks.Left;
                Vector2 rstick = sticks.Right;

                joystick lJoystick = joystick.zero;
                joystick rJoystick = joystick.zero;

                Vector2 spriteHorizAxis = new Vector2(-1, 0);
                Vector2 spriteVertAxis = new Vector2(1, 0);

                // Comparing squared lengths avoids a square root; a stick inside the dead zone
                // stays zero.
                if (lstick.LengthSquared() > (TheGame.globals.g_Defines.stickDeadZone * TheGame.globals.g_Defines.stickDeadZone))
                {
                    lstick.Normalize();
                    // The dot products are just +x and -x of the unit stick vector. For example,
                    // with a threshold of 0.7, a stick at (0.6, 0.8) passes neither test and,
                    // since Y > 0, counts as up.
                    if (Vector2.Dot(spriteVertAxis, lstick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                    {
                        lJoystick = joystick.right;
                    }
                    else if (Vector2.Dot(spriteHorizAxis, lstick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                    {
                        lJoystick = joystick.left;
                    }
                    else if (lstick.Y > 0)
                    {
                        lJoystick = joystick.up;
                    }
                    else
                    {
                        lJoystick = joystick.down;
                    }
                }

                if (rstick.LengthSquared() > (TheGame.globals.g_Defines.stickDeadZone * TheGame.globals.g_Defines.stickDeadZone))
                {
                    rstick.Normalize();
                    if (Vector2.Dot(spriteVertAxis, rstick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                    {
                        rJoystick = joystick.right;
                    }
                    else if (Vector2.Dot(spriteHorizAxis, rstick) > TheGame.globals.g_Defines.stickHorizontalAngle)
                    {
                        rJoystick = joystick.left;
                    }
                    else if (rstick.Y > 0)
                    {
                        rJoystick = joystick.up;
                    }
                    else
                    {
                        rJoystick = joystick.down;
                    }
                }

                // Keys override the stick, and the later checks win: holding A and W gives up, and
                // holding W and S gives down.
                KeyboardState keyboardState = Keyboard.GetState();
                if (keyboardState.IsKeyDown(Keys.A))
                {
                    lJoystick = joystick.left;
                }

                KeyboardState keyboardState2 = Keyboard.GetState();
                if (keyboardState2.IsKeyDown(Keys.D))
                {
                    lJoystick = joystick.right;
                }

                KeyboardState keyboardState3 = Keyboard.GetState();
                if (keyboardState3.IsKeyDown(Keys.W))
                {
                    lJoystick = joystick.up;
                }

                KeyboardState keyboardState4 = Keyboard.GetState();
                if (keyboardState4.IsKeyDown(Keys.S))
                {
                    lJoystick = joystick.down;
                }

                KeyboardState keyboardState5 = Keyboard.GetState();
                if (keyboardState5.IsKeyDown(Keys.J))
                {
                    rJoystick = joystick.left;
                }

                KeyboardState keyboardState6 = Keyboard.GetState();
                if (keyboardState6.IsKeyDown(Keys.L))
                {
                    rJoystick = joystick.right;
                }

                KeyboardState keyboardState7 = Keyboard.GetState();
                if (keyboardState7.IsKeyDown(Keys.I))
                {
                    rJoystick = joystick.up;
                }

                if (Keyboard.GetState().IsKeyDown(Keys.K))
                {
                    rJoystick = joystick.down;
                }

                Vector2 oldPos = pos;
                bool isMoving = false;

                // This counts down every frame, so after a nuke every input stays locked until
                // nukeRecoveryTime seconds have passed.
                nukeRecoveryTime -= updateTime;

                // A stick with no input shows the idle tread; the movement branches below may
                // replace the animation chosen here.
                if (lJoystick == joystick.zero)
                {
                    leftTread.PlayAnim("idle");
                }

                if (rJoystick == joystick.zero)
                {
                    rightTread.PlayAnim("idle");
                }

                // sticks pushed apart or the bumpers aim the nuke
                if (((rJoystick == joystick.right) && (lJoystick == joystick.left))
                    || GamePad.GetState((PlayerIndex)playerIndex).IsButtonDown(Buttons.LeftShoulder)
                    || GamePad.GetState((PlayerIndex)playerIndex).IsButtonDown(Buttons.RightShoulder))
                {
                    // Aiming starts only once recovery has elapsed and more than 0.75 seconds have
                    // passed since the last nuke. Each later frame with the input held pushes the
                    // marker out by nukeTargetSpeed per second, up to the maximum. The tank does
                    // not move or turn while aiming.
                    if (nukeRecoveryTime <= 0.0f)
                    {
                        if (!isNuking)
                        {
                            if (timeSinceLastNuke > 0.75)
                            {
                                isNuking = true;
                                nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;
                                nukeTarget.Restart();
                            }
                        }
                        else
                        {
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
                    // Releasing the aim input fires the nuke at the current marker distance.
                    if (isNuking)
                    {
                        FireNuke(currentHeading);
                    }
                    else
                    {
                        if (nukeRecoveryTime <= 0.0f)
                        {
                            isNuking = false;
                            nukeTargetDistance = TheGame.globals.g_Defines.nukeTargetMinDistance;

                            // tank movement
                            if ((rJoystick == joystick.left) && (lJoystick == joystick.left))
                            {
                                pos.X += heading.X;
                                pos.Y -= heading.Y;
                                cleardebugdraw = true;
                                leftTread.PlayAnim("left");
                                rightTread.PlayAnim("left");
                                isMoving = true;
                            }
                            else if ((rJoystick == joystick.right) && (lJoystick == joystick.right))
                            {
                                pos.X -= heading.X;
                                pos.Y += heading.Y;
                                cleardebugdraw = true;
                                leftTread.PlayAnim("right");
                                rightTread.PlayAnim("right");
                                isMoving = true;
                            }
                            else if ((rJoystick == joystick.up) && (lJoystick != joystick.down) || (lJoystick == joystick.up) && (rJoystick != joystick.down))
                            {
                                pos.X += displacement.X;
                                pos.Y -= displacement.Y;
                                cleardebugdraw = true;

                                if (lJoystick == joystick.up)
                                    leftTread.PlayAnim("forward");
                                if (rJoystick == joystick.up)
                                    rightTread.PlayAnim("forward");

                                isMoving = true;
                            }
                            else if ((rJoystick == joystick.down) && (lJoystick != joystick.up) || (lJoystick == joystick.down) && (rJoystick != joystick.up))
                            {
                                pos.X -= displacement.X;
                                pos.Y += displacement.Y;
                                cleardebugdraw = true;

                                if (lJoystick == joystick.down)
                                    leftTread.PlayAnim("backward");
                                if (rJoystick == joystick.down)
                                    rightTread.PlayAnim("backward");

                                isMoving = true;
                            }

                            // When only one tread is driven, or the two treads are driven
                            // differently, the tank turns in the matching direction by
                            // rotationSpeed.
                            if ((rJoystick == joystick.up) && (lJoystick != joystick.up)
                                || (lJoystick == joystick.down) && (rJoystick != joystick.down))
                            {
                                rotation += rotationSpeed;

                            }
                            else if ((rJoystick == joystick.down) && (lJoystick != joystick.down)
                                || (lJoystick == joystick.up) && (rJoystick != joystick.up))
                            {
                                rotation -= rotationSpeed;
                            }

                            // The block above has already added rotationSpeed for this case, so
                            // the total is tightTurnRotationMultiplier times rotationSpeed; for
                            // example, a multiplier of 3 gives three times the turn. No
                            // translation case matches these stick positions, so the tank pivots
                            // in place.
                            if (rJoystick == joystick.up
                                && lJoystick == joystick.down)
                            {
                                rotation += (tightTurnRotationMultiplier - 1) * rotationSpeed;
                                rightTread.PlayAnim("forward");
                                leftTread.PlayAnim("backward");

                            }

                            if (rJoystick == joystick.down
                                && lJoystick == joystick.up)
                            {
                                rotation -= (tightTurnRotationMultiplier - 1) * rotationSpeed;
                                leftTread.PlayAnim("forward");
                                rightTread.PlayAnim("backward");

                            }
                        }
                    }
                }

                // Keeps rotation between 0 and 2π whichever way the tank turned.
                while (rotation > TwoPi)
                {
                    rotation -= TwoPi;
                }

                while (rotation < 0)
                {
                    rotation += TwoPi;
                }


                // find closest wall point to use for displacement vector for player shake from decals
                Vector2 relativeVelocityTerrain = Vector2.Zero;

                // Cleared every frame so the camera shakes only on frames where the tank moves
                // over a decal.
                TheGame.globals.g_Camera.isShaking = false;
                // Scales only this frame's movement; for example, a modifier of 0.5 turns a step
                // of (0, -4) into (0, -2).
                if (isMoving && TheGame.globals.g_Decals.IsWithinDecal(pos, radius))
                {
                    Vector2 intendedVelocity = pos;
                    intendedVelocity -= oldPos;

                    intendedVelocity *= TheGame.globals.g_Defines.tankDecalCollisionModifier;

                    pos = oldPos + intendedVelocity;

                    TheGame.globals.g_Camera.isShaking = true;
                }

                // check if we're colliding with the walls, if so don't let us pass through!
                if (TheGame.globals.g_Map.IsMapCollisionRay(oldPos, pos, radius, ref relativeVelocityTerrain, false) == true)
                {
                    // we are colliding with the map, undo all our movement this frame
                    pos = oldPos;
                    // Leaving here skips the enemy test, which has nothing to check once the tank
                    // is back at oldPos.
                    return;
                }

                // check collision with enemies
                Enemy enemyCollision = TheGame.globals.g_Enemies.CheckCollision(oldPos, pos, radius, ref relativeVelocityTerrain, false, null);
                // Blocking is all that happens here; touching an enemy does not damage the tank.
                if (enemyCollision != null)
                {
                    // undo all our movement this frame
                    pos = oldPos;
                }
            }
        }

        /// <summary>
        /// Any projectile that reaches this method kills the tank; the projectile's values are not
        /// read.
        /// </summary>
        public void ApplyDamage(Projectile damageProjectile)
        {
            KillPlayer();
        }

        protected void FireBullet(Vector2 heading)
        {
            // Bullets are only added while the count is below the cap, so this equality test is
            // enough to stop at 3 live bullets.
            if (bullets.Count == maxNumBullets)
            {
                // already at max bullets for the screen
                return;
            }

            // Player bullets collide with the map, with ground enemies and with enemy projectiles.
            CollisionFlags testFlags = CollisionFlags.Map;
            testFlags |= CollisionFlags.EnemyGround;
            testFlags |= CollisionFlags.EnemyProjectile;

            Projectile proj = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, true);

            proj.position = pos;

            // bullets start in front of tank
            proj.position += heading * TheGame.globals.g_Defines.tankBulletOffset * TheGame.globals.g_Defines.tankScale;

            proj.heading = heading;
            // The sprite angle is the negated tank rotation, matching the flipped Y used for
            // currentHeading.
            proj.rotation = -rotation;
            proj.speed = TheGame.globals.g_Defines.playerProjectileSpeed;
            proj.collisionFlags = testFlags;
            timeSinceLastShot = 0.0f;
            bullets.Add(proj);

            TheGame.globals.g_Audio.PlaySound("TankBullet");
            tankbody.PlayAnim("fire", true);

        }

        protected void FireNuke(Vector2 heading)
        {
            // The cast relies on the manager returning a NukeProjectile for this projectile type.
            NukeProjectile proj = (NukeProjectile)TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.NukeProjectile, true);

            proj.position = pos;

            // bullets start in front of tank
            proj.position += heading * TheGame.globals.g_Defines.tankBulletOffset * TheGame.globals.g_Defines.tankScale;

            proj.heading = heading;
            proj.rotation = -rotation;
            proj.speed = TheGame.globals.g_Defines.playerProjectileSpeed * 0.9f;
            // The nuke spawns tankBulletOffset * tankScale ahead of the tank, so it covers the
            // remaining distance and then self-destructs at the marker. For example, a distance of
            // 300, a scaled offset of 20 and a speed of 200 give (300 - 20) / 200 = 1.4 seconds.
            proj.selfDestructTimer = (nukeTargetDistance - TheGame.globals.g_Defines.tankBulletOffset * TheGame.globals.g_Defines.tankScale) / proj.speed;
            proj.totalTravelTimer = proj.selfDestructTimer;
            timeSinceLastNuke = 0.0f;
            // Resetting the shot timer as well makes a nuke also start the bullet delay.
            timeSinceLastShot = 0.0f;

            // Locks firing, aiming and movement until Update has counted this back down to zero.
            nukeRecoveryTime = TheGame.globals.g_Defines.nukeRecoveryTime;
            isNuking = false;

            TheGame.globals.g_Audio.PlaySound("TankBullet");
            tankbody.PlayAnim("fire", true);
        }
    }
}
