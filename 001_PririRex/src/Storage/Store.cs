using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace PririRex.Storage
{
    /// <summary>
    /// Two-step async flow: pick a device, then open the container. Reads and writes asked for
    /// before the container is open are queued by flags and retried from Update.
    /// </summary>
    public class Store
    {
        // what store to use
        public const int STORE_SETTINGS = 0; // settings
        public const int STORE_GAME = 1; // game

        public StorageDevice device;

        private IAsyncResult deviceResult;
        private IAsyncResult SecondDeviceResult;

        public bool pendingDevice = false;
        public bool pendingDeviceAgain = false;
        public StorageContainer container;
        bool containerOpen = false;
        bool openingContainer = false;

        string fileName;

        bool pendingSettingsRead = false;
        bool pendingSettingsWrite = false;
        bool pendingSaveRead = false;
        bool pendingSaveWrite = false;

        PlayerIndex playerIndex = PlayerIndex.One;

        public bool FailedToGetDevice = false;

        private string[] storeStr = new string[] { "settings.sav", "game.sav" };


        #region Get device
        public void GetDevice()
        {
            // BeginShowSelector cannot start while the Guide is showing, so this returns with
            // pendingDevice unchanged and the caller must ask again.
            if (Guide.IsVisible)
            {
                return;
            }

            // Begin the process of getting a StorageDevice for performing file operations
            if (Gamer.SignedInGamers[GetPlayerIndex()] != null && !Gamer.SignedInGamers[GetPlayerIndex()].IsGuest)
            {
                // A signed-in, non-guest gamer gets a selector tied to their player index.
                // Otherwise the selector is not tied to any player.
                deviceResult = StorageDevice.BeginShowSelector(GetPlayerIndex(), null, null);
            }
            else
            {
                deviceResult = StorageDevice.BeginShowSelector(null, null);
            }
            pendingDevice = true;
        }
        #endregion

        #region Update the device check
        /// <summary>
        /// Check the status of the request to get a StorageDevice
        /// </summary>
        public void Update() // called from Update method
        {
            if (pendingDevice)
            {
                // Polled once per frame instead of blocking on the selector.
                if (deviceResult.IsCompleted)
                {
                    try
                    {
                        device = StorageDevice.EndShowSelector(deviceResult);
                        pendingDevice = false;
                        OpenContainer();
                    }
                    catch
                    {
                        // Leaving pendingDevice set makes CheckDeviceFail keep reporting failure.
                        pendingDevice = true;
                    }
                }
            }

            if (pendingDeviceAgain)
            {
                if (SecondDeviceResult.IsCompleted)
                {
                    try
                    {
                        container = device.EndOpenContainer(SecondDeviceResult);
                        pendingDeviceAgain = false;
                        containerOpen = true;
                    }
                    catch
                    {
                        // If opening the container fails, the whole process restarts from device
                        // selection.
                        pendingDeviceAgain = false;
                        containerOpen = false;
                        openingContainer = false;
                        GetDevice();
                    }
                }
            }

            // Queued requests run in this order. Each Read or Write closes the container, so the
            // later requests in the list stay queued until it has opened again.
            if (containerOpen)
            {
                if (pendingSettingsRead) Read(STORE_SETTINGS);
                if (pendingSettingsWrite) Write(STORE_SETTINGS);
                if (pendingSaveRead) Read(STORE_GAME);
                if (pendingSaveWrite) Write(STORE_GAME);
            }
        }
        #endregion

        #region check device fail
        /// <summary>
        /// Reports failure while the selector is pending, with no device, or with a disconnected
        /// device. A disconnected device also restarts selection.
        /// </summary>
        private bool CheckDeviceFail()
        {
            if (pendingDevice)
            {
                FailedToGetDevice = true;
                return true;
            }
            if (device == null)
            {
                FailedToGetDevice = true;
                return true;
            }
            else if (device.IsConnected == false)
            {
                GetDevice();
                FailedToGetDevice = true;
                return true;
            }
            FailedToGetDevice = false;
            return false;
        }
        #endregion

        #region Open container
        /// <summary>
        /// Call the second prt of getting a device connection
        /// </summary>
        private void OpenContainer()
        {
            // Stops a second BeginOpenContainer while one is in flight or the container is already
            // open.
            if (!openingContainer && !containerOpen)
            {
                openingContainer = true;
                // Set before the call so Update polls the result. Both flags are cleared if the
                // call throws, so a later call can retry.
                pendingDeviceAgain = true;
                try
                {
                    SecondDeviceResult = device.BeginOpenContainer("ExplodingImp", null, null);
                }
                catch
                {
                    pendingDeviceAgain = false;
                    openingContainer = false;
                }
            }
        }
        #endregion

        #region Write
        /// <summary>
        /// Actualy write the data to a file
        /// </summary>
        public void Write(int type)
        {
            // if there is a problem then return before trying to write
            if (CheckDeviceFail()) return;

            // The request is queued and an open is started. The container is null at this point,
            // so the method returns at the null check below.
            if (!containerOpen)
            {
                // open the container and hope for the best
                // see what file to write to
                OpenContainer();
                if (type == STORE_SETTINGS) pendingSettingsWrite = true;
                if (type == STORE_GAME) pendingSaveWrite = true;
            }
            switch (type)
            {
                case STORE_SETTINGS:
                    fileName = storeStr[STORE_SETTINGS];
                    break;
                case STORE_GAME:
                    fileName = storeStr[STORE_GAME];
                    break;

            }

            // if the contaier is open, then write data
            if (container == null) return;
            // Only this request leaves the queue; a failed write goes back on it below.
            if (type == STORE_SETTINGS) pendingSettingsWrite = false;
            if (type == STORE_GAME) pendingSaveWrite = false;
            try
            {
                // A save state that is not ready has nothing to write, so the old save is kept.
                if (type == STORE_GAME && !Game1.CurrentSaveState.saveReady) return;

                // Deleting first means no bytes from the old file survive.
                if (container.FileExists(fileName)) container.DeleteFile(fileName);

                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(container.CreateFile(fileName)))
                {
                    switch (type)
                    {
                        case STORE_SETTINGS:
                            // write the settings
                            Game1.settings.Write(writer);
                            break;
                        case STORE_GAME:
                            // write save state
                            Game1.CurrentSaveState.Write(writer);
                            break;
                    }
                }
            }
            catch
            {
                // The finally block still runs on this return.
                if (type == STORE_SETTINGS) pendingSettingsWrite = true;
                if (type == STORE_GAME) pendingSaveWrite = true;
                return; // can't write at moment - maybe next loop..........
            }
            finally
            {
                // cposed container - end nicely.
                if (container != null) container.Dispose();
                // Disposing the container commits the write.
                container = null;
                containerOpen = false;
                openingContainer = false;

                // Reopened at once so the next request finds the container ready after Update
                // polls it.
                OpenContainer();
            }
        }
        #endregion

        #region Read
        /// <summary>
        /// read data from the store 
        /// </summary>
        public void Read(int type)
        {
            // if there is a problem then return before trying to read
            if (CheckDeviceFail()) return;

            if (!containerOpen)
            {
                // open the container and hope for the best
                // see what file to read from
                OpenContainer();
                if (type == STORE_SETTINGS) pendingSettingsRead = true;
                if (type == STORE_GAME) pendingSaveRead = true;
            }
            switch (type)
            {
                case STORE_SETTINGS:
                    fileName = storeStr[STORE_SETTINGS];
                    break;
                case STORE_GAME:
                    fileName = storeStr[STORE_GAME];
                    break;
            }

            // if the contaier is open, then read data
            if (container == null) return;
            // Only this request leaves the queue.
            if (type == STORE_SETTINGS) pendingSettingsRead = false;
            if (type == STORE_GAME) pendingSaveRead = false;
            
            try
            {
                // A missing file is not retried; the finally block still closes the container.
                if (!container.FileExists(fileName))
                {
                    return; // file not there... end
                }
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(container.OpenFile(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read) ))
                {
                    switch (type)
                    {
                        case STORE_SETTINGS:
                            // read the settings
                            Game1.settings.Read(reader);
                            break;
                        case STORE_GAME:
                            // read save state
                            Game1.CurrentSaveState.Read(reader);
                            break;
                    }
                }
            }
            catch
            {
                return; // can't read at moment - maybe next loop..........
            }
            finally
            {
                // cposed container - end nicely.
                if (container != null) container.Dispose();
                container = null;
                containerOpen = false;
                openingContainer = false;

                OpenContainer();
            }
        }
        #endregion

        #region Tidy up
        /// <summary>
        /// Tidy up loose ends.
        /// </summary>
        public void TidyUp()
        {
            if (containerOpen)
            {
                try
                {
                    // Only acts when the container is open. An open that is still in flight is
                    // left running.
                    if (container != null) container.Dispose();
                    container = null;
                }
                catch
                {
                }
                containerOpen = false;
                openingContainer = false;
            }
        }
        #endregion

        /// <summary>
        /// Checks to see if a file for Settings or Game is missing
        /// </summary>
        public bool CheckForFile(int type)
        {
            bool check = false;
            switch (type)
            {
                case STORE_SETTINGS:
                    fileName = storeStr[STORE_SETTINGS];
                    break;
                case STORE_GAME:
                    fileName = storeStr[STORE_GAME];
                    break;
            }
            // Needs a non-null container. Returns true when the file is missing.
            if (!container.FileExists(fileName)) check = true;
            return check;
            
        }

        /// <summary>
        /// Picks the lowest signed-in slot. If no one is signed in, both indexes are left as they
        /// were.
        /// </summary>
        public void SetPlayerIndex()
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] != null)
            {
                playerIndex = PlayerIndex.One;
                Game1.PlayerPadIndex = 0;
            }
            else if (Gamer.SignedInGamers[PlayerIndex.Two] != null)
            {
                playerIndex = PlayerIndex.Two;
                Game1.PlayerPadIndex = 1;
            }
            else if (Gamer.SignedInGamers[PlayerIndex.Three] != null)
            {
                playerIndex = PlayerIndex.Three;
                Game1.PlayerPadIndex = 2;
            }
            else if (Gamer.SignedInGamers[PlayerIndex.Four] != null)
            {
                playerIndex = PlayerIndex.Four;
                Game1.PlayerPadIndex = 3;
            }
        }
        /// <summary>
        /// Maps pad index 0–3 to One–Four. Any other value falls back to One.
        /// </summary>
        public PlayerIndex GetPlayerIndex()
        {
            if (Game1.PlayerPadIndex == 0)
            {
                return PlayerIndex.One;
            }
            else if (Game1.PlayerPadIndex == 1)
            {
                return PlayerIndex.Two;
            }
            else if (Game1.PlayerPadIndex == 2)
            {
                return PlayerIndex.Three;
            }
            else if (Game1.PlayerPadIndex == 3)
            {
                return PlayerIndex.Four;
            }
            else return PlayerIndex.One;
        }
    }
}
