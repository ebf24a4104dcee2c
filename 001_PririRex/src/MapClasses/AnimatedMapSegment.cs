/*
 * Loads an ItemAnimation from a path and draws one of its frames as an animated map segment, on
 * the map or in a palette. SetPallettFrame advances this segment's own palette frame by elapsed
 * time and returns a frame event. Draw renders each part of a frame from the static ItemSheet
 * textures, which LoadTextures must fill first. When DeSync is false, Draw shows the palette frame
 * instead of the frame passed in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PririRex.CharClasses;
using System;
using PririRex.ItemClasses;


namespace PririRex.MapClasses
{
    ///<summary>
    ///Animated Segment Class Reads In Mini Animation From XML File And Returns
    /// Compiled Animation/// </summary>
    public class AnimatedMapSegment
    {
        public string Name;
        public int Flag;
        public int Ref;
        public ItemAnimation Animation;
        public int ReplayFrame = 0;

        float curFrame = 0;
        float PallettScale = 0.5f;
        float shrinkage = 0.5f;
        public bool DeSync = false;
        int PalletFrame = 0;

        public AnimatedMapSegment(string _name, int _ref, int _flag, int Replay, bool deSync, string _path)
        {
            Name = _name;
            Ref = _ref;
            Flag = _flag;
            ReplayFrame = Replay;
            DeSync = deSync;
            Animation = new ItemAnimation();
            Animation.Path = _path;
            Flag = _flag;
            Animation.Read();
            // Shrinkage reads the sheet block sizes, so it must come after Animation.Read.
            shrinkage = Shrinkage();
        }

        public void Draw(float scale, Vector2 Location, int curItemFrame, Vector2 Scroll, bool InPallett, SpriteBatch sprite)
        {
            // In the palette, blocks over 70 pixels are shrunk to fit their slot.
            scale *= InPallett ? shrinkage : PallettScale;
            Rectangle sourceRectangle = new Rectangle();
            if (!DeSync)
            {
                curItemFrame = PalletFrame;
            }
            ItemFrame iF = Animation.ItemFrames[curItemFrame];
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            for (int i = 0; i < iF.Parts.Length; i++)
            {
                ItemPart iP = iF.Parts[i];
                // Only part indexes 0 to 999 are drawn; any others are skipped.
                if (iP.Index > -1 & iP.Index < 1000)
                {
                    // Indexes run row by row across the sheet: with 8 items across and 64-pixel
                    // blocks, index 10 is column 2, row 1, giving source (128, 64).
                    sourceRectangle.X = (iP.Index % Animation.NoOfItemsAcrossSheet) * Animation.SheetBlockSizeX;
                    sourceRectangle.Y = (iP.Index / Animation.NoOfItemsAcrossSheet) * Animation.SheetBlockSizeY;
                    sourceRectangle.Width = Animation.SheetBlockSizeX;
                    sourceRectangle.Height = Animation.SheetBlockSizeY;
                    float rot = iP.Rotation;
                    // Part offsets are multiplied by the scale, but the segment location is
                    // doubled before the scroll is subtracted.
                    Vector2 loc = (iP.Location * scale) + (Location * 2) - Scroll;
                    Vector2 scl = (iP.Scaling * scale);
                    Texture2D TheSheet = ItemSheet[Animation.ItemSheetIndex];

                    if (TheSheet != null)
                    {
                        // The origin is the cell centre, so rotation and scaling happen about it.
                        sprite.Draw(TheSheet, loc, sourceRectangle,
                    Color.White, rot, new Vector2(sourceRectangle.Width / 2f, sourceRectangle.Height / 2f), scl,
                    SpriteEffects.None, 1f);
                    }
                }

            }
            sprite.End();
        }

        /// <summary>
        /// Scales the larger block side down to 70 pixels: a 140 by 100 block gives 0.5 / (140 /
        /// 70) = 0.25, and blocks no larger than 70 keep 0.5.
        /// </summary>
        float Shrinkage()
        {
            float BW = Animation.SheetBlockSizeX;
            float BH = Animation.SheetBlockSizeY;
            float shr;
            if (BW > 70 || BH > 70)
            {
                if (BW > BH)
                {
                    shr = PallettScale / (BW / 70);
                }
                else 
                {
                    shr = PallettScale / (BH / 70);
                }
            }
            else
                shr = PallettScale;

            return shr;
        }

        /// <summary>
        /// Fills ItemSheet from gfx/Items1 through gfx/Items14; Draw skips any sheet that is still
        /// null.
        /// </summary>
        internal static void LoadTextures(ContentManager content)
        {
            for (int i = 0; i < ItemSheet.Length; i++)
                ItemSheet[i] = content.Load<Texture2D>("gfx/Items" + (i + 1).ToString());
        }

        public static Texture2D[] ItemSheet = new Texture2D[14];
      

        public int SetPallettFrame()
        {
            curFrame += (Game1.FrameTime * 30); //Multiplier is an arbitary jump value to accelerate the animation
            ItemFrame sF = Animation.ItemFrames[PalletFrame];
            if (curFrame > sF.Duration)
            {
                // Subtracting keeps the leftover time, and at most one frame is advanced per call.
                curFrame -= sF.Duration;
                PalletFrame++;
                if (PalletFrame >= Animation.ItemFrames.Length)
                    PalletFrame = ReplayFrame;
                if (Animation.ItemFrames[PalletFrame].Active == false)
                    PalletFrame = ReplayFrame;
            }
            // The event returned belongs to the frame held when the call began, not the one just
            // advanced to.
            return sF.AnimEvent;
        }
    }
}
