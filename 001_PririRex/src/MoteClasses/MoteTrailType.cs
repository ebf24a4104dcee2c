namespace PririRex.MoteClasses
{
    /// <summary>
    /// Mote trail kinds passed to ParticleManager.AddMoteTrail; the other trails are given there
    /// by number.
    /// </summary>
    public enum MoteTrailType
    {
        Green = 1
    }
}
