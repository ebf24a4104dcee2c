/*
 * A spinning spiral particle with three size and fade curves chosen by type, which is set from the
 * icon argument. Each Draw call recomputes size and alpha from frame, then draws the 64x64 cell at
 * (448,64): at the raw location when inMenu is set, otherwise at GameLoction. It is created
 * locally with a given colour and trajectory, rebuilt from a packet carrying only location and
 * colour, or reused through Reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Net;

namespace PririRex.Particles
{
  public class Spiral : Particle
  {
    /// <summary>
    /// MaxSize keeps the requested size because Draw overwrites size as frame changes.
    /// </summary>
    private float MaxSize = 0;
    /// <summary>
    /// The spin rate is rolled once per instance and not rolled again by Reset. The drawn angle is
    /// rotation + rotationAdd*frame.
    /// </summary>
    private float rotationAdd = Rand.GetRandomFloat(-4.0f, 4.0f);
    private int type = 0;
    public bool inMenu = false;

    public Spiral(Vector2 loc, Vector2 traj, float r, float g, float b, float a,
      float size, int icon)
    {
      PType = Particle.PARTICLE_SPIRAL;
      location = loc;
      trajectory = traj;
      this.size = size;
      this.Owner = -1;
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
      this.type = icon;
      this.rotation = Rand.GetRandomFloat(-10.0f, 10.0f);
      this.Exists = true;
      frame = Rand.GetRandomFloat(2.0f, 15.0f);
      this.Additive = false;
      MaxSize = size;
      Recycle = true;

      if (type == 1) size = 0;
      // Type 2 starts frame at MaxSize, so a size of 1.2 gives a starting frame of 1.2.
      if (type == 2) { size = 0; frame = MaxSize; }
    }

    public Spiral(PacketReader reader)
    {
      location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
        NetPacker.ShortToBigFloat(reader.ReadInt16()));
      // Each colour channel arrives packed into one byte, in the order NetWrite writes them.
      r = NetPacker.ByteToTinyFloat(reader.ReadByte());
      g = NetPacker.ByteToTinyFloat(reader.ReadByte());
      b = NetPacker.ByteToTinyFloat(reader.ReadByte());
      a = NetPacker.ByteToTinyFloat(reader.ReadByte());
      // The receiver rolls its own trajectory, size and rotation, and type stays 0, so only
      // location and colour match the sender.
      trajectory = new Vector2(Rand.GetRandomFloat(15.0f, 25.0f),
        Rand.GetRandomFloat(30.0f, 50.0f));
      size = Rand.GetRandomFloat(0.2f, 1.0f);
      this.Owner = -1;
      this.rotation = Rand.GetRandomFloat(-10.0f, 10.0f);
      this.Exists = true;
      frame = 15.0f;
      this.Additive = false;
      MaxSize = size;
    }

    #region Implimentation

    public override void NetWrite(PacketWriter writer)
    {
      writer.Write((byte)PacketType.Particle);
      writer.Write(Particle.PARTICLE_SPIRAL);
      writer.Write(Background);
      writer.Write(NetPacker.BigFloatToShort(location.X));
      writer.Write(NetPacker.BigFloatToShort(location.Y));
      writer.Write(NetPacker.TinyFloatToByte(r));
      writer.Write(NetPacker.TinyFloatToByte(g));
      writer.Write(NetPacker.TinyFloatToByte(b));
      writer.Write(NetPacker.TinyFloatToByte(a));
    }

    public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
    {
      if (type == 0)
      {
        // Type 0 keeps its size until frame drops below 1, then shrinks linearly. At frame 0.5
        // with MaxSize 2, size is 1.
        if (frame < 1.0f) { size = MaxSize * frame; }
      }

      if (type == 1)
      {
        // Type 1 grows from 0 at frame 15 to MaxSize at frame 10 (frame 12 with MaxSize 2 gives
        // 1.2). Between frames 10 and 5 size is left at MaxSize, and below frame 5 it shrinks to
        // 0.
        if (frame >= 10.0f) { size = (MaxSize / 5.0f) * (15.0f - frame); }
        if (frame < 5.0f) { size = MaxSize * (frame / 5.0f); }
        // Alpha is only ever lowered, capped at frame/3. A starting alpha of 0.6 begins fading at
        // frame 1.8.
        if (frame / 3.0f < a) a = frame / 3.0f;
      }

      if (type == 2)
      {
        // Size is MaxSize - frame, so it grows from 0 to MaxSize as frame falls from MaxSize to 0.
        // Once size exceeds MaxSize it stops updating.
        if (size <= MaxSize) { size = MaxSize - frame; }
        if (frame / 3.0f < a) a = frame / 3.0f;
      }

      if (inMenu)
      {
        sprite.Draw(spritesTex, location, new Rectangle(448, 64, 64, 64),
          new Color(r, g, b, a), this.rotation + rotationAdd * frame,
          new Vector2(32, 32), size, SpriteEffects.None, 1);
      }
      else
      {
        sprite.Draw(spritesTex, GameLoction, new Rectangle(448, 64, 64, 64),
          new Color(r, g, b, a), this.rotation + rotationAdd * frame,
          new Vector2(32, 32), size, SpriteEffects.None, 1);
      }
    }

    public override void Reset(Vector2 loc, Vector2 traj, float r, float g, float b, float a,
      float size, int icon)
    {
      location = loc;
      trajectory = traj;
      this.size = size;
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
      this.rotation = Rand.GetRandomFloat(-10.0f, 10.0f);
      this.Exists = true;
      // Reset starts every spiral at the same frame, unlike the constructor's random 2 to 15. Type
      // 2 then overrides it below.
      frame = 15.707964f;
      MaxSize = size;
      type = icon;

      // Type 1 grows in from frame 15, so it starts there.
      if (type == 1) { size = 0; frame = 15.0f; }
      // As in the constructor, type 2 counts frame down from MaxSize. Reset does not touch
      // Additive, inMenu or Owner.
      if (type == 2) { size = 0; frame = MaxSize; }
    }
    #endregion
  }
}
