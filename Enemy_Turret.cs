/*
 * Defines the enemy types of a tank game: stationary turrets that aim at the player tank and fire
 * bursts, breakable barriers, and a MultiShot that sprays projectiles when it dies. Each turret's
 * Update advances its AttackValues timers once per frame. It then calls IsReadyToAttack and
 * StartAttack, then CanContinueAttack and ContinueAttack, and finally FireBullet. Subclasses of
 * Turret_Small reuse its Update and Draw and change the burst size, the projectiles and the death
 * effects. Turret_Sparkle is the exception among them: it keeps the AttackValues built by its base
 * constructor, while the others replace the sprites and AttackValues. All of them reach shared
 * game state through TheGame.globals.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
  /// <summary>
  /// Burst timer owned by one enemy, cycling reloading → ready → attacking → reloading. Nothing
  /// leaves ready except StartAttack, so a ready enemy can wait any number of frames until its
  /// owner decides the target is in range.
  /// </summary>
  public class AttackValues
  {
    public enum attackEnum
    {
      ready,
      reloading,
      attacking,
    };

    /// <summary>
    /// Shots fired so far in the current burst, compared with numBulletsToFire. A burst of 3 ends
    /// when this reaches 3.
    /// </summary>
    public float currentBullet = 0;
    public float numBulletsToFire = 1;
    /// <summary>
    /// Countdown until the next shot of a burst. A shot is allowed once it is zero or below.
    /// </summary>
    public float currentAttackTime;
    public float timeBetweenBullets = TheGame.globals.g_Defines.timeBetweenBullets;
    /// <summary>
    /// Read only by Reload after a burst. The constructor and ResetAttackValues seed the countdown
    /// from the global define instead, so changing this field, as Turret_Spin does, affects only
    /// reloads after the first burst.
    /// </summary>
    public float reloadTime = TheGame.globals.g_Defines.enemyReloadTime;
    public float currentReloadTime = TheGame.globals.g_Defines.enemyReloadTime;
    public Vector2 attackHeading = Vector2.Zero;
    /// <summary>
    /// Starting in reloading makes a new enemy wait out a countdown before its first burst.
    /// </summary>
    public attackEnum attackState= attackEnum.reloading;

    public AttackValues()
    {
      // Overwrites the field initializer with the global reload time plus a random extra in [0,
      // 1), so enemies created together reach ready on different frames.
      currentReloadTime = TheGame.globals.g_Defines.enemyReloadTime + (float)(1 * TheGame.globals.g_Random.NextDouble());
     }

    public void ResetAttackValues()
    {
      // Drops any burst in progress. currentBullet and currentAttackTime keep their old values
      // until StartAttack resets them.
      attackState = attackEnum.reloading;
      currentReloadTime = TheGame.globals.g_Defines.enemyReloadTime + (float)(1 * TheGame.globals.g_Random.NextDouble());
    }

    /// <summary>
    /// Call once per frame, before the attack queries. For example, with currentReloadTime 2.3 and
    /// updateTime 0.5, the countdown goes 1.8, 1.3, 0.8, 0.3, -0.2, and the state becomes ready on
    /// the fifth call. Returns true while ready.
    /// </summary>
    public bool Update(float updateTime)
    {
      if (attackState == attackEnum.reloading)
      {
        currentReloadTime -= updateTime;
        // The test is strict, so a countdown landing exactly on zero needs one more frame.
        if (currentReloadTime < 0)
        {
          attackState = attackEnum.ready;
        }
      }

      // A state that just became ready is not attacking, so the two branches never both act in the
      // same call.
      if (attackState == attackEnum.attacking)
      {
        currentAttackTime -= updateTime;
      }

      return attackState == attackEnum.ready;
    }

    public bool IsReadyToAttack()
    {
      return attackState == attackEnum.ready;
    }

    /// <summary>
    /// True only mid-burst, with shots left and the gap since the last shot used up. StartAttack
    /// zeroes the timer, so the first shot is allowed on the same frame the burst starts.
    /// </summary>
    public bool CanContinueAttack()
    {
      if (attackState != attackEnum.attacking)
      {
        return false;
      }

      if (currentBullet >= numBulletsToFire)
      {
        return false;
      }

      if (currentAttackTime > 0)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Records one shot by rearming the gap timer and counting the bullet. With numBulletsToFire 3,
    /// shots come at the start, after one gap, and after two gaps. The third sets currentBullet to
    /// 3 and calls Reload, so CanContinueAttack returns false afterwards.
    /// </summary>
    public void ContinueAttack()
    {
      if (attackState != attackEnum.attacking)
      {
        return;
      }

      currentAttackTime = timeBetweenBullets;
      currentBullet += 1;
     
      if (currentBullet >= numBulletsToFire)
      {
        Reload();
      }
    }

    public void Reload()
    {
      attackState = attackEnum.reloading;
      // Uses this instance's reloadTime plus a random extra in [0, 1).
      currentReloadTime = reloadTime + (float)(1 * TheGame.globals.g_Random.NextDouble());
    }


    /// <summary>
    /// The heading is fixed for the whole burst. Every bullet of it flies along this one randomized
    /// direction, even if the target moves.
    /// </summary>
    public void StartAttack(Vector2 inheading)
    {
      attackState = attackEnum.attacking;
      currentAttackTime = 0;
      currentBullet = 0;
      attackHeading = inheading;
      RandomizeHeading(ref attackHeading);
    }

    /// <summary>
    /// Rotates the heading about Z by a uniform angle in [-bulletRandomAngle/2,
    /// bulletRandomAngle/2). A rotation keeps length, so a unit heading stays unit.
    /// </summary>
    public void RandomizeHeading(ref Vector2 heading)
    {
      Matrix mat = Matrix.CreateRotationZ(TheGame.globals.g_Defines.bulletRandomAngle * (float)TheGame.globals.g_Random.NextDouble() - TheGame.globals.g_Defines.bulletRandomAngle / 2.0f);
      heading = Vector2.Transform(heading, mat);
    }
  };



  /// <summary>
  /// Stationary turret built from a base sprite and a gun sprite. The gun turns toward the player
  /// each frame and fires 3-bullet bursts when the player is within maxAttackDistance.
  /// </summary>
  public class Turret_Small : Enemy
  {
    public SpriteAnimatingObject machineGunBase;
    public SpriteAnimatingObject machineGun;
    public float turretRotation;
    public float maxAttackDistance = TheGame.globals.g_Defines.maxEnemyAttackDistance;

    public Turret_Small()
    {
      machineGunBase = new SpriteAnimatingObject();
      machineGun = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.Turret_Small;
      score = 1000;

      attackValues = new AttackValues();
      attackValues.numBulletsToFire = 3;
      
      machineGunBase.AddAnim("idle", "Textures/Enemies/Turret_Small_Base", 1, TheGame.globals.g_AnimFPS, true);
      machineGunBase.PlayAnim("idle");

      machineGun.AddAnim("idle", "Textures/Enemies/Turret_Small_Idle", 1, TheGame.globals.g_AnimFPS, true);
      machineGun.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize() / 2.0f;
    }

    public override void Draw(SpriteBatch spriteBatch,
      Vector2 worldPos, Vector2 screenPos,
      float scale, float worldRotation, float depth)
    {
      if ((type == EnemyManager.EnemyType.None) ||
        !ShouldDraw())
      {
        return;
      }


      // World-to-screen transform: take the offset from the camera's world position, rotate it by
      // the world rotation, then move it to the screen anchor.
      Vector2 pos2screen = pos;
      Matrix mat = Matrix.CreateRotationZ(worldRotation);
      pos2screen -= worldPos;
      pos2screen = Vector2.Transform(pos2screen, mat);
      pos2screen += screenPos;

      machineGunBase.Draw(spriteBatch, pos2screen, scale, worldRotation + rotation, depth);
      // The gun adds turretRotation on top of the body rotation. Its depth is 0.01 off the base's,
      // so the two sprites sit on separate layers.
      machineGun.Draw(spriteBatch, pos2screen, scale, worldRotation + rotation + turretRotation, depth - .010f);
    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.SmallTurret, true);
      decal.position = pos;
      decal.rotation = turretRotation;
    }

    public override void CreateDeathFX()
    {
      // Only the first call creates an explosion. While deathEffects holds it, later calls add
      // nothing.
      if (deathEffects.Count > 0)
      {
        return;
      }

      FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
      fx.SetPos(pos);
      fx.rotation = 0;
      // The effect's rotation is the negative of the player tank's rotation.
      fx.rotation -= TheGame.playerTank.rotation;
      deathEffects.Add(fx);
    }


    public override void Update(float updateTime)
    {
      if (shouldDelete || type == EnemyManager.EnemyType.None)
      {
        return;
      }

      if (health <= 0)
      {
        UpdateDeadState(updateTime);
        return;
      }

      // Timers advance before the ShouldUpdate gate, so reloads keep counting down even on frames
      // that skip the rest.
      attackValues.Update(updateTime);

      // A burst that has already begun still finishes when ShouldUpdate is false. Only aiming and
      // starting new bursts are skipped.
      if (( ! ShouldUpdate()) && (attackValues.attackState != AttackValues.attackEnum.attacking))
      {
        return;
      }

      // get the heading toward the player
      Vector2 heading = TheGame.playerTank.pos - pos;
      // The squared length is compared with maxAttackDistance squared below, which avoids a square
      // root.
      float distanceFromPlayer = heading.LengthSquared();
      heading.Normalize();

      // The result equals the heading's angle plus a quarter turn. A player to the right, (1,0),
      // gives π/2. Above, (0,-1), gives π/2 − π/2 = 0. Below, (0,1), gives π. To the left, (-1,0),
      // gives 3π/2. The sign of heading.Y picks the side of the X axis that acos alone can't tell
      // apart, and the range is [-π/2, 3π/2].
      turretRotation = (float)Math.PI / 2.0f;
      float radAngle = (float)Math.Acos(heading.X);

      if (heading.Y < 0)
      { //0 to 180
        turretRotation -= radAngle;
      }
      else
      { // 180 to 360
        turretRotation += radAngle;
      }

      turretRotation = DigitizeRotation(turretRotation);

      // While out of range the state stays ready, and the check is retried every frame. The sound
      // plays once per burst, not once per bullet.
      if (attackValues.IsReadyToAttack() && distanceFromPlayer < maxAttackDistance * maxAttackDistance)
      {
        attackValues.StartAttack(heading);
        TheGame.globals.g_Audio.PlaySound("EnemyFire");
      }

      // This runs in the same frame as StartAttack, so the first bullet leaves at once.
      if (attackValues.CanContinueAttack())
      {
        attackValues.ContinueAttack();
        // FireBullet is virtual, so Turret_Sparkle, Turret3Way and Turret_Boss fire their own
        // patterns through this same Update.
        FireBullet();
      }

      machineGunBase.Update(updateTime);
      machineGun.Update(updateTime);
    }

    /// <summary>
    /// Fires one small bullet from the turret's centre along the burst heading, flagged to collide
    /// with the map and with tanks.
    /// </summary>
    public virtual void FireBullet()
    {
      CollisionFlags collisionFlags = CollisionFlags.Map;
      collisionFlags |= CollisionFlags.Tank;

      Projectile projectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, false);
      Vector2 p = pos;

      projectile.position = p;
      projectile.heading = attackValues.attackHeading;
      projectile.speed = TheGame.globals.g_Defines.projectileSpeed;
      projectile.collisionFlags = collisionFlags;
      projectile.radius = TheGame.globals.g_Defines.bulletRadiusSmall;
    }


    /// <summary>
    /// Writes four lines in a fixed order: X, Y, turret rotation, then the enemy type as an
    /// integer. Reordering them changes the saved record layout.
    /// </summary>
    public override void WriteEnemyDataToStream(System.IO.StreamWriter enemyWriter)
    {
      enemyWriter.WriteLine(pos.X);
      enemyWriter.WriteLine(pos.Y);
      enemyWriter.WriteLine(turretRotation);
      enemyWriter.WriteLine((int)type);
    }

    /// <summary>
    /// The starting angle goes only into turretRotation, and the body rotation is cleared. The
    /// angle holds until the first live Update re-aims the gun.
    /// </summary>
    public override void InitializePosAndRot(Vector2 initPos, float initRot)
    {
      turretRotation = initRot;
      rotation = 0;
    }

  };


  /// <summary>
  /// Its gun spins at a steady rate instead of tracking the player. Range only decides when a
  /// 20-bullet burst begins, and each bullet goes where the gun points. turretRotation and
  /// FireBullet are hidden with new, so inherited members such as WriteEnemyDataToStream still see
  /// the base field.
  /// </summary>
  public class Turret_Spin : Turret_Small
  {
    /// <summary>
    /// analogTurretRotation is the continuous spin angle. The hiding turretRotation is its
    /// digitized copy, used for drawing, the decal and bullet direction.
    /// </summary>
    public float analogRotation;
    public float analogTurretRotation;
    public new float turretRotation;
    public float radiansPerSecond = TheGame.globals.g_Defines.enemyRadiansPerSecond;

    public Turret_Spin()
    {
      // The Turret_Small constructor has already run; these lines replace its sprites and
      // AttackValues.
      machineGunBase = new SpriteAnimatingObject();
      machineGun = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.Turret_Spin;
      health = 400;
      score = 4500;

      attackValues = new AttackValues();
      attackValues.numBulletsToFire = 20;
      // Scales only the reload used after each burst; the first countdown still comes from the
      // global define.
      attackValues.reloadTime *= 1.5f;

      machineGunBase.AddAnim("idle", "Textures/Enemies/Turret_Spin_Base", 1, TheGame.globals.g_AnimFPS, true);
      machineGunBase.PlayAnim("idle");

      machineGun.AddAnim("idle", "Textures/Enemies/Turret_Spin_Idle", 1, TheGame.globals.g_AnimFPS, true);
      machineGun.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize() / 2.0f;
    }

    public override void InitializePosAndRot(Vector2 initPos, float initRot)
    {
      analogRotation = initRot;
      turretRotation = initRot;
      analogTurretRotation = initRot;
      // The hidden base field is what WriteEnemyDataToStream saves.
      base.turretRotation = initRot;
    }

    public override void Draw(SpriteBatch spriteBatch,
      Vector2 worldPos, Vector2 screenPos,
      float scale, float worldRotation, float depth)
    {
      if ((type == EnemyManager.EnemyType.None) ||
        !ShouldDraw())
      {
        return;
      }


      Vector2 pos2screen = pos;
      Matrix mat = Matrix.CreateRotationZ(worldRotation);
      pos2screen -= worldPos;
      pos2screen = Vector2.Transform(pos2screen, mat);
      pos2screen += screenPos;

      machineGunBase.Draw(spriteBatch, pos2screen, scale, worldRotation + rotation, depth);
      // The body rotation is not added here, so the spin angle alone sets the gun's direction
      // relative to the world.
      machineGun.Draw(spriteBatch, pos2screen, scale, worldRotation + turretRotation, depth - .002f);
    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.TurretSpin, true);
      decal.position = pos;
      decal.rotation = turretRotation;
    }

    /// <summary>
    /// Follows Turret_Small.Update but without aiming and without a sound at burst start;
    /// FireBullet plays a sound for every bullet instead.
    /// </summary>
    public override void Update(float updateTime)
    {
      if (shouldDelete || type == EnemyManager.EnemyType.None)
      {
        return;
      }

      if (health <= 0)
      {
        UpdateDeadState(updateTime);
        return;
      }

      attackValues.Update(updateTime);

      if ((!ShouldUpdate()) && (attackValues.attackState != AttackValues.attackEnum.attacking))
      {
        return;
      }

      // get the heading toward the player
      Vector2 heading = TheGame.playerTank.pos - pos;
      float distanceFromPlayer = heading.LengthSquared();
      heading.Normalize();

      if (attackValues.IsReadyToAttack() && distanceFromPlayer < maxAttackDistance * maxAttackDistance)
      {
        attackValues.StartAttack(heading);
      }

      // Firing happens before the angle advances below, so each bullet uses the previous frame's
      // turretRotation.
      if (attackValues.CanContinueAttack())
      {
        attackValues.ContinueAttack();
        // Inside this class the call binds to Turret_Spin's own FireBullet, which hides the base
        // one.
        FireBullet();
      }

      machineGunBase.Update(updateTime);
      machineGun.Update(updateTime);

      // Advances 1.1 × radiansPerSecond per unit of updateTime. For example, radiansPerSecond 2
      // with updateTime 0.5 adds 1.1 radians.
      analogTurretRotation += radiansPerSecond * 1.1f * updateTime;

      // Only values above 2π are wrapped; a negative angle would be left as is.
      while (analogTurretRotation > MathHelper.TwoPi)
      {
        analogTurretRotation -= MathHelper.TwoPi;
      }

      turretRotation = analogTurretRotation;
      turretRotation = DigitizeRotation(turretRotation);
    }

    /// <summary>
    /// The heading is the +X unit vector rotated by turretRotation, with no random spread;
    /// attackValues.attackHeading is ignored. The projectile's rotation is set to the same angle.
    /// </summary>
    public new virtual void FireBullet()
    {
      CollisionFlags collisionFlags = CollisionFlags.Map;
      collisionFlags |= CollisionFlags.Tank;

      Projectile projectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SolidBullet, false);
      Vector2 p = pos;

      projectile.position = p;

      Vector2 heading = new Vector2(1, 0);
      Matrix mat = Matrix.CreateRotationZ(turretRotation);
      heading = Vector2.Transform(heading, mat);

      projectile.heading = heading;
      projectile.rotation = turretRotation;
      projectile.speed = TheGame.globals.g_Defines.projectileSpeed;
      projectile.collisionFlags = collisionFlags;

      TheGame.globals.g_Audio.PlaySound("EnemyBulletShort");
    }


  };



  /// <summary>
  /// Keeps the AttackValues from the Turret_Small constructor, changing only the burst size to 1.
  /// It reuses the base Update and fires one Sparkle projectile per burst.
  /// </summary>
  public class Turret_Sparkle : Turret_Small
  {
    public Turret_Sparkle()
    {
      type = EnemyManager.EnemyType.Turret_Sparkle;
      attackValues.numBulletsToFire = 1;
      score = 2500;

      machineGunBase = new SpriteAnimatingObject();
      machineGun = new SpriteAnimatingObject();

      machineGunBase.AddAnim("idle", "Textures/Enemies/Turret_Small_Base", 1, TheGame.globals.g_AnimFPS, true);
      machineGunBase.PlayAnim("idle");

      // Three frames, played at a third of the global frame rate.
      machineGun.AddAnim("idle", "Textures/Enemies/tank_large_sparkle", 3, TheGame.globals.g_AnimFPS / 3.0f, true);
      machineGun.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize() / 2.0f;
    }

    /// <summary>
    /// This turret leaves no decal when destroyed.
    /// </summary>
    public override void CreateDeathDecal()
    {
    }


    public override void Update(float updateTime)
    {
      base.Update(updateTime);
      // base.Update has already used its aiming to pick the burst heading. Zeroing afterwards only
      // keeps the gun sprite unrotated.
      turretRotation = 0;
    }

    public override void FireBullet()
    {
      // Only the tank flag is set, so unlike the other turret bullets this projectile is not
      // flagged to collide with the map.
      CollisionFlags collisionFlags = CollisionFlags.Tank;

      Projectile projectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.Sparkle, false);
      Vector2 p = pos;

      projectile.position = p;
      projectile.heading = attackValues.attackHeading;
      projectile.speed = TheGame.globals.g_Defines.projectileSpeed;
      projectile.collisionFlags = collisionFlags;

      // Plays on every shot, on top of the EnemyFire sound that base Update plays when a burst
      // starts.
      TheGame.globals.g_Audio.PlaySound("MultiShot");
    }
  };




  /// <summary>
  /// Fires one-shot bursts in which each shot is a fan of three small bullets.
  /// </summary>
  public class Turret3Way : Turret_Small
  {
    public Turret3Way()
    {
      machineGunBase = new SpriteAnimatingObject();
      machineGun = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.Turret_3Way;
      score = 1250;

      attackValues = new AttackValues();
      attackValues.numBulletsToFire = 1;

      machineGunBase.AddAnim("idle", "Textures/Enemies/Turret_Small_Base", 1, TheGame.globals.g_AnimFPS, true);
      machineGunBase.PlayAnim("idle");

      machineGun.AddAnim("idle", "Textures/Enemies/Turret3Way_Idle", 1, TheGame.globals.g_AnimFPS, true);
      machineGun.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize() / 2.0f;

    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.Turret3Way, true);
      decal.position = pos;
      decal.rotation = turretRotation;
    }

    public override void FireBullet()
    {
      CollisionFlags collisionFlags = CollisionFlags.Map;
      collisionFlags |= CollisionFlags.Tank;

      // Bullet i=0 follows the burst heading. i=1 is rotated by +0.349 radians (about 20°) and i=2
      // by −0.349, so the fan spans about 40°.
      for (int i = 0; i < 3; i++)
      {
        Projectile projectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, false);
        Vector2 p = pos;

        projectile.position = p;
        projectile.heading = attackValues.attackHeading;

        if (i != 0)
        {
          float angle = 0.349f;

          if (i == 2)
          {
            angle *= -1;
          }

          Vector2 turretHeading = attackValues.attackHeading;
          Matrix mat = Matrix.CreateRotationZ(angle);
          turretHeading = Vector2.Transform(turretHeading, mat);
          projectile.heading = turretHeading;
        }

        projectile.speed = TheGame.globals.g_Defines.projectileSpeed;
        projectile.collisionFlags = collisionFlags;
        projectile.radius = TheGame.globals.g_Defines.bulletRadiusSmall;
      }

    }
  };



  /// <summary>
  /// Neither aims nor fires; its Update only drives the death sequence once health reaches zero.
  /// Its radius is a quarter of the map texture size, half the large barrier's.
  /// </summary>
  public class BreakableBarrier_Small : Enemy
  {
    public SpriteAnimatingObject barrier;

    public BreakableBarrier_Small()
    {
      barrier = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.BarrierBreakable_Small;
      score = 100;

      attackValues = new AttackValues();
      // Its Update never reads attackValues; the object exists only to fill the shared field.
      attackValues.numBulletsToFire = 0;

      barrier.AddAnim("idle", "Textures/Enemies/Breakable_Barrier_Small", 1, TheGame.globals.g_AnimFPS, true);
      barrier.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize() / 4.0f;
    }

    public override void Draw(SpriteBatch spriteBatch,
      Vector2 worldPos, Vector2 screenPos,
      float scale, float worldRotation, float depth)
    {
      if ((type == EnemyManager.EnemyType.None) ||
        !ShouldDraw())
      {
        return;
      }

      Vector2 pos2screen = pos;
      Matrix mat = Matrix.CreateRotationZ(worldRotation);
      pos2screen -= worldPos;
      pos2screen = Vector2.Transform(pos2screen, mat);
      pos2screen += screenPos;

      barrier.Draw(spriteBatch, pos2screen, scale, worldRotation + rotation, depth);
    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.BarrierSmall, true);
      decal.position = pos;
      decal.rotation = rotation;
    }

    public override void PlayDeathSound()
    {
      TheGame.globals.g_Audio.PlaySound("ExplosionSmall");
    }

    /// <summary>
    /// One small explosion. The count guard stops repeated calls from adding more.
    /// </summary>
    public override void CreateDeathFX()
    {
      if (deathEffects.Count > 0)
      {
        return;
      }

      FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Small);
      fx.SetPos(pos);
      fx.rotation = 0;
      deathEffects.Add(fx);
    }


    public override void Update(float updateTime)
    {
      if (shouldDelete || type == EnemyManager.EnemyType.None)
      {
        return;
      }

      if (health <= 0)
      {
        UpdateDeadState(updateTime);
        return;
      }
    }
  };



  /// <summary>
  /// Same behaviour as the small barrier, with twice the radius, a medium explosion and a medium
  /// explosion sound.
  /// </summary>
  public class BreakableBarrier_Large : Enemy
  {
    public SpriteAnimatingObject barrier;

    public BreakableBarrier_Large()
    {
      barrier = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.BarrierBreakable_Large;
      score = 350;

      attackValues = new AttackValues();
      attackValues.numBulletsToFire = 0;

      barrier.AddAnim("idle", "Textures/Enemies/Breakable_Barrier_Large", 1, TheGame.globals.g_AnimFPS, true);
      barrier.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize() / 2.0f;
    }


    public override void Draw(SpriteBatch spriteBatch,
      Vector2 worldPos, Vector2 screenPos,
      float scale, float worldRotation, float depth)
    {
      if ((type == EnemyManager.EnemyType.None) ||
        !ShouldDraw())
      {
        return;
      }


      Vector2 pos2screen = pos;
      Matrix mat = Matrix.CreateRotationZ(worldRotation);
      pos2screen -= worldPos;
      pos2screen = Vector2.Transform(pos2screen, mat);
      pos2screen += screenPos;

      barrier.Draw(spriteBatch, pos2screen, scale, worldRotation + rotation, depth);
    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.BarrierLarge, true);
      decal.position = pos;
      decal.rotation = rotation;
    }

    public override void PlayDeathSound()
    {
      TheGame.globals.g_Audio.PlaySound("ExplosionMedium");
    }

    public override void CreateDeathFX()
    {
      if (deathEffects.Count > 0)
      {
        return;
      }

      FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
      fx.SetPos(pos);
      fx.rotation = 0;
      deathEffects.Add(fx);
    }



    public override void Update(float updateTime)
    {
      if (shouldDelete || type == EnemyManager.EnemyType.None)
      {
        return;
      }

      if (health <= 0)
      {
        UpdateDeadState(updateTime);
        return;
      }
    }
  };




  /// <summary>
  /// Does nothing while alive. When it dies, OnDeath sprays rays in a full circle.
  /// </summary>
  public class MultiShot : Enemy
  {
    public SpriteAnimatingObject multishot;

    public MultiShot()
    {
      multishot = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.MultiShot;

      attackValues = new AttackValues();
      attackValues.numBulletsToFire = 0;

      multishot.AddAnim("idle", "Textures/Enemies/multishot_idle", 1, TheGame.globals.g_AnimFPS, true);
      multishot.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize() / 2.0f;

      score = 250;
    }

    public override void Draw(SpriteBatch spriteBatch,
      Vector2 worldPos, Vector2 screenPos,
      float scale, float worldRotation, float depth)
    {
      if ((type == EnemyManager.EnemyType.None) ||
        !ShouldDraw())
      {
        return;
      }


      Vector2 pos2screen = pos;
      Matrix mat = Matrix.CreateRotationZ(worldRotation);
      pos2screen -= worldPos;
      pos2screen = Vector2.Transform(pos2screen, mat);
      pos2screen += screenPos;

      multishot.Draw(spriteBatch, pos2screen, scale, worldRotation + rotation, depth);
    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.MultishotRubble, true);
      decal.position = pos;
      decal.rotation = rotation;
    }

    public override void PlayDeathSound()
    {
      TheGame.globals.g_Audio.PlaySound("MultiShot");
    }

    public override void CreateDeathFX()
    {
      if (deathEffects.Count > 0)
      {
        return;
      }

      FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);
      fx.SetPos(pos);
      fx.rotation = 0;
      deathEffects.Add(fx);
    }

    /// <summary>
    /// The step is 2π/16 = π/8 (22.5°). Ray i=0 goes along +X, i=4 at π/2, i=8 at π, and the last
    /// at 15π/8. Each ray's rotation equals its heading angle. All 16 are created before
    /// base.OnDeath runs.
    /// </summary>
    public override void OnDeath()
    {
      float startAngle = 0;
      float deltaAngle = MathHelper.TwoPi / 16.0f;

      Vector2 shootHeading = Vector2.Zero;
      shootHeading.X = 1;

      Vector2 heading = Vector2.Zero;

      for (int i = 0; i < 16; i++)
      {
        Projectile bullet = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.TildeRay);
        bullet.rotation = startAngle;
        bullet.position = pos;
        bullet.speed = TheGame.globals.g_Defines.projectileSpeed;

        Matrix mat = Matrix.CreateRotationZ(startAngle);
        heading = shootHeading;
        heading = Vector2.Transform(heading, mat);

        bullet.heading = heading;
        
        CollisionFlags colFlags = CollisionFlags.Map;
        colFlags |= CollisionFlags.Tank;
        bullet.collisionFlags = colFlags;

        startAngle += deltaAngle;
      }

      base.OnDeath();
    }

    public override void Update(float updateTime)
    {
      if (shouldDelete || type == EnemyManager.EnemyType.None)
      {
        return;
      }

      if (health <= 0)
      {
        UpdateDeadState(updateTime);
        return;
      }

    }
  };









  /// <summary>
  /// Boss turret with longer range and a larger radius. Each shot of its 3-shot burst is three
  /// projectiles spread across a wide barrel.
  /// </summary>
  public class Turret_Boss : Turret_Small
  {
    public Turret_Boss()
    {
      health = 2400;
      isBoss = true;
      score = 22500;
      // The Turret_Small constructor has already set the normal range; this replaces it with the
      // boss range.
      maxAttackDistance = TheGame.globals.g_Defines.maxEnemyBossAttackDistance;

      machineGunBase = new SpriteAnimatingObject();
      machineGun = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.Turret_Boss;

      attackValues = new AttackValues();
      attackValues.numBulletsToFire = 3;

      machineGunBase.AddAnim("idle", "Textures/Enemies/turretBoss_base", 1, TheGame.globals.g_AnimFPS, true);
      machineGunBase.PlayAnim("idle");

      machineGun.AddAnim("idle", "Textures/Enemies/turretBoss_idle", 1, TheGame.globals.g_AnimFPS, true);
      machineGun.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize();
    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.TurretBossRubble, true);
      decal.position = pos;
      decal.rotation = turretRotation;
    }
    
    public override void CreateDeathFX()
    {
      if (deathEffects.Count > 0)
      {
        return;
      }

      // Four explosions at the corners of a 90×90 square around pos. i=0 at (−45,−45). i=1 moves X
      // by +90 to (45,−45). i=2 moves X by −90 and Y by +90 to (−45,45). i=3 moves X by +90 to
      // (45,45).
      Vector2 location = pos;
      location.X -= 45f;
      location.Y -= 45f;

      for (int i = 0; i < 4; i++)
      {
        FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);

        if (i == 1)
        {
          location.X += 90;
        }
        if (i == 2)
        {
          location.X -= 90;
        }
        if (i == 3)
        {
          location.X += 90;
        }

        if (i == 2)
        {
          location.Y += 90;
        }

        fx.SetPos(location);
        fx.rotation = 0;
        fx.rotation -= TheGame.playerTank.rotation;
        deathEffects.Add(fx);
      }
    }

    public override void PlayDeathSound()
    {
      TheGame.globals.g_Audio.PlaySound("ExplosionMedium");
    }

    public override void FireBullet()
    {
      CollisionFlags collisionFlags = CollisionFlags.Map;
      collisionFlags |= CollisionFlags.Tank;

      Vector2[] bulletPos = new Vector2[3];
      Vector2 sideways = Vector2.Zero;
      // Sideways is the burst heading turned a quarter turn, (−h.Y, h.X). The outer bullets start
      // 43 units to either side and 10 units behind the centre, and the middle one starts at pos.
      sideways.Y = attackValues.attackHeading.X;
      sideways.X = -attackValues.attackHeading.Y;
      sideways.Normalize();
      
      Vector2 behind = attackValues.attackHeading;
      behind *= -1;
      behind.Normalize();
      behind *= 10;
      sideways *= 43;

      bulletPos[0] = pos;
      bulletPos[1] = pos;
      bulletPos[2] = pos;

      bulletPos[0] += sideways;
      bulletPos[0] += behind;

      bulletPos[2] -= sideways;
      bulletPos[2] += behind;

      // Back to unit length, so the 0.15 tilt below doesn't depend on the 43-unit offset.
      sideways.Normalize();

      for (int i = 0; i < 3; i++)
      {
        Projectile projectile = null;

        // The outer two are small bullets and the middle one is a TildeRay.
        if (i != 1)
        {
          projectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.SmallBullet, false);
        }
        else
        {
          projectile = TheGame.globals.g_Projectiles.CreateProjectile(ProjectileManager.ProjectileType.TildeRay, false);
        }

        projectile.position = bulletPos[i];
        projectile.heading = attackValues.attackHeading;

        // Each outer bullet tilts toward its own side by 0.15 of the perpendicular, about 8.5°, so
        // the three spread apart.
        if (i == 0)
        {
          projectile.heading += sideways * 0.15f;
        }
        if (i == 2)
        {
          projectile.heading -= sideways * 0.15f;
        }

        projectile.speed = TheGame.globals.g_Defines.projectileSpeed;
        projectile.collisionFlags = collisionFlags;
        projectile.radius = TheGame.globals.g_Defines.bulletRadiusSmall;
        
        // All three share one rotation taken from the gun angle plus a quarter turn, not from
        // their individually tilted headings.
        projectile.rotation = turretRotation + ((float)Math.PI / 2.0f);
      }

    }
  };





  /// <summary>
  /// Boss health and range with 5-bullet bursts of Turret_Small's single bullet. It uses the boss
  /// base sprite with the small gun and the small turret's decal.
  /// </summary>
  public class Turret_Boss_Small : Turret_Small
  {
    public Turret_Boss_Small()
    {
      health = 1800;
      isBoss = true;
      score = 15000;
      maxAttackDistance = TheGame.globals.g_Defines.maxEnemyBossAttackDistance;

      machineGunBase = new SpriteAnimatingObject();
      machineGun = new SpriteAnimatingObject();

      type = EnemyManager.EnemyType.Turret_Boss_Small;

      attackValues = new AttackValues();
      attackValues.numBulletsToFire = 5;

      machineGunBase.AddAnim("idle", "Textures/Enemies/turretBoss_base", 1, TheGame.globals.g_AnimFPS, true);
      machineGunBase.PlayAnim("idle");

      machineGun.AddAnim("idle", "Textures/Enemies/Turret_Small_Idle", 1, TheGame.globals.g_AnimFPS, true);
      machineGun.PlayAnim("idle");

      radius = TheGame.globals.g_Map.GetMapTextureSize();
    }

    public override void CreateDeathDecal()
    {
      Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.SmallTurret, true);
      decal.position = pos;
      decal.rotation = turretRotation;
    }
    
    public override void CreateDeathFX()
    {
      if (deathEffects.Count > 0)
      {
        return;
      }

      // Same four-corner pattern as Turret_Boss: (−45,−45), (45,−45), (−45,45), (45,45) around
      // pos.
      Vector2 location = pos;
      location.X -= 45f;
      location.Y -= 45f;

      for (int i = 0; i < 4; i++)
      {
        FX fx = TheGame.globals.g_FX.CreateFX(FXManager.FXType.Explosion_Medium);

        if (i == 1)
        {
          location.X += 90;
        }
        if (i == 2)
        {
          location.X -= 90;
        }
        if (i == 3)
        {
          location.X += 90;
        }

        if (i == 2)
        {
          location.Y += 90;
        }

        fx.SetPos(location);
        fx.rotation = 0;
        fx.rotation -= TheGame.playerTank.rotation;
        deathEffects.Add(fx);
      }
    }

    public override void PlayDeathSound()
    {
      TheGame.globals.g_Audio.PlaySound("ExplosionMedium");
    }
  };


}
