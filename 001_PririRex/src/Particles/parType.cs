namespace PririRex.Particles
{
    /// <summary>
    /// Particle type codes as constants, so they assign to a byte PType without a cast.
    /// </summary>
    public static class parType
    {
        public const byte blood = Particle.PARTICLE_BLOOD;
        public const byte frost = Particle.PARTICLE_FROST;
    }
}
