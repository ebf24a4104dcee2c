/*
 * A goo particle with a fixed trajectory of (0,10), a random size from 0.5 to 1.5, a random sprite
 * cell and a random rotation, drawn additively in a faint yellow-green. It is built locally,
 * rebuilt from a network packet, or reused through Reset. Only its location is sent, so the
 * receiving side rolls its own size, cell and rotation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Net;

namespace PririRex.Particles
{
  class Goo : Particle
  {
    public Goo(Vector2 loc)
    {
      PType = Particle.PARTICLE_GOO;
      location = loc;
      trajectory = new Vector2(0,10);
      size = Rand.GetRandomFloat(0.5f,1.5f);
      // Draw multiplies flag by 64 to pick a cell in the top row of the sprite sheet.
      flag = Rand.GetRandomInt(0,4);
      this.Owner = -1;
      this.Exists = true;
      frame = 1;
      this.Additive = true;
      this.rotation = Rand.GetRandomFloat(0,6.28f);
      r = 0.75f;
      g = 0.9f;
      b = 0.2f;
      a = 0.2f;
    }

    public Goo(PacketReader reader)
    {
      // This reads the two shorts that NetWrite writes after the type byte, the particle id and
      // Background. Reading starts at location, so those header fields are consumed before this
      // constructor runs.
      location = new Vector2(NetPacker.ShortToBigFloat(reader.ReadInt16()),
        NetPacker.ShortToBigFloat(reader.ReadInt16()));
      trajectory = new Vector2(0, 10);
      size = Rand.GetRandomFloat(0.5f, 1.5f);
      flag = Rand.GetRandomInt(0, 4);
      this.Owner = -1;
      this.Exists = true;
      frame = 0.75f;
      this.Additive = true;
      this.rotation = Rand.GetRandomFloat(0, 6.28f);
      r = 1.0f;
      g = 0.9f;
      b = 0.2f;
      a = 0.2f;
    }

    #region Implimentation

    public override void NetWrite(PacketWriter writer)
    {
      writer.Write((byte)PacketType.Particle);
      writer.Write(Particle.PARTICLE_GOO);
      writer.Write(Background);
      writer.Write(NetPacker.BigFloatToShort(location.X));
      writer.Write(NetPacker.BigFloatToShort(location.Y));
    }

    public override void Draw(SpriteBatch sprite, Texture2D spritesTex)
    {
      // Adding frame/4 to the rotation ties spin to frame. The origin (32,32) centres the 64x64
      // cell.
      sprite.Draw(spritesTex, GameLoction, new Rectangle(flag * 64, 0, 64, 64),
                  new Color(new Vector4(r, g, b, a)), rotation + frame / 4.0f,
                  new Vector2(32f, 32f), size, SpriteEffects.None, 1f);
    }

    /// <summary>
    /// Reset leaves colour and Owner alone, so a reused goo keeps the values it had before.
    /// </summary>
    public override void Reset(Vector2 loc)
    {
      location = loc;
      trajectory = new Vector2(0, 10);
      size = Rand.GetRandomFloat(0.5f, 1.5f);
      flag = Rand.GetRandomInt(0, 4);
      this.Exists = true;
      frame = 1;
      this.Additive = true;
      this.rotation = Rand.GetRandomFloat(0, 6.28f);
    }

    #endregion Implimentation
  }
}
