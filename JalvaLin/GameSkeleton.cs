using System;
using Microsoft.Xna.Framework;
using JalvaLin.Menu;

namespace JalvaLin
{
    /// <summary>
    /// Describes one game to the engine: its name, version, resolutions and storage container, plus
    /// factories for its content, menus, game logic and front-end pages.
    /// </summary>
    public abstract class GameSkeleton
    {
        private string s_Name;

        public string Name
        {
            get
            {
                return s_Name;
            }
            protected set
            {
                s_Name = value;
            }
        }

        private string s_Version;

        public string Version
        {
            get
            {
                return s_Version;
            }
            protected set
            {
                s_Version = value;
            }
        }

        private Vector2[] v_SupportedResolutions;

        /// <summary>
        /// The array itself is returned, so callers share it and can change its elements.
        /// </summary>
        public Vector2[] SupportedResolutions
        {
            get
            {
                return v_SupportedResolutions;
            }
            protected set
            {
                v_SupportedResolutions = value;
            }
        }

        private string s_StorageContainerName;

        public string StorageContainerName
        {
            get
            {
                return s_StorageContainerName;
            }
            protected set
            {
                s_StorageContainerName = value;
            }
        }

        /// <summary>
        /// This is static, so it is shared by every skeleton, and it stays null until a subclass
        /// sets it.
        /// </summary>
        private static string s_DemoWatermark = null;

        public static string DemoWatermark
        {
            get
            {
                return s_DemoWatermark;
            }
            protected set
            {
                s_DemoWatermark = value;
            }
        }

        /// <summary>
        /// Load is used for loading all of the games content, this is called during the loading screen
        /// </summary>
        public abstract void Load();

        /// <summary>
        /// LoadMenus loads the games front-end data
        /// </summary>
        public abstract MenuPage LoadMenus();

        /// <summary>
        /// Loads all of the games logic srite content
        /// </summary>
        public abstract GameBase LoadGame();

        /// <summary>
        /// Loads the endgame credits
        /// </summary>
        /// <param name="owner">The menupage that will be the owner of the credits fullscreen menupage</param>
        /// <returns>The new endgame Credits menupage</returns>
        public abstract MenuPage GetCreditsPage(MenuPage owner);

        /// <summary>
        /// Like GetCreditsPage, the menu item that asks for this page pushes it on top of owner.
        /// </summary>
        public abstract MenuPage GetOptionsPage(MenuPage owner);

        /// <summary>
        /// A new page is expected on each call, because the instructions item pushes whatever is
        /// returned.
        /// </summary>
        public abstract MenuPage GetInstructionsPage(MenuPage owner);

        /// <summary>
        /// SaveStats is here as a stub to make it clear that some method needs to save the games stats
        /// </summary>
        public virtual void SaveStats()
        {
        }

        /// <summary>
        /// LoadStats is here as a stub to make it clear that some method needs to load the games stats
        /// </summary>
        public virtual void LoadStats()
        {
        }
    }
}
