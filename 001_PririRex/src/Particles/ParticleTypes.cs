namespace PririRex.Particles
{
    /// <summary>
    /// Particle type codes, equal to the Particle.PARTICLE_* constants they stand for.
    /// </summary>
    public enum ParticleTypes
    {
        Fire = Particle.PARTICLE_FIRE,
        Fog = Particle.PARTICLE_FOG,
        Heat = Particle.PARTICLE_HEAT,
        Hit = Particle.PARTICLE_HIT,
        Smoke = Particle.PARTICLE_SMOKE,
        SmallLeaf = Particle.PARTICLE_SMALL_LEAF,
        Mote = Particle.PARTICLE_MOTE,
        Snow = Particle.PARTICLE_SNOW,
        HitPlayers = Particle.PARTICLE_HITPLAYERS
    }
}
