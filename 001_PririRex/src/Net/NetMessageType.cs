namespace PririRex.Net
{
    /// <summary>
    /// The first byte of a packet entry; the same numbers as PacketType.
    /// </summary>
    public enum NetMessageType
    {
        NEW_PARTICLE = PacketType.Particle
    }
}
