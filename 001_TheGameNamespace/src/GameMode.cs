/*
 * Tracks the run's score, lives and time limit, and moves through a fixed list of levels.
 * StartGame sets lives and time from the difficulty and loads the chosen level. StartLevel and
 * StartNextLevel move on while carrying lives and score forward, and RestartLevel replays the
 * current level from the snapshots taken at its start. StartSpawn clears projectiles, effects and
 * enemy attack values, and restarts music and the spawn countdown, at each start or respawn.
 * Update counts the time down and kills the tank when it runs out.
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
    public class GameMode
    {
        public enum GameType
        {
            Easy,
            Normal,
            Hard
        }
        /// <summary>
        /// Seconds left on the current attempt; StartSpawn restores it from
        /// timeRemainingLevelDefault on every spawn.
        /// </summary>
        public float timeRemaining;
        /// <summary>
        /// The per-difficulty time limit chosen in StartGame, restored on every spawn.
        /// </summary>
        protected float timeRemainingLevelDefault;
        public int score;
        /// <summary>
        /// Score banked from finished levels; score holds only the current level's points.
        /// </summary>
        public int totalScore;
        public int lives;
        /// <summary>
        /// Snapshots taken when a level starts, restored by RestartLevel.
        /// </summary>
        public int livesAtLevelStart;
        public int scoreAtLevelStart;

        public GameType currentGameType;
        public int currentSaveLevelIndex;
        
        public List<string> saveLevelNames;

        public GameMode()
        {
            Initialize();
            InitializeLevels();
        }

        /// <summary>
        /// Saves the current map and enemies as "&lt;levelName&gt;map.txt" and
        /// "&lt;levelName&gt;enemy.txt", both in the working directory and in a fixed content
        /// folder.
        /// </summary>
        public void WriteLevel(string levelName)
        {
            TheGame.globals.g_Map.WriteMapFile(@".\" + levelName + "map.txt");
            TheGame.globals.g_Enemies.WriteEnemyFile(@".\" + levelName + "enemy.txt");

            TheGame.globals.g_Map.WriteMapFile(@"C:\sd\xna\SpriteDraw\SpriteDraw\SpriteDrawContent\Levels\" + levelName + "map.txt");
            TheGame.globals.g_Enemies.WriteEnemyFile(@"C:\sd\xna\SpriteDraw\SpriteDraw\SpriteDrawContent\Levels\" + levelName + "enemy.txt");
        }

        /// <summary>
        /// List order is play order: index 0 is the first level, and reaching the last index ends
        /// the run in HandleVictory.
        /// </summary>
        public void InitializeLevels()
        {
            currentSaveLevelIndex = 0;

            saveLevelNames = new List<string>();
            saveLevelNames.Add("Level01");
            saveLevelNames.Add("Level02");
            saveLevelNames.Add("Level03");
            saveLevelNames.Add("Level04");
            saveLevelNames.Add("Level05");
            saveLevelNames.Add("Level06");
            saveLevelNames.Add("Level07");
            saveLevelNames.Add("Level08");
            saveLevelNames.Add("Level09");
            saveLevelNames.Add("Level10");
            saveLevelNames.Add("Level11");
        }

        public void Initialize()
        {
            timeRemaining = TheGame.globals.g_Defines.initialGameTime;
            timeRemainingLevelDefault = timeRemaining;
            score = 0;
            scoreAtLevelStart = 0;
            totalScore = 0;
            // These are the same values the Normal difficulty sets in StartGame.
            lives = 3;
            livesAtLevelStart = 3;
        }

        public void IncrementScore(int amount)
        {
            score += amount;
        }

        /// <summary>
        /// When time runs out it is held at 0 and the tank is killed, which starts the death
        /// explosion.
        /// </summary>
        public void Update(float updateTime)
        {
            timeRemaining -= updateTime;

            if (timeRemaining < 0.0f)
            {
                timeRemaining = 0.0f;
                TheGame.playerTank.KillPlayer();
            }
        }

        public void StartGame(GameType gameType, int levelIndex)
        {
            // An out-of-range index returns before anything is changed, so difficulty, lives and
            // score stay as they were.
            if (levelIndex < 0 || levelIndex >= saveLevelNames.Count)
            {
                return;
            }

            currentSaveLevelIndex = levelIndex;
            currentGameType = gameType;
            switch (gameType)
            {
                case GameType.Easy:
                {
                    // Easy gets 30 extra seconds and 5 lives, Normal the base time and 3 lives,
                    // and Hard 15 fewer seconds and 1 life; each case zeroes all scores.
                    TheGame.globals.g_GameMode.timeRemaining = TheGame.globals.g_Defines.initialGameTime + 30;
                    TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
                    TheGame.globals.g_GameMode.lives = 5;
                    TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
                    TheGame.globals.g_GameMode.score = 0;
                    TheGame.globals.g_GameMode.totalScore = 0;
                    TheGame.globals.g_GameMode.scoreAtLevelStart = 0;
                    // StartSpawn runs before the level loads and also resets the time to the
                    // default just set.
                    TheGame.globals.g_GameMode.StartSpawn(true);
                }
                break;

                case GameType.Normal:
                {
                    TheGame.globals.g_GameMode.timeRemaining = TheGame.globals.g_Defines.initialGameTime;
                    TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
                    TheGame.globals.g_GameMode.lives = 3;
                    TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
                    TheGame.globals.g_GameMode.score = 0;
                    TheGame.globals.g_GameMode.totalScore = 0;
                    TheGame.globals.g_GameMode.scoreAtLevelStart = 0;
                    TheGame.globals.g_GameMode.StartSpawn(true);
                }
                break;

                case GameType.Hard:
                {
                    TheGame.globals.g_GameMode.timeRemaining = TheGame.globals.g_Defines.initialGameTime - 15;
                    TheGame.globals.g_GameMode.timeRemainingLevelDefault = TheGame.globals.g_GameMode.timeRemaining;
                    TheGame.globals.g_GameMode.lives = 1;
                    TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
                    TheGame.globals.g_GameMode.score = 0;
                    TheGame.globals.g_GameMode.totalScore = 0;
                    TheGame.globals.g_GameMode.scoreAtLevelStart = 0;
                    TheGame.globals.g_GameMode.StartSpawn(true);
                }
                break;
            }

            TheGame.LoadLevel(saveLevelNames[currentSaveLevelIndex]);
        }

        /// <summary>
        /// StartGame wipes lives and score, so they are saved first and restored afterwards. For
        /// example, a Normal level entered with 2 lives and 500 points restarts with 2 lives and
        /// 500 points, not 3 and 0.
        /// </summary>
        public void RestartLevel()
        {
            int tempLives = TheGame.globals.g_GameMode.livesAtLevelStart;
            int tempScore = TheGame.globals.g_GameMode.scoreAtLevelStart;
            int tempTotalScore = TheGame.globals.g_GameMode.totalScore;
            StartGame(currentGameType, currentSaveLevelIndex);
            TheGame.globals.g_GameMode.totalScore = tempTotalScore;
            lives = tempLives;
            livesAtLevelStart = tempLives;
            scoreAtLevelStart = tempScore;
            score = tempScore;
        }

        /// <summary>
        /// The index is only bounds-checked; the level loaded is
        /// saveLevelNames[currentSaveLevelIndex], which StartNextLevel sets before calling here.
        /// Lives and score are kept and snapshotted as the new level's starting values.
        /// </summary>
        public void StartLevel(int levelIndex)
        {
            if (levelIndex < 0 || levelIndex >= saveLevelNames.Count)
            {
                return;
            }

            TheGame.UnloadCurrentLevel();
            TheGame.playerTank.ResetTank(true);
            TheGame.playerTank.rotation = 0.0f;
            TheGame.globals.g_GameMode.timeRemaining = TheGame.globals.g_GameMode.timeRemainingLevelDefault;
            TheGame.globals.g_GameMode.livesAtLevelStart = TheGame.globals.g_GameMode.lives;
            TheGame.globals.g_GameMode.scoreAtLevelStart = TheGame.globals.g_GameMode.score;

            TheGame.globals.g_GameMode.StartSpawn(true);
            TheGame.LoadLevel(saveLevelNames[currentSaveLevelIndex]);
        }

        public void StartNextLevel()
        {
            // The index moves forward before the bounds check, so past the last level it is left
            // one beyond the list and nothing else happens.
            currentSaveLevelIndex++;

            if (currentSaveLevelIndex >= saveLevelNames.Count)
            {
                return;
            }

            // The finished level's points are banked into totalScore and score restarts at 0, so
            // StartLevel records 0 as the new level's starting score.
            TheGame.globals.g_GameMode.totalScore += TheGame.globals.g_GameMode.score;
            TheGame.globals.g_GameMode.score = 0;
            StartLevel(currentSaveLevelIndex);
        }

        public void HandleVictory()
        {
            // Only the last level's score is banked here; for the other levels, StartNextLevel
            // banks it when moving on.
            if (currentSaveLevelIndex == saveLevelNames.Count - 1)
            {
                TheGame.globals.g_GameMode.totalScore += TheGame.globals.g_GameMode.score;
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.EndGameVictory);
            }
            else
            {
                TheGame.globals.g_Screens.AddActiveScreen(ScreenManager.ScreenType.Victory);
            }
        }

        /// <summary>
        /// Called at game start, level start and each respawn after a death; playMusic is false
        /// when ResetTank passes the last-life case.
        /// </summary>
        public void StartSpawn(bool playMusic)
        {
            TheGame.globals.g_SpawnCountdown.StartCountdown();
            TheGame.globals.g_Audio.StopGameSounds();
            TheGame.globals.g_Audio.StopMusic();

            if (playMusic)
            {
                TheGame.globals.g_Audio.PlayMusic("LevelMusic01");
            }

            TheGame.globals.g_Projectiles.ClearList();
            TheGame.globals.g_FX.ClearList();
            TheGame.globals.g_Enemies.ResetAllEnemyAttackValues();
            TheGame.globals.g_GameMode.timeRemaining = TheGame.globals.g_GameMode.timeRemainingLevelDefault;
        }
    }
}
