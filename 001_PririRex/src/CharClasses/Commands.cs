namespace PririRex.CharClasses
{
    /// <summary>
    /// The keyframe script commands Script.DoScript carries out. A script string names one by its
    /// spelling here (case-insensitive), followed by its parameters.
    /// </summary>
    public enum Commands
    {
        SetAnim,
        ChoseAnim,
        Goto,
        IfUpGoto,
        IfDownGoto,
        IfAGoto,
        IfBGoto,
        IfXGoto,
        IfYGoto,
        IfGlideGoto,
        AddExplodeTraj,
        IfSkillGoto,
        Float,
        UnFloat,
        Slide,
        Backup,
        SetJump,
        SetGlide,
        JoyMove,
        ClearKeys,
        SetUpperGoto,
        SetLowerGoto,
        SetAtkGoto,
        SetAnyGoto,
        SetSecondaryGoto,
        SetSecUpGoto,
        SetSecDownGoto,
        PlaySound,
        Ethereal,
        Charger,
        Solid,
        Speed,
        SetRunSpeed,
        PowerEffect,
        HP,
        DamageBonus,
        SetLevel,
        IfDyingGoto,
        DeathCheck,
        KillMe,
        NoLifty,
        Flyer,
        AI
    }
}
