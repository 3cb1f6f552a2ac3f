/*
 * Plays sound effects and background music through an XACT audio engine with separate effect and
 * music banks. Loaded gates all work, so if Load throws, every later call does nothing. On each
 * Update the fade step runs first, then category volumes are set from settings, with music scaled
 * by the fade multiplier, and finally a new music cue is chosen if none is playing. Music choice
 * runs from shared static state: the game state picks menu or game music, and the last played
 * section picks the next game section.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using JalvaLin.Helpers;
#endregion

namespace JalvaLin
{
    public class Sound : ServicesComponent
    {
        #region Sound Variables
        static Cue c_Music;

        private static AudioEngine ae_Audio;
        private static AudioCategory ac_MusicCat;
        private static AudioCategory ac_EffectCat;

        private static SoundBank sb_Sound;
        private static WaveBank wb_Wave;

        private static SoundBank sb_Music;
        private static WaveBank wb_Music;

        /// <summary>
        /// Multiplier from 0 to 1 applied to the music category volume; a fade moves it over time.
        /// </summary>
        private static float f_FadeVolumeAdjust = 1.0f;
        /// <summary>
        /// Change to the multiplier per elapsed millisecond; zero means no fade is running.
        /// </summary>
        private static float f_FadeChangePerMS = 0.0f;

        /// <summary>
        /// None makes the next game cue the intro; RestartGameMusic resets it to None.
        /// </summary>
        static SongSection LastPlayedPart = SongSection.None;
        /// <summary>
        /// Makes menuintro play once per stay in the menu; it is cleared whenever game music is
        /// chosen.
        /// </summary>
        static bool b_PlayedMenuIntro = false;

        public enum SongSection { Intro, Main, Break, None, Chorus }
        #endregion

        #region Properties

        public static bool Loaded { get; private set; }

        #endregion

        public Sound()
        {
            b_RequireUpdate = true;
        }
        /// <summary>
        /// Any exception while creating the engine or banks leaves Loaded false and logs a warning;
        /// base.Load runs either way.
        /// </summary>
        public override void Load(ContentManager content, GraphicsDeviceManager devicemanager)
        {
            try
            {
                ae_Audio = new AudioEngine("Content//sound//" + Engine.GameSkeleton.Name + ".xgs");
                ac_EffectCat = ae_Audio.GetCategory("Default");
                ac_MusicCat = ae_Audio.GetCategory("Music");

                wb_Wave = new WaveBank(ae_Audio, "Content//sound//EffectWave.xwb");
                sb_Sound = new SoundBank(ae_Audio, "Content//sound//EffectSound.xsb");

                wb_Music = new WaveBank(ae_Audio, "Content//sound//MusicWave.xwb");
                sb_Music = new SoundBank(ae_Audio, "Content//sound//MusicSound.xsb");

                Loaded = true;
            }
            catch (Exception)
            {
                Debug.WriteConsoleMessage("Sound failed to load", Debug.ConsoleMessageType.Warning);
            }

            base.Load(content, devicemanager);
        }

        public override void Update(GameTime gameTime)
        {
            if (Loaded)
            {
                UpdateFade(gameTime);

                ac_EffectCat.SetVolume(Settings.EffectsVolume);
                ac_MusicCat.SetVolume(Settings.MusicVolume * f_FadeVolumeAdjust);


                UpdateMusic(gameTime);
            }

        }

        void UpdateMusic(GameTime gameTime)
        {
            // With music volume at zero no new cue is chosen, but a cue already playing keeps
            // going, silenced by the category volume.
            if (!Loaded || Settings.MusicVolume == 0.0f) return;

            if (c_Music == null || !c_Music.IsPlaying)
            {
                bool play = false;

                // A finished game counts as menu music even while the game state still applies.
                if (Engine.State == Engine.GameState.Menu || Engine.State == Engine.GameState.Splash || (GameBase.Instance != null && GameBase.Instance.GameEnded))
                {
                    play = true;
                    if (!b_PlayedMenuIntro)
                    {
                        c_Music = sb_Music.GetCue("menuintro");
                        b_PlayedMenuIntro = true;
                    }
                    else
                    {
                        c_Music = sb_Music.GetCue("menu");
                    }
                }
                else if (Engine.State == Engine.GameState.Game)
                {
                    b_PlayedMenuIntro = false; 

                    play = true;
                    if (LastPlayedPart == Sound.SongSection.None)
                    {
                        c_Music = sb_Music.GetCue("game_intro");
                        Sound.LastPlayedPart = SongSection.Intro;
                
                    }
                    else if (Sound.LastPlayedPart == Sound.SongSection.Intro)
                    {
                        c_Music = sb_Music.GetCue("game_main");
                        Sound.LastPlayedPart = SongSection.Main;
                    }
                    else if (Sound.LastPlayedPart == Sound.SongSection.Main)
                    {
                        // GetRandomInt(0, 5) yields 0 to 4, so a break follows main about one time
                        // in five and a chorus otherwise; every break or chorus then leads back to
                        // main.
                        if (Helper.GetRandomInt(0, 5) == 0)
                        {
                            c_Music = sb_Music.GetCue("game_break");
                            Sound.LastPlayedPart = SongSection.Break;
                        }
                        else
                        {
                            c_Music = sb_Music.GetCue("game_chorus");
                            Sound.LastPlayedPart = SongSection.Chorus;
                        }
                    }
                    else if (Sound.LastPlayedPart == Sound.SongSection.Break)
                    {
                        c_Music = sb_Music.GetCue("game_chorus");
                        Sound.LastPlayedPart = SongSection.Chorus;
                    }
                    else if (Sound.LastPlayedPart == Sound.SongSection.Chorus)
                    {
                        c_Music = sb_Music.GetCue("game_main");
                        Sound.LastPlayedPart = SongSection.Main;
                    }
                }
                // play stays false in any other state, so no cue starts.
                if (play) c_Music.Play();
            }
        }

        void UpdateFade(GameTime gameTime)
        {
            if (f_FadeChangePerMS != 0.0f)
            {
                // Example: a rate of -0.0005 over a 16 ms frame lowers the multiplier by 0.008;
                // once it passes 0 or 1 it is clamped and the fade stops.
                f_FadeVolumeAdjust += f_FadeChangePerMS * gameTime.ElapsedGameTime.Milliseconds;

                if (f_FadeVolumeAdjust < 0.0f || f_FadeVolumeAdjust > 1.0f)
                {
                    f_FadeChangePerMS = 0.0f;
                    f_FadeVolumeAdjust = MathHelper.Clamp(f_FadeVolumeAdjust, 0.0f, 1.0f);
                }
            }
        }

        /// <summary>
        /// Stopping and resetting the section makes the next Update in the Game state start again
        /// with game_intro.
        /// </summary>
        public static void RestartGameMusic()
        {
            StopMusic();
            LastPlayedPart = SongSection.None;
        }

        /// <summary>
        /// Plays a sound effect at the given cue 
        /// </summary>
        /// <param name="cuename">The Name of the cue to be played</param>
        /// <param name="force">Force to play a duplicate sound</param>
        public static void PlaySound(string cuename, Cue cue = null, bool force = false)
        {
            if (!Loaded) return;
            // A fresh cue is fetched and played when the given cue is null, not playing, or force
            // is set; a playing cue without force skips this.
            if (cue == null || !cue.IsPlaying || force)
            {
                cue = sb_Sound.GetCue(cuename);
                cue.Play();
            }
        }

        public static void StopMusic()
        {
            if (c_Music != null) c_Music.Stop(AudioStopOptions.Immediate);
            c_Music = null;
        }

        /// <summary>
        /// The rate is the remaining distance divided by duration in milliseconds; for example,
        /// fading out from 1.0 over 2000 gives -0.0005 per ms and reaches 0 after 2000 ms.
        /// </summary>
        public static void Fade(bool on, float duration)
        {
            float change;
            if (on) change = 1.0f - f_FadeVolumeAdjust;
            else change = f_FadeVolumeAdjust;

            f_FadeChangePerMS = change / duration;
            if (!on) f_FadeChangePerMS = -f_FadeChangePerMS;
        }
    }
}
