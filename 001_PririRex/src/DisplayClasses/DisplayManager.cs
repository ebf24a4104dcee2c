/*
 * Runs the full-screen display mode. A caller passes either one DisplayItem or a DisplaySequence
 * together with an effect, and the manager clears the old state, stores the new content and turns
 * the effect into a background name, a particle name and two drawing toggles. Each frame, Update
 * reads the player's pad and, for a single item, updates it and counts down a timed item. Draw
 * paints the background, the content, the exit button and, on the title screen, the controller
 * prompt, all in one SpriteBatch pass. Button presses and an expired timer both end in
 * selectGameMode, which picks the next Game1.GameMode from the background name, so that string
 * also decides where the screen exits to.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using PririRex.Net;
using PririRex.Particles;
using PririRex.GUI;

namespace PririRex.DisplayClasses
{
    public class DisplayManager
    {
        SpriteBatch sprite;

        ParticleManager Pman;

        /// <summary>
        /// Only one of these two is set at a time. displayAnItem nulls the sequence, and
        /// displayASequence leaves the item null after ResetDisplay.
        /// </summary>
        public DisplayItem TheCurrentItem;
        public DisplaySequence TheCurrentSequence;

        CurrentDisplayEffect DisplayEffect = CurrentDisplayEffect.None;

        /// <summary>
        /// Chooses which content Update and Draw use. When it is false, both dereference
        /// TheCurrentItem, so displayAnItem must have been given a non-null item.
        /// </summary>
        bool ItsASequence = false;
        bool Finished = false;

        /// <summary>
        /// Both strings are matched exactly by DrawTheBackground and selectGameMode. Any other
        /// value, including "", draws no background and leaves the game mode unchanged.
        /// </summary>
        string TheParticle = "";
        string TheBackground = "";

        Texture2D ExitB;
        Texture2D InventTex;
        Texture2D Tex1x1;
        Texture2D alphabetTex;
        Texture2D SpritesTex;
        AlphabetDraw alphabetDraw;

        /// <summary>
        /// PadState and OldState give edge detection: a button counts only on the frame it goes
        /// from released to pressed, so holding it down fires once.
        /// </summary>
        GamePadState PadState = new GamePadState();
        GamePadState OldState = new GamePadState();
        // The splash screen looks at all four pads, each against its own last state.
        GamePadState[] SplashOldStates = new GamePadState[4];

        #region toggles for deciding what to draw
        /// <summary>
        /// SetEffects sets both toggles for every effect in its switch. SelectPad is true only for
        /// the Title effect.
        /// </summary>
        bool DisplayExitB = true;
        bool SelectPad = false;
        #endregion

        public DisplayManager(SpriteBatch _sprite, Texture2D exitB, Texture2D inventory, Texture2D T1x1, Texture2D Alphatex, Texture2D spritesTex)
        {
            Tex1x1 = T1x1;
            InventTex = inventory;
            sprite = _sprite;
            ExitB = exitB;
            alphabetTex = Alphatex;
            SpritesTex = spritesTex;
            Pman = new ParticleManager(sprite);

            alphabetDraw = new AlphabetDraw(sprite, alphabetTex, SpritesTex);
        }

        public void displayAnItem(DisplayItem TheItem, CurrentDisplayEffect displayEffect)
        {
            // Clearing first stops the previous screen's background, particle or exit-button
            // setting from carrying over. SetEffects then overwrites the fields it handles.
            ResetDisplay();

            ItsASequence = false;
            TheCurrentItem = TheItem;
            DisplayEffect = displayEffect;
            TheCurrentSequence = null;

            SetEffects();
        }
        public void displayASequence(DisplaySequence TheSequence, CurrentDisplayEffect displayEffect)
        {
            ResetDisplay();

            ItsASequence = true;
            DisplayEffect = displayEffect;
            TheCurrentSequence = TheSequence;

            SetEffects();
        }

        public void Update(GameTime gameTime)
        {
            DoInput(Game1.PlayerPadIndex);

            if (!ItsASequence)
            {
                TheCurrentItem.Update();

                if (TheCurrentItem.Timed)
                {
                    // The countdown runs once per Update. For example, a Duration of 3 with a
                    // FrameTime of 0.0167 reaches zero after about 180 updates.
                    TheCurrentItem.Duration -= Game1.FrameTime;

                    // The test uses <= so a Duration that lands exactly on zero also ends the
                    // display.
                    if (TheCurrentItem.Duration <= 0)
                        selectGameMode();
                }
            }
        }

        public void Draw()
        {
            // Every Draw helper below assumes it runs between this Begin and the End at the
            // bottom.
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Deferred sorting draws in call order, so the background goes first and the content,
            // exit button and prompt blend over it.
            DrawTheBackground();
            DrawTheParticles();
            if (ItsASequence)
                DrawTheSequence();
            else
                DrawTheItem();

            if ((DisplayExitB))
                DrawExitB();

            // Controller polling happens inside Draw, and it overwrites the PadState used by
            // DoInput.
            if (SelectPad)
                SplashFindController();

            sprite.End();
        }

        void DrawTheItem()
        {
            TheCurrentItem.Draw(sprite);
        }

        void DrawTheSequence()
        {
        }

        void DrawTheBackground()
        {
            // The inventory texture is stretched to fill 1280x720. The Title background instead
            // stretches the 1x1 texture tinted black over the same area.
            if (TheBackground == "Inventory")
            {
                sprite.Draw(InventTex, new Rectangle(0, 0, 1280, 720), Color.White);
            }

            if (TheBackground == "Story")
            {

            }

            if (TheBackground == "Title")
            {
                sprite.Draw(Tex1x1, new Rectangle(0, 0, 1280, 720), Color.Black);
            }
        }

        void DrawExitB()
        {
            sprite.Draw(ExitB, new Rectangle(1000, 540, 185, 88), Color.White);
        }

        void DrawTheParticles()
        {
        }

        /// <summary>
        /// The index is cast straight to PlayerIndex. Update passes Game1.PlayerPadIndex, which
        /// SplashFindController sets to a value from 0 to 3.
        /// </summary>
        public void DoInput(int index)
        {
            PadState = GamePad.GetState((PlayerIndex)index);

            // B, Start and Back each lead to the same selectGameMode call. A is not checked here,
            // although the splash screen accepts it.
            if (PadState.Buttons.B == ButtonState.Pressed && OldState.Buttons.B == ButtonState.Released)
            {
                selectGameMode();
            }

            if (PadState.Buttons.Start == ButtonState.Pressed && OldState.Buttons.Start == ButtonState.Released)
            {
                selectGameMode();
            }

            if (PadState.Buttons.Back == ButtonState.Pressed && OldState.Buttons.Back == ButtonState.Released)
            {
                selectGameMode();
            }

            // Saving the state only after all checks lets the next call compare against this
            // frame.
            OldState = PadState;
        }

        public void SplashFindController()
        {
            // Whichever of the four pads pressed B, Start, Back or A last in this loop becomes the
            // player pad.
            for (int c = 0; c < 4; c++)
            {
                // Each pad is compared with its own SplashOldStates entry, so a press on one pad
                // does not hide a press on another.
                PadState = GamePad.GetState((PlayerIndex)c);

                if (PadState.Buttons.B == ButtonState.Pressed && SplashOldStates[c].Buttons.B == ButtonState.Released)
                {
                    Game1.PlayerPadIndex = c;
                }

                if (PadState.Buttons.Start == ButtonState.Pressed && SplashOldStates[c].Buttons.Start == ButtonState.Released)
                {
                    Game1.PlayerPadIndex = c;
                }

                if (PadState.Buttons.Back == ButtonState.Pressed && SplashOldStates[c].Buttons.Back == ButtonState.Released)
                {
                    Game1.PlayerPadIndex = c;
                }

                if (PadState.Buttons.A == ButtonState.Pressed && SplashOldStates[c].Buttons.A == ButtonState.Released)
                {
                    Game1.PlayerPadIndex = c;
                }

                SplashOldStates[c] = PadState;
            }
            // The prompt is drawn on every frame that SelectPad is on, whether or not a pad has
            // been chosen.
            alphabetDraw.Draw("PRESS START", new Vector2(470, 620), Color.White, Justification.Left, 0.7f);
        }

        /// <summary>
        /// The background name maps to the next mode: "Inventory" to Inventory, "Story" to Playing
        /// and "Title" to Menu. For the Highscore and None effects the background is "", so no
        /// branch matches and GameMode stays as it is.
        /// </summary>
        void selectGameMode()
        {
            if (TheBackground == "Inventory")
            {
                Game1.GameMode = GameModes.Inventory;
                Game1.JustTrasitioned = true;
                GC.Collect();
            }

            if (TheBackground == "Story")
            {
                Game1.GameMode = GameModes.Playing;
            }

            if (TheBackground == "Title")
            {
                Game1.GameMode = GameModes.Menu;
            }
        }

        void SetEffects()
        {
            switch (DisplayEffect)
            {
                case CurrentDisplayEffect.Inventory:
                    TheParticle = "None";
                    TheBackground = "Inventory";
                    DisplayExitB = true;
                    SelectPad = false;
                    break;
                case CurrentDisplayEffect.Story:
                    TheBackground = "Story";
                    DisplayExitB = true;
                    TheParticle = "Spiral";
                    SelectPad = false;
                    break;
                // Title hides the exit button and turns on SelectPad, so Draw polls all four pads
                // each frame.
                case CurrentDisplayEffect.Title:
                    TheParticle = "";
                    TheBackground = "Title";
                    DisplayExitB = false;
                    SelectPad = true;
                    break;
                case CurrentDisplayEffect.Highscore:
                    TheParticle = "";
                    TheBackground = "";
                    DisplayExitB = true;
                    SelectPad = false;
                    break;
                // InfoScreen reuses the Inventory background, so leaving it sets GameMode to
                // Inventory, the same as the Inventory effect.
                case CurrentDisplayEffect.InfoScreen:
                    TheParticle = "";
                    TheBackground = "Inventory";
                    DisplayExitB = true;
                    SelectPad = false;
                    break;
                case CurrentDisplayEffect.None:
                    TheParticle = "";
                    TheBackground = "";
                    DisplayExitB = true;
                    SelectPad = false;
                    break;
            }
        }

        /// <summary>
        /// ItsASequence and SelectPad are left alone here. The display methods set ItsASequence,
        /// and SetEffects sets SelectPad.
        /// </summary>
        void ResetDisplay()
        {
            TheCurrentItem = null;
            TheCurrentSequence = null;
            TheParticle = "";
            TheBackground = "";
            DisplayEffect = CurrentDisplayEffect.None;
            DisplayExitB = true;
            Finished = false;
        }
    }
}
