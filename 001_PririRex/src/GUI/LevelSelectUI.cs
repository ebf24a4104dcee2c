#region File Description
//-----------------------------------------------------------------------------
// Level Select(Hi-Score Table)
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using PririRex.Audio;
using PririRex.GUI;
#endregion

namespace PririRex.GUI
{
    //<summary>
    //This is the class that manages the level select screen UI
    //</summary>
    public class LevelSelectUI
    {
        #region Globals
        //Control Inputs                                                                                    
        public Boolean keyLeft = false;
        public Boolean keyRight = false;
        public Boolean keyUp = false;
        public Boolean keyDown = false;

        //Controller Inputs
        public Boolean keySelect = false;
        public Boolean keyBack = false;
        /// <summary>
        /// One-shot guard: while it is true, the next getPadState call ignores the B and Back
        /// buttons and then clears it. This blocks a return to the menu for exactly one pad read.
        /// </summary>
        public bool noReturn = false;

        //Handling sound in-between padstate recording
        private Boolean stickWait = false;
        /// <summary>
        /// Counts the frames left before stick and button input is accepted again. Handled input
        /// sets stickWait; the next Update loads 15 and counts down in that same frame. So input
        /// handled on frame 100 is ignored on frames 101 to 114 and read again on frame 115.
        /// </summary>
        private int wait = 0;

        //Title Adjustment
        private Vector2 TitleAdjust = new Vector2(0, 10);

        //SunBurst Rotation
        private float BurstRotation = 0;
        //Initial Origin used to track rotation around the centre
        private Vector2 BurstOrigin = new Vector2(771, 771);

        //The Map which will be reloaded on return to the map
        private string TheMapPath="start";

        //Store the current Level
        private int CurrentLevel = Game1.CurrentLevel;

        //Destination positioned tiles in the level select screen
        Vector2 TopTilePosition= new Vector2(170, 60);
        /// <summary>
        /// Parking spot below the 720-pixel-high screen. Every tile starts here, so the first
        /// frames slide the visible tiles up into place.
        /// </summary>
        Vector2 InitialTilePosition = new Vector2(170, 1290);
        /// <summary>
        /// Indexed by level number, this holds where each tile is drawn this frame.
        /// TransitionPositions moves each entry 10 pixels per frame toward the same index in
        /// NewTilePositions.
        /// </summary>
        Vector2[] TilePositions = new Vector2[Game1.NumberOfLevels];
        /// <summary>
        /// Target position per level. setNewPositions rebuilds it on every Update for the selected
        /// level and for up to two levels on either side.
        /// </summary>
        Vector2[] NewTilePositions = new Vector2[Game1.NumberOfLevels];

        //Graphics
        private ScoreDraw scoreDraw;
        /// <summary>
        /// Writes all the text on the tiles. Draw passes it the tile's current position plus one of
        /// the offsets below.
        /// </summary>
        private AlphabetDraw alphabetDraw;

        //Additions to the Tiles
        private Vector2 TSBestScore = new Vector2(96, 55);
        /// <summary>
        /// Offsets from a tile's top-left corner: labels at X 96, winner names at 449 and values at
        /// 660. The score row is at Y 55 and the time row at Y 110.
        /// </summary>
        private Vector2 TSBestTime = new Vector2(96, 110);
        private Vector2 TSScoreName = new Vector2(449, 55);
        private Vector2 TSTimeName = new Vector2(449, 110);
        private Vector2 TSScore = new Vector2(660, 55);
        private Vector2 TSTime = new Vector2(660, 110);

        //Addition to the top tile start level image
        private Vector2 TNewGame = new Vector2(200, 65);

        //Textures
        private Texture2D SpritesTex;
        /// <summary>
        /// The textures come from the caller; this class only draws with them.
        /// </summary>
        private Texture2D HighScoreBackground;
        private Texture2D HSGuffFace;
        private Texture2D HSSunBurst;
        private Texture2D LevelTile;
        private Texture2D ExitB;

        //Variables declared for use with pad input
        private GamePadState Padstate = new GamePadState();
        /// <summary>
        /// Holds the previous frame's pad state. Comparing it with Padstate turns a held button
        /// into a single press, so A, B and Back act only on the frame they go from released to
        /// pressed.
        /// </summary>
        private GamePadState oldstate = new GamePadState();

        /// <summary>
        /// The caller's SpriteBatch, also handed to the AlphabetDraw and ScoreDraw helpers. All
        /// drawing therefore goes through the single Begin/End pair in Draw.
        /// </summary>
        private SpriteBatch sprite;

        #endregion

        /// <summary>
        /// Load textures and create alphabet and texture objects
        /// </summary>
        public LevelSelectUI(SpriteBatch SBatch,Texture2D AlphaTex,Texture2D Sprites,Texture2D HSBackground,Texture2D GuffFace,Texture2D Sunburst,Texture2D LvlTile,Texture2D exitb)
        {
            sprite = SBatch;
            SpritesTex = Sprites;
            HighScoreBackground = HSBackground;
            HSGuffFace = GuffFace;
            HSSunBurst = Sunburst;
            ExitB=exitb;
            LevelTile = LvlTile;
            
            scoreDraw = new ScoreDraw(sprite, Sprites);
            alphabetDraw = new AlphabetDraw(sprite, AlphaTex, SpritesTex);
            
            // Order matters: SetInitialPositions parks every tile at InitialTilePosition, then
            // setNewPositions sets the targets, so the visible tiles glide up from below the
            // screen on the first frames. CurrentLevel was copied from Game1.CurrentLevel by the
            // field initializers, which run before this body, so the layout centres on that level.
            SetInitialPositions();
            setNewPositions();
        }

        /// <summary>
        /// Get Gamepad state and assign positions accordingly
        /// </summary>
        private void getPadState()
        {
            //Get the Pad State
            Padstate = GamePad.GetState((PlayerIndex)Game1.PlayerPadIndex);
            //Reset the key movements                    
            keyLeft = false;
            keyRight = false;
            keySelect = false;
            keyUp = false;
            keyDown = false;
            keyBack = false;

            //Movement
            if (Padstate.ThumbSticks.Left.X < -0.1f)
                keyLeft = true;
            // Stick values run from -1 to 1, positive Y is up, and anything within 0.1 of centre
            // is ignored. An X flag and a Y flag can both be set on a diagonal.
            if (Padstate.ThumbSticks.Left.X > 0.1f)
                keyRight = true;
            if (Padstate.ThumbSticks.Left.Y < -0.1f)
                keyDown = true;
            if (Padstate.ThumbSticks.Left.Y > 0.1f)
                keyUp = true;

            //Buttons pressed && keys not pressed last frame
            if (Padstate.Buttons.A == ButtonState.Pressed && oldstate.Buttons.A == ButtonState.Released)
                keySelect = true;

            if (!noReturn)
            {
                // While Game1.JustTrasitioned is set, a fresh B press only clears that flag and
                // the screen stays open. The next fresh B press forces a garbage collection and
                // switches to the menu.
                if (Padstate.Buttons.B == ButtonState.Pressed && oldstate.Buttons.B == ButtonState.Released)
                {
                    if (Game1.JustTrasitioned)
                    {
                        Game1.JustTrasitioned = false;
                        oldstate = Padstate;
                    }
                    else
                    {
                        GC.Collect();
                        Game1.GameMode = GameModes.Menu;
                    }
                }

                // Back leaves for the menu on its first press, without the JustTrasitioned check
                // that B goes through.
                if (Padstate.Buttons.Back == ButtonState.Pressed && oldstate.Buttons.Back == ButtonState.Released)
                {
                    GC.Collect();
                    Game1.GameMode = GameModes.Menu;
                }
            }

            // Saved after all button checks, so the next frame's edge tests compare against this
            // frame.
            oldstate = Padstate;
            // Cleared after use, so the guard covers only this one read.
            if (noReturn)
                noReturn = false;
 
        }

        /// <summary>
        /// Update the Mode Select(HiScore table)
        /// </summary>
        public void Update(Game1 game)
        {
            // Turns the sunburst 0.01 radians per Update and wraps just past 6.28. At 60 updates a
            // second, one turn takes 628 steps, about 10.5 seconds.
            BurstRotation += 0.01f;
            if (BurstRotation > 6.28f)
                BurstRotation = 0;
                        
           
            // Turns input handled on the previous frame into the 15-frame cooldown described at
            // wait.
            if (stickWait)
            {
                wait = 15; stickWait = false;
            }
            if (wait != 0)
                wait--;

            // The pad is read on every frame, even during the cooldown. This keeps oldstate
            // current and lets B and Back work whatever wait holds.
            getPadState();

            // More than one branch can fire in the same frame. For example, the stick pushed
            // up-left applies both the five-level jump and the one-level step back.
            if (wait == 0)
            {
                // Left jumps five levels forward only while the result stays strictly below
                // Game1.LevelsCompleted. With 12 completed, level 6 goes to 11 but level 7 stays,
                // because 12 < 12 fails, even though single steps can reach 12.
                if (keyLeft)
                {
                    stickWait = true;
                    Sound.PlayCue("LetterChange");
                    if (CurrentLevel + 5 < Game1.LevelsCompleted)
                        CurrentLevel += 5;
                    // Run after every move, so tiles more than two levels from the new selection
                    // sit just off screen, ready to slide in from the matching edge.
                    PositionInvisibleTiles();
                }
                // Right jumps five levels back only while the result stays above 0. From level 5
                // or below nothing happens, so level 0 is reached only by single steps.
                if (keyRight)
                {
                    stickWait = true;
                    Sound.PlayCue("LetterChange");
                    if (CurrentLevel - 5 > 0)
                        CurrentLevel -= 5;
                    PositionInvisibleTiles();
                }
                if (keyUp)
                {
                    stickWait = true;
                    Sound.PlayCue("LetterChange");
                    if (CurrentLevel > 0)//Must be possible to go to the new start level
                        CurrentLevel--;
                    PositionInvisibleTiles();
                }
                // Down steps one level forward, up to and including Game1.LevelsCompleted. With Up
                // stopping at 0, the selection stays in the range 0 to LevelsCompleted.
                if (keyDown)
                {
                    stickWait = true;
                    Sound.PlayCue("LetterChange");
                    if (CurrentLevel < Game1.LevelsCompleted )
                        CurrentLevel++;
                    PositionInvisibleTiles();
                }
                // Level 0 loads the map "start", and level N loads "guff" followed by N; for
                // example, 7 gives "guff7". If CurrentLevel is not below Game1.NumberOfLevels,
                // TheMapPath keeps its last value, which starts as "start".
                if (keySelect)
                {
                    stickWait = true;
                    Sound.PlayCue("Confirmation");
                    //Put the Level String together by converting the number chosen to a string and adding that to the string      
                    if (CurrentLevel < Game1.NumberOfLevels)
                    {
                        if (CurrentLevel == 0)
                            TheMapPath = "start";
                        else
                            TheMapPath = "guff" + CurrentLevel.ToString();
                    }
                    // The chosen level number is stored on Game1 before the start call, because
                    // StartSelectedLevel receives only the map name.
                    Game1.CurrentLevel = CurrentLevel;
                    game.StartSelectedLevel(TheMapPath);
                }
                if (keyBack)
                {
                    stickWait = true;
                    Sound.PlayCue("Confirmation");
                    Game1.GameMode = GameModes.Menu;
                }
            }

            // Targets are rebuilt and tiles moved on every Update, whether or not the cooldown is
            // running, so the slide keeps going between inputs.
            setNewPositions();
            TransitionPositions();

            // In trial mode the selection is capped at 5 after the input block, so Draw never sees
            // a higher level. The message box opens asynchronously and is completed in
            // confirmwarning.
            if (Guide.IsTrialMode)
            {
                if (CurrentLevel > 5)
                {
                    // Any exception from BeginShowMessageBox, such as when another guide dialog is
                    // already showing, is swallowed, so the cap below still applies.
                    try
                    {
                        Guide.BeginShowMessageBox("Trial Mode Restriction!", "Sorry, you can't access all the levels you've unlocked in trial mode, but you can when you've bought the game. It's only 80MSP for hours of platforming fun!  ", new string[] { "Ok" }, 0,MessageBoxIcon.Error, new AsyncCallback(confirmwarning), null);
                    }
                    catch
                    { }                   
                    CurrentLevel = 5;
                }
            }

        }

        /// <summary>
        /// Draw the items to the screen
        /// </summary>
        public void Draw()
        {
            // Deferred mode draws in call order, so later calls cover earlier ones: background,
            // sunburst, face, exit button, then the tiles. The layer depth passed for the sunburst
            // has no effect in this mode.
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            
            //Background
            {
                sprite.Draw(HighScoreBackground, new Rectangle(0, 0, 1280, 720), Color.White);
                // Drawn at the screen centre (640, 360). The origin is about the middle of the
                // 1541-pixel texture, so it turns about its own centre.
                sprite.Draw(HSSunBurst, new Rectangle(640, 360, 1541, 1541), new Rectangle(0, 0, 1541, 1541), Color.White, BurstRotation, BurstOrigin, SpriteEffects.None, 1);
                sprite.Draw(HSGuffFace, new Rectangle(399, 35, 482, 650), Color.White);
                sprite.Draw(ExitB, new Rectangle(1090, 600, 150, 80),Color.White);

            }
            //The Tileset
            {
                //Lower Level
                if (CurrentLevel > 0)
                {
                    // Neighbour tiles are tinted grey and tiles two away dark grey, leaving the
                    // selected tile at full brightness. A tile's text is drawn only when its
                    // high-score entry exists.
                    sprite.Draw(LevelTile, new Rectangle((int)TilePositions[CurrentLevel - 1].X, (int)TilePositions[CurrentLevel - 1].Y, 900, 180), Color.Gray);
                    if (Game1.HighscoreTable[CurrentLevel - 1] != null)
                    {
                        // TitleAdjust is shared, and its X is rewritten before each title, so each
                        // title is centred on its own name length.
                        TitleAdjust.X = TitlePositioner(CurrentLevel - 1);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 1].LevelName, TilePositions[CurrentLevel - 1] + TitleAdjust, Color.White, Justification.Left, 0.6f);
                        alphabetDraw.Draw("Best Score:", TilePositions[CurrentLevel - 1] + TSBestScore, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 1].WinningScoreName, TilePositions[CurrentLevel - 1] + TSScoreName, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 1].Score.ToString(), TilePositions[CurrentLevel - 1] + TSScore, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw("Best Time:", TilePositions[CurrentLevel - 1] + TSBestTime, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 1].WinningTimeName, TilePositions[CurrentLevel - 1] + TSTimeName, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(GlobalFunctions.Timeformatter(Game1.HighscoreTable[CurrentLevel - 1].Time), TilePositions[CurrentLevel - 1] + TSTime, Color.White, Justification.Left, 0.5f);
                    }
                }
               
                
                //Current Level
                sprite.Draw(LevelTile, new Rectangle((int)TilePositions[CurrentLevel].X, (int)TilePositions[CurrentLevel].Y, 900, 180), Color.White);
                // The selected tile shows its record only when its entry exists and entry 0's
                // LevelName differs from the literal question-mark string. Otherwise it shows the
                // new-game caption, placed at tile 0's position with the fixed TNewGame offset.
                if (Game1.HighscoreTable[CurrentLevel] != null && Game1.HighscoreTable[0].LevelName != "?????????")
                {
                    TitleAdjust.X = TitlePositioner(CurrentLevel);
                    alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel].LevelName, TilePositions[CurrentLevel] + TitleAdjust, Color.White, Justification.Left, 0.6f);
                    alphabetDraw.Draw("Best Score:", TilePositions[CurrentLevel] + TSBestScore, Color.White, Justification.Left, 0.5f);
                    alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel].WinningScoreName, TilePositions[CurrentLevel] + TSScoreName, Color.White, Justification.Left, 0.5f);
                    alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel].Score.ToString(), TilePositions[CurrentLevel] + TSScore, Color.White, Justification.Left, 0.5f);
                    alphabetDraw.Draw("Best Time:", TilePositions[CurrentLevel] + TSBestTime, Color.White, Justification.Left, 0.5f);
                    alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel].WinningTimeName, TilePositions[CurrentLevel] + TSTimeName, Color.White, Justification.Left, 0.5f);
                    alphabetDraw.Draw(GlobalFunctions.Timeformatter(Game1.HighscoreTable[CurrentLevel].Time), TilePositions[CurrentLevel] + TSTime, Color.White, Justification.Left, 0.5f);
                }
                else
                {
                    
                    TitleAdjust.X = TitlePositioner("Start a new game!");
                    alphabetDraw.Draw("Start a new game!", TilePositions[0] + TNewGame, Color.White, Justification.Left, 0.6f);
                }
               
                //Upper Level
                if (CurrentLevel < Game1.LevelsCompleted)
                {
                
                    // The next level's tile is shown only while CurrentLevel is below
                    // Game1.LevelsCompleted, which matches the range the stick allows.
                    sprite.Draw(LevelTile, new Rectangle((int)TilePositions[CurrentLevel + 1].X, (int)TilePositions[CurrentLevel + 1].Y, 900, 180), Color.Gray);
                    if (Game1.HighscoreTable[CurrentLevel + 1] != null)
                    {
                        TitleAdjust.X = TitlePositioner(CurrentLevel + 1);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 1].LevelName, TilePositions[CurrentLevel + 1] + TitleAdjust, Color.White, Justification.Left, 0.6f);
                        alphabetDraw.Draw("Best Score:", TilePositions[CurrentLevel + 1] + TSBestScore, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 1].WinningScoreName, TilePositions[CurrentLevel + 1] + TSScoreName, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 1].Score.ToString(), TilePositions[CurrentLevel + 1] + TSScore, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw("Best Time:", TilePositions[CurrentLevel + 1] + TSBestTime, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 1].WinningTimeName, TilePositions[CurrentLevel + 1] + TSTimeName, Color.White, Justification.Left, 0.5f);
                        alphabetDraw.Draw(GlobalFunctions.Timeformatter(Game1.HighscoreTable[CurrentLevel + 1].Time), TilePositions[CurrentLevel + 1] + TSTime, Color.White, Justification.Left, 0.5f);
                    }
                }
                
                
                //Two Below
                if (CurrentLevel + 1 < Game1.LevelsCompleted)
                {
                    // The tile two after the selection is skipped while it still sits at
                    // InitialTilePosition (Y 1290), so tiles not yet moved since construction stay
                    // hidden. Once settled, its target is 730, just below the screen.
                    if (TilePositions[CurrentLevel + 2].Y < InitialTilePosition.Y)
                    {
                        sprite.Draw(LevelTile, new Rectangle((int)TilePositions[CurrentLevel + 2].X, (int)TilePositions[CurrentLevel + 2].Y, 900, 180), Color.DarkGray);
                        if (Game1.HighscoreTable[CurrentLevel + 2] != null)
                        {
                            TitleAdjust.X = TitlePositioner(CurrentLevel + 2);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 2].LevelName, TilePositions[CurrentLevel + 2] + TitleAdjust, Color.White, Justification.Left, 0.6f);
                            alphabetDraw.Draw("Best Score:", TilePositions[CurrentLevel + 2] + TSBestScore, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 2].WinningScoreName, TilePositions[CurrentLevel + 2] + TSScoreName, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 2].Score.ToString(), TilePositions[CurrentLevel + 2] + TSScore, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw("Best Time:", TilePositions[CurrentLevel + 2] + TSBestTime, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel + 2].WinningTimeName, TilePositions[CurrentLevel + 2] + TSTimeName, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(GlobalFunctions.Timeformatter(Game1.HighscoreTable[CurrentLevel + 2].Time), TilePositions[CurrentLevel + 2] + TSTime, Color.White, Justification.Left, 0.5f);
                        }
                    }
                }
              
                
                
                //Two Above
                if (CurrentLevel - 1 > 0)
                {
                    // The tile two before the selection is drawn only while its Y is above -200.
                    // That means it shows while it slides up to its parked target and is skipped
                    // once it gets there.
                    if (TilePositions[CurrentLevel - 2].Y > -200)
                    {
                        sprite.Draw(LevelTile, new Rectangle((int)TilePositions[CurrentLevel - 2].X, (int)TilePositions[CurrentLevel - 2].Y, 900, 180), Color.DarkGray);
                        if (Game1.HighscoreTable[CurrentLevel - 2] != null)
                        {
                            TitleAdjust.X = TitlePositioner(CurrentLevel - 2);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 2].LevelName, TilePositions[CurrentLevel - 2] + TitleAdjust, Color.White, Justification.Left, 0.6f);
                            alphabetDraw.Draw("Best Score:", TilePositions[CurrentLevel - 2] + TSBestScore, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 2].WinningScoreName, TilePositions[CurrentLevel - 2] + TSScoreName, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 2].Score.ToString(), TilePositions[CurrentLevel - 2] + TSScore, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(Game1.HighscoreTable[CurrentLevel - 2].WinningTimeName, TilePositions[CurrentLevel - 2] + TSTimeName, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw("Best Time:", TilePositions[CurrentLevel - 2] + TSBestTime, Color.White, Justification.Left, 0.5f);
                            alphabetDraw.Draw(GlobalFunctions.Timeformatter(Game1.HighscoreTable[CurrentLevel - 2].Time), TilePositions[CurrentLevel - 2] + TSTime, Color.White, Justification.Left, 0.5f);
                        }
                    }
                }
            }
            sprite.End();

        }

        //Set new positions for the level select
        private void setNewPositions()
        {
            // Target layout, all at X 170: previous level at Y 60, selected at 260, next at 460,
            // and the tiles two away parked at -200 and 730. Every index here stays inside the
            // arrays only while Game1.LevelsCompleted is below Game1.NumberOfLevels.
            if (CurrentLevel > 0)
            {
            NewTilePositions[CurrentLevel - 1] = TopTilePosition;
            }
            NewTilePositions[CurrentLevel].X = TopTilePosition.X;
            NewTilePositions[CurrentLevel].Y = TopTilePosition.Y + 200;

            if(CurrentLevel<Game1.LevelsCompleted)
                {
                NewTilePositions[CurrentLevel + 1].X = TopTilePosition.X;
                NewTilePositions[CurrentLevel + 1].Y = TopTilePosition.Y + 400;
                }

            // The test CurrentLevel - 1 > 0 means CurrentLevel is at least 2, so index
            // CurrentLevel - 2 is never negative.
            if (CurrentLevel -1  > 0)
            {
                NewTilePositions[CurrentLevel - 2].X = TopTilePosition.X;
                NewTilePositions[CurrentLevel - 2].Y = -200;
            }

            if (CurrentLevel + 1 < Game1.LevelsCompleted)
            {
                NewTilePositions[CurrentLevel + 2].X = TopTilePosition.X;
                NewTilePositions[CurrentLevel + 2].Y = 730;
            }
        }

        //Transition the new positions
        private void TransitionPositions()
        {
            //Low Level
            if (CurrentLevel > 0)
            {
                // Only Y moves, 10 pixels per call; X is 170 from InitialTilePosition and already
                // matches the targets. When a step reaches or passes the target, the target takes
                // the tile's Y, not the reverse. All positions used are multiples of 10, so tiles
                // land exactly; for example, 1290 to 260 takes 103 Updates.
                if (TilePositions[CurrentLevel - 1].Y < NewTilePositions[CurrentLevel - 1].Y)
                {
                    TilePositions[CurrentLevel - 1].Y += 10;
                    if (TilePositions[CurrentLevel - 1].Y >= NewTilePositions[CurrentLevel - 1].Y)
                        NewTilePositions[CurrentLevel - 1].Y = TilePositions[CurrentLevel - 1].Y;

                }
                else if (TilePositions[CurrentLevel - 1].Y > NewTilePositions[CurrentLevel - 1].Y)
                {
                    TilePositions[CurrentLevel - 1].Y -= 10;
                    if (TilePositions[CurrentLevel - 1].Y <= NewTilePositions[CurrentLevel - 1].Y)
                        NewTilePositions[CurrentLevel - 1].Y = TilePositions[CurrentLevel - 1].Y;
                }
            }

            //Current Level
            if (TilePositions[CurrentLevel].Y < NewTilePositions[CurrentLevel].Y)
            {
                // The selected tile always has a target, so it moves on each frame until it
                // arrives.
                TilePositions[CurrentLevel].Y += 10;
                if (TilePositions[CurrentLevel].Y >= NewTilePositions[CurrentLevel].Y)
                    NewTilePositions[CurrentLevel].Y = TilePositions[CurrentLevel].Y;

            }
            else if (TilePositions[CurrentLevel].Y > NewTilePositions[CurrentLevel].Y)
            {
                TilePositions[CurrentLevel].Y -= 10;
                if (TilePositions[CurrentLevel].Y <= NewTilePositions[CurrentLevel].Y)
                    NewTilePositions[CurrentLevel].Y = TilePositions[CurrentLevel].Y;
            }

            //High Level
            if (CurrentLevel < Game1.LevelsCompleted)
            {
                if (TilePositions[CurrentLevel + 1].Y < NewTilePositions[CurrentLevel + 1].Y)
                {
                    TilePositions[CurrentLevel + 1].Y += 10;
                    if (TilePositions[CurrentLevel + 1].Y >= NewTilePositions[CurrentLevel + 1].Y)
                        NewTilePositions[CurrentLevel + 1].Y = TilePositions[CurrentLevel + 1].Y;

                }
                else if (TilePositions[CurrentLevel + 1].Y > NewTilePositions[CurrentLevel + 1].Y)
                {
                    TilePositions[CurrentLevel + 1].Y -= 10;
                    if (TilePositions[CurrentLevel + 1].Y <= NewTilePositions[CurrentLevel + 1].Y)
                        NewTilePositions[CurrentLevel + 1].Y = TilePositions[CurrentLevel + 1].Y;
                }
            }

            //Two above
            if (CurrentLevel + 1 < Game1.LevelsCompleted)
            {
                // These guards match those in setNewPositions, so only tiles that were given a
                // target this frame are moved.
                if (TilePositions[CurrentLevel + 2].Y < NewTilePositions[CurrentLevel + 2].Y)
                {
                    TilePositions[CurrentLevel + 2].Y += 10;
                    if (TilePositions[CurrentLevel + 2].Y >= NewTilePositions[CurrentLevel+2].Y)
                        NewTilePositions[CurrentLevel + 2].Y = TilePositions[CurrentLevel + 2].Y;

                }
                else if (TilePositions[CurrentLevel + 2].Y > NewTilePositions[CurrentLevel + 2].Y)
                {
                    TilePositions[CurrentLevel + 2].Y -= 10;
                    if (TilePositions[CurrentLevel + 2].Y <= NewTilePositions[CurrentLevel + 2].Y)
                        NewTilePositions[CurrentLevel + 2].Y = TilePositions[CurrentLevel + 2].Y;
                }
            }

            //Two below
            if (CurrentLevel - 1 > 0)
            {
                if (TilePositions[CurrentLevel - 2].Y < NewTilePositions[CurrentLevel - 2].Y)
                {
                    TilePositions[CurrentLevel - 2].Y += 10;
                    if (TilePositions[CurrentLevel - 2].Y >= NewTilePositions[CurrentLevel - 2].Y)
                        NewTilePositions[CurrentLevel - 2].Y = TilePositions[CurrentLevel - 2].Y;

                }
                else if (TilePositions[CurrentLevel - 2].Y > NewTilePositions[CurrentLevel - 2].Y)
                {
                    TilePositions[CurrentLevel - 2].Y -= 10;
                    if (TilePositions[CurrentLevel - 2].Y <= NewTilePositions[CurrentLevel - 2].Y)
                        NewTilePositions[CurrentLevel - 2].Y = TilePositions[CurrentLevel - 2].Y;
                }
            }
        }

        //Position Invisible Tiles
        private void PositionInvisibleTiles()
        {
            // Tiles more than two levels from the selection go to Y -200 if lower or 730 if
            // higher, with X unchanged. For example, with selection 10, levels 0 to 7 go to -200
            // and levels 13 and up go to 730.
            for (int TileCount = 0; TileCount < Game1.NumberOfLevels; TileCount++)
            {
                if (TileCount < CurrentLevel - 2)
                {
                    TilePositions[TileCount].Y = -200;
                }

                if (TileCount > CurrentLevel + 2)
                {
                    TilePositions[TileCount].Y = 730;

                }
            }

        }

        //Set initial positions going downwards
        private void SetInitialPositions()
        {
            // Every tile, X and Y, starts at (170, 1290), below the screen.
            for(int TileCount=0;TileCount<Game1.NumberOfLevels;TileCount++)
            TilePositions[TileCount]= InitialTilePosition;

            // The last level has no tile after it.
            if (CurrentLevel + 1 < Game1.NumberOfLevels)
            NewTilePositions[CurrentLevel + 1].Y = InitialTilePosition.Y + 400;

            // setNewPositions runs right after this in the constructor and always replaces the
            // previous level's target. It replaces the next level's target whenever CurrentLevel
            // is below Game1.LevelsCompleted.
            if(CurrentLevel>0)
            NewTilePositions[CurrentLevel - 1].Y = InitialTilePosition.Y;
        }

        //Used to adjust the centre of the title
        private float TitlePositioner(int CurrentTitle)
        {
            int Letters=(Game1.HighscoreTable[CurrentTitle].LevelName.Length);
            int TitleMiddle = Letters*33;

            return 483 - (TitleMiddle / 2);
        }

        //Used to adjust the centre of the title
        private float TitlePositioner(string CurrentTitle)
        {
            // Same arithmetic for a literal string. "Start a new game!" has 17 characters, so 561
            // / 2 = 280 and the result is 203.
            int Letters=CurrentTitle.Length;
            int TitleMiddle = Letters*33;

            return 483 - (TitleMiddle / 2);
        }

        /// <summary>
        /// Callback function which is run after a message box is shown
        /// </summary>
        private void confirmwarning(IAsyncResult result)
        {
            // Completes the asynchronous message box started in Update. choice holds the pressed
            // button's index, or null if none was chosen.
            int? choice = Guide.EndShowMessageBox(result);
        }

    }
}
