using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using PririRex.Audio;
using PririRex.GUI;
using PririRex.Storage;

namespace PririRex
{
    /// <summary>
    /// The main menu and the screens it opens, the pause menu and the death menu. Reads the pad
    /// the way the other screens do and acts through Game1.
    /// </summary>
    public class Menu
    {
        #region Globals
        public MenuMode menuMode = MenuMode.Main;

        //Control Inputs
        public bool keyUp = false;
        public bool keyDown = false;
        public bool keySelect = false;
        public bool keyBack = false;

        //Repeat wait for a held stick
        private bool stickWait = false;
        private int wait = 0;

        private int Selection = 0;
        // Where the cursor goes back to on the main menu when a sub-screen is left.
        private int MainSelection = 0;

        // Level Select is opened only once A is let go, or the screen would take the held A as
        // its own press and start a level at once.
        private bool levelSelectWaiting = false;

        // The device is asked for once the title is left, then the settings are read once the
        // device is there.
        private bool deviceAsked = false;
        private bool settingsRead = false;

        private string[] MainItems = new string[] { "New Game", "Continue", "Level Select", "High Scores",
                                                    "Arena", "Options", "How to Play", "Quit" };
        private string[] PauseItems = new string[] { "Resume", "Save", "Quit to Title" };
        private string[] DeadItems = new string[] { "Continue", "Quit to Title" };

        //SunBurst Rotation
        private float BurstRotation = 0;
        private Vector2 BurstOrigin = new Vector2(771, 771);

        //Textures
        private Texture2D PoseFore;
        private Texture2D Pose;
        private Texture2D OptionsBack;
        private Texture2D TextLogo;
        private Texture2D HowtoPlay;
        private Texture2D BackShot;
        private Texture2D SpritesTex;
        private Texture2D HSSunBurst;

        private AlphabetDraw alphabetDraw;

        //Variables declared for use with pad input
        private GamePadState Padstate = new GamePadState();
        private GamePadState oldstate = new GamePadState();

        private SpriteBatch sprite;
        #endregion

        public Menu(Texture2D posefore, Texture2D pose, Texture2D options, Texture2D Textlogo, Texture2D howtoPlay,
                    Texture2D backShot, Texture2D sprites, SpriteBatch spriteBatch, Texture2D HSSunburst)
        {
            PoseFore = posefore;
            Pose = pose;
            OptionsBack = options;
            TextLogo = Textlogo;
            HowtoPlay = howtoPlay;
            BackShot = backShot;
            SpritesTex = sprites;
            sprite = spriteBatch;
            HSSunBurst = HSSunburst;
        }

        /// <summary>
        /// Opens the pause menu over the game.
        /// </summary>
        public void Pause()
        {
            OpenOverGame(MenuMode.Pause);
        }

        /// <summary>
        /// Opens the death menu over the game, which keeps running slowed behind it.
        /// </summary>
        public void Die()
        {
            OpenOverGame(MenuMode.Dead);
        }

        private void OpenOverGame(MenuMode mode)
        {
            menuMode = mode;
            Selection = 0;
            Game1.GameMode = GameModes.Menu;
            // The buttons held in play (Start, a jump) are taken as already down, so they do not
            // count as presses in the menu.
            oldstate = GamePad.GetState((PlayerIndex)Game1.PlayerPadIndex);
        }

        /// <summary>
        /// Get Gamepad state. Directions hold while past the 0.1 dead zone; buttons count on the
        /// press edge only.
        /// </summary>
        private void getPadState()
        {
            Padstate = GamePad.GetState((PlayerIndex)Game1.PlayerPadIndex);
            keyUp = false;
            keyDown = false;
            keySelect = false;
            keyBack = false;

            if (Padstate.ThumbSticks.Left.Y < -0.1f)
                keyDown = true;
            if (Padstate.ThumbSticks.Left.Y > 0.1f)
                keyUp = true;

            if (Padstate.Buttons.A == ButtonState.Pressed && oldstate.Buttons.A == ButtonState.Released)
                keySelect = true;
            if (Padstate.Buttons.B == ButtonState.Pressed && oldstate.Buttons.B == ButtonState.Released)
                keyBack = true;
            if (Padstate.Buttons.Back == ButtonState.Pressed && oldstate.Buttons.Back == ButtonState.Released)
                keyBack = true;

            oldstate = Padstate;
        }

        public void Update(Game1 game)
        {
            // The alphabet sheet is not among the textures the menu is built with, so it is taken
            // from the game's content (already loaded there, so this is the same texture).
            if (alphabetDraw == null)
                alphabetDraw = new AlphabetDraw(sprite, game.Content.Load<Texture2D>("gfx/AlphabetTex"), SpritesTex);

            if (!deviceAsked)
            {
                Game1.store.GetDevice();
                deviceAsked = true;
            }
            // Reading before the device is there would be dropped, so it waits for it.
            if (!settingsRead && Game1.store.device != null && !Game1.store.pendingDevice)
            {
                Game1.store.Read(Store.STORE_SETTINGS);
                settingsRead = true;
            }

            Game1.TheMusic = "GuffMenu";

            BurstRotation += 0.01f;
            if (BurstRotation > 6.28f)
                BurstRotation = 0;

            // A move sets stickWait, which becomes a 15 frame wait, so a held stick steps about
            // every 16 frames.
            if (stickWait)
            {
                wait = 15; stickWait = false;
            }
            if (wait != 0)
                wait--;

            getPadState();

            if (levelSelectWaiting)
            {
                if (Padstate.Buttons.A == ButtonState.Released)
                {
                    levelSelectWaiting = false;
                    Game1.levelSelectUI.noReturn = true;
                    Game1.GameMode = GameModes.LevelSelect;
                }
            }
            else if (wait == 0)
            {
                if (keyUp)
                {
                    stickWait = true;
                    if (Selection > 0)
                    {
                        Selection--;
                        Sound.PlayCue("LetterChange");
                    }
                }
                if (keyDown)
                {
                    stickWait = true;
                    if (Selection < Items().Length - 1)
                    {
                        Selection++;
                        Sound.PlayCue("LetterChange");
                    }
                }
                if (keySelect)
                {
                    stickWait = true;
                    Sound.PlayCue("Confirmation");
                    Select(game);
                }
                else if (keyBack)
                {
                    stickWait = true;
                    GoBack();
                }
            }
        }

        /// <summary>
        /// The items of the current screen; How to Play has none.
        /// </summary>
        private string[] Items()
        {
            switch (menuMode)
            {
                case MenuMode.Pause:
                    return PauseItems;
                case MenuMode.Dead:
                    return DeadItems;
                case MenuMode.Options:
                    return new string[] { "Music: " + OnOff(Game1.settings.Music), "Rumble: " + OnOff(Game1.settings.Rumble) };
                case MenuMode.Arena:
                case MenuMode.HowtoPlay:
                    return new string[0];
            }
            return MainItems;
        }

        private string OnOff(bool on)
        {
            if (on)
                return "On";
            return "Off";
        }

        private void Select(Game1 game)
        {
            switch (menuMode)
            {
                case MenuMode.Main:
                    SelectMain(game);
                    break;
                case MenuMode.Pause:
                    if (Selection == 0)
                        BackToPlay();
                    else if (Selection == 1)
                    {
                        // SaveGame writes the save state as it stands, so it is brought up to date
                        // first.
                        Game1.UpdateGameSaveStatus();
                        game.SaveGame();
                    }
                    else
                        QuitToTitle(game);
                    break;
                case MenuMode.Dead:
                    if (Selection == 0)
                    {
                        // The save state in memory is the last checkpoint.
                        game.LoadGame();
                        Game1.TheMusic = Game1.TheCurrentMusic;
                    }
                    else
                        QuitToTitle(game);
                    break;
                case MenuMode.Options:
                    if (Selection == 0)
                    {
                        Game1.settings.Music = !Game1.settings.Music;
                        Game1.MusicOffOn(Game1.settings.Music);
                    }
                    else
                        Game1.settings.Rumble = !Game1.settings.Rumble;
                    // The settings carry the records, so the table must exist before they are
                    // written, as CheckHighScoreTable makes it.
                    if (Game1.HighscoreTable[0] == null)
                        Game1.GenerateHighscoreTable(true);
                    Game1.store.Write(Store.STORE_SETTINGS);
                    break;
                case MenuMode.HowtoPlay:
                    GoBack();
                    break;
            }
        }

        private void SelectMain(Game1 game)
        {
            switch (Selection)
            {
                case 0:
                    game.NewGame();
                    Game1.TheMusic = Game1.TheCurrentMusic;
                    break;
                case 1:
                    game.LoadGame(true);
                    Game1.TheMusic = Game1.TheCurrentMusic;
                    break;
                case 2:
                    levelSelectWaiting = true;
                    break;
                case 3:
                    Game1.highScoresUI.Mode = HighscoreMode.DisplayScores;
                    Game1.highScoresUI.noReturn = true;
                    Game1.GameMode = GameModes.HighScores;
                    break;
                case 4:
                    // The connection hosts or joins from here on and starts the arena itself
                    // once both players are in.
                    Game1.netPlay.netConnect.HostOrJoin(game);
                    OpenSubScreen(MenuMode.Arena);
                    break;
                case 5:
                    OpenSubScreen(MenuMode.Options);
                    break;
                case 6:
                    OpenSubScreen(MenuMode.HowtoPlay);
                    break;
                case 7:
                    game.Quit();
                    break;
            }
        }

        private void OpenSubScreen(MenuMode mode)
        {
            MainSelection = Selection;
            Selection = 0;
            menuMode = mode;
        }

        private void GoBack()
        {
            switch (menuMode)
            {
                case MenuMode.Pause:
                    BackToPlay();
                    break;
                case MenuMode.Options:
                case MenuMode.HowtoPlay:
                case MenuMode.Arena:
                    // Backing out of the waiting screen stops the hosting or joining.
                    if (menuMode == MenuMode.Arena)
                        Game1.netPlay.netConnect.Leave();
                    menuMode = MenuMode.Main;
                    Selection = MainSelection;
                    break;
            }
        }

        private void BackToPlay()
        {
            Game1.GameMode = GameModes.Playing;
            Game1.TheMusic = Game1.TheCurrentMusic;
        }

        private void QuitToTitle(Game1 game)
        {
            if (Game1.gameType == GameType.Arena)
                Game1.netPlay.netConnect.Leave();
            menuMode = MenuMode.Main;
            Selection = 0;
            game.PlayTitle();
        }

        public void Draw()
        {
            // Until the first Update there is no alphabet to draw with; that is a single frame.
            if (alphabetDraw == null)
                return;

            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            switch (menuMode)
            {
                case MenuMode.Main:
                    sprite.Draw(BackShot, new Rectangle(0, 0, 1280, 720), Color.White);
                    // The sunburst turns about its centre behind Guff, as on the level select
                    // screen.
                    sprite.Draw(HSSunBurst, new Rectangle(980, 400, 1000, 1000), new Rectangle(0, 0, 1541, 1541), Color.White, BurstRotation, BurstOrigin, SpriteEffects.None, 1);
                    sprite.Draw(Pose, new Rectangle(760, 120, 480, 600), Color.White);
                    sprite.Draw(PoseFore, new Rectangle(760, 120, 480, 600), Color.White);
                    sprite.Draw(TextLogo, new Rectangle(60, 20, 640, 180), Color.White);
                    DrawItems(new Vector2(140, 230), 0.6f);
                    break;
                case MenuMode.Options:
                    sprite.Draw(OptionsBack, new Rectangle(0, 0, 1280, 720), Color.White);
                    alphabetDraw.Draw("Options", new Vector2(140, 100), Color.White, Justification.Left, 1.0f);
                    DrawItems(new Vector2(140, 260), 0.8f);
                    break;
                case MenuMode.HowtoPlay:
                    sprite.Draw(HowtoPlay, new Rectangle(0, 0, 1280, 720), Color.White);
                    break;
                case MenuMode.Arena:
                    sprite.Draw(BackShot, new Rectangle(0, 0, 1280, 720), Color.White);
                    alphabetDraw.Draw("Arena", new Vector2(140, 100), Color.White, Justification.Left, 1.0f);
                    alphabetDraw.Draw("Waiting for a player...", new Vector2(140, 260), Color.White, Justification.Left, 0.6f);
                    break;
                case MenuMode.Pause:
                    alphabetDraw.Draw("Paused", new Vector2(480, 180), Color.White, Justification.Left, 1.0f);
                    DrawItems(new Vector2(480, 320), 0.8f);
                    break;
                case MenuMode.Dead:
                    alphabetDraw.Draw("You Died", new Vector2(420, 180), Color.White, Justification.Left, 1.0f);
                    DrawItems(new Vector2(480, 320), 0.8f);
                    break;
            }

            sprite.End();
        }

        /// <summary>
        /// The items one under another, the chosen one in gold.
        /// </summary>
        private void DrawItems(Vector2 loc, float size)
        {
            string[] items = Items();
            for (int i = 0; i < items.Length; i++)
            {
                Color colour = Color.White;
                if (i == Selection)
                    colour = Color.Gold;
                alphabetDraw.Draw(items[i], loc + new Vector2(0, i * 85f * size), colour, Justification.Left, size);
            }
        }
    }
}
