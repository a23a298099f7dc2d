/*
 * Tuning values for the game, kept in one shared instance, Globals.g_Defines, that other classes
 * read at use time. Some values change after creation. TheGame's constructor divides the enemy
 * attack, boss attack, think and nuke target distances by gameScreenScale, and the settings screen
 * steps the two volumes. For those fields, the numbers written here are not the ones the rest of
 * the game reads.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace TheGameNamespace
{
    public class GlobalDefines
    {
        public float                                stickDeadZone = 0.4f;
        public float                                stickHorizontalAngle = 0.5735f;
        public float                                tankSpeed = 135.0f;
        public float                                tankDecalCollisionModifier = 0.7f;
        public float                                enemyTankSpeed = 115.0f;
        public float                                tankScale = 1.0f;
        public float                                tankRotationSpeed = 0.009f;
        public float                                tankTightTurnMultiplier = 1.75f;
        public float                                tankTreadAnimFPS = 6.0f;
        public float                                tankBulletOffset = 55.0f;
        public float                                projectileSpeed = 180.0f;
        public float                                playerProjectileSpeed = 450.0f;
        public float                                timeBetweenBullets = 0.2f;
        public float                                tankTimeBetweenBullets = 0.25f;
        public float                                enemyReloadTime = 2.75f;
        /// <summary>
        /// PI/2 radians, which is 90 degrees per second.
        /// </summary>
        public float                                enemyRadiansPerSecond = (float)( Math.PI / 2.0f );
        /// <summary>
        /// Divided by gameScreenScale at startup: 600 / 0.75 = 800.
        /// </summary>
        public float                                maxEnemyAttackDistance = 600.0f;
        public float                                maxEnemyBossAttackDistance = 680.0f;
        public float                                maxEnemyThinkDistance = (float)710;
        public float                                nukeDuration = 0.375f;
        /// <summary>
        /// Also rescaled at startup: the minimum of 100 becomes about 133.3 and the maximum of 500
        /// about 666.7.
        /// </summary>
        public float                                nukeTargetMinDistance = 100.0f;
        public float                                nukeTargetMaxDistance = 500.0f;
        public float                                nukeTargetSpeed = 425.0f;
        public float                                nukeRadius = 150.0f;
        public float                                nukeRecoveryTime = 0.25f;
        /// <summary>
        /// Divisor for the distance rescale in TheGame's constructor; a smaller scale makes those
        /// distances larger.
        /// </summary>
        public float                                gameScreenScale = 0.75f;
        /// <summary>
        /// The settings screen steps this by 10 within 0 to 100; starting from 50 it lands exactly
        /// on 0, 10, ... 100, as does gameVolume.
        /// </summary>
        public int                                  musicVolume = 50;
        public int                                  gameVolume = 50;
        public int                                  nukeDamage = 650;
        public float                                animFPS = 15.0f;
        public int                                  maxTrialLevelIndex = 2;

        public float                                bulletRadiusSmall = 15.0f;
        /// <summary>
        /// PI/15 radians, which is 12 degrees.
        /// </summary>
        public float                                bulletRandomAngle = (float)( Math.PI / 15.0 );
        public float                                initialGameTime = 150.1f;
        public int                                  degreesToDigitize = 10;

        /// <summary>
        /// Seconds the HUD flash lasts after FlashScreen is called.
        /// </summary>
        public float                                screenFlashTime = 0.4f;
        /// <summary>
        /// Width of the centred column the HUD lays out in; on a 1280-wide viewport it spans x 280
        /// to 1000.
        /// </summary>
        public int viewableScreenWidth = 720;
    }
}
