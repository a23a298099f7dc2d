/*
 * Gathers the game's tuning numbers as public, mutable fields on one shared instance, reached
 * through Globals.g_Defines.
 */
using System;
using Microsoft.Xna.Framework;


namespace TheGameNamespace
{
    public class GlobalDefines
    {
	    public float stickDeadZone                = 0.4f;
	    public float stickHorizontalAngle         = 0.5735f;
	    public float tankSpeed                    = 190.0f; 
        public float tankDecalCollisionModifier   = 0.7f;
	    public float enemyTankSpeed               = 120.0f;
	    public float tankScale                    = 1.0f;
	    public float tankRotationSpeed            = 0.011f; // these rotations are very small because their uses values so high
	    public float tankTightTurnMultiplier      = 1.85f;
	    public float  tankTreadAnimFPS             = 6.0f;
	    public float tankBulletOffset             = 55.0f;
	    public float projectileSpeed              = 230.0f;
	    public float playerProjectileSpeed        = 525.0f;
        public float timeBetweenBullets           = 0.2f;
        public float tankTimeBetweenBullets       = 0.25f;
        public float enemyReloadTime              = 3f;
        /// <summary>
        /// PI / 2 radians is a quarter turn, 90 degrees, per second.
        /// </summary>
        public float enemyRadiansPerSecond        = (float)Math.PI / 2;
        /// <summary>
        /// TheGame's constructor multiplies this, the two distances below and both nuke target
        /// distances by 1 / gameScreenScale, so in play 600 becomes 800, 680 about 906.7 and 710
        /// about 946.7.
        /// </summary>
        public float maxEnemyAttackDistance       = 600;
        public float maxEnemyBossAttackDistance   = 680;
        public float maxEnemyThinkDistance        = 710;

        public float nukeDuration                 = 0.375f;
	    /// <summary>
	    /// Scaled at startup like the enemy distances: 100 becomes about 133.3 and 500 about 666.7.
	    /// </summary>
	    public float nukeTargetMinDistance        = 100;
        public float nukeTargetMaxDistance        = 500;
	    public float nukeTargetSpeed              = 475;
	    public float nukeRadius                   = 150;
        public float nukeRecoveryTime             = 0.25f;

	    public float gameScreenScale              = 0.75f;

        public int   musicVolume                  = 50;
        public int   gameVolume                   = 50;

	    public int nukeDamage                     = 650;

        public float animFPS                      = 15.0f;
        public int maxTrialLevelIndex             = 3;

        public float bulletRadiusSmall            = 15f;
        /// <summary>
        /// PI / 15 radians is 12 degrees.
        /// </summary>
        public float bulletRandomAngle            = (float)Math.PI / 15.0f;

        public float initialGameTime      = 150.1f;  // timer goes to 2 decimal points.   second decimal point is to account for an intial update

        public int degreesToDigitize      = 10;

        public float screenFlashTime              = 0.4f;

        /// <summary>
        /// Matches the 1280 back buffer width that TheGame requests.
        /// </summary>
        public int viewableScreenWidth            = 1280;

    }
}
