/*
 * Runs the inventory screen, where a cursor moves over eight item slots laid out as four columns
 * of two rows, driven by the gamepad at Game1.PlayerPadIndex. Update calls getPadState to fill the
 * public key flags. It then moves the cursor with a short repeat delay, uses or drops the item in
 * the selected slot, refreshes that item's description and lets the item manager update the
 * inventory. Draw paints the background and cursor in one sprite batch, then the item manager's
 * items and the centred description. Pressing B or Back sets the game mode back to Playing unless
 * noReturn is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PririRex.ItemClasses;
using PririRex.CharClasses;
using PririRex.MapClasses;
using PririRex.Particles;
using TextLib;

namespace PririRex.GUI
{
    public class InventoryUI
    {
        Texture2D backTex;
        Texture2D spritesTex;
        SpriteBatch sprite;
        string ItemDescription;
        /// <summary>
        /// Cursor centre, which always sits 32 pixels above the selected slot's centre.
        /// </summary>
        Vector2 SelectPosition;
        /// <summary>
        /// Slot centres filled by setItemPositions. Slot index i*2+j is column i and row j, so even
        /// indices form the top row and odd ones the bottom row.
        /// </summary>
        public Vector2[] ItemPositions = new Vector2[8];
        int selected;
        ItemManager IMan;
        GamePadState Padstate = new GamePadState();
        GamePadState oldstate = new GamePadState();
        Text text;
        SpriteFont font;
        Vector2 StringSize;
        public bool keyLeft;
        public bool keyRight;
        public bool keyUp;
        public bool keyDown;
        public bool keyUse;
        public bool keyDrop;
        public bool keySelect;
        /// <summary>
        /// stickWait asks the next Update to start a 15-update countdown in wait; while wait is not
        /// zero the thumbstick cannot move the cursor.
        /// </summary>
        bool stickWait = false;
        int wait = 0;
        /// <summary>
        /// While this is set, getPadState ignores B and Back for one poll and then clears it.
        /// </summary>
        public bool noReturn = false;
        public InventoryUI(Texture2D _backTex, Texture2D _spritesTex, SpriteBatch _sprite, ItemManager iMan, SpriteFont _font)
        {
            spritesTex = _spritesTex;
            sprite = _sprite;
            backTex = _backTex;
            setItemPositions();
            SelectPosition = ItemPositions[0];
            SelectPosition.Y -= 32;
            IMan = iMan;
            selected = 0;
            font = _font;
            text = new Text(sprite, font);
        }
        public void Update(GameTime gameTime, ParticleManager pMan)
        {
           // A move on the previous update set stickWait. Here wait is set to 15 and at once
           // lowered to 14, so the next move can happen on the 15th update after the last one.
           if(stickWait)
            {
                wait = 15;
                stickWait = false;
            }
            if (wait != 0) wait -= 1;

            getPadState();

            
            if (wait == 0)
            {
                // Stick directions stay set while the stick is held, so the cursor repeats at the
                // wait interval; two directions held together both apply in the same update.
                if (keyLeft) { getNextItemPosition("left"); SelectPosition = ItemPositions[selected]; SelectPosition.Y -= 32; stickWait = true; }
                if (keyRight) { getNextItemPosition("right"); SelectPosition = ItemPositions[selected]; SelectPosition.Y -= 32; stickWait = true; }
                if (keyUp) { getNextItemPosition("up"); SelectPosition = ItemPositions[selected]; SelectPosition.Y -= 32; stickWait = true; }
                if (keyDown) { getNextItemPosition("down"); SelectPosition = ItemPositions[selected]; SelectPosition.Y -= 32; stickWait = true; }
            }

            // Use and drop act on the selected slot only when it holds an item; an empty slot is
            // null.
            if (keyUse) { if (IMan.Inventory[selected] != null) IMan.Inventory[selected].UseItem(); }
            if (keyDrop) { if (IMan.Inventory[selected] != null) IMan.Inventory[selected].Drop(); }
            if (keySelect) { }
            // The description is measured here so Draw can centre it; an empty slot shows an empty
            // string.
            if (IMan.Inventory[selected] != null) { ItemDescription = IMan.Inventory[selected].Description; StringSize = font.MeasureString(ItemDescription); }
            else ItemDescription = "";
            IMan.UpdateInventory(gameTime, pMan);
            
        }
        public void Draw()
        {
           
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            sprite.Draw(backTex, new Rectangle(0, 0, 1280, 720), Color.White);
            // The cursor is drawn about its 32,32 centre with a new random scale between 2.5 and 3
            // each frame.
            sprite.Draw(spritesTex, SelectPosition,
                       new Rectangle(0, 128, 64, 64),
                       Color.DarkGreen, 0, new Vector2(32, 32), Rand.GetRandomFloat(2.5f, 3), SpriteEffects.None, 1);
            // The batch is ended before the item manager draws the items and before the text is
            // drawn.
            sprite.End();
           
            IMan.DrawInventoryItems();

            // Centres the description on x 640, which is half the 1280-wide background.
            text.DrawText(640 - (int)StringSize.X/2, 590, ItemDescription, Color.Black);
        }

        void setItemPositions()
        {
            // Example: i = 2 and j = 1 give index 5 at (765, 525).
            int l = 0;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    int x = 265 + (i*250);
                    int y = 300 + (j * 225);
                    ItemPositions[l] = new Vector2(x, y);
                    l++;
                }
            }
        }
        void getPadState()
        {
            // Every key flag is cleared on each poll, so a flag holds only for the update in which
            // it was read.
            Padstate = GamePad.GetState((PlayerIndex)Game1.PlayerPadIndex);
            keyLeft = false;
            keyRight = false;
            keyUse = false;
            keyDrop = false;
            keyUp = false;
            keyDown = false;
            keySelect = false;
            if (Padstate.ThumbSticks.Left.X < -0.1f) keyLeft = true;
            if (Padstate.ThumbSticks.Left.X > 0.1f) keyRight = true;
            if (Padstate.ThumbSticks.Left.Y < -0.1f) keyDown = true;
            if (Padstate.ThumbSticks.Left.Y > 0.1f) keyUp = true;
            // Buttons set their flag only when pressed now and released in oldstate, so holding A
            // uses an item once.
            if (Padstate.Buttons.A == ButtonState.Pressed && oldstate.Buttons.A == ButtonState.Released) keyUse = true;
            if (Padstate.Buttons.Y == ButtonState.Pressed && oldstate.Buttons.Y == ButtonState.Released) keySelect = true;
            if (Padstate.Buttons.X == ButtonState.Pressed && oldstate.Buttons.X == ButtonState.Released) keyDrop = true;
            if (!noReturn)
            {
                if (Padstate.Buttons.B == ButtonState.Pressed && oldstate.Buttons.B == ButtonState.Released)
                {
                    // While Game1.JustTrasitioned is set, a B press only clears it and the screen
                    // stays open; the next press leaves.
                    if (Game1.JustTrasitioned)
                    {
                        Game1.JustTrasitioned = false;
                        oldstate = Padstate;
                    }
                    else
                    {
                        // Leaving disposes dead inventory items and forces a garbage collection
                        // before GameMode switches to Playing.
                        IMan.DisposeDeadInventoryItems();
                        GC.Collect();
                        Game1.GameMode = GameModes.Playing;
                    }
                }
                if (Padstate.Buttons.Back == ButtonState.Pressed && oldstate.Buttons.Back == ButtonState.Released)
                {
                    IMan.DisposeDeadInventoryItems();
                    GC.Collect();
                    Game1.GameMode = GameModes.Playing;
                }
            }
            // oldstate is stored after all the checks above; without this, the next poll would
            // treat the same press as a new one.
            oldstate = Padstate;
            if (noReturn) noReturn = false;
        }
        void getNextItemPosition(string move)
        {
            // Left and right step by two to reach the same row in the next column, wrapping
            // between 0 and 6 and between 1 and 7. Up and down step by one index and wrap between
            // 0 and 7, so they switch rows and move into the neighbouring column. Example: down
            // from 2 gives 3, then 4.
            switch (move)
            {
                case "left":
                    if (selected == 0) { selected = 6; break; }
                    if (selected == 1) selected = 7;
                    else selected -= 2;
                    break;
                case "right":
                    if (selected == 6) { selected = 0; break; }
                    if (selected == 7) selected = 1;
                    else selected += 2;
                    break;
                case "up":
                    if (selected == 0) { selected = 7; break; }
                    else selected--;
                    break;
                case "down":
                    if (selected == 7) { selected = 0; break; }
                    else selected++;
                    break;
            }
        }
    }
}
