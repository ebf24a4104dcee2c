/*
 * Base for short-lived display effects sharing one static table of 15 textures. Update counts
 * Duration down by the frame time and clears Active once it goes negative. The base Draw draws
 * nothing.
 */
using PririRex.MapClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace PririRex.DecorationClasses
{
   public class Decoration
   {
      public Vector2 Location;
      public Vector4 Colour;
      protected float alpha = 1;
      public int TextureIndex = 0;
      public float Duration = .1f;
      public Vector2 Trajectory = Vector2.Zero;
      protected float Size = 1;
      protected float Rotation = 0;
      public bool Active = false;
      protected Vector2 Anchor = Vector2.Zero;
      protected Vector2 ImageSize = Vector2.Zero;
      /// <summary>
      /// Filled by LoadTextures; TextureIndex selects an entry here.
      /// </summary>
      protected static Texture2D[] TheDecorations = new Texture2D[15];

      public Decoration(Vector2 location, int DecorationNo)
      {
         Location = location;
         TextureIndex = DecorationNo;
         // Field initialisers run before this body, so alpha is already 1 here.
         Colour = new Vector4(1, 1, 1, alpha);
         Active = true;
      }

      public virtual void Draw(SpriteBatch Sprite)
      {

      }

      public virtual void Update()
      {
         // With the default Duration of .1 and a FrameTime of .016, Duration is .004 after six
         // updates and below zero after the seventh.
         Duration -= Game1.FrameTime;         
         if (Duration < 0)
            Active = false;
      }

      internal static void LoadTextures(ContentManager content)
      {
         // Loads Decoration0 through Decoration14, one texture per slot.
         for (int i = 0; i < TheDecorations.Length; i++)
            TheDecorations[i] = content.Load<Texture2D>("gfx/Display/Decoration" + i.ToString());
      }
   }//public class Decoration
}//namespace PririRex.DecorationClasses
