// Stands in for XNA 4.0's Microsoft.Xna.Framework.Storage.StorageDevice, which MonoGame lacks.
// There is one device, always connected: the user's local data folder
// (Environment.SpecialFolder.LocalApplicationData)/PririRex, one subfolder per container name.
// The selector completes at once with that device. On Linux .NET takes that folder from
// XDG_DATA_HOME (default ~/.local/share), which is how the tests keep their saves apart.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state, null);
            if (callback != null) callback(result);
            return result;
        }

        // The player is only asked which device to use; with one device the answer is the same.
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowSelector(callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state, displayName);
            if (callback != null) callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            string folder = Path.Combine(root, "PririRex", (string)((CompletedResult)result).Value);
            Directory.CreateDirectory(folder);
            return new StorageContainer(folder);
        }
    }
}
