namespace PririRex.Particles
{
    /// <summary>
    /// Hit and QuietHit are owners of the hits a map makes: negative like an item's owner, so
    /// they hurt any character, and outside the range of item references. Blue and Red are
    /// sparkle trail kinds.
    /// </summary>
    public enum ParticleSubTypes
    {
        Hit = -100,
        QuietHit = -101,
        Blue = 1,
        Red = 2
    }
}
