/*
 * Draws strings in one sprite font through a shared sprite batch, scaled by Size and tinted by
 * Colour, opening and closing the batch on each call. DrawClickText measures the string to test
 * whether the mouse is over it, then draws through the colour-taking overload. The last string
 * drawn is kept and redrawn when a draw throws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace TextLib
{
    public class Text
    {
        private SpriteFont font;
        private SpriteBatch sprite;
        public Color Colour { get { return colour; } set { colour = value; } }
        private float size = 1;
        public float Size { get { return size; } set { size = value; } }
        private Color colour = Color.White;
        /// <summary>
        /// Starts as "*" so a draw that throws on the first call still has a fallback string.
        /// </summary>
        private string previousString = "*";
        public Text(SpriteBatch _sprite, SpriteFont _font)
        {
            font = _font;
            sprite = _sprite;
        }
        public void DrawText(int x, int y, string s) // Text to draw normally
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // If DrawString throws, the last string drawn is drawn in its place and stays
            // remembered.
            try { sprite.DrawString(font, s, new Vector2(x, y), colour, 0, new Vector2(), size, SpriteEffects.None, 1f); } catch { s = previousString; sprite.DrawString(font, s, new Vector2(x, y), colour, 0, new Vector2(), size, SpriteEffects.None, 1f); }
            previousString = s;
            sprite.End();
        }
        public void DrawText(int x, int y, string s, Color colour) // Text to draw in different colour
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The colour parameter hides the field, so this overload leaves Colour unchanged.
            try { sprite.DrawString(font, s, new Vector2(x, y), colour, 0, new Vector2(), size, SpriteEffects.None, 1f); } catch { s = previousString; sprite.DrawString(font, s, new Vector2(x, y), colour, 0, new Vector2(), size, SpriteEffects.None, 1f); }
            previousString = s;
            sprite.End();
        }
        public bool DrawClickText(int x, int y, string s, int mosX, int mosY, bool mouseClick)
        {
            // Clickable text is white unless the caller set red, which is kept; hover draws it
            // yellow without changing that colour.
            if (colour != Color.Red) colour = Color.White;
            Color drawColour = colour;
            bool result = false;
            try
            {
                // MeasureString gives unscaled size; with 50×20 at size 2 and x=y=10, hover needs
                // 10<mosX<110 and 10<mosY<50, edges excluded.
                if (mosX > x && mosY > y && mosX < x + (font.MeasureString(s).X * size) && mosY < y + (font.MeasureString(s).Y * size))
                {
                    drawColour = Color.Yellow;
                    if (mouseClick == true) result = true;
                }
                DrawText(x, y, s, drawColour);
                return result;
            }
            // A string the font can't measure is drawn as DrawText draws it, with no hover.
            catch { DrawText(x, y, s); return result; }
        }
    }
}
