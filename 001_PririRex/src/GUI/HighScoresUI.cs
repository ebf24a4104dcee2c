/*
 * Shows the high-score screen in two modes: a table of per-level records read from
 * Game1.HighscoreTable, and a name-entry screen when a finished level's score or time qualifies.
 * GetTheScore asks Game1.CheckHighScoreTable where the result belongs and switches to entry mode.
 * Update then reads the pad each frame, moves a four-slot cursor and cycles glyph indices to
 * rebuild TheName, and on A writes the record back through Game1.ReWriteHighScores. Draw picks the
 * matching renderer, and both renderers layer additive spiral particles over the background.
 * AlphabetDraw renders strings from a bitmap font sheet, and its two static mappings convert
 * between character codes and the glyph indices 0–46 that the entry cursor cycles through.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PririRex.Particles;
using PririRex;
using PririRex.Audio;
namespace PririRex.GUI
{
    public class HighScoresUI
    {
        private ScoreDraw scoreDraw;
        private AlphabetDraw alphabetDraw;
        private Texture2D SpritesTex;
        private Texture2D HighScoreBackground;
        private Texture2D AlphabetTex;
        private Texture2D NameScoreEgglets;
        private Texture2D ExitB;
        /// <summary>
        /// The current and previous pad states are compared so that A, B and Back fire only on the
        /// frame the button goes down, not while it is held.
        /// </summary>
        private GamePadState Padstate = new GamePadState();
        private GamePadState oldstate = new GamePadState();
        private KeyboardState kbState = new KeyboardState();
        private SpriteBatch sprite;
        private Vector2 NewSorePosition;
        private Vector2 NewTimePosition;
        /// <summary>
        /// Two fixed pools of 64 particles, one per mode; only the first SpiralLevel entries of the
        /// active pool are updated and drawn.
        /// </summary>
        private Spiral[] NewScoreSpirals = new Spiral[64];
        private Spiral[] ScoreTableSpirals = new Spiral[64];
        /// <summary>
        /// The starting name must be exactly four characters, because the constructor copies it
        /// into the four-slot arrays below.
        /// </summary>
        private string TheName = "NAME";
        /// <summary>
        /// These three arrays run in parallel, one entry per name slot: the displayed character,
        /// its character code, and its glyph index in AlphabetDraw's 0–46 range.
        /// </summary>
        char[] chars = new char[4];
        int[] CharAsciiNumbers = new int[4];
        int[] CharGameNumbers = new int[4];
        int CharArrayPosition = 0;
        /// <summary>
        /// Row layout for the table: each level takes 110 px vertically, and its name/score line
        /// sits 45 px under the level title.
        /// </summary>
        private int positionSpacer = 45;
        private int LevelTitleSpacer = 110;
        /// <summary>
        /// Result of Game1.CheckHighScoreTable. Below 100, both score and time were beaten; 100–199
        /// means score only; 200–299 means time only; above 500 means no record.
        /// </summary>
        private int HighScoreLevelPosition;
        private HighScore HScore = new HighScore();
        private HighScore NewHighScore = new HighScore();
        private HighscoreMode mode;
        /// <summary>
        /// stickWait is set on the frame an input is handled; the next Update turns it into a
        /// 15-frame wait countdown that blocks further cursor input.
        /// </summary>
        private bool stickWait = false;
        public HighscoreMode Mode { set { mode = value; } get { return mode; } }
        private int wait = 0;
        /// <summary>
        /// When set, the B and Back exits are ignored for one getPadState call, and that call
        /// clears the flag.
        /// </summary>
        public bool noReturn = false;
        /// <summary>
        /// This sets how many particles of the active pool are live; GetTheScore raises it to 20
        /// for name entry. It must stay at or below 64, the pool size.
        /// </summary>
        private int SpiralLevel = 10;
        /// <summary>
        /// Direction and confirm flags are rebuilt from the pad on every getPadState call; Update
        /// reads them.
        /// </summary>
        public bool keyLeft = false; public bool keyRight = false;
        public bool keyUp = false; public bool keyDown = false;
        public bool keyDone = false;
        /// <summary>
        /// The order matters here: chars must hold TheName before FillTheNumbersArrays reads all
        /// four slots, and populateSpirals must fill both pools before the first Update or Draw.
        /// </summary>
        public HighScoresUI(SpriteBatch SBatch, Texture2D AlphaTex, Texture2D Sprites, Texture2D HSBackground, Texture2D nameScoreEgglets,Texture2D exitb)
        {
            sprite = SBatch;
            AlphabetTex = AlphaTex;
            SpritesTex = Sprites;
            HighScoreBackground = HSBackground;
            NameScoreEgglets = nameScoreEgglets;
            ExitB = exitb;
            scoreDraw = new ScoreDraw(sprite, SpritesTex);
            alphabetDraw = new AlphabetDraw(sprite, AlphabetTex, SpritesTex);
            chars = TheName.ToCharArray();
            FillTheNumbersArrays(chars);
            populateSpirals();
        }
        public void Draw()
        {
            // Any mode other than DisplayScores is drawn as the name-entry screen.
            if (mode == HighscoreMode.DisplayScores)
                DrawHighScores();
            else
                DrawUpdatingHighScores();
        }
        /// <summary>
        /// Draws one block per level, at y = 230 + 110·i for the title and 45 px lower for the
        /// name, score, time-name and time. For example, level 1 puts its title at y 340 and its
        /// entries at y 385. A null table entry is skipped but still leaves its gap.
        /// </summary>
        public void DrawHighScores()
        {
            // The batch opened here stays open through DrawSpirals, which closes it and reopens it
            // in the same blend mode.
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            sprite.Draw(HighScoreBackground, new Rectangle(0, 0, 1280, 720), Color.White);
            DrawSpirals();
            sprite.Draw(NameScoreEgglets, new Rectangle(172, 136, 950, 100), Color.White);
            sprite.Draw(ExitB, new Rectangle(1090, 600, 185, 100), Color.White);
            for (int i = 0; i < Game1.NumberOfLevels; i++)
            {
                if (Game1.HighscoreTable[i] != null)
                {
                    HScore = Game1.HighscoreTable[i];
                    alphabetDraw.Draw(HScore.LevelName, new Vector2(240f, 230f + LevelTitleSpacer * i), Color.White, Justification.Left, 0.7f, false);
                    alphabetDraw.Draw(HScore.WinningScoreName, new Vector2(240f, 230f + (LevelTitleSpacer * i + positionSpacer)), Color.White, Justification.Left, 0.7f, false);
                    scoreDraw.Draw(HScore.Score, new Vector2(580f, 230f + (LevelTitleSpacer * i + positionSpacer)), Color.White, Justification.Left, 1.5f);
                    alphabetDraw.Draw(HScore.WinningTimeName, new Vector2(700f, 230f + (LevelTitleSpacer * i + positionSpacer)), Color.White, Justification.Left, 0.7f, false);
                    scoreDraw.Draw(HScore.Time, new Vector2(995f, 230f + (LevelTitleSpacer * i + positionSpacer)), Color.White, Justification.Left, 1.5f);
                }
            }
            sprite.End();
        }
        /// <summary>
        /// Draws the entry screen. The "]" cursor is drawn before the name at 552 + slot·88, and 88
        /// is one glyph width at size 1.6 (55 × 1.6), so the cursor sits under the current letter.
        /// </summary>
        public void DrawUpdatingHighScores()
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            sprite.Draw(HighScoreBackground, new Rectangle(0, 0, 1280, 720), Color.White);
            DrawSpirals();
            sprite.Draw(ExitB, new Rectangle(1090, 600, 150, 80), Color.White);
            alphabetDraw.Draw("Master Imp, make your mark!", new Vector2(100, 120), Color.White, Justification.Left, 0.8f, false);
            alphabetDraw.Draw("]", new Vector2(552 + CharArrayPosition * 88, 175), Color.IndianRed, Justification.Left, 1.6f, false);
            alphabetDraw.Draw(TheName, new Vector2(552, 175), Color.White, Justification.Left, 1.6f, false);
            // The hundreds band of HighScoreLevelPosition decides whether to show the score, the
            // time, or both.
            if(HighScoreLevelPosition < 100)
            {
                alphabetDraw.Draw("Your Mighty Score", new Vector2(300, 305), Color.White, Justification.Left, 0.8f, false);
                alphabetDraw.Draw(NewHighScore.Score.ToString(), NewSorePosition, Color.White, Justification.Left, 1.4f, false);
                alphabetDraw.Draw("Your Heroic Time", new Vector2(325, 485), Color.White, Justification.Left, 0.8f, false);
                alphabetDraw.Draw(GlobalFunctions.Timeformatter(NewHighScore.Time), NewTimePosition, Color.White, Justification.Left, 1.4f, false);
            }
            else if(HighScoreLevelPosition < 200)
            { 
                alphabetDraw.Draw("Your Mighty Score", new Vector2(300, 305), Color.White, Justification.Left, 0.8f, false);
                alphabetDraw.Draw(NewHighScore.Score.ToString(), NewSorePosition, Color.White, Justification.Left, 1.4f, false);
            }
            else if (HighScoreLevelPosition < 300)
            {
                alphabetDraw.Draw("Your Heroic Time", new Vector2(325, 305), Color.White, Justification.Left, 0.8f, false);
                // When only the time qualifies, it moves up 175 px into the score's slot: 545 −
                // 175 = 370, the same y as NewSorePosition.
                alphabetDraw.Draw(GlobalFunctions.Timeformatter(NewHighScore.Time), NewTimePosition-new Vector2(0f,175f), Color.White, Justification.Left, 1.4f, false);
            }
            sprite.End();
        }
        /// <summary>
        /// Polls the pad chosen by Game1.PlayerPadIndex. A stick deflection past 0.1 on either axis
        /// sets its direction flag on every frame it is held; Update's wait counter paces the
        /// repeat.
        /// </summary>
        private void getPadState()
        {
            Padstate = GamePad.GetState((PlayerIndex)Game1.PlayerPadIndex);
            keyLeft = false;keyRight = false;keyDone=false;keyUp=false;keyDown=false;
            if (Padstate.ThumbSticks.Left.X < -0.1f)
                keyLeft = true;
            if(Padstate.ThumbSticks.Left.X > 0.1f)
                keyRight=true;
            if (Padstate.ThumbSticks.Left.Y < -0.1f)
                keyDown = true;
            if(Padstate.ThumbSticks.Left.Y > 0.1f)
                keyUp = true;
            if (Padstate.Buttons.A == ButtonState.Pressed && oldstate.Buttons.A == ButtonState.Released)
                keyDone = true;
            if (!noReturn)
            {
                // B or Back leaves the screen: back to play if a new score was being entered,
                // otherwise back to the menu.
                if (Padstate.Buttons.B == ButtonState.Pressed && oldstate.Buttons.B == ButtonState.Released)
                {
                    // If a screen transition has just happened, the first B press only clears
                    // Game1.JustTrasitioned and does not leave.
                    if (Game1.JustTrasitioned) { Game1.JustTrasitioned = false; oldstate = Padstate; }
                    else
                    {
                        GC.Collect();
                        if (mode == HighscoreMode.NewScore)
                            Game1.GameMode = GameModes.Playing;
                        else Game1.GameMode = GameModes.Menu;
                    }
                }
                if (Padstate.Buttons.Back == ButtonState.Pressed && oldstate.Buttons.Back == ButtonState.Released)
                {
                    GC.Collect();
                    if (mode == HighscoreMode.NewScore)
                        Game1.GameMode = GameModes.Playing;
                    else Game1.GameMode = GameModes.Menu;
                }
            }
            // Saved after the exit checks so that next frame's edge tests compare against this
            // frame.
            oldstate = Padstate;
            if (noReturn)
                noReturn = false;
        }
        /// <summary>
        /// Runs once per frame. Particles always update, and the pad is always polled, so B/Back
        /// and oldstate stay current. Cursor and letter changes are accepted only once wait has
        /// reached 0.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            UpdateSpirials(Game1.FrameTime);
            // Trace: an input in frame N sets stickWait. Frame N+1 sets wait to 15 and decrements
            // it to 14. Input stays blocked until wait reaches 0 in frame N+15.
            if (stickWait) { wait = 15; stickWait = false; }
            if (wait != 0) wait--;
            getPadState();
            if (wait == 0)
            {
                if (mode == HighscoreMode.NewScore)
                {
                    if (keyLeft)
                    {
                        // The cursor is clamped to slots 0–3, but the sound and the delay still
                        // happen at either end.
                        if (CharArrayPosition > 0)
                            CharArrayPosition--;
                        stickWait = true;
                        Sound.PlayCue("LetterChange");
                    }
                    if (keyRight)
                    {
                        if (CharArrayPosition < 3)
                            CharArrayPosition++;
                        stickWait = true;
                        Sound.PlayCue("LetterChange");
                    }
                    if (keyUp)
                    {
                        // Glyph indices wrap within 0–46, so pressing up on 46 gives 0 (A) and
                        // pressing down on 0 gives 46.
                        CharGameNumbers[CharArrayPosition]++;
                        if (CharGameNumbers[CharArrayPosition] > 46) CharGameNumbers[CharArrayPosition] = 0;
                        stickWait = true;
                        Sound.PlayCue("LetterChange");
                    }
                    if (keyDown)
                    {
                        CharGameNumbers[CharArrayPosition]--;
                        if (CharGameNumbers[CharArrayPosition] < 0) CharGameNumbers[CharArrayPosition] = 46;
                        stickWait = true;
                        Sound.PlayCue("LetterChange");
                    }
                    if (keyDone)
                    {
                        // Saves the name currently shown, then switches to table mode and sets the
                        // game mode to Playing.
                        Game1.ReWriteHighScores(HighScoreLevelPosition, TheName, NewHighScore.Score, NewHighScore.Time);
                        mode = HighscoreMode.DisplayScores;
                        stickWait = true;
                        Sound.PlayCue("Confirmation");
                        Game1.GameMode = GameModes.Playing;
                    }
                    // The slot under the cursor is rebuilt from its glyph index on every accepted
                    // frame, even when nothing changed; an index with no case in FindTheAsciiCode
                    // becomes code 37.
                    CharAsciiNumbers[CharArrayPosition] = AlphabetDraw.FindTheAsciiCode(CharGameNumbers[CharArrayPosition]);
                    chars[CharArrayPosition] = (char)CharAsciiNumbers[CharArrayPosition];
                    TheName = new string(chars);                   
                }
            }
        }
        /// <summary>
        /// Reads exactly four entries of the given array, so it needs at least four characters. The
        /// parameter hides the field of the same name.
        /// </summary>
        private void FillTheNumbersArrays(char[] chars)
        {
            for (int i = 0; i < 4; i++)
            {
                CharAsciiNumbers[i] = chars[i];
                CharGameNumbers[i] = AlphabetDraw.FindTheNumber(CharAsciiNumbers[i]);
            }
        }
        /// <summary>
        /// Called when a level ends. It looks up where the level's score and time rank, and either
        /// returns straight to play or sets up the entry screen.
        /// </summary>
        public void GetTheScore()
        {
            int Power = 0;
            int time = 0;
            // The start positions are reset on every call, so the centring shifts below never pile
            // up across levels.
            NewSorePosition = new Vector2(433f, 370f);
            NewTimePosition = new Vector2(630f, 545f);
            HighScoreLevelPosition = Game1.CheckHighScoreTable((int)Game1.Score, Game1.LevelTime);
            // A value above 500 means neither the score nor the time made the table.
            if (HighScoreLevelPosition > 500)
            {
                Game1.GameMode = GameModes.Playing;
            }
            else
            {
                Game1.GameMode = GameModes.HighScores;
                NewHighScore.WinningScoreName = TheName;
                NewHighScore.Score = (int)Game1.Score;
                NewHighScore.Time = Game1.LevelTime;
                mode = HighscoreMode.NewScore;
                SpiralLevel = 20;
                // The text is centred by shifting left half a 77 px digit for each character
                // beyond the base width. For example, a 5-digit score gives Power −2, so X moves
                // right by 77, from 433 to 510; a 7-digit score does not move.
                Power = NewHighScore.Score.ToString().Length;
                Power -= 7;
                time = NewHighScore.Time;
                // Same centring for the time, using the length of the formatted string minus 2.
                time = GlobalFunctions.Timeformatter(time).Length;
                time -= 2;
                NewSorePosition.X -= (Power * 77 * 0.5f);
                NewTimePosition.X -= (time * 77 * 0.5f);

                Sound.PlayCue("Clapping");
            }
        }
        /// <summary>
        /// Loads fixed sample values into NewHighScore and asks the table where they would rank. It
        /// does not change the mode or the game mode.
        /// </summary>
        public void test()
        {
            NewHighScore.LevelName = "Test Score";
            NewHighScore.WinningScoreName = "Test";
            NewHighScore.Score = 6000000;
            NewHighScore.WinningTimeName = "Test";
            NewHighScore.Time = 22;
            HighScoreLevelPosition = Game1.CheckHighScoreTable(NewHighScore.Score, NewHighScore.Time);
        }
        /// <summary>
        /// Advances the live particles of the pool for the current mode. Any particle whose Exists
        /// is false is reset in place with new random values, so the count stays at SpiralLevel.
        /// </summary>
        private void UpdateSpirials(float FrameTime)
        {
            for (int i = 0; i < SpiralLevel; i++)
            {
                if(mode == HighscoreMode.NewScore)
                {
                    if (NewScoreSpirals[i] != null)
                    {
                        if (NewScoreSpirals[i].Exists)
                            NewScoreSpirals[i].UpdateMenuParticle(FrameTime);
                        if (!NewScoreSpirals[i].Exists)
                        {
                            // New-score particles respawn in the band x 428–852, y 200–360, behind
                            // the name entry, with a downward-biased velocity.
                            NewScoreSpirals[i].Reset(Rand.GetRandomVector2(428f, 852f, 200f, 360f), Rand.GetRandomVector2(-30f, 30f, 0f, 100f), Rand.GetRandomFloat(0.01f, 0.25f),
                                Rand.GetRandomFloat(0.5f, 1f), Rand.GetRandomFloat(0.01f, 0.25f), Rand.GetRandomFloat(0.2f, 0.3f), Rand.GetRandomFloat(0.2f, 2f), 2);
                        }
                    }
                }
                else
                {
                    if (ScoreTableSpirals[i] != null)
                    {
                        if (ScoreTableSpirals[i].Exists)
                            ScoreTableSpirals[i].UpdateMenuParticle(FrameTime);
                        if (!ScoreTableSpirals[i].Exists)
                        {
                            // Table particles respawn anywhere on the 1280×720 screen, with
                            // velocity in any direction.
                            ScoreTableSpirals[i].Reset(Rand.GetRandomVector2(0f, 1280f, 0f, 720f), Rand.GetRandomVector2(-30f, 30f, -30f, 30f), Rand.GetRandomFloat(0.01f, 0.25f),
                                Rand.GetRandomFloat(0.5f, 1f), Rand.GetRandomFloat(0.01f, 0.25f), Rand.GetRandomFloat(0.2f, 0.6f), Rand.GetRandomFloat(0.2f, 2f), 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Must be called while an AlphaBlend batch is open: it ends that batch, draws the
        /// particles with additive blending, and reopens AlphaBlend so the caller can keep drawing
        /// text on top.
        /// </summary>
        private void DrawSpirals()
        {
            sprite.End();
            sprite.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            for (int i = 0; i < SpiralLevel; i++)
            {
                if(mode == HighscoreMode.NewScore)
                {
                    if (NewScoreSpirals[i] != null && NewScoreSpirals[i].Exists)
                    {
                        NewScoreSpirals[i].Draw(sprite, SpritesTex);
                    }
                }
                else
                {
                    if (ScoreTableSpirals[i] != null && ScoreTableSpirals[i].Exists)
                    {
                        ScoreTableSpirals[i].Draw(sprite, SpritesTex);
                    }
                }
            }
            sprite.End();
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
        }
        /// <summary>
        /// Fills all 64 slots of both pools at construction. After this the null checks in the
        /// update and draw loops always pass.
        /// </summary>
        private void populateSpirals()
        {
            for (int i = 0; i < 64; i++)
            {
                NewScoreSpirals[i] = new Spiral(Rand.GetRandomVector2(428f, 852f, 200f, 360f), Rand.GetRandomVector2(-30f, 30f, 0f, 100f), Rand.GetRandomFloat(0.01f, 0.25f),
                    Rand.GetRandomFloat(0.5f, 1f), Rand.GetRandomFloat(0.01f, 0.25f), Rand.GetRandomFloat(0.2f, 0.5f), Rand.GetRandomFloat(0.2f, 2f), 2);
                NewScoreSpirals[i].inMenu = true;

                ScoreTableSpirals[i] = new Spiral(Rand.GetRandomVector2(0f, 1280f, 0f, 720f), Rand.GetRandomVector2(-30f, 30f, -30f, 30f), Rand.GetRandomFloat(0.01f, 0.25f),
                    Rand.GetRandomFloat(0.5f, 1f), Rand.GetRandomFloat(0.01f, 0.25f), Rand.GetRandomFloat(0.2f, 0.6f), Rand.GetRandomFloat(0.2f, 2f), 1);
                ScoreTableSpirals[i].inMenu = true;
            }
        }
    }
    /// <summary>
    /// Draws text from a font sheet laid out as 13 glyphs per row, with each glyph 55×75 px.
    /// </summary>
    class AlphabetDraw
    {
        private SpriteBatch spriteBatch;
        private Texture2D AlphabetTex;
        private Texture2D SpriteTex;
        public AlphabetDraw(SpriteBatch spriteB, Texture2D AlphaT, Texture2D Sprites)
        {
            SpriteTex = Sprites;
            spriteBatch = spriteB;
            AlphabetTex = AlphaT;
        }
        /// <summary>
        /// Draws an a huge alphabet top left justified (Jusitification not implemented yet)
        /// </summary>
        /// <param name="theString">the string that will be drawn</param>
        /// <param name="loc">the vector2 that will serve as the top left corner</param>
        /// <param name="colour">The colour of the alphabet as a Color that will be used</param>
        public void Draw(string theString, Vector2 loc, Color colour, Justification justify, float SizeMultiplier)
        {
            // Forwards to the full overload with no shaded background.
            Draw(theString, loc, colour, justify, SizeMultiplier, false);
        }
        /// <summary>
        /// Draws an a huge alphabet top left justified (Jusitification not implemented yet)
        /// </summary>
        /// <param name="theString">the string that will be drawn</param>
        /// <param name="loc">the vector2 that will serve as the top left corner</param>
        /// <param name="colour">The colour of the alphabet as a Color that will be used</param>
        /// <param name="ShadeBackground">Choose if the alphabet will appear in a slightly shaded square or not</param>
        public void Draw(string theString, Vector2 loc, Color colour, Justification justify, float SizeMultiplier, bool ShadeBackground)
        {
            // A null string is drawn as empty, and text is upper-cased first, so lowercase letters
            // use the capital glyphs.
            int cnt = 0;
            if (theString == null) theString = "";
            string CAPString = theString.ToUpper();
            char[] chars = new char[CAPString.Length];
            int[] theNums = new int[CAPString.Length];
            int PositionY = 0;
            int PositionX = 0;

            if (justify == Justification.Left)
            {
                // The start moves one glyph width to the left of loc, so at size 1.6 the first
                // letter begins 88 px left of the given x. Glyph indices are filled only inside
                // this branch.
                loc.X -= 55f * SizeMultiplier;
                chars = CAPString.ToCharArray();
                for (int i = 0; i < CAPString.Length; i++)
                {
                    theNums[i] = chars[i];
                    theNums[i] = FindTheNumber(theNums[i]);
                }
            }
            //Draw the shaded boxes in here
            if (ShadeBackground)
            {
                for (int i = 0; i < theNums.Length; i++)
                {
                    // Each shaded box is a 120·size square, placed 20 px left of and 12 px above
                    // its glyph cell. It is cut from the first 64×64 of the sprite texture and
                    // tinted translucent blue.
                    spriteBatch.Draw(SpriteTex, new Rectangle((int)(loc.X - 20f + (i * (55 * SizeMultiplier))), (int)loc.Y - 12, (int)(120 * SizeMultiplier), (int)(120 * SizeMultiplier)), new Rectangle(0, 0, 64, 64), new Color(new Vector4(0f, 0.3f, 0.5f, 0.6f)));
                }            
            }
            for (int i = 0; i < theNums.Length; i++)
            {
                // The glyph index is split into a sheet row (0, 75, 150 or 225 px) and a column.
                // For example, '4' is index 30, which lands in row y 150, column 4, at source x
                // 220.
                if (theNums[i] > 38)
                { PositionY = 225; PositionX = theNums[i] - 39;}
                else if (theNums[i] > 25)
                { PositionY = 150; PositionX = theNums[i] - 26;}
                else if (theNums[i] > 12)
                { PositionY = 75; PositionX = theNums[i] - 13;}
                else
                { PositionY = 0; PositionX = theNums[i];}
                spriteBatch.Draw(AlphabetTex, new Rectangle((int)(loc.X + (cnt * (55f * SizeMultiplier))), (int)loc.Y, (int)(55f * SizeMultiplier), (int)(75f * SizeMultiplier)), new Rectangle(PositionX * 55, PositionY, 55, 75), colour);
                cnt++;
            }
        }
        /// <summary>
        /// Maps character codes to glyph indices: A–Z give 0–25, 0–9 give 26–35, and the listed
        /// punctuation gets its own index. Any other code, including lowercase, gives 37, the same
        /// index as space.
        /// </summary>
        public static int FindTheNumber(int AsciiValue)
        {
            if (AsciiValue > 64 && AsciiValue < 91)//For Capitals
            { return (AsciiValue - 65); }
            else if (AsciiValue > 47 && AsciiValue < 58)
            { return (AsciiValue - 22); }//Numbers
            else
            {
                switch (AsciiValue)
                {
                    //Other Characters
                    case 32://Space
                        {
                            return 37;
                        }
                    case 33://!
                        {
                            return 39;
                        }
                    case 34://"
                        return 37;
                    case 35://#
                        {
                            return 46;
                        }
                    case 36://$
                        return 37;
                    case 37://%
                        return 37;
                    case 38://&
                        {
                            return 38;
                        }
                    case 39://'[single apostrophe]
                        {
                            return 40;
                        }
                    case 40://(
                        return 37;
                    case 41://)
                        return 37;
                    case 42:// * 
                        return 37;
                    case 43:// +
                        {
                            return 44;
                        }
                    case 44:// ,
                        {
                            return 42;
                        }
                    case 45:// -
                        {
                            return 45;
                        }
                    case 46:// .
                        {
                            return 41;
                        }
                    case 47:// /
                        return 37;
                    case 58:// :
                        {
                            return 47;
                        }
                    case 59:// ;
                        return 37;
                    case 60:// <
                        return 37;
                    case 61:// =
                        return 37;
                    case 62:// >
                        return 37;
                    case 63:// ?
                        {
                            return 43;
                        }
                    // Both square brackets use index 36.
                    case 91:// [ 
                        {
                            return 36;
                        }
                    case 92:
                        return 37;
                    case 93:// ]
                        {
                            return 36;
                        }
                    case 94:// ^
                        return 37;
                    case 95:// _
                        return 37;
                    case 96:// `[Single apostrophe backwards]
                        return 37;
                    default:
                        return 37;
                }
            }

        }
        /// <summary>
        /// Maps glyph indices back to character codes: 0–25 give A–Z and 26–35 give 0–9. Index 36
        /// gives '[', and any index without a case returns 37.
        /// </summary>
        public static int FindTheAsciiCode(int theCharacterNumber)
        {
            if (theCharacterNumber >= 0 && theCharacterNumber < 26)
                return theCharacterNumber + 65;
            if (theCharacterNumber > 25 && theCharacterNumber <=35)
                return theCharacterNumber + 22;
            switch (theCharacterNumber)
            {
                case 37://  spaec
                    return 32;
                case 39: // !
                    return 33;
                case 40://  '
                    return 39;
                case 41:
                    return 46;// period
                case 42:
                    return 44;//comma
                case 43:
                    return 63;// ?
                case 44:
                    return 43;// +
                case 45:
                    return 45;// -

                case 46:
                    return 35;//#
                case 36:
                    return 91;//[
                case 38:
                    return 38;// &
            }
            return 37;
        }
    }
}
