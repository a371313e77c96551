namespace Agilent.BasebandStudio.Fading.Gui
{

    /// <summary>
    /// Used to specify frequency unit.
    /// </summary>
    [System.Serializable]
    internal enum FrequencyUnit
    {
        Hertz,
        KiloHertz,
        MegaHertz,
        GigaHertz
    }


    /// <summary>
    /// Used to specify time unit.
    /// </summary>
    [System.Serializable]
    internal enum DelayUnit
    {
        Milliseconds,
        Microseconds,
        Nanoseconds
    }


    /// <summary>
    /// Used to specify speed unit.
    /// </summary>
    [System.Serializable]
    internal enum SpeedUnit
    {
        MetersPerSecond,
        KilometersPerHour,
        MilesPerHour
    }


    /// <summary>
    /// Used to specify angular unit.
    /// </summary>
    [System.Serializable]
    internal enum AngleUnit
    {
        /// <summary>
        /// Cosine expresses an angle by its cosine rather than by a unit of arc.
        /// </summary>
        Degree,
        Radian,
        Cosine
    }


    internal enum BasebandPowerAveragingMode
    {
        Exponential,
        Mean
    }

    internal enum BasebandPowerBlankingMode
    {
        None,
        Threshold
    }
}
