/*
 * Keeps named sound effects and songs loaded through the shared content manager, and plays them on
 * request by name. Each effect plays as a new SoundEffectInstance, tracked in a game list or a
 * menu list. That split lets game sounds be stopped, paused or resumed as a group without touching
 * menu sounds. Update must be called regularly to drop finished instances from both lists. Songs
 * go through the static MediaPlayer, so only one track plays at a time.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace TheGameNamespace
{
    public class AudioManager
    {
        /// <summary>
        /// Songs keyed by the name passed to LoadMusic, not by the content path.
        /// </summary>
        public Dictionary<string, Song> musicBank;
        public Dictionary<string, SoundEffect> soundEffectLookup;
        /// <summary>
        /// Instances started by PlaySound; these are the only ones StopGameSounds and
        /// PauseResumeGameSounds act on.
        /// </summary>
        public List<SoundEffectInstance> activeGameSounds;
        /// <summary>
        /// Instances started by PlayMenuSound, kept apart so pausing gameplay audio leaves them
        /// alone.
        /// </summary>
        public List<SoundEffectInstance> activeMenuSounds;

        public AudioManager()
        {
            Initialize();
        }

        /// <summary>
        /// Replaces every collection with an empty one, so calling it again drops all loaded names
        /// and loses track of instances still playing.
        /// </summary>
        public void Initialize()
        {
            musicBank = new Dictionary<string, Song>();
            activeGameSounds = new List<SoundEffectInstance>();
            activeMenuSounds = new List<SoundEffectInstance>();
            soundEffectLookup = new Dictionary<string, SoundEffect>();
        }

        /// <summary>
        /// Walks each list from the end so RemoveAt never shifts an unvisited entry into the slot
        /// just checked; paused instances stay tracked.
        /// </summary>
        public void Update()
        {
            // update sound fx
            for (int i = activeGameSounds.Count - 1; i >= 0; i--)
            {
                if (activeGameSounds[i].State == SoundState.Stopped)
                {
                    activeGameSounds.RemoveAt(i);
                }
            }

            for (int i = activeMenuSounds.Count - 1; i >= 0; i--)
            {
                if (activeMenuSounds[i].State == SoundState.Stopped)
                {
                    activeMenuSounds.RemoveAt(i);
                }
            }
        }

        public void LoadSound(string fileName, string soundName)
        {
            // The asset is loaded before the name is checked, so a second call with a name already
            // in use still loads the file but keeps the first effect under that name.
            SoundEffect s = TheGame.globals.g_Content.Load<SoundEffect>(fileName);
            if (soundEffectLookup.ContainsKey(soundName) == false)
            {
                soundEffectLookup.Add(soundName, s);
            }
        }

        public void LoadMusic(string fileName, string musicName)
        {
            Song m = TheGame.globals.g_Content.Load<Song>(fileName);
            if (musicBank.ContainsKey(musicName) == false)
            {
                musicBank.Add(musicName, m);
            }
        }

        public void LoadSFX() 
        {
            LoadSound("audio/UI_Clicks09", "MenuCancel");
            LoadSound("audio/UI_Clicks13", "MenuItem");
            LoadSound("audio/UI_Clicks18", "MenuSelect");
            LoadSound("audio/tank_bullet", "TankBullet");
            LoadSound("audio/explosion_small", "ExplosionSmall");
            LoadSound("audio/nuke", "ExplosionNuke");
            LoadSound("audio/explosion_medium", "ExplosionMedium");
            LoadSound("audio/multishot", "MultiShot");
            LoadSound("audio/enemyFire", "EnemyFire");
            LoadSound("audio/enemyBulletShort", "EnemyBulletShort");
            LoadSound("audio/raldelia woof", "RaldeLiaWoof");
        }

        public void LoadMusic()
        {
            LoadMusic("audio/LevelMusic01", "LevelMusic01");
        }

        /// <summary>
        /// Unknown names are ignored. Volume is gameVolume read as a percentage, so a setting of 80
        /// gives 0.8.
        /// </summary>
        public void PlayMenuSound(string soundName)
        {
            if (soundEffectLookup.ContainsKey(soundName))
            {
                SoundEffectInstance s = soundEffectLookup[soundName].CreateInstance();
                s.Play();
                s.Volume = TheGame.globals.g_Defines.gameVolume / 100.0f;
                activeMenuSounds.Add(s);
            }
        }

        public void PlaySound(string soundName)
        {
            if (soundEffectLookup.ContainsKey(soundName))
            {
                SoundEffectInstance s = soundEffectLookup[soundName].CreateInstance();
                s.Play();
                s.Volume = TheGame.globals.g_Defines.gameVolume / 100.0f;
                activeGameSounds.Add(s);
            }
        }

        /// <summary>
        /// Stops only the game list; the entries stay in it until the next Update sees them as
        /// Stopped.
        /// </summary>
        public void StopGameSounds()
        {
            foreach (SoundEffectInstance item in activeGameSounds)
            {
                if (item.State != SoundState.Stopped)
                {
                    item.Stop();
                }
            }
        }

        /// <summary>
        /// With resumeSounds true only Paused instances are resumed, and with false only Playing
        /// ones are paused, so stopped sounds are never restarted.
        /// </summary>
        public void PauseResumeGameSounds(bool resumeSounds)
        {
            SoundState queriedState;
            if (resumeSounds)
            {
                queriedState = SoundState.Paused;
            }
            else
            {
                queriedState = SoundState.Playing;
            }
            foreach (SoundEffectInstance item in activeGameSounds)
            {
                if (item.State == queriedState)
                {
                    if (resumeSounds)
                    {
                        item.Resume();
                    }
                    else
                    {
                        item.Pause();
                    }
                }
            }
        }

        /// <summary>
        /// Any current track is stopped first, then the named song loops at musicVolume out of 100;
        /// an unknown name leaves the current track playing.
        /// </summary>
        public void PlayMusic(string musicSoundName)
        {
            if (musicBank.ContainsKey(musicSoundName))
            {
                // make sure music is stopped first.
                if (MediaPlayer.State != MediaState.Stopped)
                {
                    MediaPlayer.Stop();
                }
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(musicBank[musicSoundName]);
                MediaPlayer.Volume = TheGame.globals.g_Defines.musicVolume / 100.0f;
            }
        }

        public void StopMusic()
        {
            if (MediaPlayer.State != MediaState.Stopped)
            {
                MediaPlayer.Stop();
            }
        }

        public void PauseMusic()
        {
            if (MediaPlayer.State != MediaState.Paused)
            {
                MediaPlayer.Pause();
            }
        }

        public void ResumeMusic()
        {
            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
            }
        }
    }
}
