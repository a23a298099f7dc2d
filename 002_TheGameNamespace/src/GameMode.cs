/*
 * Tracks a run through a fixed, ordered list of levels: the level clock, per-level and accumulated
 * score, lives, and how many shots the player tank can take. InitializeLevels builds parallel
 * lists of level names and starting times, and every start path indexes both by
 * currentSaveLevelIndex. StartGame resets everything for a chosen difficulty, StartLevel and
 * StartNextLevel carry lives and score forward, and RestartLevel replays the current level from
 * its saved starting values. Update drains the clock; at zero it either ends the level as a win in
 * Survival or kills the player. Most methods write through TheGame.globals.g_GameMode rather than
 * this, so their effects line up only when this object is that instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TheGameNamespace;

namespace TheGameNamespace
{
    public class GameMode
    {
        /// <summary>
        /// Time left on the level clock, in the units Update receives; it is clamped at 0 when it
        /// runs out.
        /// </summary>
        public float timeRemaining;
        /// <summary>
        /// The clock value StartSpawn restores, so every respawn within a level starts again with
        /// the full level time.
        /// </summary>
        protected float timeRemainingLevelDefault;
        /// <summary>
        /// Score for the current level only; StartNextLevel and the final victory add it to
        /// totalScore and then zero it.
        /// </summary>
        public int score;
        public int totalScore;
        public int lives;
        /// <summary>
        /// Lives and score captured when a level begins, so RestartLevel can replay the level from
        /// them.
        /// </summary>
        public int livesAtLevelStart;
        public int scoreAtLevelStart;
        public GameType currentGameType;
        /// <summary>
        /// Applied to the player tank's numShotsToKill at each start and restart: 2 on Easy, 1
        /// otherwise.
        /// </summary>
        public int shotsToKillTankAtLevelStart;

        public int currentSaveLevelIndex;
        /// <summary>
        /// Campaign levels are indices 0 to 13; campaignEndIndex is exclusive, so HandleVictory
        /// treats 13 as the last.
        /// </summary>
        public int campaignStartIndex;
        public int campaignEndIndex;
        /// <summary>
        /// Survival levels run from 14 to survivalEndIndex inclusive, the 30 entries the loop in
        /// InitializeLevels adds.
        /// </summary>
        public int survivalStartIndex;
        public int survivalEndIndex;
        /// <summary>
        /// Entry i of levelInitialTimes is the starting clock for the level named by entry i here.
        /// </summary>
        public List<string> saveLevelNames;
        public List<float> levelInitialTimes;

        public GameMode()
        {
            Initialize();
            InitializeLevels();
        }

        /// <summary>
        /// Writes the current map and enemy layout twice, once relative to the working directory
        /// and once into a fixed content folder, as levelName plus "map.txt" or "enemy.txt".
        /// </summary>
        public void WriteLevel(string levelName)
        {
            TheGame.globals.g_Map.WriteMapFile(".\\" + levelName + "map.txt");
            TheGame.globals.g_Enemies.WriteEnemyFile(".\\" + levelName + "enemy.txt");
            TheGame.globals.g_Map.WriteMapFile("C:\\sd\\xna\\SpriteDraw\\SpriteDraw\\SpriteDrawContent\\Levels\\" + levelName + "map.txt");
            TheGame.globals.g_Enemies.WriteEnemyFile("C:\\sd\\xna\\SpriteDraw\\SpriteDraw\\SpriteDrawContent\\Levels\\" + levelName + "enemy.txt");
        }

        public void InitializeLevels()
        {
            currentSaveLevelIndex = 0;
            saveLevelNames = new List<string>();
            levelInitialTimes = new List<float>();
            // Campaign times are this default or offsets from it; two levels use fixed times
            // instead.
            float defaultInitialTime = TheGame.globals.g_Defines.initialGameTime;

            saveLevelNames.Add("Hello World"); levelInitialTimes.Add(defaultInitialTime);
            saveLevelNames.Add("Printf"); levelInitialTimes.Add(220.1f);
            saveLevelNames.Add("For Each"); levelInitialTimes.Add(60.1f);
            saveLevelNames.Add("Do While"); levelInitialTimes.Add(defaultInitialTime);
            saveLevelNames.Add("Arrays"); levelInitialTimes.Add(defaultInitialTime);
            saveLevelNames.Add("Linked List"); levelInitialTimes.Add(defaultInitialTime + 45);
            saveLevelNames.Add("Flood Fill"); levelInitialTimes.Add(defaultInitialTime + 45);
            saveLevelNames.Add("B Tree"); levelInitialTimes.Add(defaultInitialTime + 25);
            saveLevelNames.Add("Towers of Hanoi"); levelInitialTimes.Add(defaultInitialTime);
            saveLevelNames.Add("Recursion"); levelInitialTimes.Add(defaultInitialTime + 65);
            saveLevelNames.Add("Compression"); levelInitialTimes.Add(defaultInitialTime);
            saveLevelNames.Add("Bubble Sort"); levelInitialTimes.Add(defaultInitialTime);
            saveLevelNames.Add("Hash Table"); levelInitialTimes.Add(defaultInitialTime + 10);
            saveLevelNames.Add("LIFO"); levelInitialTimes.Add(defaultInitialTime + 45);

            // These bounds are literals and must stay in step with the 14 campaign entries above
            // and the 30 survival entries below.
            campaignStartIndex = 0;
            campaignEndIndex = 14;

            survivalStartIndex = 14;
            survivalEndIndex = 43;

            float defaultSurvivalTime = 30.1f;

            // The zero pad keeps names two digits wide: i = 7 gives "Survival07" and i = 12 gives
            // "Survival12".
            for (int i = 1; i < 31; i++)
            {
                string name = "Survival";
                if (i < 10)
                {
                    name += "0";
                }

                name += i;
                saveLevelNames.Add(name); levelInitialTimes.Add(defaultSurvivalTime);
            }

        }
        /// <summary>
        /// Called by the constructor before InitializeLevels; StartGame later overwrites these
        /// values for the chosen difficulty.
        /// </summary>
        public void Initialize()
        {
            timeRemaining = TheGame.globals.g_Defines.initialGameTime;
            timeRemainingLevelDefault = timeRemaining;
            score = 0;
            scoreAtLevelStart = 0;
            totalScore = 0;
            lives = 3;
            livesAtLevelStart = 3;
            shotsToKillTankAtLevelStart = 1;
        }
        public void IncrementScore(int amount)
        {
            score += amount;
        }
        public void Update(float updateTime)
        {
            timeRemaining -= updateTime;
            // Because the clock is clamped to 0, this branch runs again on any later call with a
            // positive updateTime unless the clock is refilled first.
            if (timeRemaining < 0)
            {
                timeRemaining = 0;
                // In Survival, outlasting the clock is the goal, so time-out awards 100 points and
                // counts as a win; in every other mode it kills the player.
                if(TheGame.globals.g_GameMode.currentGameType == GameType.Survival){
                    IncrementScore(100);
                    TheGame.globals.g_GameMode.HandleVictory();
                } else {
                    TheGame.playerTank.KillPlayer();
                }
            }
        }
        /// <summary>
        /// Normal, NoBomb and BombOnly share identical settings in StartGame.
        /// </summary>
        public enum GameType
        {
            Easy,
            Normal,
            Hard,
            NoBomb,
            BombOnly,
            Survival
        }
        //StartGame with game type
        public void StartGame(GameType gameType,int levelIndex)
        {
            // Out-of-range indices leave all state unchanged.
            if (levelIndex < 0 || levelIndex >= saveLevelNames.Count)
                return;
            currentSaveLevelIndex = levelIndex;
            currentGameType = gameType;
            // Every branch zeroes score and totalScore and starts the spawn with music; they
            // differ only in clock offset, lives and tank shots.
            switch (gameType)
            {
                case GameType.Easy:
                    // Easy adds 30 seconds: Printf's 220.1 becomes 250.1, with 5 lives and a tank
                    // that takes 2 shots.
                    TheGame.globals.g_GameMode.timeRemaining = levelInitialTimes[currentSaveLevelIndex] + 30;
                    TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
                    TheGame.globals.g_GameMode.lives = 5;
                    TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
                    TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart = TheGame.playerTank.numShotsToKill = 2;
                    TheGame.globals.g_GameMode.score = 0;
                    TheGame.globals.g_GameMode.totalScore = 0;
                    TheGame.globals.g_GameMode.scoreAtLevelStart = 0;
                    TheGame.globals.g_GameMode.StartSpawn(true);
                    break;
                case GameType.Normal:
                case GameType.NoBomb:
                case GameType.BombOnly:
                    TheGame.globals.g_GameMode.timeRemaining = levelInitialTimes[currentSaveLevelIndex];
                    TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
                    TheGame.globals.g_GameMode.lives = 3;
                    TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
                    TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart = TheGame.playerTank.numShotsToKill = 1;
                    TheGame.globals.g_GameMode.score = 0;
                    TheGame.globals.g_GameMode.totalScore = 0;
                    TheGame.globals.g_GameMode.scoreAtLevelStart = 0;
                    TheGame.globals.g_GameMode.StartSpawn(true);
                    break;
                case GameType.Hard:
                    // Hard subtracts 15: For Each's 60.1 becomes 45.1, with a single life.
                    TheGame.globals.g_GameMode.timeRemaining = levelInitialTimes[currentSaveLevelIndex] - 15;
                    TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
                    TheGame.globals.g_GameMode.lives = 1;
                    TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
                    TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart = TheGame.playerTank.numShotsToKill = 1;
                    TheGame.globals.g_GameMode.score = 0;
                    TheGame.globals.g_GameMode.totalScore = 0;
                    TheGame.globals.g_GameMode.scoreAtLevelStart = 0;
                    TheGame.globals.g_GameMode.StartSpawn(true);
                    break;
                // Survival keeps the level's time unchanged, 30.1 for every survival entry, with
                // one life.
                case GameType.Survival:
                    TheGame.globals.g_GameMode.timeRemaining = levelInitialTimes[currentSaveLevelIndex];
                    TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
                    TheGame.globals.g_GameMode.lives = 1;
                    TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
                    TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart = TheGame.playerTank.numShotsToKill = 1;
                    TheGame.globals.g_GameMode.score = 0;
                    TheGame.globals.g_GameMode.totalScore = 0;
                    TheGame.globals.g_GameMode.scoreAtLevelStart = 0;
                    TheGame.globals.g_GameMode.StartSpawn(true);
                    break;
            }

            TheGame.LoadLevel(saveLevelNames[currentSaveLevelIndex]);
        }
        /// <summary>
        /// StartGame resets everything to difficulty defaults, then the values saved here restore
        /// the lives and score held when the level began, and the run total.
        /// </summary>
        public void RestartLevel()
        {
            int prevLives = TheGame.globals.g_GameMode.livesAtLevelStart;
            int prevScore = TheGame.globals.g_GameMode.scoreAtLevelStart;
            int prevTotalScore = TheGame.globals.g_GameMode.totalScore;
            // The saved values must be read before this call, because StartGame zeroes all three
            // scores and resets lives.
            StartGame(currentGameType, currentSaveLevelIndex);
            TheGame.globals.g_GameMode.totalScore = prevTotalScore;
            lives = prevLives;
            livesAtLevelStart = prevLives;
            scoreAtLevelStart = prevScore;
            score = prevScore;

            TheGame.playerTank.numShotsToKill = TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart;
        }
        /// <summary>
        /// Starts a level mid-run, keeping current lives and score and recording them as this
        /// level's starting point for RestartLevel.
        /// </summary>
        public void StartLevel(int levelIndex)
        {
            if (levelIndex < 0 || levelIndex >= saveLevelNames.Count)
                return;
            TheGame.UnloadCurrentLevel();
            // Survival keeps the player's flags and leaves the music playing between levels; other
            // modes clear the flags and restart the music.
            bool clearPlayerFlags = true;

            if (TheGame.globals.g_GameMode.currentGameType == GameType.Survival)
            {
                clearPlayerFlags = false;
            }
            TheGame.playerTank.ResetTank(clearPlayerFlags);
            //reset rotation to nonrandom original value

            TheGame.playerTank.rotation = 0f;

            // Times come from levelIndex while the level loaded below uses currentSaveLevelIndex;
            // StartNextLevel passes the same value for both.
            TheGame.globals.g_GameMode.timeRemainingLevelDefault = levelInitialTimes[levelIndex];

            TheGame.globals.g_GameMode.timeRemaining = TheGame.globals.g_GameMode.timeRemainingLevelDefault;
            TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
            TheGame.globals.g_GameMode.scoreAtLevelStart = TheGame.globals.g_GameMode.score;

            TheGame.playerTank.numShotsToKill = TheGame.globals.g_GameMode.shotsToKillTankAtLevelStart;
            TheGame.globals.g_GameMode.StartSpawn(clearPlayerFlags);

            TheGame.LoadLevel(saveLevelNames[currentSaveLevelIndex]);
        }
        public void StartNextLevel()
        {
            //increase current level index
            currentSaveLevelIndex++;
            // Past the last entry nothing starts, but the index stays incremented.
            if (currentSaveLevelIndex >= saveLevelNames.Count)
                return;
            TheGame.globals.g_GameMode.totalScore += TheGame.globals.g_GameMode.score;
            TheGame.globals.g_GameMode.score = 0;
            StartLevel(currentSaveLevelIndex);
        }

        /// <summary>
        /// Campaign ends at index 13 (campaignEndIndex - 1) and Survival at 43, which bring up the
        /// end-game screen; any other index shows the per-level victory screen.
        /// </summary>
        public void HandleVictory(){
            if ( (currentSaveLevelIndex == (campaignEndIndex - 1) && TheGame.globals.g_GameMode.currentGameType != GameMode.GameType.Survival) ||
                (currentSaveLevelIndex == survivalEndIndex && TheGame.globals.g_GameMode.currentGameType == GameMode.GameType.Survival)){
                // Only the final victory adds the score to the total here; between levels
                // StartNextLevel does it.
                TheGame.globals.g_GameMode.totalScore += TheGame.globals.g_GameMode.score;
                TheGame.globals.g_GameMode.score = 0;
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.EndGameVictory);
            } else {
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Victory);
            }
        }

        /// <summary>
        /// Callers set timeRemainingLevelDefault before calling, since the clock is refilled from
        /// it at the end.
        /// </summary>
        public void StartSpawn(bool playMusic)
        {
            TheGame.globals.g_SpawnCountdown.StartCountdown();
            TheGame.globals.g_Audio.StopGameSounds();
            // Game sounds stop either way; only with playMusic does the level music restart from
            // the beginning.
            if (playMusic)
            {
                TheGame.globals.g_Audio.StopMusic();
                TheGame.globals.g_Audio.PlayMusic("LevelMusic01");
            }

            TheGame.globals.g_Projectiles.ClearList();
            TheGame.globals.g_FX.ClearList();
            TheGame.globals.g_Enemies.ResetAllEnemyAttackValues();

            TheGame.globals.g_GameMode.timeRemaining = TheGame.globals.g_GameMode.timeRemainingLevelDefault;
        }
    }
}
