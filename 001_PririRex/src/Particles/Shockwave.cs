/*
 * An expanding ring particle in two looks chosen by refract: a pure red refracting ring or a plain
 * white half-alpha ring. It starts at frame 0.5, and Draw derives its scale, alpha and spin from
 * frame each call. Location, size and refract go over the network, and Reset reuses a recycled
 * instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Net;

namespace PririRex.Particles
{
  public class Shockwave : Particle
  {
    public Shockwave(Vector2 loc, bool refract, float size)
    {
      location = loc;
      PType = Particle.PARTICLE_SHOCKWAVE;
      this.size = size;
      owner = -1;
      this.Exists = true;
      frame = 0.5f;
      this.refract = refract;
      Recycle = true;
    }

    public Shockwave(PacketReader reader)
    {
      location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
        NetPacker.ShortToBigFloat(reader.ReadInt16()));
      // Size is unpacked with the mid-range float packing and location with the big one, in the
      // order NetWrite writes them.
      size = NetPacker.ShortToMidFloat(reader.ReadInt16());
      refract = reader.ReadBoolean();
      owner = -1;
      this.Exists = true;
      frame = 0.5f;
    }

    #region Implimentation

    public override void NetWrite(PacketWriter writer)
    {
      writer.Write((byte)PacketType.Particle);
      writer.Write(Particle.PARTICLE_SHOCKWAVE);
      writer.Write(Background);
      writer.Write(NetPacker.BigFloatToShort(location.X));
      writer.Write(NetPacker.BigFloatToShort(location.Y));
      writer.Write(NetPacker.MidFloatToShort(size));
      writer.Write(refract);
    }

    public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
    {
      // A refracting ring uses the cell at x 128 and a plain ring the cell at x 192, both at y
      // 128.
      Rectangle source = new Rectangle(128 + (refract ? 0 : 64), 128, 64, 64);
      // Refracting rings use frame as alpha and plain rings half of it. At frame 0.5 that gives
      // 0.5 and 0.25.
      a = frame * (refract ? 1.0f : 0.5f);
      // mult zeroes green and blue for refracting rings, leaving pure red. Plain rings are tinted
      // white.
      float mult = refract ? 0.0f : 1.0f;
      // Scale is size*(0.5-frame)*2, so at the starting frame 0.5 the ring is invisible. At frame
      // 0.25 with size 2 the scale is 1, so the ring widens as frame drops.
      sprite.Draw(spritesTex, GameLoction, source,
        new Color(new Vector4(1.0f, mult, mult, a)), this.rotation + frame * 16,
        new Vector2(32, 32), size * (0.5f - frame) * 2.0f,
        SpriteEffects.None, 1);
    }

    public override void Reset(Vector2 loc, bool refract, float size)
    {
      location = loc;
      this.size = size;
      this.Exists = true;
      frame = 0.5f;
      this.refract = refract;
    }

    #endregion Implimentation
  }
}
