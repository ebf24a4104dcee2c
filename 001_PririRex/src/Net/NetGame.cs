using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using PririRex.CharClasses;
using PririRex.Particles;

namespace PririRex.Net
{
    /// <summary>
    /// Carries the arena between the two copies of the game. Each frame it sends this player's
    /// character and the particles it made since the last frame in one packet, and applies what
    /// the other player sent: the host plays character 0, the joined player character 1.
    /// </summary>
    public class NetGame
    {
        NetPlay netPlay;
        PacketWriter writer = new PacketWriter();
        PacketReader reader = new PacketReader();

        public float frameTime;

        public NetGame(NetPlay netPlay)
        {
            this.netPlay = netPlay;
        }

        public void Update(Character[] c, ParticleManager pMan)
        {
            // A hosting copy may play alone while it waits; only the arena goes between copies.
            if (Game1.gameType != GameType.Arena)
                return;

            LocalNetworkGamer gamer = netPlay.netSession.LocalGamers[0];
            int me = netPlay.hosting ? 0 : 1;

            if (c[me] != null)
                WriteCharacter(c[me]);

            foreach (Particle p in pMan.Particles)
            {
                if (!p.Exists || p.inQueue)
                    continue;
                if (p.Owner == me)
                {
                    p.NetWrite(writer);
                    p.inQueue = true;
                }
                // The other player's character also runs here and makes its own shots and hits,
                // which its packets bring as well; only the copies from the packets are kept.
                else if (p.Owner == 1 - me)
                    p.KillMe();
            }

            gamer.SendData(writer);

            while (gamer.IsDataAvailable)
            {
                gamer.ReceiveData(reader);
                while (reader.Position < reader.Length)
                {
                    if (reader.ReadByte() == (byte)PacketType.Character)
                        ReadCharacter(c[1 - me]);
                    else
                    {
                        byte type = reader.ReadByte();
                        bool background = reader.ReadBoolean();
                        Particle p = ReadParticle(type);
                        if (p != null)
                        {
                            // inQueue keeps the other player's particle from being sent back.
                            p.inQueue = true;
                            pMan.AddParticle(p, background);
                        }
                    }
                }
            }
        }

        void WriteCharacter(Character character)
        {
            writer.Write((byte)PacketType.Character);
            writer.Write(character.Location.X);
            writer.Write(character.Location.Y);
            writer.Write(character.Trajectory.X);
            writer.Write(character.Trajectory.Y);
            writer.Write((byte)character.Face);
            writer.Write(character.AnimName);
            writer.Write(character.AnimFrame);
            writer.Write(character.HP);
            writer.Write(character.keyLeft);
            writer.Write(character.keyRight);
            writer.Write(character.keyUp);
            writer.Write(character.keyDown);
            writer.Write(character.keyJump);
            writer.Write(character.keyAttack);
            writer.Write(character.keySecondary);
            writer.Write(character.keyFind);
            writer.Write(character.keyGlide);
            writer.Write(character.keySummon);
            writer.Write(character.keyDefend);
        }

        /// <summary>
        /// The whole entry is read even when the other player's character is not there, so the
        /// entries after it stay in step.
        /// </summary>
        void ReadCharacter(Character character)
        {
            Vector2 location = new Vector2(reader.ReadSingle(), reader.ReadSingle());
            Vector2 trajectory = new Vector2(reader.ReadSingle(), reader.ReadSingle());
            CharDir face = (CharDir)reader.ReadByte();
            string animName = reader.ReadString();
            int animFrame = reader.ReadInt32();
            int hp = reader.ReadInt32();
            bool[] keys = new bool[11];
            for (int i = 0; i < keys.Length; i++)
                keys[i] = reader.ReadBoolean();

            if (character == null)
                return;

            character.Location = location;
            character.Trajectory = trajectory;
            character.Face = face;
            if (character.AnimName != animName)
                character.SetAnim(animName);
            character.AnimFrame = animFrame;
            character.HP = hp;
            character.keyLeft = keys[0];
            character.keyRight = keys[1];
            character.keyUp = keys[2];
            character.keyDown = keys[3];
            character.keyJump = keys[4];
            character.keyAttack = keys[5];
            character.keySecondary = keys[6];
            character.keyFind = keys[7];
            character.keyGlide = keys[8];
            character.keySummon = keys[9];
            character.keyDefend = keys[10];
        }

        /// <summary>
        /// Makes a particle from the rest of its entry by the type code its NetWrite put second.
        /// </summary>
        Particle ReadParticle(byte type)
        {
            switch (type)
            {
                case Particle.PARTICLE_BLOOD: return new Blood(reader);
                case Particle.PARTICLE_BLOOD_DUST: return new BloodDust(reader);
                case Particle.PARTICLE_BULLET: return new Bullet(reader);
                case Particle.PARTICLE_FIRE: return new Fire(reader);
                case Particle.PARTICLE_FOG: return new Fog(reader);
                case Particle.PARTICLE_HEAT: return new Heat(reader);
                case Particle.PARTICLE_HIT: return new Hit(reader);
                case Particle.PARTICLE_MUZZLEFLASH: return new MuzzleFlash(reader);
                case Particle.PARTICLE_ROCKET: return new Rocket(reader);
                case Particle.PARTICLE_SHOCKWAVE: return new Shockwave(reader);
                case Particle.PARTICLE_SMOKE: return new Smoke(reader);
                case Particle.PARTICLE_SPIT: return new Spit(reader);
                case Particle.PARTICLE_FROST: return new Frost(reader);
                case Particle.PARTICLE_SMALL_LEAF: return new SmallLeaf(reader);
                case Particle.PARTICLE_MOTE: return new Mote(reader);
                case Particle.PARTICLE_GOO: return new Goo(reader);
                case Particle.PARTICLE_SNOW: return new Snow(reader);
                case Particle.PARTICLE_BOMB: return new Bomb(reader);
                case Particle.PARTICLE_MULTI_MOTE: return new MultiMote(reader);
                case Particle.PARTICLE_SPIRAL: return new Spiral(reader);
                case Particle.PARTICLE_BLASTWAVE: return new BlastWave(reader);
                case Particle.PARTICLE_STAR: return new Star(reader);
                case Particle.PARTICLE_FAIRY_TWINKLE: return new FairyTwinkle(reader);
                case Particle.PARTICLE_THORN_SHOT: return new ThornShot(reader);
                case Particle.PARTICLE_FINDER: return new Finder(reader);
                case Particle.PARTICLE_WEBS: return new Webs(reader);
                case Particle.PARTICLE_WEBSHOT: return new WebShot(reader);
                case Particle.PARTICLE_HITPLAYERS: return new HitPlayers(reader);
                case Particle.PARTICLE_SPARKLE_MOTE: return new SparkleMote(reader);
                // PARTICLE_NONE: the base Particle.NetWrite sends a header and nothing to make.
                default: return null;
            }
        }
    }
}
