/*
 * A decoration drawn 260 pixels above its given location; it fades in over its first quarter
 * second and fades out once Duration drops below 0.25, then the base update runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PririRex.DecorationClasses
{
    public class InfoDecoration : Decoration
    {
        Vector2 Offset = new Vector2(0, -260);
        float fadeIn = 0;
              

        public InfoDecoration(Vector2 location, int DecorationIndex)
            : base(location,DecorationIndex)
        {
            Location = location+ Offset;
            ImageSize = new Vector2(300, 171);
            Anchor = new Vector2(150, 85);
        }

        public override void Draw(SpriteBatch Sprite)
        {
            Sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            
                // Texture 0 is drawn first as a backing, then the decoration's own texture over it
                // with the same rectangle, colour and transform.
                Sprite.Draw(TheDecorations[0], Location - Game1.Scroll, new Rectangle(0, 0, (int)ImageSize.X,
                       (int)ImageSize.Y), new Color(Colour), Rotation, Anchor, Size, SpriteEffects.None, 1);

            
            Sprite.Draw(TheDecorations[TextureIndex], Location - Game1.Scroll, new Rectangle(0, 0, (int)ImageSize.X,
                   (int)ImageSize.Y), new Color(Colour), Rotation, Anchor, Size, SpriteEffects.None, 1);

            Sprite.End();
        }


        public override void Update()
        {
            if (fadeIn < 0.25f)
            {
                fadeIn += Game1.FrameTime;
                // Multiplying by 4 maps 0 to 0.25 onto alpha 0 to 1; fadeIn of 0.125 gives alpha
                // 0.5.
                alpha = fadeIn * 4;
                Colour = new Vector4(1f, 1f, 1f, alpha);
            }
            if (Duration < 0.25f)
            {
                // This runs after the fade-in step, so once Duration is under 0.25 it sets the
                // final alpha, e.g. Duration 0.1 gives 0.4.
                alpha = (Duration) * 4;
                Colour = new Vector4(1f, 1f, 1f, alpha);

            }
            base.Update();
        }
    }
}
