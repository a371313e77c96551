using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Fading
{
  /// <summary>
  /// The attribute is used to identify whether a channel is a standard
  /// channel definition and what is it's name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  public class StandardChannelAttribute : Attribute
  {
    #region Public Properties

    /// <summary>
    /// Channel simulation method.
    /// </summary>
    public SimulationMethod SimulationMethod
    {
      get { return simulationMethod; }
    }

    /// <summary>
    /// Tells whether a constructor chose the method explicitly. With the name-only constructor, the
    /// method and shapes are just the field defaults and this stays false.
    /// </summary>
    public bool SimulationMethodSpecified
    {
      get { return simulationMethodSpecified; }
    }

    /// <summary>
    /// Shape of the spectrum if FilteredNoise simulation method is used.
    /// </summary>
    public SpectralShape SpectralShape
    {
      get { return spectralShape; }
    }

    /// <summary>
    /// Shape of the spectrum if Jakes simulation method is used.
    /// </summary>
    public JakesSpectralShape JakesSpectralShape
    {
      get { return jakesSpectralShape; }
    }

    /// <summary>
    /// The name of the channel.
    /// May be used when storing/retrieving the channel in data structures. 
    /// </summary>
    public string Name
    {
      get { return name; }
    }
    #endregion

    #region Private Fields

    /// <summary>
    /// These are the defaults reported by the name-only constructor: FilteredNoise with DB6, and
    /// Classical for Jakes.
    /// </summary>
    private readonly SimulationMethod simulationMethod = SimulationMethod.FilteredNoise;
    SpectralShape spectralShape = SpectralShape.DB6;
    JakesSpectralShape jakesSpectralShape = JakesSpectralShape.Classical;
    readonly string name;
    readonly bool simulationMethodSpecified = false;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="StandardChannelAttribute"/> class. 
    /// </summary>
    /// <param name="name"></param>
    public StandardChannelAttribute(string name)
    {
      this.name = name;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StandardChannelAttribute"/> class. 
    /// </summary>
    /// <param name="name"></param>
    /// <param name="filteredNoiseSpectralShape"></param>
    public StandardChannelAttribute(string name,
                                    SpectralShape filteredNoiseSpectralShape)
    {
      // Enum.IsDefined rejects undefined and combined numeric values. Invalid input therefore
      // fails when the attribute is constructed, with the offending value in the exception.
      if (!Enum.IsDefined(typeof(SpectralShape), filteredNoiseSpectralShape))
        throw new InvalidEnumArgumentException("filteredNoiseSpectralShape",
                                               ((int)filteredNoiseSpectralShape),
                                               typeof(SpectralShape));

      this.name = name;

      // Choosing a filtered-noise shape implies the FilteredNoise method. The Jakes shape keeps
      // its default and is unused by that method.
      simulationMethod = SimulationMethod.FilteredNoise;
      simulationMethodSpecified = true;
      spectralShape = filteredNoiseSpectralShape;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StandardChannelAttribute"/> class. 
    /// </summary>
    /// <param name="name"></param>
    /// <param name="jakesSpectralShape"></param>
    public StandardChannelAttribute(string name,
                                    JakesSpectralShape jakesSpectralShape)
    {
      if (!Enum.IsDefined(typeof(JakesSpectralShape), jakesSpectralShape))
        throw new InvalidEnumArgumentException("jakesSpectralShape",
                                               ((int)jakesSpectralShape),
                                               typeof(JakesSpectralShape));

      this.name = name;

      // Choosing a Jakes shape implies the Jakes method. SpectralShape keeps its DB6 default and
      // does not apply here.
      simulationMethod = SimulationMethod.Jakes;
      simulationMethodSpecified = true;
      this.jakesSpectralShape = jakesSpectralShape;
    }
    #endregion
  }
}
