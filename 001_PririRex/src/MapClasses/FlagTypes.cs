namespace PririRex.MapClasses
{
    /// <summary>
    /// Segment flags (SegmentDefinition.flags, read from data/maps.msf) that make effects. They
    /// follow SegmentFlags, whose numbers the map loop also tests.
    /// </summary>
    public enum FlagTypes
    {
        Flame = 13,
        HitNoise,
        HitNoisePlayers,
        HitNoisePlayersReverse,
        BlueButton,
        RedButton
    }
}
