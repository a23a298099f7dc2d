/*
 * Tracks a run's countdown timer, score, lives and level order, and drives level starts, restarts
 * and victories. InitializeLevels builds two parallel lists of level names and starting times: 21
 * campaign entries, then 30 survival entries. StartGame applies difficulty settings, calls
 * StartSpawn and loads the level. StartNextLevel banks the level score and calls StartLevel, and
 * RestartLevel reruns StartGame and then restores values saved at level start. Update counts the
 * timer down, and at zero it either awards a survival victory or kills the player; most state is
 * written through TheGame.globals.g_GameMode rather than through this.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace TheGameNamespace
{
	public class GameMode
	{
		/// <summary>
		/// Reduced by Update's elapsed time and clamped at zero, where the level ends.
		/// </summary>
		public float	timeRemaining;
		/// <summary>
		/// Starting timer value for the current level, difficulty offset included; StartSpawn
		/// copies it back into timeRemaining.
		/// </summary>
		protected float	timeRemainingLevelDefault;

		/// <summary>
		/// Points for the current level only; added to totalScore when moving to the next level or
		/// on final victory.
		/// </summary>
		public int		score;

		public int		totalScore;

		public int		lives;
		/// <summary>
		/// Snapshots taken when a level starts, which RestartLevel puts back after StartGame resets
		/// them.
		/// </summary>
		public int		livesAtLevelStart;
		public int		scoreAtLevelStart;

		/// <summary>
		/// In StartGame, Normal, NoBomb and BombOnly share settings, and so do Hard and Nightmare.
		/// </summary>
		public enum GameType
		{
			Easy,
			Normal,
			Hard,
			NoBomb,
			BombOnly,
			Survival,
			Nightmare,
		};
		public GameType	currentGameType;

		/// <summary>
		/// Copied into playerTank.numShotsToKill on every start or restart: 2 on Easy, 1 otherwise.
		/// </summary>
		public int		shotsToKillTankAtLevelStart;

		/// <summary>
		/// Index into both saveLevelNames and levelInitialTimes.
		/// </summary>
		public int		currentSaveLevelIndex;

		/// <summary>
		/// Campaign end is exclusive: 21 is the campaign entry count, so HandleVictory treats index
		/// 20 as the last campaign level.
		/// </summary>
		public int		campaignStartIndex;
		public int		campaignEndIndex;

		/// <summary>
		/// Survival end is inclusive: 21 + 29 = 50, the index of the 30th survival entry.
		/// </summary>
		public int		survivalStartIndex;
		public int		survivalEndIndex;
		
		/// <summary>
		/// Parallel lists: the time at index i belongs to the level named at index i.
		/// </summary>
		public List<string>	saveLevelNames;
		public List<float>	levelInitialTimes;

		/// <summary>
		/// Initialize reads g_Defines, so TheGame.globals must be set up before a GameMode is
		/// built.
		/// </summary>
		public GameMode()
		{
			Initialize();
			InitializeLevels();
		}

		/// <summary>
		/// Writes the same map and enemy files to two locations: the working folder and the game's
		/// level folder, which Load Level reads. File names are the level name plus "map.txt" or
		/// "enemy.txt".
		/// </summary>
		public void WriteLevel(string levelName)
		{
			TheGame.globals.g_Map.WriteMapFile("./" + levelName + "map.txt");
			TheGame.globals.g_Enemies.WriteEnemyFile("./" + levelName + "enemy.txt");
			TheGame.globals.g_Map.WriteMapFile("Content/Levels/" + levelName + "map.txt");
			TheGame.globals.g_Enemies.WriteEnemyFile("Content/Levels/" + levelName + "enemy.txt");
		}

		/// <summary>
		/// Rebuilds both lists from scratch and resets the current index to the first level.
		/// </summary>
		public void InitializeLevels()
		{
			currentSaveLevelIndex = 0;

			saveLevelNames		= new List<string>();
			levelInitialTimes	= new List<float>();

			// Most campaign times are this base plus an offset, e.g. Query gets base − 55, while
			// PlugIn (220.1) and Loop (60.1) are fixed.
			float	tempLevelTime	= TheGame.globals.g_Defines.initialGameTime;
			
			saveLevelNames.Add("Begin");	
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Query");			
			levelInitialTimes.Add(tempLevelTime - 55);

			saveLevelNames.Add("PlugIn");			
			levelInitialTimes.Add(220.1f);

			saveLevelNames.Add("Jump");			
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Loop");
			levelInitialTimes.Add(60.1f);

			saveLevelNames.Add("Source");
			levelInitialTimes.Add(tempLevelTime);		

			saveLevelNames.Add("NoOp");			
			levelInitialTimes.Add(tempLevelTime + 15);

			saveLevelNames.Add("Algorithm");			
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Callback");			
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Static");		
			levelInitialTimes.Add(tempLevelTime + 25);

			saveLevelNames.Add("Pattern");			
			levelInitialTimes.Add(tempLevelTime + 45);

			saveLevelNames.Add("Shell");		
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Kernel");		
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Main");		
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Parameter");		
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Thread");		
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Stack");		
			levelInitialTimes.Add(tempLevelTime + 90);

			saveLevelNames.Add("Factory");		
			levelInitialTimes.Add(tempLevelTime);

			saveLevelNames.Add("Macro");		
			levelInitialTimes.Add(tempLevelTime + 15);

			saveLevelNames.Add("Handle");		
			levelInitialTimes.Add(tempLevelTime + 45);

			saveLevelNames.Add("End");
			levelInitialTimes.Add(tempLevelTime + 50);

			campaignStartIndex  = 0;
			campaignEndIndex    = 21;

			survivalStartIndex  = 21;
			survivalEndIndex    = survivalStartIndex + 29;

			float		survivalInitTimes	= 30.1f;
			// Adds 30 entries, names padded to two digits: 5 gives "Survival05", 12 gives
			// "Survival12"; all start at 30.1.
			for ( int survLevel = 1; survLevel < 31; survLevel++ )
			{
				string	name = "Survival";

				if ( survLevel < 10 )
				{
					name += "0";
				}

				name += survLevel;

				saveLevelNames.Add(name);
				levelInitialTimes.Add(survivalInitTimes);
			}
		}

		/// <summary>
		/// Sets defaults for a fresh run: base timer, zero scores, 3 lives, 1 shot; the game type
		/// and level lists are not touched.
		/// </summary>
		public void Initialize()
		{
			timeRemaining				= TheGame.globals.g_Defines.initialGameTime;
			timeRemainingLevelDefault	= timeRemaining;

			score						= 0;
			scoreAtLevelStart			= 0;

			totalScore					= 0;

			lives						= 3;
			livesAtLevelStart			= 3;

			shotsToKillTankAtLevelStart	= 1;
		}

		/// <summary>
		/// No bounds check; a negative amount lowers the score.
		/// </summary>
		public void IncrementScore( int amount )
		{
			score			= score + amount;
		}

		/// <summary>
		/// The check is strict, so a timer landing exactly on zero triggers only on a later call.
		/// </summary>
		public void Update ( float updateTime )
		{
			timeRemaining			-= updateTime;

			if ( timeRemaining < 0 )
			{
				timeRemaining = 0;
				// In Survival, outlasting the timer is the win, worth 100 points; in every other
				// mode it costs the player's life.
				if (TheGame.globals.g_GameMode.currentGameType == GameType.Survival)
				{
					IncrementScore(100);
					TheGame.globals.g_GameMode.HandleVictory();
				}
				else
				{
					TheGame.playerTank.KillPlayer();
				}
			}
		}

		/// <summary>
		/// An out-of-range index returns without changing any state. Example: Easy on "Begin" gives
		/// initialGameTime + 30, 5 lives and 2 shots; Hard gives initialGameTime − 15 and 1 life.
		/// </summary>
		public void StartGame( GameType gameType, int levelIndex )
		{
			if (levelIndex < 0 || levelIndex >= saveLevelNames.Count)
			{
				return;
			}
			currentSaveLevelIndex	= levelIndex;
			currentGameType			= gameType;
			switch ( gameType )
			{
				case GameType.Easy:
					TheGame.globals.g_GameMode.timeRemaining		= levelInitialTimes[currentSaveLevelIndex] + 30.0f;
					TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
					TheGame.globals.g_GameMode.lives				= 5;
					TheGame.globals.g_GameMode.livesAtLevelStart	= TheGame.globals.g_GameMode.lives;
					// The chained assignment sets the tank's value and its level-start snapshot
					// together.
					TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart	= TheGame.playerTank.numShotsToKill	= 2;
					TheGame.globals.g_GameMode.score				= 0;
					TheGame.globals.g_GameMode.totalScore			= 0;
					TheGame.globals.g_GameMode.scoreAtLevelStart	= 0;
					// StartSpawn resets timeRemaining from timeRemainingLevelDefault, so the
					// default must be set first, as done above.
					TheGame.globals.g_GameMode.StartSpawn(true);
				break;

				case GameType.Normal:
				case GameType.NoBomb:
				case GameType.BombOnly:
					TheGame.globals.g_GameMode.timeRemaining		= levelInitialTimes[currentSaveLevelIndex];
					TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
					TheGame.globals.g_GameMode.lives				= 3;
					TheGame.globals.g_GameMode.livesAtLevelStart	= TheGame.globals.g_GameMode.lives;
					TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart	= TheGame.playerTank.numShotsToKill	= 1;
					TheGame.globals.g_GameMode.score				= 0;
					TheGame.globals.g_GameMode.totalScore			= 0;
					TheGame.globals.g_GameMode.scoreAtLevelStart	= 0;
					TheGame.globals.g_GameMode.StartSpawn(true);
				break;

				case GameType.Hard:
				case GameType.Nightmare:
					TheGame.globals.g_GameMode.timeRemaining		= levelInitialTimes[currentSaveLevelIndex] - 15.0f;
					TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
					TheGame.globals.g_GameMode.lives				= 1;
					TheGame.globals.g_GameMode.livesAtLevelStart	= TheGame.globals.g_GameMode.lives;
					TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart	= TheGame.playerTank.numShotsToKill	= 1;
					TheGame.globals.g_GameMode.score				= 0;
					TheGame.globals.g_GameMode.totalScore			= 0;
					TheGame.globals.g_GameMode.scoreAtLevelStart	= 0;
					TheGame.globals.g_GameMode.StartSpawn(true);
				break;

				case GameType.Survival:
					TheGame.globals.g_GameMode.timeRemaining		= levelInitialTimes[currentSaveLevelIndex];
					TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
					TheGame.globals.g_GameMode.lives				= 1;
					TheGame.globals.g_GameMode.livesAtLevelStart	= TheGame.globals.g_GameMode.lives;
					TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart	= TheGame.playerTank.numShotsToKill	= 1;
					TheGame.globals.g_GameMode.score				= 0;
					TheGame.globals.g_GameMode.totalScore			= 0;
					TheGame.globals.g_GameMode.scoreAtLevelStart	= 0;
					TheGame.globals.g_GameMode.StartSpawn(true);
				break;
			}

			// Loads by name only after the switch has applied the settings.
			TheGame.LoadLevel(saveLevelNames[currentSaveLevelIndex]);
		}

		/// <summary>
		/// Snapshots are read before StartGame because it zeroes the scores and resets lives to the
		/// mode default. Example: a Normal level started with 2 lives comes back with 3 from
		/// StartGame, then 2 after the restore. Unlike StartLevel, this path does not call
		/// UnloadCurrentLevel and always restarts music.
		/// </summary>
		public void RestartLevel()
		{
			int		livesAtStart			= TheGame.globals.g_GameMode.livesAtLevelStart;
			int		levelScoreLevelStart	= TheGame.globals.g_GameMode.scoreAtLevelStart;
			int		originalScore			= TheGame.globals.g_GameMode.totalScore;
			StartGame(currentGameType, currentSaveLevelIndex);

			TheGame.globals.g_GameMode.totalScore		= originalScore;
			lives						= livesAtStart;
			livesAtLevelStart			= livesAtStart;
			scoreAtLevelStart			= levelScoreLevelStart;
			score						= levelScoreLevelStart;

			// StartGame has just rewritten shotsToKillTankAtLevelStart, so this applies the mode
			// default.
			TheGame.playerTank.numShotsToKill				= TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart;
		}

		/// <summary>
		/// Unloads first. Survival passes false to ResetTank and StartSpawn, so music keeps playing
		/// between survival levels. Times come from levelIndex but the loaded name comes from
		/// currentSaveLevelIndex; StartNextLevel passes the same value for both.
		/// </summary>
		public void StartLevel( int levelIndex )
		{
			if (levelIndex < 0 || levelIndex >= saveLevelNames.Count)
			{
				return;
			}
			TheGame.UnloadCurrentLevel();

			bool		startNewEnemies		= true;
			if ( TheGame.globals.g_GameMode.currentGameType == GameType.Survival )
			{
				startNewEnemies					= false;
			}

			TheGame.playerTank.ResetTank(startNewEnemies);
			TheGame.playerTank.rotation							= 0.0f;

			TheGame.globals.g_GameMode.timeRemainingLevelDefault		= levelInitialTimes[levelIndex];
			// The difficulty's time bonus or penalty, as StartGame gives it.
			if ( currentGameType == GameType.Easy )
			{
				TheGame.globals.g_GameMode.timeRemainingLevelDefault	+= 30.0f;
			}
			if ( currentGameType == GameType.Hard || currentGameType == GameType.Nightmare )
			{
				TheGame.globals.g_GameMode.timeRemainingLevelDefault	-= 15.0f;
			}
			TheGame.globals.g_GameMode.timeRemaining					= TheGame.globals.g_GameMode.timeRemainingLevelDefault;
			// Saved here so RestartLevel can restore lives and score as they were on entry.
			TheGame.globals.g_GameMode.livesAtLevelStart					= TheGame.globals.g_GameMode.lives;
			TheGame.globals.g_GameMode.scoreAtLevelStart					= TheGame.globals.g_GameMode.score;
			TheGame.playerTank.numShotsToKill							= TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart;

			// StartSpawn copies timeRemainingLevelDefault into timeRemaining again.
			TheGame.globals.g_GameMode.StartSpawn(startNewEnemies);

			TheGame.LoadLevel(saveLevelNames[currentSaveLevelIndex]);
		}

		/// <summary>
		/// The index is advanced before the bounds check, so past the last entry it stays at
		/// saveLevelNames.Count and nothing else changes.
		/// </summary>
		public void StartNextLevel()
		{
			currentSaveLevelIndex++;
			if ( currentSaveLevelIndex  >= saveLevelNames.Count )
			{
				return;
			}

			// Banked before StartLevel, which takes the zeroed score as the new level-start
			// snapshot.
			TheGame.globals.g_GameMode.totalScore							+= TheGame.globals.g_GameMode.score;
			TheGame.globals.g_GameMode.score								= 0;
			StartLevel(currentSaveLevelIndex);
		}

		public void HandleVictory()
		{
			// Final level: index 20 outside Survival, index 50 in Survival; the game type decides
			// which range applies.
			if ( ((currentSaveLevelIndex == (campaignEndIndex - 1)) && TheGame.globals.g_GameMode.currentGameType != GameType.Survival)
				||
				(currentSaveLevelIndex == survivalEndIndex && TheGame.globals.g_GameMode.currentGameType == GameType.Survival) )
			{
				// Only the final victory banks here; for other victories the score is banked later
				// by StartNextLevel.
				TheGame.globals.g_GameMode.totalScore						+= TheGame.globals.g_GameMode.score;
				TheGame.globals.g_GameMode.score							= 0;
				TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.EndGameVictory);
			}
			else
			{
				TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Victory);
			}
		}

		/// <summary>
		/// Stops game sounds, optionally switches music, clears projectiles and effects, resets
		/// enemy attacks and resets the timer, so callers set timeRemainingLevelDefault beforehand.
		/// </summary>
		public void StartSpawn( bool playMusic )
		{
			TheGame.globals.g_SpawnCountdown.StartCountdown();
			TheGame.globals.g_Audio.StopGameSounds();

			if ( playMusic == true )
			{
				TheGame.globals.g_Audio.StopMusic();
				// Only results 0 and 1 pick a track; any other value leaves the music stopped.
				int		randomSong			= TheGame.globals.g_Random.Next(2);

				if ( randomSong == 0 )
				{
					TheGame.globals.g_Audio.PlayMusic("LevelMusic02");
				}

				if ( randomSong == 1 )
				{
					TheGame.globals.g_Audio.PlayMusic("LevelMusic03");
				}
			}

			TheGame.globals.g_Projectiles.ClearList();
			TheGame.globals.g_FX.ClearList();
			TheGame.globals.g_Enemies.ResetAllEnemyAttackValues();

			TheGame.globals.g_GameMode.timeRemaining					= TheGame.globals.g_GameMode.timeRemainingLevelDefault;
		}
	}
}
