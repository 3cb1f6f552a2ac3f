/*
 * Holds the engine settings in one serializable SavedSettings instance behind static properties,
 * plus session-only flags (FastLoad, PlayerInvinsible, ShowFPS) kept in static fields that Save
 * does not write. The service Load reads the saved values through the Loader, promotes a pending
 * ResToLoad size to the screen size, validates it against the game's supported list and marks the
 * service loaded. ApplyDeviceChanges pushes the screen size and fullscreen flag to the graphics
 * device manager. Save and the static Load write and read the whole instance. Engine.GameSkeleton
 * has to be set before any resolution check, because CheckResolutions reads its list.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using JalvaLin.Helpers;

namespace JalvaLin
{
    public class Settings : ServicesComponent
    {
        #region Struct

        // The settings struct is used for xml serialization so that we can 
        // the xml function interally. We use the normal static version
        // when accessing it from outside the class.
        public class SavedSettings
        {
            public bool FullScreen = false;
            public bool ShowTutorial = true;
            public bool LeftStick8Dir = true;
            /// <summary>
            /// ScreenWidth and ScreenHeight are the size in use; ResToLoadWidth and ResToLoadHeight
            /// are the size chosen for the next start, which the service Load copies over the
            /// screen size.
            /// </summary>
            public int ScreenHeight = 720;
            public int ScreenWidth = 1280;
            public int ResToLoadHeight = 720;
            public int ResToLoadWidth = 1280;
            public float MusicVolume = 1f;
            public float EffectVolume = 1f;
        }
        #endregion

        #region Static

        public static int ScreenHeight
        {
            get
            {
                return s_Settings.ScreenHeight;
            }
            set
            {
                s_Settings.ScreenHeight = value;
            }
        }

        public static int ScreenWidth
        {
            get
            {
                return s_Settings.ScreenWidth;
            }
            set
            {
                s_Settings.ScreenWidth = value;
            }
        }

        public static int ResToLoadWidth
        {
            get
            {
                return s_Settings.ResToLoadWidth;
            }
            set
            {
                s_Settings.ResToLoadWidth = value;
            }
        }

        public static int ResToLoadHeight
        {
            get
            {
                return s_Settings.ResToLoadHeight;
            }
            set
            {
                s_Settings.ResToLoadHeight = value;
            }
        }

        public static bool FullScreen
        {
            get
            {
                return s_Settings.FullScreen;
            }
            set
            {
                s_Settings.FullScreen = value;
            }
        }

        public static bool ShowTutorial
        {
            get
            {
                return s_Settings.ShowTutorial;
            }
            set
            {
                s_Settings.ShowTutorial = value;
            }
        }

        public static float EffectsVolume
        {
            get
            {
                return s_Settings.EffectVolume;
            }
            set
            {
                s_Settings.EffectVolume = value;
            }
        }

        public static float MusicVolume
        {
            get
            {
                return s_Settings.MusicVolume;
            }
            set
            {
                s_Settings.MusicVolume = value;
            }
        }

        private static bool b_FastLoad = false;

        public static bool FastLoad
        {
            get
            {
                return b_FastLoad;
            }
            set
            {
                b_FastLoad = value;
            }
        }

        private static bool b_PlayerInvinsible = false;

        /// <summary>
        /// This is the player shield setting
        /// </summary>
        public static bool PlayerInvinsible
        {
            get
            {
                return b_PlayerInvinsible;
            }
            set
            {
                b_PlayerInvinsible = value;
            }
        }

        private static bool b_ShowFPS = false;

        public static bool ShowFPS
        {
            get
            {
                return b_ShowFPS;
            }
            set
            {
                b_ShowFPS = value;
            }
        }

        public static bool LeftStick8Dir
        {
            get
            {
                return s_Settings.LeftStick8Dir;
            }
            set
            {
                s_Settings.LeftStick8Dir = value;
            }
        }

        /// <summary>
        /// Returns false, so CheckResolutions falls back to 1280x720 only for sizes missing from
        /// the supported list.
        /// </summary>
        public static bool LockResolution
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Functions

        public override void Load(ContentManager content, GraphicsDeviceManager devicemanager)
        {
            // Build Specific Settings
            if ((Engine.Build != Engine.BuildMode.Gold) && (Engine.Build != Engine.BuildMode.Demo)
                && (Engine.Build != Engine.BuildMode.Press))
                ShowFPS = true;

            // Load the settings
            s_Settings = Loader.LoadSettings();
            // Runs only when a nonzero ResToLoad size differs from the saved screen size. For
            // example, a 1280x720 screen with ResToLoad 1920x1080 becomes 1920x1080, is checked,
            // and is saved, so the settings file already holds the new size.
            if (((s_Settings.ResToLoadHeight != s_Settings.ScreenHeight) || (s_Settings.ResToLoadWidth != s_Settings.ScreenWidth))
                && (s_Settings.ResToLoadWidth != 0) && (s_Settings.ResToLoadHeight != 0))
            {
                s_Settings.ScreenHeight = s_Settings.ResToLoadHeight;
                s_Settings.ScreenWidth = s_Settings.ResToLoadWidth;
                CheckResolutions();
                Save();
            }
            // This second check runs on every load and covers a saved screen size that never went
            // through ResToLoad.
            CheckResolutions();
            // Called last so Loaded turns true only after the settings are in place.
            base.Load(content, devicemanager);
        }

        /// <summary>
        /// Scans the game's supported list for an exact width and height match. On no match it logs
        /// a warning and resets to 1280x720 without consulting the list, and the reset values are
        /// not saved here.
        /// </summary>
        private static void CheckResolutions()
        {
            bool supported = false;
            Vector2[] resolutions = Engine.GameSkeleton.SupportedResolutions;
            for (int x = 0; x < resolutions.Length; x++)
            {
                if ((resolutions[x].X == ScreenWidth) && (resolutions[x].Y == ScreenHeight))
                {
                    supported = true;
                    break;
                }
            }
            if ((!supported) || (LockResolution))
            {
                Debug.WriteConsoleMessage("Resolution " + ScreenWidth + "x" + ScreenHeight + " is not supported by " + Engine.GameSkeleton.Name + ", using 1280x720", Debug.ConsoleMessageType.Warning);
                ScreenWidth = 1280;
                ScreenHeight = 720;
                if (LockResolution)
                    FullScreen = true;
            }
        }

        /// <summary>
        /// Validates first, so an unsupported size is replaced by 1280x720 before it reaches the
        /// device. It then sets the preferred back buffer and fullscreen mode and applies them in
        /// one ApplyChanges call.
        /// </summary>
        public static void ApplyDeviceChanges()
        {
            CheckResolutions();
            Graphics.DeviceManager.PreferredBackBufferHeight = ScreenHeight;
            Graphics.DeviceManager.PreferredBackBufferWidth = ScreenWidth;
            Graphics.DeviceManager.IsFullScreen = FullScreen;
            Graphics.DeviceManager.ApplyChanges();
        }

        public static void Save()
        {
            Loader.SaveSettings(s_Settings);
        }

        /// <summary>
        /// Replaces the whole instance, so values changed since the last Save are lost; unlike the
        /// service Load, it neither applies ResToLoad nor checks the resolution.
        /// </summary>
        public static void Load()
        {
            s_Settings = Loader.LoadSettings();
        }

        #endregion

        /// <summary>
        /// Starts with the SavedSettings defaults, so the static properties return those values
        /// until a load replaces the instance.
        /// </summary>
        private static JalvaLin.Settings.SavedSettings s_Settings = new SavedSettings();
    }
}
