/*
 * Keeps named sound effects and songs loaded through the game's content manager and plays them on
 * request. Game sounds go through PlaySound, which drops a repeat of a name within 0.05 s and caps
 * each name at six tracked copies, then records each instance with a countdown from the effect's
 * duration. Update ages and prunes those records once per frame and leaves paused ones alone,
 * while menu sounds are tracked only until their instance stops. Music plays through the XNA
 * MediaPlayer on a loop, and both music and effect volume come from the shared defines on a 0–100
 * scale.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace TheGameNamespace
{
    public class AudioManager
    {
        /// <summary>
        /// Bookkeeping for one game sound started by PlaySound; Update uses its two timers to age
        /// it and to drop it from activeGameSounds.
        /// </summary>
        public class SoundEffectData
        {
            /// <summary>
            /// Seconds since PlaySound started it; PlaySound refuses a new copy of the same name
            /// while this is at most defaultTimeToPlay.
            /// </summary>
            public float timePlayed;
            /// <summary>
            /// Seconds left, starting at the effect's full duration; the entry is removed once this
            /// reaches zero, whatever state the instance is in.
            /// </summary>
            public float timeRemaining;
            public string soundName;
            /// <summary>
            /// The playing sound, kept so it can be stopped, paused and resumed.
            /// </summary>
            public SoundEffectInstance instance;

        }

        /// <summary>
        /// Window in seconds during which a just-started sound blocks another copy of the same
        /// name, e.g. two calls for one name 0.03 s apart start only one instance.
        /// </summary>
        const float defaultTimeToPlay = 0.05f;
        public Dictionary<string, Song> musicBank;
        public Dictionary<string, SoundEffect> soundEffectLookup;
        public List<SoundEffectData> activeGameSounds;
        public List<SoundEffectInstance> activeMenuSounds;
        /// <summary>
        /// Only grows, by one per PlaySound call made while more game sounds are tracked than this
        /// value.
        /// </summary>
        public int maxSounds;
        

        public AudioManager()
        {
            Initialize();
        }


        /// <summary>
        /// Replaces all four collections with empty ones, so anything loaded or tracked before is
        /// forgotten by this class, and sounds started earlier are no longer stopped or paused
        /// through it.
        /// </summary>
        public void Initialize()
        {
            musicBank = new Dictionary<string, Song>();
            activeGameSounds = new List<SoundEffectData>();
            activeMenuSounds = new List<SoundEffectInstance>();
            soundEffectLookup = new Dictionary<string, SoundEffect>();
        }


        /// <summary>
        /// Call once per frame with the elapsed seconds. Both lists are walked from the end so
        /// RemoveAt does not skip the entry that slides into the removed slot.
        /// </summary>
        public void Update(float updateTime)
        {
            for (int q = activeGameSounds.Count - 1; q >= 0; q--)
            {
                // A paused sound keeps its entry until it is resumed.
                if (activeGameSounds[q].instance.State == SoundState.Paused)
                {
                    continue;
                }
                // Example: a 0.5 s effect with updateTime 0.25 reaches zero and is removed on its
                // second unpaused frame.
                activeGameSounds[q].timePlayed += updateTime;
                activeGameSounds[q].timeRemaining -= updateTime;

                if (activeGameSounds[q].timeRemaining <= 0)
                {
                    activeGameSounds.RemoveAt(q);
                }

            }

            // Menu sounds have no timer; an instance is dropped once it reports Stopped.
            for (int q = activeMenuSounds.Count - 1; q >= 0; q--)
            {
                if (activeMenuSounds[q].State == SoundState.Stopped)
                {
                    activeMenuSounds.RemoveAt(q);
                }

            }
        }

        public void LoadSound(string fileName, string soundName)
        {
            // The asset is loaded before the name check, and a name already registered keeps its
            // first effect.
            SoundEffect sound = TheGame.globals.g_Content.Load<SoundEffect>(fileName);
            if (soundEffectLookup.ContainsKey(soundName) == false)
            {
                soundEffectLookup.Add(soundName, sound);
            }
        }

        public void LoadMusic(string fileName, string musicName)
        {
            Song song = TheGame.globals.g_Content.Load<Song>(fileName);
            if (musicBank.ContainsKey(musicName) == false)
            {
                musicBank.Add(musicName, song);
            }
        }

        public void LoadSFX()
        {
            // Registers the effects used by menus and gameplay under the names that PlaySound and
            // PlayMenuSound are called with.
            LoadSound("audio/UI_Clicks09","MenuCancel");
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
            LoadMusic("audio/LevelMusic02","LevelMusic02");
            LoadMusic("audio/LevelMusic03","LevelMusic03");
        }

        public void PlayMenuSound(string soundName)
        {
            // Plays without PlaySound's repeat and per-name limits; an unknown name is ignored.
            // gameVolume is on a 0–100 scale, so 70 gives a volume of 0.7.
            if (soundEffectLookup.ContainsKey(soundName) == true)
            {
                SoundEffectInstance instance = soundEffectLookup[soundName].CreateInstance();
                instance.Play();
                instance.Volume = (TheGame.globals.g_Defines.gameVolume / 100.0f);
                activeMenuSounds.Add(instance);
            }
        }

        public void PlaySound(string soundName)
        {
            if (activeGameSounds.Count > maxSounds)
            {
                maxSounds++;
            }

            // An unknown name is ignored.
            if (soundEffectLookup.ContainsKey(soundName) == true)
            {
                int numPlaying = 0;
                int q;
                // Any tracked copy of this name no older than defaultTimeToPlay blocks the call at
                // once, and finding a sixth older copy blocks it too, so at most six copies of a
                // name are tracked; EnemyBulletShort skips only the count limit.
                for (q = 0; q < activeGameSounds.Count; q++)
                {
                    if (activeGameSounds[q].soundName == soundName)
                    {
                        if (activeGameSounds[q].timePlayed <= defaultTimeToPlay)
                        {
                            return;
                        }

                        numPlaying++;
                        if (numPlaying >= 6 && soundName != "EnemyBulletShort")
                        {
                            return;
                        }
                    }
                }
                SoundEffectInstance instance = soundEffectLookup[soundName].CreateInstance();
                instance.Volume = (TheGame.globals.g_Defines.gameVolume / 100.0f);
                instance.Play();

                SoundEffectData newSoundEffect = new SoundEffectData();
                newSoundEffect.soundName = soundName;
                newSoundEffect.instance = instance;
                newSoundEffect.timePlayed = 0.0f;
                // Duration converted to seconds, e.g. 1500 ms gives 1.5, which Update then counts
                // down.
                newSoundEffect.timeRemaining = (float)(soundEffectLookup[soundName].Duration.TotalMilliseconds / 1000.0);
                
                activeGameSounds.Add(newSoundEffect);
            }
        }

        public void StopGameSounds()
        {
            // Stopped sounds stay in activeGameSounds until Update's countdown for them runs out.
            foreach (SoundEffectData sound in activeGameSounds)
            {
                if (sound.instance.State != SoundState.Stopped)
                {
                    sound.instance.Stop();
                }
            }
        }

        /// <summary>
        /// false pauses the game sounds that are playing; true resumes the ones that are paused.
        /// </summary>
        public void PauseResumeGameSounds(bool resumeSounds)
        {
            // Only instances in the opposite state are touched, so resuming leaves stopped sounds
            // alone.
            SoundState queriedState = resumeSounds ? SoundState.Paused : SoundState.Playing;
            foreach (SoundEffectData sound in activeGameSounds)
            {
                if (sound.instance.State == queriedState)
                {
                    if (resumeSounds)
                    {
                        sound.instance.Resume();
                    }
                    else
                    {
                        sound.instance.Pause();
                    }
                }
            }
        }

        public void PlayMusic(string musicSoundName)
        {
            // An unknown name leaves current music unchanged; otherwise any current song is
            // stopped first and the new one loops.
            if (musicBank.ContainsKey(musicSoundName) == true)
            {
                if (MediaPlayer.State != MediaState.Stopped)
                {
                    MediaPlayer.Stop();
                }
                MediaPlayer.IsRepeating = true;

                MediaPlayer.Play(musicBank[musicSoundName]);
                MediaPlayer.Volume = (TheGame.globals.g_Defines.musicVolume / 100.0f);
            }
        }

        public void UpdateMusicVolume()
        {
            // Call after musicVolume changes; MediaPlayer keeps its volume until it is set again.
            MediaPlayer.Volume = (TheGame.globals.g_Defines.musicVolume / 100.0f);
        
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
            // Calls Pause from any state other than Paused, including Stopped.
            if (MediaPlayer.State != MediaState.Paused)
            {
                MediaPlayer.Pause();
            }
        }
        public void ResumeMusic()
        {
            // Resumes only from Paused, so a stopped song stays stopped.
            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
            }
        }
    }
}
