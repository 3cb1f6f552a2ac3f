// Stand-in for XNA 4.0's Microsoft.Xna.Framework.Storage.StorageContainer (MonoGame has no Storage namespace).
// A container is a real folder (see StorageDevice); its files are real files in it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        private string s_Path;

        internal StorageContainer(string path)
        {
            s_Path = path;
        }

        /// <summary>
        ///   Opens the file of that name in the container's folder
        /// </summary>
        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(s_Path, file), fileMode);
        }

        /// <summary>
        ///   The container holds nothing open: the callers close the streams they opened
        /// </summary>
        public void Dispose()
        {
        }
    }
}
