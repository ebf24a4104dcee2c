/*
 * Round-trips settings and game saves through Store, with XDG_DATA_HOME pointed at a fresh
 * temporary folder for each test. Each test sets the Game1 globals, opens a store with GetDevice
 * then Update, writes, and reads back into those globals. The tests rely on Store's order: a write
 * or a read closes the container, and requests made before the next Update wait until it reopens.
 * The constructor sets the folder up; Dispose restores the variable, deletes the folder and puts
 * back the globals that the field initializers saved.
 */
using System;
using System.IO;
using PririRex;
using PririRex.Storage;
using Xunit;

namespace PririRex.Tests
{
    /// <summary>
    /// Settings and saves go through the game's own Store onto the storage stand-in, whose folder
    /// is under XDG_DATA_HOME; each test points that at a folder of its own so no player's saves
    /// are touched.
    /// </summary>
    public class StoreTests : IDisposable
    {
        /// <summary>
        /// The "N" format is 32 hex digits without hyphens, and xUnit builds one instance per test,
        /// so every test gets a folder of its own.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "PririRex.StoreTests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// May be null when the variable was never set; passing null back in Dispose removes the
        /// variable again.
        /// </summary>
        readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        // Store reads and writes the Game1 globals; they are put back for the tests that follow.
        readonly Settings oldSettings = Game1.settings;
        /// <summary>
        /// Field initializers run before the constructor body and before the test, so these hold
        /// the globals as the previous test left them.
        /// </summary>
        readonly GameSave oldSave = Game1.CurrentSaveState;
        readonly HighScore[] oldTable = Game1.HighscoreTable;
        readonly int oldLevelsCompleted = Game1.LevelsCompleted;
        readonly int oldCurrentLevel = Game1.CurrentLevel;

        public StoreTests()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            // Recursive, so the save files written inside the folder go with it.
            Directory.Delete(folder, true);
            Game1.settings = oldSettings;
            Game1.CurrentSaveState = oldSave;
            Game1.HighscoreTable = oldTable;
            Game1.LevelsCompleted = oldLevelsCompleted;
            Game1.CurrentLevel = oldCurrentLevel;
        }

        static Store OpenStore()
        {
            // The device is asked for, then Update takes it and opens the container.
            Store store = new Store();
            store.GetDevice();
            store.Update();
            return store;
        }

        // A save state as UpdateGameSaveStatus leaves it, ready to be written.
        static GameSave ReadySave(string mapname)
        {
            GameSave save = new GameSave();
            save.Mapname = mapname;
            for (int i = 0; i < 8; i++)
            {
                save.InventoryItems[i] = "nothing";
                save.ViewableInformation[i] = "";
            }
            // Only a save marked ready is written;
            // ASaveAskedForBeforeTheSaveStateIsReadyKeepsTheLastSave depends on that.
            save.saveReady = true;
            return save;
        }

        string SavePath()
        {
            // Where the tests expect the game save to land, under the folder that XDG_DATA_HOME
            // points at.
            return Path.Combine(folder, "PririRex", "ExplodingImp", "game.sav");
        }

        [Fact]
        public void SettingsAreWrittenAndReadBack_AReadBeforeTheContainerReopensWaitsForUpdate()
        {
            Settings settings = new Settings();
            // One score per level, so checking the last index shows that the whole array came
            // back.
            HighScore[] scores = new HighScore[Game1.NumberOfLevels];
            for (int n = 0; n < Game1.NumberOfLevels; n++)
            {
                scores[n] = new HighScore();
                scores[n].LevelName = "Level " + n;
                scores[n].WinningScoreName = "ANN";
                scores[n].Score = 1000 + n;
                scores[n].WinningTimeName = "BOB";
                scores[n].Time = 60 + n;
            }
            settings.TheHighScores = scores;
            settings.Music = false;
            settings.LevelReached = 7;
            settings.CurrentLevel = 4;
            Game1.settings = settings;

            Store store = OpenStore();
            store.Write(Store.STORE_SETTINGS);
            // A fresh Settings replaces the written one, so any value seen after the read can only
            // have come from the file.
            Game1.settings = new Settings();

            // Writing closed the container; the read is queued until Update has reopened it.
            store.Read(Store.STORE_SETTINGS);
            // Nothing has been read yet: the fresh Settings' table still has null entries.
            Assert.Null(Game1.settings.TheHighScores[0]);
            store.Update();

            Assert.False(store.FailedToGetDevice);
            Assert.False(Game1.settings.Music);
            // Rumble was never set, so it reads back as true, the value a new Settings had when it
            // was written.
            Assert.True(Game1.settings.Rumble);
            int lastLevel = Game1.NumberOfLevels - 1;
            HighScore last = Game1.settings.TheHighScores[lastLevel];
            Assert.Equal("Level " + lastLevel, last.LevelName);
            Assert.Equal("ANN", last.WinningScoreName);
            Assert.Equal(1000 + lastLevel, last.Score);
            Assert.Equal("BOB", last.WinningTimeName);
            Assert.Equal(60 + lastLevel, last.Time);
            // Reading settings also copies LevelReached into LevelsCompleted and CurrentLevel into
            // CurrentLevel, here 7 and 4.
            Assert.Equal(7, Game1.LevelsCompleted);
            Assert.Equal(4, Game1.CurrentLevel);
            // The read table is shared by reference as the game's high-score table, not copied.
            Assert.Same(Game1.settings.TheHighScores, Game1.HighscoreTable);
        }

        [Fact]
        public void AGameSaveIsWrittenAndReadBack()
        {
            GameSave save = new GameSave();
            save.Mapname = "map3";
            save.Hitpoints = 4;
            save.MaxHitPoints = 6;
            save.CollectedEgglets = 12;
            save.Score = 4321;
            save.Transition = 2;
            for (int i = 0; i < 8; i++)
            {
                save.InventoryItems[i] = "item" + i;
                save.ViewableInformation[i] = "info" + i;
            }
            for (int i = 0; i < 128; i++)
            {
                // Only the last of the 128 slots is non-empty, so a value coming back there shows
                // that every slot was written in place.
                save.MapsStatus[i] = i == 127 ? "visited" : "";
            }
            save.EggletsSaved[255] = true;
            save.saveReady = true;
            Game1.CurrentSaveState = save;

            Store store = OpenStore();
            store.Write(Store.STORE_GAME);
            Game1.CurrentSaveState = new GameSave();
            // The write closed the container; this Update reopens it so the Read below runs at
            // once.
            store.Update();
            store.Read(Store.STORE_GAME);

            GameSave read = Game1.CurrentSaveState;
            Assert.Equal("map3", read.Mapname);
            Assert.Equal(4, read.Hitpoints);
            Assert.Equal(6, read.MaxHitPoints);
            Assert.Equal(12, read.CollectedEgglets);
            Assert.Equal(4321, read.Score);
            Assert.Equal(2, read.Transition);
            Assert.Equal("item7", read.InventoryItems[7]);
            Assert.Equal("info7", read.ViewableInformation[7]);
            Assert.Equal("visited", read.MapsStatus[127]);
            Assert.True(read.EggletsSaved[255]);
            // The slot next to the one that was set stays false, so the flags were stored one by
            // one.
            Assert.False(read.EggletsSaved[254]);
        }

        [Fact]
        public void ReadingASaveThatIsNotThereLeavesTheGameAsItWasAndTheStoreUsable()
        {
            // A first start has no game.sav yet.
            GameSave save = new GameSave();
            save.Mapname = "start";
            Game1.CurrentSaveState = save;

            Store store = OpenStore();
            store.Read(Store.STORE_GAME);

            // A failed read leaves the same object in place, with its fields untouched.
            Assert.Same(save, Game1.CurrentSaveState);
            Assert.Equal("start", save.Mapname);
            Assert.Null(save.InventoryItems[0]);
            // The container was reopened after the failed read, and the file is still missing.
            store.Update();
            Assert.True(store.CheckForFile(Store.STORE_GAME));
        }

        [Fact]
        public void ASaveAskedForBeforeTheSaveStateIsReadyKeepsTheLastSave()
        {
            Game1.CurrentSaveState = ReadySave("guff4");
            Store store = OpenStore();
            store.Write(Store.STORE_GAME);

            // A new GameSave is not marked ready, so the second Write has to leave the guff4 save
            // on disk.
            Game1.CurrentSaveState = new GameSave();
            store.Update();
            store.Write(Store.STORE_GAME);
            store.Update();
            store.Read(Store.STORE_GAME);

            Assert.Equal("guff4", Game1.CurrentSaveState.Mapname);
        }

        [Fact]
        public void RequestsQueuedWhileTheContainerReopensAreAllCarriedOut()
        {
            Store store = OpenStore();
            // A first start has no settings.sav; the read closes the container all the same.
            store.Read(Store.STORE_SETTINGS);

            Game1.CurrentSaveState = ReadySave("guff7");
            // Both requests are made while the container is closed after the first read, so both
            // wait for it to reopen.
            store.Read(Store.STORE_SETTINGS);
            store.Write(Store.STORE_GAME);
            store.Update();
            // Two Updates; the test checks only that the write queued behind the read reached the
            // disk.
            store.Update();

            Assert.True(File.Exists(SavePath()));
        }

        [Fact]
        public void AContainerThatFailedToOpenOpensOnceTheDeviceIsTakenAgain()
        {
            // A file where the saves' folder goes makes the first open fail.
            string saves = Path.Combine(folder, "PririRex");
            File.WriteAllText(saves, "");
            Store store = OpenStore();
            // The blocking file is removed before the retry, so the next open can succeed.
            File.Delete(saves);

            // The failed open asked for the device again; Update takes it and opens the container.
            store.Update();
            Game1.CurrentSaveState = ReadySave("guff3");
            // No Update follows, so the container that Update just opened has to take the write
            // straight away.
            store.Write(Store.STORE_GAME);

            Assert.True(File.Exists(SavePath()));
        }
    }
}
