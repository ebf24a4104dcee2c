/*
 * Runs the whole game. It sets up a fixed 1280x720 window, loads character definitions, textures,
 * effects and the UI screens, and then each frame sends Update and Draw to the handler for the
 * current static game mode. Most shared state is public and static (map, character slots,
 * managers, score, frame time, scroll), so other classes read it directly. NewGame, LoadTheGame
 * and StartSelectedLevel each reset the item and particle managers, build the player slots, null
 * the remaining slots and read the map before play. The high-score methods encode a finished
 * level's result as a number and persist settings through the store.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using PririRex.Particles;

using System;

using PririRex.MapClasses;

using PririRex.CharClasses;

using PririRex.Audio;

using PririRex.Shakes;

using PririRex.ItemClasses;

using PririRex.GUI;

using PririRex.DisplayClasses;

using PririRex.Storage;

using PririRex.Net;

using PririRex.DecorationClasses;


namespace PririRex
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// mainTarget receives the raw scene each frame: map layers, items, particles and
        /// characters. gameTarget receives that scene after the filter or pause effect. It is both
        /// what reaches the screen and the source for the bloom targets. Both are sized to the back
        /// buffer so they can be drawn one to one at Vector2.Zero.
        /// </summary>
        RenderTarget2D mainTarget;
        RenderTarget2D gameTarget;

        /// <summary>
        /// When set, DrawGame draws the back map layers into mainTarget, passes them through the
        /// blur effect, and then draws the layer range 2 to 3 sharp on top.
        /// </summary>
        public static bool BlurOn = true;

        /// <summary>
        /// gameType picks how UpdateGame routes pad input and which pickup check runs. players
        /// counts the slots at the front of character that belong to players.
        /// </summary>
        public static GameType gameType;
        public static int players;

        public static Character[] Characters { get { return character; } }
        /// <summary>
        /// Slot 0 is the first player and slot 1 the second in arena. Every new or loaded game
        /// nulls the slots from players upward, and UpdateGame frees a slot at or past players once
        /// its character has finished dying. The array object itself is never replaced here, so the
        /// HUD, which is handed this array, always sees the current characters.
        /// </summary>
        public static Character[] character = new Character[24];

        public static CharDef[] charDefs { get { return charDef; } }
        /// <summary>
        /// Initialize fills slots 0 to 6. Every player character built here uses slot 0.
        /// </summary>
        public static CharDef[] charDef = new CharDef[16];


        /// <summary>
        /// Chooses whether the layer range up to 3 (rather than 2) goes into mainTarget before
        /// filtering. When false, the range 2 to 3 is drawn again after the filter and water,
        /// straight onto gameTarget.
        /// </summary>
        public static bool FrontLayerToBack = true;


        public static Map map;
        /// <summary>
        /// LoadContent fills these from the 1-based asset names gfx/maps1 to gfx/maps13 and
        /// gfx/back1 to gfx/back5. DoCelebration selects back texture index 4, the last one.
        /// </summary>
        Texture2D[] mapsTex = new Texture2D[13];
        Texture2D[] mapBackTex = new Texture2D[5];
        /// <summary>
        /// Top-left of the view in map coordinates. UpdateGame eases it toward the focused
        /// character, adds the quake offset and clamps it to the map's limits.
        /// </summary>
        public static Vector2 Scroll = new Vector2();

        public static float Friction = 1000.0f,
                      Gravity = 900.0f;
        /// <summary>
        /// Seconds the last update took, set at the start of every Update and also handed to the
        /// network game. It is divided by three for one call while the death menu is showing.
        /// </summary>
        private static float frameTime = 0.0f;
        public static float FrameTime
        {
            get { return frameTime; }
            set { frameTime = value; }
        }

        // Counts the updates spent on screens other than play, so that a player's input can
        // tell that play was left since it last read the pad.
        public static int UpdatesOutOfPlay = 0;

        /// <summary>
        /// Set to 1280x720 in Initialize. Used for the back buffer, the water band's height and the
        /// size bloom is stretched to.
        /// </summary>
        private static Vector2 screenSize = new Vector2();
        public static Vector2 ScreenSize
        {
            get { return screenSize; }
            set { screenSize = value; }
        }

        /// <summary>
        /// Scroll plus half the screen, recomputed only in Playing mode, so on other screens it
        /// keeps the value from the last played frame.
        /// </summary>
        private static Vector2 scrollCentre = new Vector2();
        public static Vector2 ScrollCentre { get { return scrollCentre; } }

        private static float slowTime = 0.0f;
        public static float SlowTime
        {
            get { return slowTime; }
            set { slowTime = value; }
        }

        Texture2D nullTex;
        Texture2D spritesTex;
        Texture2D AlphabetTex;

        /// <summary>
        /// Copied from slots 0 and 1 after each character update, but only while no transition-out
        /// is running and only when the slot is not null.
        /// </summary>
        public static Vector2 Player1Location = Vector2.Zero;
        public static Vector2 Player2Location = Vector2.Zero;

        public static Vector2 Player1PlatformAdjust = Vector2.Zero;
        public static Vector2 Player2PlatformAdjust = Vector2.Zero;

        /// <summary>
        /// PlayerPadIndex drives character 0 in solo and co-op, and in arena whichever character
        /// the local machine owns. PlayerTwoPadIndex drives character 1 only in local co-op.
        /// </summary>
        public static PlayerIndex ThePlayerIndex = 0;
        public static PlayerIndex TheSecondPlayerIndex = 0;
        public static int PlayerPadIndex = 0;
        public static int PlayerTwoPadIndex = 1;

        ParticleManager pManager;

        public static DisplayManager dManager;
        public static DecorationsManager DecorManager;

        /// <summary>
        /// While Victory is set, each update runs DoCelebration. VictoryFrame counts the 10 seconds
        /// down, and then both are reset.
        /// </summary>
        public static bool Victory = false;
        float VictoryFrame = 10.0f;

        /// <summary>
        /// TheMusic is the cue name passed to Music.Play on every update.
        /// </summary>
        public static string
            TheMusic = "GuffMenu",
            TheCurrentMusic = "GuffArea1";



        public static ItemManager iManager;

        // GUI
        public static InventoryUI inventoryUI;

        public static HighScoresUI highScoresUI;

        public static LevelSelectUI levelSelectUI;

        HUD hud;

        AlphabetDraw alphabetDraw;


        /// <summary>
        /// Static so the static Menu property and the pause on the system guide can reach it.
        /// </summary>
        static Menu menu;

        /// <summary>
        /// Held as a long, but the save status stores it cast to int.
        /// </summary>
        static long score = 0;

        /// <summary>
        /// BonusTimer is the seconds left in the bonus count. PreviousBonusTimer is its value at
        /// the last tick. BonusScore is the running total shown on the bonus screen.
        /// </summary>
        static float BonusTimer = 0;
        static float PreviousBonusTimer = 0;
        static int BonusScore = 0; 

        /// <summary>
        /// While the map's score multiplier is above 1, each 10 seconds of play lowers it by one
        /// and restarts this timer.
        /// </summary>
        public static float MultiplierTimer = 10.0f;

        /// <summary>
        /// Every game start, load or level selection resets these to 0 and "00".
        /// </summary>
        public static int LevelTime = 0;
        public static string LevelTimeString = "";



        /// <summary>
        /// Indexes HighscoreTable and is the base of the codes that CheckHighScoreTable returns.
        /// </summary>
        public static int CurrentLevel = 0;

        public static bool JustTrasitioned = false;
        static GameModes gameMode;

        public static bool FreindlyFire = false;

        // Storage
        public static Store store;
        /// <summary>
        /// settings carries LevelReached, CurrentLevel and the high-score table, written with
        /// STORE_SETTINGS. CurrentSaveState is filled by UpdateGameSaveStatus and read back by
        /// LoadGame.
        /// </summary>
        public static Settings settings;
        public static GameSave CurrentSaveState;

        // Network play
        public static NetPlay netPlay;

        /// <summary>
        /// True until the first Update, which calls PlayTitle once and clears it.
        /// </summary>
        bool Showlogo = true;

        public static long Score
        {
            get { return score; }
            set { score = value; }
        }




        public static GameModes GameMode
        {
            get { return gameMode; }
            set { gameMode = value; }
        }

        public static Menu Menu
        {
            get { return menu; }
            set { menu = value; }
        }

        /// <summary>
        /// Passed to the bloom effect's "a" parameter every frame.
        /// </summary>
        static float glow = 0.25f;
        public static float Glow
        {
            get { return glow; }
            set { glow = value; }
        }

        /// <summary>
        /// waterTarget is a 256x256 copy of the scene seen through the water effect. refractTarget
        /// holds refracting particles and is bound as texture slot 1 during the filter pass.
        /// blurTarget holds the blurred back layers.
        /// </summary>
        RenderTarget2D waterTarget, refractTarget, blurTarget;
        Effect negEffect, pauseEffect, bloomEffect, blurEffect;
        RenderTarget2D[] bloomTarget;
        Effect filterEffect;
        Effect waterEffect;
        /// <summary>
        /// Two phases in radians, one per bloom target, that make the bloom strength pulse.
        /// </summary>
        float[] bloomPulse = new float[2];
        /// <summary>
        /// Stays false until the bloom targets have been rendered once. Bloom is added onto
        /// gameTarget before the targets are refreshed, so each frame shows the previous frame's
        /// bloom and the first frame shows none.
        /// </summary>
        bool hasBloom = false;
        float waterDelta = 0;
        float waterTheta = 0;

        /// <summary>
        /// Sent to the blur effect's "strength" parameter.
        /// </summary>
        int BlurStrength = 12;

        #region Highscores
        /// <summary>
        /// 21 matches the cases 0 to 20 in BaseScores and BaseTimes. The table's size is fixed from
        /// this value at static initialisation.
        /// </summary>
        public static int NumberOfLevels = 21;

        public static HighScore[] HighscoreTable = new HighScore[NumberOfLevels];
        public static int LevelsCompleted = 0;

        /// <summary>
        /// Builds a fresh table: every level gets the placeholder name "?????????", which
        /// CheckHighScoreTable treats as unclaimed, the holder names "NONE" and the base score and
        /// time to beat. It also resets the level progress in settings and hands settings the same
        /// array. Storage is written only when JustGenerate is false, which is how
        /// CheckHighScoreTable fills an empty table without saving.
        /// </summary>
        public static void GenerateHighscoreTable(bool JustGenerate)
        {
            for (int i = 0; i < NumberOfLevels; i++)
            {
                HighscoreTable[i] = new HighScore();
                HighscoreTable[i].LevelName = "?????????";
                HighscoreTable[i].WinningScoreName = "NONE";
                HighscoreTable[i].WinningTimeName = "NONE";
                HighscoreTable[i].Score = BaseScores(i);
                HighscoreTable[i].Time = BaseTimes(i);
            }

            settings.LevelReached = 0;
            settings.CurrentLevel = 0;
            settings.TheHighScores = HighscoreTable;
            if (!JustGenerate)
            {
                store.Write(Store.STORE_SETTINGS);
            }
        }
        #endregion


        #region Celebration Stuff
        /// <summary>
        /// Runs on every update while Victory is set. Each call spawns five burst particles at
        /// random points across a 1300-pixel-wide band, 300 to 370 pixels below the view centre,
        /// with random velocities of up to 120 on each axis. A recycled BOOM particle is reused
        /// whenever the manager has one; otherwise a new Fire is allocated.
        /// </summary>
        private void DoCelebration()
        {
            map.CurrentBackTexture = 4;
            Vector2[] pPos = new Vector2[5];

            for (int i = 0; i < 5; i++)
            {
                pPos[i] = Rand.GetRandomVector2(ScrollCentre.X - 650, ScrollCentre.X + 650,
                                                ScrollCentre.Y + 300, ScrollCentre.Y + 370);
                if (pManager.recycleTotal[(int)ParticleManager.ParticleType.BOOM] > 0)
                {
                    pManager.getRecycledParticle((int)ParticleManager.ParticleType.BOOM, 512).Reset(pPos[i],
                                                                                        Rand.GetRandomVector2(-120, 120, -120, 120),
                                                                                        1.0f,
                                                                                        Rand.GetRandomInt(0, 4));
                }
                else
                {
                    pManager.AddParticle(new Fire(pPos[i],
                                                        Rand.GetRandomVector2(-120, 120, -120, 120),
                                                        1.0f,
                                                        Rand.GetRandomInt(0, 4)));
                }
            }

        }
        #endregion

        /// <summary>
        /// Constructor for the game.
        /// </summary>
        public Game1()
        {
            // The GamerServicesComponent lets the Guide be queried in Update and is pumped once at
            // the end of Initialize.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
        }

        public static void GuffLaugh()
        {
            Sound.PlayCue("Laughter");
        }


        #region XNA Methods
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The resolution is fixed at 1280x720 in a window. The constants elsewhere (640, 360,
            // 400) assume this size, for example in the scroll target and the scroll centre.
            screenSize.X = 1280f;
            screenSize.Y = 720f;
            graphics.PreferredBackBufferWidth = (int)screenSize.X;
            graphics.PreferredBackBufferHeight = (int)screenSize.Y;
            graphics.IsFullScreen = false;
            graphics.ApplyChanges();


            // The map, store, settings and save state must exist before LoadContent hands the map
            // to the HUD and before the first Update touches the store and settings.
            map = new Map();

            store = new Store();
            settings = new Settings();
            CurrentSaveState = new GameSave();


            // Each definition gets its character type and asset path before Read loads it.
            charDef[0] = new CharDef();
            charDef[0].CharType = CharacterType.Guff;
            charDef[0].Path = "chars/guff";
            charDef[0].Read();


            charDef[1] = new CharDef();
            charDef[1].CharType = CharacterType.Gnome;
            charDef[1].Path = "chars/gnome";
            charDef[1].Read();

            charDef[2] = new CharDef();
            charDef[2].CharType = CharacterType.Fairy;
            charDef[2].Path = "chars/fairy";
            charDef[2].Read();

            charDef[3] = new CharDef();
            charDef[3].CharType = CharacterType.Gnomefork;
            charDef[3].Path = "chars/gnomefork";
            charDef[3].Read();

            charDef[4] = new CharDef();
            charDef[4].CharType = CharacterType.Gnomespade;
            charDef[4].Path = "chars/gnomespade";
            charDef[4].Read();

            charDef[5] = new CharDef();
            charDef[5].CharType = CharacterType.Spidron;
            charDef[5].Path = "chars/spidron";
            charDef[5].Read();

            charDef[6] = new CharDef();
            charDef[6].CharType = CharacterType.Faun;
            charDef[6].Path = "chars/faun";
            charDef[6].Read();




            // Must exist before the first Update, which writes into netPlay.netGame and updates it
            // every frame.
            netPlay = new NetPlay();
            // call the parent class to init parent class
            base.Initialize();

            // Pumps gamer services once so they are ready before the first Update.
            GamerServicesDispatcher.Update();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);


            mainTarget = new RenderTarget2D(GraphicsDevice,
                                            graphics.PreferredBackBufferWidth,
                                            graphics.PreferredBackBufferHeight);

            gameTarget = new RenderTarget2D(GraphicsDevice,
                                            graphics.PreferredBackBufferWidth,
                                            graphics.PreferredBackBufferHeight);

            // The water is rendered small here and then stretched back over the screen below the
            // waterline in DrawGame.
            waterTarget = new RenderTarget2D(GraphicsDevice, 256, 256);
            refractTarget = new RenderTarget2D(GraphicsDevice,
                                            graphics.PreferredBackBufferWidth,
                                            graphics.PreferredBackBufferHeight);

            blurTarget = new RenderTarget2D(GraphicsDevice,
                                            graphics.PreferredBackBufferWidth,
                                            graphics.PreferredBackBufferHeight);

            // The particle, item and decoration managers all draw through the one shared
            // SpriteBatch.
            pManager = new ParticleManager(spriteBatch);
            iManager = new ItemManager(spriteBatch);
            DecorManager = new DecorationsManager(spriteBatch);

            spritesTex = Content.Load<Texture2D>("gfx/sprites");
            AlphabetTex = Content.Load<Texture2D>("gfx/AlphabetTex");

            // The display manager shares the alphabet and sprite sheets loaded just above, so
            // these must load first.
            dManager = new DisplayManager(spriteBatch,
                                               Content.Load<Texture2D>("gfx/ExitB"),
                                               Content.Load<Texture2D>("gfx/Invback"),
                                               Content.Load<Texture2D>("gfx/1x1"),
                                               AlphabetTex, spritesTex);
            // The array index is 0-based, but the asset names start at 1.
            for (int i = 0; i < mapsTex.Length; i++)
                mapsTex[i] = Content.Load<Texture2D>("gfx/maps" + (i + 1).ToString());

            for (int i = 0; i < mapBackTex.Length; i++)
                mapBackTex[i] = Content.Load<Texture2D>("gfx/back" + (i + 1).ToString());

            alphabetDraw = new AlphabetDraw(spriteBatch, AlphabetTex, spritesTex);

            // The static texture loads must finish before any character, item, map segment,
            // display item or decoration is drawn.
            Character.LoadTextures(Content);
            Item.LoadTextures(Content);
            AnimatedMapSegment.LoadTextures(Content);
            DisplayItem.LoadTextures(Content);
            Decoration.LoadTextures(Content);
            nullTex = Content.Load<Texture2D>("gfx/1x1");

            menu = new Menu(Content.Load<Texture2D>("gfx/posefore"),
                            Content.Load<Texture2D>("gfx/pose"),
                            Content.Load<Texture2D>("gfx/options"),
                            Content.Load<Texture2D>("gfx/Textlogo"),
                            Content.Load<Texture2D>("gfx/HowtoPlay"),
                            Content.Load<Texture2D>("gfx/BackShot"), spritesTex, spriteBatch,
                             Content.Load<Texture2D>("gfx/HSSunburst"));

            // The HUD keeps references to the character array and the map. It keeps seeing current
            // data because the game replaces elements of the array and fields of the map, never
            // the objects themselves.
            hud = new HUD(spriteBatch, spritesTex, nullTex, AlphabetTex, character, map);



            inventoryUI = new InventoryUI(Content.Load<Texture2D>("gfx/Invback"),
                                          spritesTex,
                                          spriteBatch,
                                          iManager,
                                          Content.Load<SpriteFont>("Fonts/Arial"));

            highScoresUI = new HighScoresUI(spriteBatch,
                                            AlphabetTex,
                                            spritesTex,
                                            Content.Load<Texture2D>("gfx/HighScoresBack"),
                                            Content.Load<Texture2D>("gfx/HScoreNSE"),
                                            Content.Load<Texture2D>("gfx/ExitB"));

            levelSelectUI = new LevelSelectUI(spriteBatch,
                                            AlphabetTex,
                                            spritesTex,
                                            Content.Load<Texture2D>("gfx/HighScoresBack"),
                                            Content.Load<Texture2D>("gfx/HSGuffFace"),
                                            Content.Load<Texture2D>("gfx/HSSunburst"),
                                            Content.Load<Texture2D>("gfx/LevelSelectTile"),
                                            Content.Load<Texture2D>("gfx/ExitB"));

            // Load effects
            negEffect = Content.Load<Effect>("fx/negative");
            pauseEffect = Content.Load<Effect>("fx/pause");
            bloomEffect = Content.Load<Effect>("fx/bloom");
            filterEffect = Content.Load<Effect>("fx/filter");
            waterEffect = Content.Load<Effect>("fx/water");
            blurEffect = Content.Load<Effect>("fx/blur");

            // Bloom targets and bloom parameters
            bloomTarget = new RenderTarget2D[2];
            // The two bloom sizes, 128 and 256, match the 128 * (i + 1) rectangle DrawGame draws
            // into.
            bloomTarget[0] = new RenderTarget2D(GraphicsDevice, 128, 128);
            bloomTarget[1] = new RenderTarget2D(GraphicsDevice, 256, 256);


            // Needs iManager, which is created above.
            iManager.PopulateMonsterDropsCache();

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        // cycles the music.  Is called every loop of the game but will only be triggered at the end of the just played bit of music
        // and hence keeps the music going.  
        protected override void Update(GameTime gameTime)
        {
            // Sound, music, quake and store updates run on every frame whatever the mode.
            // Music.Play is given the setting on each call, and music that is already playing is
            // stopped once the setting turns it off.
            Sound.Update();
            Music.Play(TheMusic, settings.Music);
            if (Music.Playing && !settings.Music)
                Music.StopPlaying();

            QuakeManager.Update();

            store.Update();

            // Save the frameTime as a global value so that all classes
            // can use it for timing where needed.
            frameTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            netPlay.netGame.frameTime = frameTime;
            // Feeds the count described on the field, so input can tell that play was left.
            if (gameMode != GameModes.Playing)
                UpdatesOutOfPlay++;

            // True only on the very first update, so the title logo shows once.
            if (Showlogo)
                PlayTitle();
            
            if (Victory)
            {
                // VictoryFrame equals exactly 10.0f only on the first victory frame, before any
                // time is subtracted, so the thunder cue plays once per celebration.
                if (VictoryFrame == 10.0f)
                    Sound.PlayCue("Thunder");
                VictoryFrame -= frameTime;
                DoCelebration();
                if (VictoryFrame <= 0)
                {
                    VictoryFrame = 10.0f;
                    Victory = false;
                }
            }

            // Network updates run in every mode, not only during play.
            netPlay.Update(character, pManager);

            DecorManager.UpdateDecorations();

            float t;

            // update the various input handlers
            switch (gameMode)
            {
                case GameModes.Playing:
                    UpdateGame(gameTime);
                    // The scroll centre is refreshed only after the game itself has been updated.
                    scrollCentre = Scroll + new Vector2(640, 360);
                    break;
                case GameModes.Menu:

                    // Behind the death menu the world keeps moving in slow motion on a third of
                    // the frame time. For example, 1/60 s becomes 1/180 s. The real value is
                    // restored before menu.Update so the menu runs at normal speed.
                    if (menu.menuMode == MenuMode.Dead)
                    {
                        t = frameTime;
                        frameTime /= 3;
                        UpdateGame(gameTime);
                        frameTime = t;
                    }
                    menu.Update(this);
                    break;
                case GameModes.Inventory:
                    inventoryUI.Update(gameTime, pManager);
                    break;
                case GameModes.Display:
                    dManager.Update(gameTime);
                    break;
                case GameModes.HighScores:
                    highScoresUI.Update(gameTime);
                    break;
                case GameModes.LevelSelect:
                    levelSelectUI.Update(this);
                    break;
                case GameModes.Bonus:
                    CountDownBonus();
                    break;
            }

            // Opening the system guide pauses the game only from play or the inventory. The other
            // screens keep running under it.
            if (Guide.IsVisible)
            {
                if (gameMode == GameModes.Playing || gameMode == GameModes.Inventory)
                {
                    Menu.Pause();
                }
            }



            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the screen for the current game mode.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Each mode draws its own screen. Play, the pause and death menus and the bonus count
            // all render the world through DrawGame first.
            GraphicsDevice.Clear(Color.Black);

            switch (gameMode)
            {
                case GameModes.Playing:
                    DrawGame();
                    hud.Draw();
                    DecorManager.DrawInfoDecorations();
                    break;
                case GameModes.Menu:
                    // Only the pause and death menus show the game behind them. DrawGame then
                    // applies the pause effect in place of the map filter, because the mode is
                    // Menu.
                    if (menu.menuMode == MenuMode.Pause || menu.menuMode == MenuMode.Dead)
                        DrawGame();
                    menu.Draw();
                    break;
                case GameModes.Inventory:
                    inventoryUI.Draw();
                    break;
                case GameModes.Display:
                    dManager.Draw();
                    break;
                case GameModes.HighScores:
                    highScoresUI.Draw();
                    break;
                case GameModes.Bonus:
                    DrawGame();
                    hud.Draw();
                    // The bonus screen draws the label and the running BonusScore in alphabet
                    // glyphs at fixed positions over the HUD.
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    alphabetDraw.Draw("Gas Bonus!", new Vector2(285, 385), Color.White, Justification.Left, 1.0f);
                    alphabetDraw.Draw(BonusScore.ToString(), new Vector2(890, 385), Color.White, Justification.Left, 1.0f);
                    spriteBatch.End();
                    break;
                case GameModes.LevelSelect:
                    levelSelectUI.Draw();
                    break;
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Clears Showlogo so the title shows only once, then switches to Display mode so the
        /// display manager draws and updates the logo.
        /// </summary>
        public void PlayTitle()
        {
            Showlogo = false;
            gameMode = GameModes.Display;
            dManager.displayAnItem(new BralarixLogo(new Vector2(640, 360), true),
                                                                        CurrentDisplayEffect.Title);
        }
        /// <summary>
        /// Responsible for the loading of a new game after the user is done with the menu system.
        /// Has to init anything that needs initing before the game will play (time etc.).
        /// </summary>

        public void NewGame()
        {
            // Starts a solo game.
            NewGame(false);
        }

        /// <summary>
        /// Stops the music when false and resumes it when true.
        /// </summary>
        public static void MusicOffOn(bool OnOff)
        {
            if (!OnOff)
                Music.StopPlaying();
            else
            {
                Music.ContinuePlaying();
            }
        }

        /// <summary>
        /// Solo (arena false) clears the item cache and resets the items and map before loading
        /// "start". Arena loads "arena" for two players without that first reset. Both then create
        /// the players from definition 0 at (300 + 200 * i, 100), so player 0 spawns at (300, 100)
        /// and player 1 at (500, 100), each with 100 HP of 100. The map is read only after its
        /// path, flags and destinations are set. The item manager is reset and emptied after the
        /// read.
        /// </summary>
        public void NewGame(bool arena)
        {

            // set the mode, likely to change
            gameMode = GameModes.Playing;

            // clear out any lingering particles
            pManager.Reset();
            // The particle manager is emptied first so nothing from the last session survives into
            // the new map.
            pManager.AddShotsAndHits();

            // reset the score
            Score = 0;
            LevelTime = 0;
            LevelTimeString = "00";
            CurrentLevel = 0;


            if (arena)
            {

                map.Path = "arena";

                gameType = GameType.Arena;
                players = 2;
            }
            else
            {
                map.Path = "start"; // start the player at the starting map

                iManager.ClearItemCache();
                iManager.Reset();
                map.Reset();
                gameType = GameType.Solo;
                players = 1;
            }
            for (int i = 0; i < players; i++)
            {
                character[i] = new Character(new Vector2(300 + (i * 200), 100),
                                             charDefs[0], i, 0);

                character[i].map = map;
                character[i].HP = character[i].MHP = 100;

                character[i].PManager = pManager;
            }

            // Every slot past the players is nulled, so no character from the last session is
            // updated or drawn.
            for (int j = players; j < character.Length; j++)
                character[j] = null;

            map.ScoreMultiplier = 1;

            map.ResetGlobalFlags();

            // blank the destinations for a new game.
            for (int i = 0; i < 5; i++)
            {
                // Clears all five transition destinations.
                map.TransitionDestination[i] = "";
            }

            pManager.AddShotsAndHits();

            map.Read();

            // make it transition in to the map, not just appear
            map.TransDir = TransitionDirection.Intro;
            // Intro direction with transInFrame at 1.0 makes the map play its entry transition.
            // While transOutFrame is above 0, UpdateGame skips the world updates.
            map.transInFrame = 1.0f;

            // Clears the four left and right up/down flags.
            map.leftUpToDown = false;
            map.leftDownToUp = false;
            map.RightUpToDown = false;
            map.RightDownToUp = false;
            iManager.Reset();

            // remove any temporary platforms
            iManager.ClearPlatforms();
            iManager.ClearItemCache();
            iManager.ClearInventory();
            iManager.ClearDroppedCache();
        }

        /// <summary>
        /// Loads the game for a new game.  Will look at the Save Game State and only go
        /// down this path if a map name was saved.  If not, it will just
        /// make a new game
        /// </summary>
        public void LoadGame()
        {
            LoadGame(false);
        }

        /// <summary>
        /// With Loading set, the saved game is read from storage into CurrentSaveState first. A
        /// saved map name that is neither null nor empty resumes that game; otherwise a new solo
        /// game starts.
        /// </summary>
        public void LoadGame(bool Loading)
        {
            if (Loading)
                store.Read(Store.STORE_GAME);

            if (CurrentSaveState.Mapname != null && CurrentSaveState.Mapname != "")
                LoadTheGame();
            else NewGame();


        }
        /// <summary>
        /// Rebuilds a solo game from CurrentSaveState: map path, hit points, maximum hit points,
        /// inventory, global map flags and the door the player entered through. The score starts at
        /// 0. ResetGlobalFlags runs before loadGlobalFlags, so the saved flags replace the reset
        /// ones. The save status is refreshed at the end so it matches the game just loaded.
        /// </summary>
        private void LoadTheGame()
        {
            // set the mode, likely to change
            gameMode = GameModes.Playing;

            // clear out any lingering particles
            pManager.Reset();

            // load map from Save state
            map.Path = CurrentSaveState.Mapname;

            iManager.ClearItemCache();
            iManager.Reset();
            map.Reset();

            // remove any temporary platforms
            iManager.ClearPlatforms();
            iManager.ClearItemCache();
            iManager.ClearInventory();

            gameType = GameType.Solo;
            players = 1;

            map.leftUpToDown = false;
            map.leftDownToUp = false;
            map.RightUpToDown = false;
            map.RightDownToUp = false;

            // The loaded player always spawns at (200, 100).
            character[0] = new Character(new Vector2(200, 100),
                                             charDefs[0], 0, 0);
            
            character[0].map = map;
            character[0].HP = CurrentSaveState.Hitpoints;
            character[0].MHP = CurrentSaveState.MaxHitPoints;

            character[0].PManager = pManager;

            for (int j = players; j < character.Length; j++)
                character[j] = null;

            map.ResetGlobalFlags();

            //Load the score
            Score = 0;

            iManager.loadInventory();

            //set the randoms
            map.loadGlobalFlags();

            //set destroyed by loading
            map.ThingsDestroyed = 0;
            map.ThingsToDestroy = 0;


            LevelTime = 0;
            LevelTimeString = "00";

            pManager.AddShotsAndHits();
           
            map.Read();

            // set the door the player came in to.
            map.TransDir = (TransitionDirection)CurrentSaveState.Transition;

            // make it transition in to the map, not just appear
            map.transInFrame = 1.0f;

            UpdateGameSaveStatus();
        }

        /// <summary>
        /// Starts a chosen level from the level-select screen as a solo game, with the inventory
        /// cleared and the character's starting hit points left as the constructor sets them. The
        /// path "start" enters with the Intro transition; any other path enters from the right.
        /// </summary>
        public void StartSelectedLevel(string path)
        {
            // set the mode, likely to change
            gameMode = GameModes.Playing;

            // clear out any lingering particles
            pManager.Reset();


            map.Path = path;

            iManager.ClearItemCache();
            iManager.Reset();
            map.Reset();

            // remove any temporary platforms
            iManager.ClearPlatforms();
            iManager.ClearItemCache();
            iManager.ClearInventory();

            gameType = GameType.Solo;
            players = 1;

            map.leftUpToDown = false;
            map.leftDownToUp = false;
            map.RightUpToDown = false;
            map.RightDownToUp = false;

            character[0] = new Character(new Vector2(200, 100),
                                             charDefs[0], 0, 0);
            
            character[0].map = map;

            character[0].PManager = pManager;

            for (int j = players; j < character.Length; j++)
                character[j] = null;

            map.ResetGlobalFlags();

            //Load the score
            Score = 0;

            pManager.AddShotsAndHits();
            // Load up the randoms
            map.loadGlobalFlags();

            //set destroyed by loading
            map.ThingsDestroyed = 0;
            map.ThingsToDestroy = 0;


            LevelTime = 0;
            LevelTimeString = "00";

            map.Read();

            // set the door the player came in to.
            if (path == "start")
                map.TransDir = TransitionDirection.Intro;
            else map.TransDir = TransitionDirection.Right;

            // make it transition in to the map, not just appear
            map.transInFrame = 1.0f;
        }

        /// <summary>
        /// Saves the state of the game to the default storage device.
        /// </summary>
        public void SaveGame()
        {
            // Writes the game save slot through the store.
            store.Write(Store.STORE_GAME);
        }

        /// <summary>
        /// This is used by the write method of the storage device.  It sets the flags
        /// telling the store class where and what it should write when it wants to.
        /// </summary>
        public static void UpdateGameSaveStatus()
        {
            // Copies the current game into CurrentSaveState: score, map path, hit points, the
            // names in the 8 inventory slots ("nothing" for empty ones) and the 128 map flags.
            // Viewable and InfoScroll items also store their text in consecutive information
            // slots. For example, such items in inventory slots 2 and 5 fill information slots 0
            // and 1. saveReady is true only when the map has global flags to copy.
            int j = 0;
            string itemName;

            for (int i = 0; i < 8; i++)
            {
                CurrentSaveState.ViewableInformation[i] = "";
            }
            CurrentSaveState.Score = (int)score;
            CurrentSaveState.Mapname = map.Path;
            CurrentSaveState.MaxHitPoints = Characters[0].MHP;

            // While GrapesActive, 100 is taken off the saved maximum. For example, a maximum of
            // 200 is saved as 100.
            if (Characters[0].GrapesActive)
                CurrentSaveState.MaxHitPoints -= 100;

            CurrentSaveState.Hitpoints = Characters[0].HP;

            // Put out items into the characters slots
            for (int i = 0; i < 8; i++)
            {
                if (iManager.Inventory[i] != null)
                {
                    itemName = iManager.Inventory[i].Name;
                    if (itemName == "Viewable" || itemName == "InfoScroll")
                    {
                        UpdateViewableSaveInformation(iManager.Inventory[i], j);
                        j++;
                    }

                }
                else itemName = "nothing";

                CurrentSaveState.InventoryItems[i] = itemName;
            }

            // Map randoms for saving
            if (Game1.map.GlobalFlags != null)
            {
                for (int i = 0; i < 128; i++)
                {
                    CurrentSaveState.MapsStatus[i] = Game1.map.GlobalFlags.Flags[i];
                }

                CurrentSaveState.saveReady = true;
            }
            else
                CurrentSaveState.saveReady = false;
        }

        /// <summary>
        /// Stores the text of a Viewable or InfoScroll in the given information slot. An item of
        /// neither type stores an empty string.
        /// </summary>
        private static void UpdateViewableSaveInformation(Item TheItem, int ViewableNumber)
        {
            string theInfo = "";

            Viewable TheView = null;
            InfoScroll TheScroll = null;

            if (TheItem is Viewable)
            {
                TheView = (Viewable)TheItem;

            }
            if (TheItem is InfoScroll)
            {
                TheScroll = (InfoScroll)TheItem;
            }


            if (TheView != null)
                theInfo = TheView.ViewableInformation();
            if (TheScroll != null)
                theInfo = TheScroll.ViewableInformation();



            CurrentSaveState.ViewableInformation[ViewableNumber] = theInfo;


        }

        /// <summary>
        /// The return value encodes the result for ReWriteHighScores. For example, with
        /// CurrentLevel 3, base score 200000 and base time 110: score 300000 with time 90 returns 3
        /// (both beaten), a higher score alone returns 103, and a faster time alone returns 203. A
        /// level still named "?????????" takes this map's name and returns the level itself. A
        /// level whose stored name matches but whose score and time are both unbeaten, or whose
        /// stored name differs and is not the placeholder, falls through and returns 1000.
        /// </summary>
        public static int CheckHighScoreTable(int score, int time)
        {
            // if highscore table empty - just populate it
            if (HighscoreTable[0] == null)
            {
                GenerateHighscoreTable(true);
            }

            if (HighscoreTable[CurrentLevel] != null)
            {
                if (map.Name == HighscoreTable[CurrentLevel].LevelName)
                {
                    if (score > HighscoreTable[CurrentLevel].Score &&
                        time < HighscoreTable[CurrentLevel].Time)
                        return CurrentLevel;
                    else if (score > HighscoreTable[CurrentLevel].Score)
                        return CurrentLevel + 100;
                    else if (time < HighscoreTable[CurrentLevel].Time)
                        return CurrentLevel + 200;
                }
                else if (HighscoreTable[CurrentLevel].LevelName == "?????????")
                {
                    HighscoreTable[CurrentLevel].LevelName = map.Name;
                    return CurrentLevel;

                }
            }
            else // new level
            {
                return CurrentLevel;
            }
            // LevelReached advances here only on the no-record path. Record paths advance it in
            // ReWriteHighScores. ClearMapData moves CurrentLevel on after this check, so the level
            // reached is the next one, as ReWriteHighScores records it, and it is saved as records
            // are, or a restart would lose it.
            if (CurrentLevel + 1 > settings.LevelReached)
                settings.LevelReached = CurrentLevel + 1;
            store.Write(Store.STORE_SETTINGS);

            return 1000;
        }
        /// <summary>
        /// Decodes the value from CheckHighScoreTable: below 21 replaces both score and time, below
        /// 121 only the score (entry lvlNumber - 100), and anything else only the time (entry
        /// lvlNumber - 200). For example, 105 sets the score of entry 5. Afterwards it raises
        /// LevelReached to CurrentLevel if lower, records the current level, and writes settings to
        /// storage.
        /// </summary>
        public static void ReWriteHighScores(int lvlNumber, string winningName, int newScore, int newTime)
        {

            if (lvlNumber < NumberOfLevels)
            {
                HighscoreTable[lvlNumber].Score = newScore;
                HighscoreTable[lvlNumber].WinningScoreName = winningName;
                HighscoreTable[lvlNumber].Time = newTime;
                HighscoreTable[lvlNumber].WinningTimeName = winningName;
            }
            else if (lvlNumber < NumberOfLevels + 100)
            {
                HighscoreTable[lvlNumber - 100].Score = newScore;
                HighscoreTable[lvlNumber - 100].WinningScoreName = winningName;
            }
            else
            {
                HighscoreTable[lvlNumber - 200].Time = newTime; ;
                HighscoreTable[lvlNumber - 200].WinningTimeName = winningName;
            }

            if (CurrentLevel > settings.LevelReached)
                settings.LevelReached = CurrentLevel;
            settings.CurrentLevel = CurrentLevel;
            settings.TheHighScores = HighscoreTable;
            store.Write(Store.STORE_SETTINGS);
        }

        public void Quit()
        {
            // Ends the game loop.
            this.Exit();
        }
        /// <summary>
        /// Updates game.
        /// </summary>
        /// <param name="gameTime"></param>
        private void UpdateGame(GameTime gameTime)
        {
            // A joined network client follows character 1, so each machine's camera tracks its own
            // player.
            int focusPlayer = 0;
            if (netPlay.joined) focusPlayer = 1;
            // determine where to draw / translate to
            if (character[focusPlayer] != null)
            {
                // The view eases toward placing the character at screen (640, 400), 40 pixels
                // below the vertical centre, covering frameTime * 20 of the gap each frame. At 60
                // fps that is a third of the remaining distance per frame.
                Scroll += (character[focusPlayer].Location - new Vector2(640, 400) - Scroll) *
                            frameTime * 20.0f;
            }

            
            // The quake offset is added after the easing and before the clamp, so shakes can never
            // show past the map's edges.
            Scroll += QuakeManager.Quake.Vector;

            // Make sure we don't scroll off the edge of the map
            float screenLimit_X = map.GetXLim();
            float screenLimit_Y = map.GetYLim();

            if (Scroll.X < 0)
                Scroll.X = 0;
            if (Scroll.X > screenLimit_X)
                Scroll.X = screenLimit_X;

            if (Scroll.Y < 0)
                Scroll.Y = 0;
            if (Scroll.Y > screenLimit_Y)
                Scroll.Y = screenLimit_Y;

            // For example, a multiplier of 3 drops to 2 after 10 s and to 1 after 20 s, then stops
            // counting.
            if (map.ScoreMultiplier > 1)
            {
                MultiplierTimer -= frameTime;
                if (MultiplierTimer <= 0.0f)
                {
                    map.ScoreMultiplier--;
                    map.ScoreMultiplierString = map.ScoreMultiplier.ToString();
                    MultiplierTimer = 10.0f;
                }
            }
            // only update if there is no transitioning
            if (map.transOutFrame <= 0)
            {
                pManager.UpdateParticles(frameTime, map, character);
                iManager.UpdateItems(gameTime, pManager);

                iManager.UpdatePlatforms(gameTime, pManager);



                // handle input for the player character
                if (gameType == GameType.Solo)
                {
                    // Solo play reads a single pad for character 0. Local co-op reads a second pad
                    // for character 1.
                    if (character[0] != null)
                    {
                        character[0].DoInput(PlayerPadIndex);
                    }

                }
                else if (gameType == GameType.LocalCoOp)
                {
                    if (character[0] != null)
                    {
                        character[0].DoInput(PlayerPadIndex);
                    }

                    if (character[1] != null)
                    {
                        character[1].DoInput(PlayerTwoPadIndex);
                    }
                }
                else if (gameType == GameType.Arena)
                {
                    // In arena, the host drives character 0 and a joined client drives character
                    // 1, each from its own machine's pad.
                    if (netPlay.hosting)
                        if (character[0] != null) character[0].DoInput(PlayerPadIndex);
                    if (netPlay.joined)
                        if (character[1] != null) character[1].DoInput(PlayerPadIndex);
                }
                // handle update for player and any active followers (droids, etc)
                for (int i = 0; i < character.Length; i++)
                {
                    if (character[i] != null)
                    {
                        // Each character is updated with the whole array so it can act on the
                        // others.
                        character[i].Update(gameTime, pManager, character);
                        if (character[i].DyingFrame > 1.0f)
                        {
                            // A dying character's name is set as a map script flag. The
                            // players' slots are never cleared, because the pickup check, the HUD,
                            // the items, the save status and the bonus countdown read them without
                            // a null check.
                            if (character[i].Name != "")
                                map.mapScript.Flags.SetFlag(character[i].Name);
                            if (i >= players)
                                character[i] = null;
                        }
                    }

                }
                if (character[0] != null) Player1Location = character[0].Location;
                if (character[1] != null) Player2Location = character[1].Location;

            }

            // In arena both players' positions are checked for pickups, which requires slot 1 to
            // be filled. Otherwise only slot 0 is checked.
            if (gameType == GameType.Arena)
            {
                iManager.checkPickUpOrActivate(character[0].Location, character[1].Location);
            }
            else iManager.checkPickUpOrActivate(character[0].Location);


            // The bloom phases advance at 0.5 and 0.9 rad/s and wrap at 6.28, so a full pulse
            // takes about 12.6 s and 7 s respectively.
            bloomPulse[0] += frameTime * 0.5f;
            bloomPulse[1] += frameTime * 0.9f;

            for (int i = 0; i < bloomPulse.Length; i++)
                if (bloomPulse[i] > 6.28f) bloomPulse[i] -= 6.28f;

            // These phases grow without wrapping and feed the water effect's "delta" and "theta".
            waterDelta += frameTime * 8f;
            waterTheta += frameTime * 10f;


            // The map updates after the characters, and the HUD last, so it shows this frame's
            // values.
            map.Update(pManager);

            // update the heads up display
            hud.Update();
        }


        /// <summary>
        /// Renders the world through a chain of targets. Map layers, items, particles and
        /// characters go into mainTarget, with the back layers optionally blurred. Refracting
        /// particles go into refractTarget, and the water view into waterTarget. mainTarget is then
        /// filtered (or paused) into gameTarget, which gets the water band, the late front layers
        /// and last frame's bloom. gameTarget is then downsampled into the bloom targets and copied
        /// to the screen, and a blast overlay may follow.
        /// </summary>
        private void DrawGame()
        {
            // draw levels
            graphics.GraphicsDevice.SetRenderTarget(mainTarget);
            GraphicsDevice.Clear(Color.Black);

            // In the blur path the back layers are blurred through blurTarget and copied back over
            // mainTarget, and then the front layers are drawn sharp on top of them.
            if (BlurOn)
            {
                if (FrontLayerToBack)
                {
                    map.Draw(spriteBatch, mapsTex, mapBackTex,
                       0, 2);

                }
                else map.Draw(spriteBatch, mapsTex, mapBackTex,
                   0, 1);


                // Draw blur map
                graphics.GraphicsDevice.SetRenderTarget(blurTarget);
                blurEffect.Parameters["strength"].SetValue(BlurStrength);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
                EffectPass pass = blurEffect.CurrentTechnique.Passes[0];
                pass.Apply();
                spriteBatch.Draw(mainTarget, Vector2.Zero, Color.White);
                spriteBatch.End();


                graphics.GraphicsDevice.SetRenderTarget(mainTarget);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                spriteBatch.Draw(blurTarget, Vector2.Zero, Color.White);
                spriteBatch.End();

                map.Draw(spriteBatch, mapsTex, mapBackTex,
                    2, 3);
            }
            else
            {
                if (FrontLayerToBack)
                    map.Draw(spriteBatch, mapsTex, mapBackTex,
                       0, 3);
                else
                    map.Draw(spriteBatch, mapsTex, mapBackTex,
                   0, 2);
            }

            // Items and platforms sit under the particles drawn with true. Characters come next,
            // slot 0 last so the first player is drawn over the others. Late items and the
            // particles drawn with false go on top.
            iManager.DrawItems();
            iManager.DrawPlatforms();
            pManager.DrawParticles(spritesTex, true);

            // draw characters
            // only alive ones of course
            for (int i = 1; i < character.Length; i++)
            {
                if (character[i] != null) character[i].Draw(spriteBatch);
            }
            if (character[0] != null) character[0].Draw(spriteBatch);

            iManager.DrawLateItems();

            pManager.DrawParticles(spritesTex, false);

            // draw particles
            graphics.GraphicsDevice.SetRenderTarget(refractTarget);
            // refractTarget is cleared every frame so only this frame's refracting particles reach
            // the filter.
            GraphicsDevice.Clear(Color.Black);

            pManager.DrawRefractParticles(spritesTex);

            // Draw water
            float lap = map.Water - 0.2f * screenSize.Y;
            // Maps with no water above 0 skip the water render and its overlay.
            if (map.Water > 0)
            {
                graphics.GraphicsDevice.SetRenderTarget(waterTarget);
                float horizon = ((screenSize.Y / 2) + lap - Scroll.Y) / screenSize.Y;
                waterEffect.Parameters["delta"].SetValue(waterDelta);
                waterEffect.Parameters["theta"].SetValue(waterTheta);
                waterEffect.Parameters["horizon"].SetValue(horizon);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
                EffectPass pass = waterEffect.CurrentTechnique.Passes[0];
                pass.Apply();
                spriteBatch.Draw(mainTarget, new Rectangle(0, 0, 256, 256), Color.White);
                spriteBatch.End();
            }

            graphics.GraphicsDevice.SetRenderTarget(gameTarget);
            // In any menu mode the pause effect replaces the filter, and the water, late front
            // layers and bloom overlay are skipped.
            if (gameMode == GameModes.Menu)
            {
                #region Fiddle with black and white values so that random map area white cells actually show.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
                EffectPass pass = pauseEffect.CurrentTechnique.Passes[0];
                pass.Apply();
                spriteBatch.Draw(mainTarget, Vector2.Zero, Color.White);
                spriteBatch.End();
                #endregion
            }
            else
            {
                // refractTarget is bound as texture slot 1 so the filter pass can sample it. It is
                // unbound again right after that pass.
                graphics.GraphicsDevice.Textures[1] = refractTarget;





                // filter the maps.
                switch (map.FliterType)
                {
                    case "cave":
                        filterEffect.Parameters["burn"].SetValue(0.75f);
                        filterEffect.Parameters["saturation"].SetValue(0.5f);
                        filterEffect.Parameters["r"].SetValue(1.0f);
                        filterEffect.Parameters["g"].SetValue(0.98f);
                        filterEffect.Parameters["b"].SetValue(0.85f);
                        filterEffect.Parameters["brite"].SetValue(0.03f);
                        break;

                    case "snow":
                        filterEffect.Parameters["burn"].SetValue(0.15f);
                        filterEffect.Parameters["saturation"].SetValue(0.5f);

                        filterEffect.Parameters["r"].SetValue(0.85f);
                        filterEffect.Parameters["g"].SetValue(0.90f);
                        filterEffect.Parameters["b"].SetValue(1.0f);
                        filterEffect.Parameters["brite"].SetValue(0.05f);

                        break;

              
                  
                    case "grass":
                        filterEffect.Parameters["burn"].SetValue(0.15f);
                        filterEffect.Parameters["saturation"].SetValue(0.8f);
                        filterEffect.Parameters["r"].SetValue(0.9f);
                        filterEffect.Parameters["g"].SetValue(1.00f);
                        filterEffect.Parameters["b"].SetValue(0.9f);
                        filterEffect.Parameters["brite"].SetValue(0.08f);
                        break;

                    case "citadel":
                        filterEffect.Parameters["burn"].SetValue(0.35f);
                        filterEffect.Parameters["saturation"].SetValue(0.7f);

                        filterEffect.Parameters["r"].SetValue(1.0f);
                        filterEffect.Parameters["g"].SetValue(1.0f);
                        filterEffect.Parameters["b"].SetValue(1.0f);

                        filterEffect.Parameters["brite"].SetValue(0.05f);
                        break;

                    case "Hellish":
                        filterEffect.Parameters["burn"].SetValue(0.75f);
                        filterEffect.Parameters["saturation"].SetValue(0.9f);

                        filterEffect.Parameters["r"].SetValue(1.0f);
                        filterEffect.Parameters["g"].SetValue(0.7f);
                        filterEffect.Parameters["b"].SetValue(0.7f);

                        filterEffect.Parameters["brite"].SetValue(0.10f);
                        break;
                    case "graveyard":


                        break;
                    default:
                        filterEffect.Parameters["burn"].SetValue(0.15f);
                        filterEffect.Parameters["saturation"].SetValue(0.5f);

                        filterEffect.Parameters["r"].SetValue(1.0f);
                        filterEffect.Parameters["g"].SetValue(0.98f);
                        filterEffect.Parameters["b"].SetValue(0.85f);
                        filterEffect.Parameters["brite"].SetValue(0.05f);
                        break;


                }

                // The filter pass copies mainTarget into gameTarget.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
                EffectPass pass = filterEffect.CurrentTechnique.Passes[0];
                pass.Apply();
                spriteBatch.Draw(mainTarget, Vector2.Zero, Color.White);
                spriteBatch.End();

                graphics.GraphicsDevice.Textures[1] = null;

                // Draw water
                if (map.Water > 0)
                {
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                   

                    // The 256x256 water image is stretched to full screen size, starting at the
                    // waterline's screen y.
                    spriteBatch.Draw(waterTarget, new Rectangle(0, (int)(lap - Scroll.Y), (int)screenSize.X, (int)screenSize.Y),
                        Color.White);
                    spriteBatch.End();
                }

                // When front layers are not drawn before the filter, they go here, unfiltered,
                // over the water.
                if (!FrontLayerToBack)
                    map.Draw(spriteBatch, mapsTex, mapBackTex,
                       2, 3);

                // draw bloom
                if (hasBloom)
                {
                    // The two bloom targets from the previous frame are stretched over the whole
                    // screen and added onto it.
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                    for (int i = 0; i < 2; i++)
                    {
                        spriteBatch.Draw(bloomTarget[i], new Rectangle(0, 0, (int)screenSize.X, (int)screenSize.Y), Color.White);
                    }
                    spriteBatch.End();
                }
            }

            // all the special effects render targets
            for (int i = 0; i < 2; i++)
            {
                hasBloom = true;
                graphics.GraphicsDevice.SetRenderTarget(bloomTarget[i]);

                bloomEffect.Parameters["a"].SetValue(glow);
                // The "v" value is 0.01 * (i + 1) scaled by a pulse between 0.45 and 0.95. That
                // gives 0.0045 to 0.0095 for the 128 target and 0.009 to 0.019 for the 256 target.
                bloomEffect.Parameters["v"].SetValue((i + 1) * 0.01f * ((float)Math.Cos(bloomPulse[i]) * 0.25f + 0.7f));
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
                EffectPass pass = bloomEffect.CurrentTechnique.Passes[0];
                pass.Apply();

                // gameTarget is shrunk into a 128 or 256 square for each bloom pass.
                spriteBatch.Draw(gameTarget, new Rectangle(0, 0, 128 * (i + 1), 128 * (i + 1)), Color.White);


                spriteBatch.End();
            }

            // draw our main render target
            graphics.GraphicsDevice.SetRenderTarget(null);

            // Only gameTarget reaches the back buffer. mainTarget is used again below only for the
            // blast overlay.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(gameTarget, Vector2.Zero, Color.White);
            spriteBatch.End();



            // blast blurring
            if (QuakeManager.Blast.Value > 0)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                for (int i = 0; i < 5; i++)
                {
                    spriteBatch.Draw(mainTarget, QuakeManager.Blast.Centre - Scroll, new Rectangle(0, 0, (int)ScreenSize.X, (int)ScreenSize.Y),
                        new Color(new Vector4(1.0f, 1.0f, 1.0f, 0.35f * (QuakeManager.Blast.Value / QuakeManager.Blast.Magnitude))), 0,
                        QuakeManager.Blast.Centre - Scroll, 1.0f + ((QuakeManager.Blast.Magnitude - QuakeManager.Blast.Value) * 0.1f) + (i + 1) / 40.0f, SpriteEffects.None, 1.0f);
                }
                spriteBatch.End();
            }






        }

        /// <summary>
        /// Base score to beat for levels 0 to 20. Any other index gets 25000.
        /// </summary>
        static int BaseScores(int LvlNumber)
        {
            switch (LvlNumber)
            {
                case 0: return 25000;
                case 1: return 110000;
                case 2: return 450000;
                case 3: return 200000;
                case 4: return 450000;
                case 5: return 400000;
                case 6: return 250000;
                case 7: return 550000;
                case 8: return 600000;
                case 9: return 330000;
                case 10: return 300000;
                case 11: return 430000;
                case 12: return 700000;
                case 13: return 440000;
                case 14: return 400000;
                case 15: return 850000;
                case 16: return 700000;
                case 17: return 760000;
                case 18: return 680000;
                case 19: return 800000;
                case 20: return 480000;
                default: return 25000;
            }
        }
        /// <summary>
        /// Base time for levels 0 to 20. Any other index gets 300. A lower time beats it in
        /// CheckHighScoreTable.
        /// </summary>
        static int BaseTimes(int LvlNumber)
        {
            // times in seconds to beat.
            switch (LvlNumber)
            {
                case 0: return 40;
                case 1: return 110;
                case 2: return 130;
                case 3: return 110;
                case 4: return (100);
                case 5: return (200);
                case 6: return (150);
                case 7: return (180);
                case 8: return (180);
                case 9: return (260);
                case 10: return (240);
                case 11: return (300);
                case 12: return (300);
                case 13: return (260);
                case 14: return (270);
                case 15: return (280);
                case 16: return (160);
                case 17: return (340);
                case 18: return (600);
                case 19: return (330);
                case 20: return (510);
                default: return 300;
            }

        }


        /// <summary>
        /// The countdown lasts 0.1 s per GuffPower point plus 2 s. For example, 30 points give 5 s.
        /// </summary>
        public static void ResetBonus()
        {
            BonusScore = 0;
            BonusTimer = Characters[0].GuffPower * 0.1f;
            BonusTimer += 2.0f;
            PreviousBonusTimer = BonusTimer;

        }
        /// <summary>
        /// Counts down after a boss killed.
        /// </summary>
        private void CountDownBonus()
        {
            BonusTimer -= frameTime;
            if (Characters[0].GuffPower > 0)
            {
                if (PreviousBonusTimer >= BonusTimer + .1f)
                {
                    Characters[0].GuffPower--;
                    Characters[0].GuffPowerString = Characters[0].GuffPower.ToString();
                    BonusScore += 100;
                    score += 100;
                    PreviousBonusTimer = BonusTimer;
                    Sound.PlayCue("ScoreCountdown");
                    if (Characters[0].GuffPower == 1)
                        Sound.PlayCue("Bonus");
                }
            }

            if (BonusTimer <= 0)
            {
                GameMode = GameModes.Playing;
            }
        }
        #endregion

        /// <summary>
        /// The name "AnyFlower" asks the item manager for any flower's position. Any other name is
        /// passed to FindAThing.
        /// </summary>
        public static Vector2 ItemFinder(string TheThing)
        { if (TheThing == "AnyFlower")
            return iManager.FindAFlower();
        else
                return iManager.FindAThing(TheThing);
        }
    }


}
