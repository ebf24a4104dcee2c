namespace PririRex.Net
{
    /// <summary>
    /// The first byte of a packet entry. A particle entry starts with 3, as Particle.NetWrite
    /// writes it.
    /// </summary>
    public enum PacketType
    {
        Particle = 3,
        DoParticle = Particle
    }
}
