// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage.StorageDevice (MonoGame has no Storage namespace).
// There is one device, always connected: the user's local application data folder
// (Environment.SpecialFolder.LocalApplicationData, which follows XDG_DATA_HOME). A container is a folder in it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private StorageDevice()
        {
        }

        /// <summary>
        ///   The local folder is always there
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return true;
            }
        }

        #region Selecting the device

        /// <summary>
        ///   Nothing to choose from: completes at once with the device, calling the callback
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            StandInAsyncResult result = new StandInAsyncResult(callback, state);
            result.Complete(new StorageDevice(), true);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((StandInAsyncResult)result).Value;
        }

        #endregion

        #region Opening a container

        /// <summary>
        ///   Makes (if needed) the folder named displayName and completes at once with it. The local application data
        ///   folder itself is made too if missing (else the runtime answers an empty path)
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(path);

            StandInAsyncResult result = new StandInAsyncResult(callback, state);
            result.Complete(new StorageContainer(path), true);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((StandInAsyncResult)result).Value;
        }

        #endregion
    }
}
