/*
 * Draws an info panel that flies from its spawn point to mid-screen, grows from quarter size and
 * unspins. It can optionally show a diary backing behind it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace PririRex.DisplayClasses
{
    class InfoScreen : DisplayItem
    {
        private Boolean Diary = false;
        private Vector2 Size = Vector2.Zero;

        #region Constructor(s)
        /// <summary>
        /// The base constructor runs first, while size and anchor are still zero, so the panel is
        /// aimed at (640, 360). The anchor set below then centres the image on that point.
        /// </summary>
        public InfoScreen(Vector2 location, bool scaleup, Boolean diary, int Tindex, Vector2 size)
            : base(location, scaleup)
        {
            Timed = false;
            textureIndex = Tindex;
            imageSize = size;
            Diary = diary;
            Duration = 5;
            Rotation = 6.6f;
            RotationSpeed = 0.2f;
            ScaleUp = true;
            ScaleSpeed = 0.02f;
            Anchor = new Vector2(imageSize.X / 2, imageSize.Y / 2);
        }
        #endregion

        #region Methods
        protected override void DrawBacktext(SpriteBatch Sprite)
        {
            
            // Draw calls this before the main texture, so the diary backing sits behind the panel.
            if (Diary) Sprite.Draw(DisplayItem.spritesTex[2], Location, new Rectangle(0, 0, (int)imageSize.X, (int)imageSize.Y), Color.White, Rotation, Anchor, Scaling, SpriteEffects.None, 1.0f); //Call the draw

            
        }

        #endregion
    }
}
