namespace PririRex.Particles
{
    /// <summary>
    /// Particle type codes, equal to the Particle.PARTICLE_* constants they stand for.
    /// </summary>
    public enum ParticleType
    {
        FOG = Particle.PARTICLE_FOG,
        SNOW1 = Particle.PARTICLE_SNOW
    }
}
