using System;

namespace Agilent.BasebandStudio.Fading
{
  /// <summary>
  /// A static class representing well known IEEE standards unit prefixes.
  /// </summary>
  internal sealed class SIPrefix : IComparable
  {
    #region Private Fields

    /// <summary>
    /// One shared instance per prefix; the collection compares prefixes by reference, so duplicates
    /// are detected only when these same instances are reused.
    /// </summary>
    private static SIPrefix yettaSIPrefix = new SIPrefix(24, "yetta", "Y");
    private static SIPrefix zettaSIPrefix = new SIPrefix(21, "zetta", "Z");
    private static SIPrefix exaSIPrefix = new SIPrefix(18, "exa", "E");
    private static SIPrefix petaSIPrefix = new SIPrefix(15, "peta", "P");
    private static SIPrefix teraSIPrefix = new SIPrefix(12, "tera", "T");
    private static SIPrefix gigaSIPrefix = new SIPrefix(9, "giga", "G");
    private static SIPrefix megaSIPrefix = new SIPrefix(6, "mega", "M");
    private static SIPrefix kiloSIPrefix = new SIPrefix(3, "kilo", "k");
    private static SIPrefix hectoSIPrefix = new SIPrefix(2, "hecto", "h");
    private static SIPrefix decaSIPrefix = new SIPrefix(1, "deca", "da");
    /// <summary>
    /// The no-prefix entry has an empty symbol, so formatting with it gives just the unit, and
    /// symbol matching skips it.
    /// </summary>
    private static SIPrefix zeroSIPrefix = new SIPrefix(0, "", "");
    private static SIPrefix deciSIPrefix = new SIPrefix(-1, "deci", "d");
    private static SIPrefix centiSIPrefix = new SIPrefix(-2, "centi", "c");
    private static SIPrefix milliSIPrefix = new SIPrefix(-3, "milli", "m");
    private static SIPrefix microSIPrefix = new SIPrefix(-6, "micro", "μ");
    private static SIPrefix nanoSIPrefix = new SIPrefix(-9, "nano", "n");
    private static SIPrefix picoSIPrefix = new SIPrefix(-12, "pico", "p");
    private static SIPrefix femtoSIPrefix = new SIPrefix(-15, "femto", "f");
    private static SIPrefix attoSIPrefix = new SIPrefix(-18, "atto", "a");
    private static SIPrefix zeptoSIPrefix = new SIPrefix(-21, "zepto", "z");
    private static SIPrefix yoctoSIPrefix = new SIPrefix(-24, "yocto", "y");

    private int exponent;
    private string name;
    private string symbol;

    #endregion    

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SIPrefix"/> class. 
    /// Private constructor for internal use creates a single instance of SIPrefix
    /// for each prefix.
    /// </summary>
    /// <param name="exponent">The exponent.</param>
    /// <param name="name">The name.</param>
    /// <param name="symbol">The symbol.</param>
    private SIPrefix(int exponent, string name, string symbol)
    {
      this.exponent = exponent;
      this.name = name;
      this.symbol = symbol;
    }

    #endregion
    
    #region Public Properties

    /// <summary>
    /// Gets all.
    /// </summary>
    /// <value>A <see cref="SIPrefixCollection"/> containing all possible <see cref="SIPrefix"/> values.</value>
    public static SIPrefixCollection All
    {
      get
      {
        // Builds a new collection on each call, so callers may change it (set Unit, remove
        // prefixes) without affecting other callers.
        SIPrefixCollection all = new SIPrefixCollection();

        // The order of these calls does not matter, because Add re-sorts by exponent after each
        // insertion.
        all.Add(Yetta);
        all.Add(Zetta);
        all.Add(Exa);
        all.Add(Peta);
        all.Add(Tera);
        all.Add(Giga);
        all.Add(Mega);
        all.Add(Kilo);
        all.Add(Hecto);
        all.Add(Deca);
        all.Add(Zero);
        all.Add(Deci);
        all.Add(Centi);
        all.Add(Milli);
        all.Add(Micro);
        all.Add(Nano);
        all.Add(Pico);
        all.Add(Femto);
        all.Add(Atto);
        all.Add(Zepto);
        all.Add(Yocto);

        return all;
      }
    }

    /// <summary>
    /// Gets Yetta.
    /// </summary>
    /// <value>The yetta.</value>
    public static SIPrefix Yetta { get { return yettaSIPrefix; } }

    /// <summary>
    /// Gets Zetta.
    /// </summary>
    /// <value>The zetta.</value>
    public static SIPrefix Zetta { get { return zettaSIPrefix; } }

    /// <summary>
    /// Gets the exa.
    /// </summary>
    /// <value>The exa.</value>
    public static SIPrefix Exa { get { return exaSIPrefix; } }

    /// <summary>
    /// Gets the peta.
    /// </summary>
    /// <value>The peta.</value>
    public static SIPrefix Peta { get { return petaSIPrefix; } }

    /// <summary>
    /// Gets the tera.
    /// </summary>
    /// <value>The tera.</value>
    public static SIPrefix Tera { get { return teraSIPrefix; } }

    /// <summary>
    /// Gets the giga.
    /// </summary>
    /// <value>The giga.</value>
    public static SIPrefix Giga { get { return gigaSIPrefix; } }

    /// <summary>
    /// Gets the mega.
    /// </summary>
    /// <value>The mega.</value>
    public static SIPrefix Mega { get { return megaSIPrefix; } }

    /// <summary>
    /// Gets the kilo.
    /// </summary>
    /// <value>The kilo.</value>
    public static SIPrefix Kilo { get { return kiloSIPrefix; } }

    /// <summary>
    /// Gets the hecto.
    /// </summary>
    /// <value>The hecto.</value>
    public static SIPrefix Hecto { get { return hectoSIPrefix; } }

    /// <summary>
    /// Gets the deca.
    /// </summary>
    /// <value>The deca.</value>
    public static SIPrefix Deca { get { return decaSIPrefix; } }

    /// <summary>
    /// Gets the Zero (no) prefix.
    /// </summary>
    /// <value>The zero.</value>
    public static SIPrefix Zero { get { return zeroSIPrefix; } }

    /// <summary>
    /// Gets the deci.
    /// </summary>
    /// <value>The deci.</value>
    public static SIPrefix Deci { get { return deciSIPrefix; } }

    /// <summary>
    /// Gets the centi.
    /// </summary>
    /// <value>The centi.</value>
    public static SIPrefix Centi { get { return centiSIPrefix; } }

    /// <summary>
    /// Gets the milli.
    /// </summary>
    /// <value>The milli.</value>
    public static SIPrefix Milli { get { return milliSIPrefix; } }

    /// <summary>
    /// Gets the micro.
    /// </summary>
    /// <value>The micro.</value>
    public static SIPrefix Micro { get { return microSIPrefix; } }

    /// <summary>
    /// Gets the nano.
    /// </summary>
    /// <value>The nano.</value>
    public static SIPrefix Nano { get { return nanoSIPrefix; } }

    /// <summary>
    /// Gets the pico.
    /// </summary>
    /// <value>The pico.</value>
    public static SIPrefix Pico { get { return picoSIPrefix; } }

    /// <summary>
    /// Gets the femto.
    /// </summary>
    /// <value>The femto.</value>
    public static SIPrefix Femto { get { return femtoSIPrefix; } }

    /// <summary>
    /// Gets the atto.
    /// </summary>
    /// <value>The atto.</value>
    public static SIPrefix Atto { get { return attoSIPrefix; } }

    /// <summary>
    /// Gets the zepto.
    /// </summary>
    /// <value>The zepto.</value>
    public static SIPrefix Zepto { get { return zeptoSIPrefix; } }

    /// <summary>
    /// Gets the yocto.
    /// </summary>
    /// <value>The yocto.</value>
    public static SIPrefix Yocto { get { return yoctoSIPrefix; } }

    /// <summary>
    /// Returns the Exponent of the SIPrefix instance.
    /// </summary>
    /// <value>The exponent.</value>
    public int Exponent { get { return exponent; } }

    /// <summary>
    /// Returns a scaling value to maintain the value.
    /// </summary>
    /// <value>The power.</value>
    public double Power { get { return Math.Pow(10, Exponent); } }

    /// <summary>
    /// Returns the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name { get { return name; } }

    /// <summary>
    /// Gets the symbol.
    /// </summary>
    /// <value>The symbol.</value>
    public string Symbol { get { return symbol; } }

    #endregion

    #region Public Methods

    /// <summary>
    /// Compares the specified obj.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <exception cref="ArgumentException">Argument should be a SIPrefix instance.</exception>
    /// <returns></returns>
    public int CompareTo(object obj)
    {
      // Only an exact SIPrefix is accepted. A null argument fails on GetType before this check,
      // with a NullReferenceException rather than an ArgumentException.
      if (obj.GetType() != typeof(SIPrefix))
      {
        throw new ArgumentException();
      }

      // Orders by exponent, smallest first. The exponents lie within ±24, so the subtraction
      // cannot overflow.
      return ((this.Exponent - ((SIPrefix)obj).Exponent));
    }

    /// <summary>
    /// Formats a retuns the specified val.
    /// </summary>
    /// <param name="val">The val.</param>
    /// <param name="unit">The unit.</param>
    /// <returns></returns>
    public string Format(double val, string unit)
    {
      // Scales the value into this prefix's range with default double formatting. Example:
      // Kilo.Format(4700, "Hz") gives "4.7 kHz".
      return (val / Power) + " " + Symbol + unit;
    }

    /// <summary>
    /// Formats a retuns the specified val with a given format.
    /// </summary>
    /// <param name="val">The val.</param>
    /// <param name="unit">The unit.</param>
    /// <param name="format">The format.</param>
    /// <returns></returns>
    public string Format(double val, string unit, string format)
    {
      // Same scaling as above, but the number is written with the given .NET format string, such
      // as "F2".
      val = val / Power;
      return val.ToString(format) + " " + Symbol + unit;
    }

    #endregion

    #region Method Overriding

    public override string ToString()
    {
      // Returns the long name, which is empty for Zero, not the symbol.
      return Name;
    }

    #endregion
  }
}
