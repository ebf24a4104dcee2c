/*
 * Draws a score as digit sprites from right to left. Digit d is taken from x d*16, y 224 of the
 * sheet, and each digit is scaled by SizeMultiplier and spaced 17 units apart.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PririRex.GUI
{
    class ScoreDraw
    {
        SpriteBatch spriteBatch;
        Texture2D spritesTex;
        public ScoreDraw(SpriteBatch spriteB, Texture2D spriteT)
        {
            spriteBatch = spriteB;
            spritesTex = spriteT;
        }
        public void Draw(long score, Vector2 loc, Color colour, Justification justify, float SizeMultiplier)
        {
            int a = 0;
            // Left justification moves loc to the last digit so the first digit lands on the
            // original loc; for example, 345 at size 1 starts at loc.X + 34.
            if (justify == Justification.Left)
            {
                loc.X -= 17 * SizeMultiplier;
                long b = score;
                if (b == 0) loc.X += 17 * SizeMultiplier;
                else while (b > 0)
                    {

                        b /= 10;
                        loc.X += 17 * SizeMultiplier;
                    }
            }

            // The loop runs at least once, so a score of 0 draws a single digit.
            while (true)
            {
                long d = score % 10;
                score /= 10;
                spriteBatch.Draw(spritesTex, new Rectangle((int)(loc.X + (a * (-17 * SizeMultiplier))), (int)(loc.Y), (int)(16 * SizeMultiplier), (int)(32 * SizeMultiplier)),
                           new Rectangle((int)(d * 16), 224, 16, 32), colour,
                           0, Vector2.Zero, SpriteEffects.None, 0);
                a++;
                if (score <= 0) break;
            }
        }
    }
}
