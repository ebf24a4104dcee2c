using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex;
using PririRex.Audio;
using PririRex.GUI;
using PririRex.ItemClasses;
using PririRex.Storage;
using Xunit;

namespace PririRex.Tests
{
    /// <summary>
    /// The menus driven through a pad, in the running game. Each test gets a menu and a store of
    /// its own, and a storage folder of its own under XDG_DATA_HOME.
    /// </summary>
    [Collection("Game")]
    public class MenuTests : IDisposable
    {
        readonly GameFixture fixture;
        readonly string folder = Path.Combine(Path.GetTempPath(), "PririRex.MenuTests." + Guid.NewGuid().ToString("N"));
        readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        // The menus change these Game1 globals; they are put back for the tests that follow.
        readonly Menu oldMenu = Game1.Menu;
        readonly Store oldStore = Game1.store;
        readonly Settings oldSettings = Game1.settings;
        readonly GameSave oldSave = Game1.CurrentSaveState;
        readonly HighScore[] oldTable = Game1.HighscoreTable;
        readonly LevelSelectUI oldLevelSelect = Game1.levelSelectUI;
        readonly int oldLevelsCompleted = Game1.LevelsCompleted;
        readonly int oldCurrentLevel = Game1.CurrentLevel;
        bool oldFixedTimeStep;

        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            fixture.Run(() =>
            {
                TestPad.Attach(fixture.Game);
                Game game = fixture.Game;
                // One update a frame: with a fixed step a slow frame is caught up with several
                // updates, and a stick held for one frame would then step more than once.
                oldFixedTimeStep = game.IsFixedTimeStep;
                game.IsFixedTimeStep = false;
                // Built as LoadContent builds it, so the test starts on the main menu's first item.
                Game1.Menu = new Menu(Load(game, "gfx/posefore"), Load(game, "gfx/pose"), Load(game, "gfx/options"),
                                      Load(game, "gfx/Textlogo"), Load(game, "gfx/HowtoPlay"), Load(game, "gfx/BackShot"),
                                      Load(game, "gfx/sprites"), new SpriteBatch(game.GraphicsDevice), Load(game, "gfx/HSSunburst"));
                Game1.store = new Store();
                Game1.settings = new Settings();
                Game1.CurrentSaveState = new GameSave();
                // As on a first start: no records yet.
                Game1.HighscoreTable = new HighScore[Game1.NumberOfLevels];
            });
        }

        public void Dispose()
        {
            fixture.Run(() => fixture.Game.IsFixedTimeStep = oldFixedTimeStep);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            Directory.Delete(folder, true);
            Game1.Menu = oldMenu;
            Game1.store = oldStore;
            Game1.settings = oldSettings;
            Game1.CurrentSaveState = oldSave;
            Game1.HighscoreTable = oldTable;
            Game1.levelSelectUI = oldLevelSelect;
            Game1.LevelsCompleted = oldLevelsCompleted;
            Game1.CurrentLevel = oldCurrentLevel;
        }

        static Texture2D Load(Game game, string name)
        {
            return game.Content.Load<Texture2D>(name);
        }

        /// <summary>
        /// A press and release, then the frames the screens wait before taking the next input.
        /// </summary>
        void Press(int button, int wait = 16)
        {
            TestPad.Press(fixture, button, wait);
        }

        void Move(float x, float y)
        {
            TestPad.Move(fixture, x, y);
        }

        void Down(int times)
        {
            TestPad.Down(fixture, times);
        }

        [Fact]
        public void FromTheTitleStartThenAOnNewGamePlaysMapStart()
        {
            fixture.Run(() => fixture.Game.PlayTitle());
            fixture.Step(1);
            Press(TestPad.Start);
            fixture.Run(() =>
            {
                Assert.Equal(GameModes.Menu, Game1.GameMode);
                Assert.Equal(MenuMode.Main, Game1.Menu.menuMode);
            });

            Press(TestPad.A, 0);

            fixture.Run(() =>
            {
                Assert.Equal(GameModes.Playing, Game1.GameMode);
                Assert.Equal("start", Game1.map.Path);
                Assert.Equal(GameType.Solo, Game1.gameType);
            });
        }

        [Fact]
        public void TheMusicOptionIsSavedAndANewStoreReadsItBack()
        {
            fixture.Run(() => Game1.GameMode = GameModes.Menu);
            Down(5);
            Press(TestPad.A);
            Press(TestPad.A);

            fixture.Run(() =>
            {
                Assert.False(Game1.settings.Music);
                // The empty record table was made so the settings could be written.
                Assert.NotNull(Game1.HighscoreTable[0]);

                Game1.settings = new Settings();
                Store store = new Store();
                store.GetDevice();
                store.Update();
                store.Read(Store.STORE_SETTINGS);
                Assert.False(Game1.settings.Music);
                Assert.True(Game1.settings.Rumble);
                Assert.Equal("?????????", Game1.HighscoreTable[0].LevelName);
                // As once the off switch has stopped the cue.
                Music.Playing = false;
            });

            // Turned back on, the music counts as playing again, so turning it off stops it.
            Press(TestPad.A, 0);
            fixture.Run(() =>
            {
                Assert.True(Game1.settings.Music);
                Assert.True(Music.Playing);
            });
        }

        [Fact]
        public void ALevelFinishedWithoutARecordIsStillOfferedAfterARestart()
        {
            fixture.Run(() =>
            {
                Game1.store.GetDevice();
                Game1.store.Update();
                Game1.GenerateHighscoreTable(true);
                Game1.CurrentLevel = 2;
                Game1.HighscoreTable[2].LevelName = Game1.map.Name;
                Assert.Equal(1000, Game1.CheckHighScoreTable(0, 100000));

                // A new program reads the settings back; the next level can be chosen.
                Game1.settings = new Settings();
                Store store = new Store();
                store.GetDevice();
                store.Update();
                store.Read(Store.STORE_SETTINGS);
                Assert.Equal(3, Game1.LevelsCompleted);
            });
        }

        [Fact]
        public void SaveFromThePauseMenuThenContinueRestoresTheMapHpAndInventory()
        {
            fixture.Run(() =>
            {
                // A new game moved on to another map.
                fixture.Game.NewGame();
                Game1.map.Path = "guff2";
                Game1.map.Read();
                Game1.character[0].HP = 37;
                Game1.character[0].MHP = 120;
                Game1.iManager.AddInventoryItem(new Key(Game1.map, Vector2.Zero));
                Game1.Menu.Pause();
            });
            Down(1);
            Press(TestPad.A);
            Assert.True(File.Exists(Path.Combine(folder, "PririRex", "ExplodingImp", "game.sav")));

            // Quit to the title, forget the game, and come back to the main menu.
            Down(1);
            Press(TestPad.A);
            fixture.Run(() =>
            {
                Assert.Equal(GameModes.Display, Game1.GameMode);
                Game1.CurrentSaveState = new GameSave();
                Game1.iManager.ClearInventory();
            });
            Press(TestPad.Start);
            Down(1);
            Press(TestPad.A, 0);

            fixture.Run(() =>
            {
                Assert.Equal(GameModes.Playing, Game1.GameMode);
                Assert.Equal("guff2", Game1.map.Path);
                Assert.Equal(37, Game1.character[0].HP);
                Assert.Equal(120, Game1.character[0].MHP);
                Assert.Equal("Key", Game1.iManager.Inventory[0].Name);
            });
        }

        [Fact]
        public void BackOnThePauseMenuGoesBackToPlayNotIntoTheInventory()
        {
            fixture.Run(() => fixture.Game.NewGame());
            fixture.Step(1);
            Press(TestPad.Start, 2);
            fixture.Run(() => Assert.Equal(MenuMode.Pause, Game1.Menu.menuMode));

            // Back held over from the menu into play is not a new press for the character.
            fixture.Run(() => TestPad.Button(fixture.Game, TestPad.Back, true));
            fixture.Step(10);
            fixture.Run(() => TestPad.Button(fixture.Game, TestPad.Back, false));
            fixture.Step(3);

            fixture.Run(() => Assert.Equal(GameModes.Playing, Game1.GameMode));
        }

        [Fact]
        public void BackThatLeavesARecordsNameEntryGoesBackToPlayNotIntoTheInventory()
        {
            fixture.Run(() => fixture.Game.NewGame());
            fixture.Step(1);
            // What finishing a level does: the first run claims the empty record, and the name
            // entry opens from the map, not from the player's input.
            fixture.Run(() =>
            {
                Game1.highScoresUI.GetTheScore();
                Assert.Equal(GameModes.HighScores, Game1.GameMode);
            });

            fixture.Run(() => TestPad.Button(fixture.Game, TestPad.Back, true));
            fixture.Step(10);
            fixture.Run(() => TestPad.Button(fixture.Game, TestPad.Back, false));
            fixture.Step(3);

            fixture.Run(() => Assert.Equal(GameModes.Playing, Game1.GameMode));
        }

        [Fact]
        public void ContinueOnTheDeathMenuGoesBackToTheLastCheckpoint()
        {
            fixture.Run(() =>
            {
                fixture.Game.StartSelectedLevel("guff3");
                Game1.character[0].HP = 80;
                // What a map's CheckPoint line does.
                Game1.UpdateGameSaveStatus();
                fixture.Game.StartSelectedLevel("guff4");
                Game1.character[0].HP = 0;
                Game1.Menu.Die();
            });

            Press(TestPad.A, 0);

            fixture.Run(() =>
            {
                Assert.Equal(GameModes.Playing, Game1.GameMode);
                Assert.Equal("guff3", Game1.map.Path);
                Assert.Equal(80, Game1.character[0].HP);
            });
        }

        [Fact]
        public void LevelSelectStartsTheChosenLevelAndTheTrialKeepsItAtFive()
        {
            fixture.Run(() =>
            {
                Game game = fixture.Game;
                Game1.LevelsCompleted = 12;
                Game1.CurrentLevel = 0;
                // Built as LoadContent builds it, so it starts on level 0.
                Game1.levelSelectUI = new LevelSelectUI(new SpriteBatch(game.GraphicsDevice), Load(game, "gfx/AlphabetTex"),
                                                        Load(game, "gfx/sprites"), Load(game, "gfx/HighScoresBack"),
                                                        Load(game, "gfx/HSGuffFace"), Load(game, "gfx/HSSunburst"),
                                                        Load(game, "gfx/LevelSelectTile"), Load(game, "gfx/ExitB"));
                Game1.GameMode = GameModes.Menu;
            });
            Down(2);
            Press(TestPad.A);
            fixture.Run(() => Assert.Equal(GameModes.LevelSelect, Game1.GameMode));

            // Left jumps five levels on: 5, then 10, which the trial check takes back to 5.
            Move(-1, 0);
            Move(-1, 0);
            Press(TestPad.A, 0);

            fixture.Run(() =>
            {
                Assert.Equal(GameModes.Playing, Game1.GameMode);
                Assert.Equal("guff5", Game1.map.Path);
                Assert.Equal(5, Game1.CurrentLevel);
            });
        }
    }
}
