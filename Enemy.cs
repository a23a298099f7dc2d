using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;




namespace TheGameNamespace
{
    /// <summary>
    /// Base for all enemies; subclasses override drawing, update, type and death behaviour.
    /// </summary>
    public class Enemy : AttanckGameObject
    {
        public Vector2 pos = Vector2.Zero;
        public float rotation; // Clockwise is positive.
        /// <summary>
        /// Defaults to half a map tile, so a standard enemy fills one tile.
        /// </summary>
        public float radius = TheGame.globals.g_Map.GetMapTextureSize() / 2.0f;

        /// <summary>
        /// health above zero means alive; OnDeath runs once, when damage first takes it to zero or
        /// below.
        /// </summary>
        public int health = 10; // Health at 0 is dead.
        /// <summary>
        /// Added to the game score when the enemy dies.
        /// </summary>
        public int score = 100;
        public bool isBoss;

        protected EnemyManager.EnemyType type;

        // Death effects
        public List<FX> deathEffects;

        public AttackValues attackValues;

        /// <summary>
        /// This should be overridden by child classes.
        /// </summary>
        public Enemy()
        {
            deathEffects = new List<FX>();
        }

        /// <summary>
        /// This should be overridden by child classes. We can't do everything in the constructor.
        /// </summary>
        /// <param name="initPos"></param>
        /// <param name="initRot"></param>
        public virtual void InitializePosAndRot(Vector2 initPos, float initRot)
        {
        }

        /// <summary>
        /// Fill in what type this is.
        /// </summary>
        /// <returns></returns>
        public EnemyManager.EnemyType GetEnemyType()
        {
            return type;
        }

        /// <summary>
        /// Some enemies might not want to be shot.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanBulletsHit()
        {
            return true;
        }

        /// <summary>
        /// Nuke might not destroy this. Strong material?
        /// </summary>
        /// <returns></returns>
        public virtual bool CanNukeHit()
        {
            return true;
        }

        /// <summary>
        /// Some enemies might not be walked into
        /// </summary>
        public virtual bool IsCollideable()
        {
            return true;
        }

        public virtual bool IsFlying()
        {
            return false;
        }

        /// <summary>
        /// Every enemy will need to have a way to draw themselves.
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="worldPos"></param>
        /// <param name="screenPos"></param>
        /// <param name="scale"></param>
        /// <param name="worldRotation"></param>
        /// <param name="depth"></param>
        public virtual void Draw(SpriteBatch spriteBatch, Vector2 worldPos, Vector2 screenPos, float scale,
            float worldRotation, float depth)
        {
        }

        /// <summary>
        /// This is the internal way to update a given enemy.
        /// </summary>
        public virtual void Update(float updateTime)
        {
        }

        public virtual void ResetAttackValues()
        {
            if (attackValues != null)
            {
                attackValues.ResetAttackValues();
            }
        }

        public virtual void OnDeath()
        {
            TheGame.globals.g_GameMode.IncrementScore(score);
            CreateDeathFX();
            PlayDeathSound();
        }

        public virtual void PlayDeathSound()
        {
            TheGame.globals.g_Audio.PlaySound("ExplosionMedium");
        }

        public virtual void CreateDeathDecal()
        {
            Decal decal = TheGame.globals.g_Decals.CreateDecal(DecalManager.DecalType.SmallRubble, true);
            decal.position = pos;
            decal.rotation = rotation;
        }

        public virtual void CreateDeathFX()
        {
        }

        /// <summary>
        /// Wait until we have no death effects to steal the playDeathAudio signal.
        /// </summary>
        /// <param name="updateTime"></param>
        public virtual void UpdateDeadState(float updateTime)
        {
            for (int i = deathEffects.Count - 1; i >= 0; i--)
            {
                if (deathEffects[i].shouldDelete == true)
                    deathEffects.RemoveAt(i);
            }

            if (deathEffects.Count == 0)
            {
                CreateDeathDecal();
                MarkForDelete();

                if (isBoss == true)
                    TheGame.globals.g_Enemies.CheckVictoryConditions();
            }
        }

        public float DigitizeRotation(float rotation)
        {
            while (rotation < 0.0f)
                rotation += (float)Math.PI * 2.0f;
            while (rotation > ((float)Math.PI * 2.0f))
                rotation -= (float)Math.PI * 2.0f;

            int degrees = (int)((rotation * 180.0f) / (float)Math.PI);
            // A degreesToDigitize of zero would divide by zero.
            int convert = TheGame.globals.g_Defines.degreesToDigitize;
            degrees += convert / 2;
            degrees /= convert;
            degrees *= convert;
            rotation = (degrees / 180.0f * (float)Math.PI);

            return rotation;
        }

        /// <summary>
        /// For all enemies to fill in.
        /// </summary>
        public virtual void WriteEnemyDataToStream(StreamWriter enemyWriter)
        {
            // Write out the generic enemy info
            enemyWriter.WriteLine(pos.X.ToString(CultureInfo.InvariantCulture));
            enemyWriter.WriteLine(pos.Y.ToString(CultureInfo.InvariantCulture));
            enemyWriter.WriteLine(rotation.ToString(CultureInfo.InvariantCulture));
            enemyWriter.WriteLine((int)type);
        }

        /// <summary>
        /// For all enemies to fill in.
        /// </summary>
        public virtual void ReadEnemyDataFromStream(StreamReader enemyReader)
        {
            // Parse the file for this given enemy's data.
            string tempValue;

            tempValue = enemyReader.ReadLine();
            pos.X = Single.Parse(tempValue, CultureInfo.InvariantCulture);

            tempValue = enemyReader.ReadLine();
            pos.Y = Single.Parse(tempValue, CultureInfo.InvariantCulture);

            tempValue = enemyReader.ReadLine();
            rotation = Single.Parse(tempValue, CultureInfo.InvariantCulture);

            tempValue = enemyReader.ReadLine();
            // The type number is cast without a range check.
            type = (EnemyManager.EnemyType)Int32.Parse(tempValue);
        }

        public virtual void ApplyDamage(int damageAmount)
        {
            // Damage to an already dead enemy is ignored, so score and effects are not given
            // twice.
            if (health > 0)
            {
                health -= damageAmount;
                if (health <= 0)
                {
                    OnDeath();
                }
            }
        }

        public override bool ShouldDraw()
        {
            if (base.ShouldDraw() == false)
                return false;

            // An enemy at exactly zero health still draws, which lets it show while its death
            // effects play.
            if (health < 0)
                return false;

            return IsCloseToPlayer(pos, -1.0f);
        }

        public override bool ShouldUpdate()
        {
            if (base.ShouldUpdate() == false)
                return false;

            return IsCloseToPlayer(pos, -1.0f);
        }
    }
}
