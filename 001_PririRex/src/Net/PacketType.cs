namespace PririRex.Net
{
    /// <summary>
    /// The first byte of a packet entry. A particle entry starts with 3, as Particle.NetWrite
    /// writes it.
    /// </summary>
    public enum PacketType
    {
        // A player's character, as NetGame writes it.
        Character = 1,
        Particle = 3,
        DoParticle = Particle
    }
}
