/*
 * Shared loading and storage service with static members, so other code reaches it without an
 * instance. Load must run first: it stores the ContentManager and builds the font table that the
 * font, texture and effect helpers use. The settings and generic file methods each open the
 * storage container named by the game skeleton, waiting on the async call until it is ready, then
 * read or write XML with XmlSerializer and close the stream and container. With no connected
 * storage device, or on any exception, loads fall back to defaults or null and saves write
 * nothing.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using JalvaLin.Helpers;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;
#endregion

namespace JalvaLin
{
    public class Loader : ServicesComponent
    {
        public const bool DebugThis = true;

        /// <summary>
        /// Name of the settings file inside the storage container, shared by LoadSettings and
        /// SaveSettings.
        /// </summary>
        const string s_SettingsFile = "Settings.xml";

        static ContentManager _content;
        public static ContentManager Content { get { return _content; } }
        /// <summary>
        /// Fonts keyed by a logical name; the table is null until Load runs, so font lookups before
        /// then fail.
        /// </summary>
        public static Dictionary<string, SpriteFont> Fonts { get; private set; }

        /// <summary>
        /// Set by other code; while it is null or disconnected every storage method returns at once
        /// without touching storage.
        /// </summary>
        public static StorageDevice Device { get; set; }

        public Loader()
            : base()
        {

        }

        #region Load Content

        /// <summary>
        /// Each Add throws on a duplicate key, so new fonts need new names or AddOrReplaceFont;
        /// Title and DebugTitle load the same asset.
        /// </summary>
        public override void Load(ContentManager content, GraphicsDeviceManager devicemanager)
        {
            _content = content;

            Fonts = new Dictionary<string, SpriteFont>();
            Fonts.Add("MenuHeader", content.Load<SpriteFont>("fonts//arial_22"));
            Fonts.Add("MenuContent", content.Load<SpriteFont>("fonts//arial_14"));
            Fonts.Add("Title", content.Load<SpriteFont>("fonts//arial_32"));
            Fonts.Add("Debug", content.Load<SpriteFont>("fonts//debug_10"));
            Fonts.Add("DebugTitle", content.Load<SpriteFont>("fonts//arial_32"));

            base.Load(content, devicemanager);
        }



        #endregion

        #region Fonts

        /// <summary>
        /// Adds a new font under name, or swaps the one already stored there and logs the
        /// replacement; the asset is loaded through the stored Content.
        /// </summary>
        public static void AddOrReplaceFont(string name, string font)
        {
            if (!Fonts.ContainsKey(name))
            {
                Fonts.Add(name, Content.Load<SpriteFont>(font));
            }
            else
            {
                Fonts[name] = Content.Load<SpriteFont>(font);

                Debug.WriteConsoleMessage("Font " + name + " was replaced", Debug.ConsoleMessageType.Message);
            }
        }

        #endregion
        #region Textures
        public static Texture2D LoadTexture2D(string file)
        {
            return Content.Load<Texture2D>(file);
        }
        #endregion
        #region Shaders
        public static Effect LoadEffect(string file)
        {
            return Content.Load<Effect>(file);
        }
        #endregion
        #region Load/save settings
        /// <summary>
        /// Returns a fresh SavedSettings when no device is connected or when any step throws, such
        /// as a missing file or malformed XML.
        /// </summary>
        public static Settings.SavedSettings LoadSettings()
        {
            Settings.SavedSettings settings;

            if (Device == null || !Device.IsConnected)
                return new Settings.SavedSettings();

            StorageContainer container = null;
            Stream settingsFileStream = null;

            try
            {
                IAsyncResult r = Device.BeginOpenContainer(Engine.GameSkeleton.StorageContainerName, null, null);
                // Blocking on the wait handle turns the async container open into a synchronous
                // call; the handle is closed only after EndOpenContainer returns the container.
                r.AsyncWaitHandle.WaitOne();
                container = Device.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();

                // FileMode.Open throws when the file does not exist yet, which lands in the catch
                // and yields default settings.
                settingsFileStream = container.OpenFile(s_SettingsFile, FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(typeof(Settings.SavedSettings));

                settings = serializer.Deserialize(settingsFileStream) as Settings.SavedSettings;

                settingsFileStream.Close();
                container.Dispose();
            }
            catch (Exception)
            {
                if (settingsFileStream != null) 
                    settingsFileStream.Close();
                if (container != null)
                    container.Dispose();
                settings = new Settings.SavedSettings();
            }
            return settings;
        }

        /// <summary>
        /// FileMode.Create below replaces any existing settings file; exceptions are swallowed
        /// after the stream and container are released.
        /// </summary>
        public static void SaveSettings(Settings.SavedSettings settings)
        {
            if (Device == null || !Device.IsConnected)
                return;

            StorageContainer container = null;
            Stream settingsFileStream = null;

            try
            {
                IAsyncResult r = Device.BeginOpenContainer(Engine.GameSkeleton.StorageContainerName, null, null);
                r.AsyncWaitHandle.WaitOne();
                container = Device.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();


                settingsFileStream = container.OpenFile(s_SettingsFile, FileMode.Create);
                XmlSerializer serializer = new XmlSerializer(typeof(Settings.SavedSettings));
                serializer.Serialize(settingsFileStream, settings);

                settingsFileStream.Close();
                container.Dispose();
            }
            catch (Exception)
            {
                if (container != null)
                    container.Dispose();
                if (settingsFileStream != null)
                    settingsFileStream.Close();
            }
            Debug.WriteConsoleMessage("Settings saved", Debug.ConsoleMessageType.Success);
        }
        #endregion

        /// <summary>
        /// Writes any object as XML using its runtime type; a null o throws at the log call before
        /// any other check.
        /// </summary>
        public static void SaveFile(string file, object o)
        {
            Debug.WriteConsoleMessage("Trying to save file: " + file + " of " + o.GetType(), Debug.ConsoleMessageType.Message);

            if (Device == null || !Device.IsConnected)
                return;

            StorageContainer container = null;
            Stream settingsFileStream = null;

            try
            {
                IAsyncResult r = Device.BeginOpenContainer(Engine.GameSkeleton.StorageContainerName, null, null);
                r.AsyncWaitHandle.WaitOne();
                container = Device.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();


                settingsFileStream = container.OpenFile(file, FileMode.Create);
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                serializer.Serialize(settingsFileStream, o);

                settingsFileStream.Close();
                container.Dispose();
            }
            catch (Exception)
            {
                if (container != null)
                    container.Dispose();
                if (settingsFileStream != null)
                    settingsFileStream.Close();
            }
        }

        /// <summary>
        /// Returns the object deserialized as type, or null when no device is connected or any step
        /// fails; callers cast the result themselves.
        /// </summary>
        public static object LoadFile(string file, Type type)
        {
            Debug.WriteConsoleMessage("Trying to load file: " + file + " of " + type, Debug.ConsoleMessageType.Message);

            if (Device == null || !Device.IsConnected)
                return null;

            StorageContainer container = null;
            Stream settingsFileStream = null;

            try
            {
                IAsyncResult r = Device.BeginOpenContainer(Engine.GameSkeleton.StorageContainerName, null, null);
                r.AsyncWaitHandle.WaitOne();
                container = Device.EndOpenContainer(r);
                r.AsyncWaitHandle.Close();

                settingsFileStream = container.OpenFile(file, FileMode.Open);
                XmlSerializer serializer = new XmlSerializer(type);

                object o = serializer.Deserialize(settingsFileStream);

                settingsFileStream.Close();
                container.Dispose();
                return o;
            }
            catch (Exception)
            {
                if (settingsFileStream != null)
                    settingsFileStream.Close();
                if (container != null)
                    container.Dispose();
                return null;
            }
        }
    }
}
