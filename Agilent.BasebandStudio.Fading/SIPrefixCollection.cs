using System;
using System.Collections;
using System.Globalization;

namespace Agilent.BasebandStudio.Fading
{
  /// <summary>
  /// Holds prefixes sorted by ascending exponent with no duplicates. Parsing and range selection
  /// below both rely on that order.
  /// </summary>
  internal class SIPrefixCollection : ICollection
  {
    /// <summary>
    /// The capacity matches the 21 prefixes that SIPrefix.All adds.
    /// </summary>
    private ArrayList list = new ArrayList(21);
    private string unitPropertyValue;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SIPrefixCollection"/> class.
    /// </summary>
    public SIPrefixCollection()
    {
    }

    #endregion

    #region ICollection

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <value>The count.</value>
    public int Count { get { return list.Count; } }

    /// <summary>
    /// Gets a value indicating whether this instance is synchronized.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is synchronized; otherwise, <c>false</c>.
    /// </value>
    public bool IsSynchronized { get { return list.IsSynchronized; } }

    /// <summary>
    /// Gets the sync root.
    /// </summary>
    /// <value>The sync root.</value>
    public object SyncRoot { get { return list.SyncRoot; } }

    #endregion
    
    #region Collection Functions (Hidden away from casual use)

    /// <summary>
    /// Adds the specified prefix.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    public void Add(SIPrefix prefix)
    {
      // Nulls are rejected so that sorting and the symbol lookups never meet a null entry.
      if (prefix == null)
      {
        string message = "Null references are not allowed in this collection.";
        throw new ArgumentNullException("prefix", message);
      }

      // Contains uses reference equality here, so each shared SIPrefix instance is stored once.
      if (list.Contains(prefix) == false)
      {
        list.Add(prefix);
        // Sorting after every insertion keeps list[0] as the smallest exponent and the last entry
        // as the largest. GetPrefix(decimal) depends on this.
        list.Sort();
      }
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
      list.Clear();
    }

    /// <summary>
    /// Determines whether the specified prefix is contained in the SIPrefixCollection class.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <returns>
    /// 	<c>true</c> if the specified prefix is contained; otherwise, <c>false</c>.
    /// </returns>
    public bool Contains(SIPrefix prefix)
    {
      return list.Contains(prefix);
    }

    /// <summary>
    /// Copies to.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <param name="index">The index.</param>
    public void CopyTo(Array array, int index)
    {
      list.CopyTo(array, index);
    }

    /// <summary>
    /// Gets the decimal.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns></returns>
    public decimal GetDecimal(string text)
    {
      // Look for a prefix.
      SIPrefix prefix = this.GetPrefix(text);

      // The numeric part ends at the last digit. Anything after it is treated as prefix and unit
      // text. With no digit at all, the substring is empty and Parse throws a FormatException.
      int lastConvertableCharacter = -1;
      for (int i = text.Length - 1; i >= 0; --i)
      {
        if (char.IsDigit(text[i]))
        {
          lastConvertableCharacter = i;
          break;
        }
      }

      string prefixStrippedText = text.Substring(0, lastConvertableCharacter + 1);

      // Example: with Unit "Hz", the text "1.5 kHz" gives prefix Kilo and numeric text "1.5",
      // which yields 1500.
      decimal returnValue = decimal.Parse(prefixStrippedText,
                                         NumberStyles.AllowLeadingSign |
                                         NumberStyles.AllowDecimalPoint |
                                         NumberStyles.AllowLeadingWhite |
                                         NumberStyles.AllowExponent |
                                         NumberStyles.AllowTrailingWhite);
      // Power is a double, so converting it to decimal can round very small powers.
      returnValue *= (decimal)prefix.Power;

      return returnValue;
    }

    /// <summary>
    /// Gets the double.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns></returns>
    public double GetDouble(string text)
    {
      // Look for a prefix.
      SIPrefix prefix = this.GetPrefix(text);

      // Same split as GetDecimal. The exponent letter of input like "1e3" is before the last
      // digit, so it stays in the numeric part.
      int lastConvertableCharacter = -1;
      for (int i = text.Length - 1; i >= 0; --i)
      {
        if (char.IsDigit(text[i]))
        {
          lastConvertableCharacter = i;
          break;
        }
      }

      string prefixStrippedText = text.Substring(0, lastConvertableCharacter + 1);

      double returnValue = double.Parse(prefixStrippedText,
                                         NumberStyles.AllowLeadingSign |
                                         NumberStyles.AllowDecimalPoint |
                                         NumberStyles.AllowLeadingWhite |
                                         NumberStyles.AllowExponent |
                                         NumberStyles.AllowTrailingWhite);
      // Example: "2.2 uHz" maps 'u' to micro, giving 2.2 × 10^-6.
      returnValue *= prefix.Power;

      return returnValue;
    }

    /// <summary>
    /// Gets the single.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns></returns>
    public float GetSingle(string text)
    {
      // Look for a prefix.
      SIPrefix prefix = GetPrefix(text);

      int lastConvertableCharacter = -1;
      for (int i = text.Length - 1; i >= 0; --i)
      {
        if (char.IsDigit(text[i]))
        {
          lastConvertableCharacter = i;
          break;
        }
      }

      string prefixStrippedText = text.Substring(0, lastConvertableCharacter + 1);

      float returnValue = float.Parse(prefixStrippedText,
                                         NumberStyles.AllowLeadingSign |
                                         NumberStyles.AllowDecimalPoint |
                                         NumberStyles.AllowLeadingWhite |
                                         NumberStyles.AllowExponent |
                                         NumberStyles.AllowTrailingWhite);
      // The scaled result is narrowed to float, so large prefixes can push it to infinity.
      returnValue *= (float)prefix.Power;

      return returnValue;
    }

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetEnumerator()
    {
      return list.GetEnumerator();
    }

    /// <summary>
    /// Formats the specified val.
    /// </summary>
    /// <param name="val">The val.</param>
    /// <returns></returns>
    public string Format(double val)
    {
      // The value is converted to decimal only to choose the prefix. A double beyond the decimal
      // range throws an OverflowException here.
      return GetPrefix((decimal)val).Format(val, Unit);
    }

    /// <summary>
    /// Formats the specified val with a given format.
    /// </summary>
    /// <param name="val">The val.</param>
    /// <param name="format">The format.</param>
    /// <returns></returns>
    public string Format(double val, string format)
    {
      return GetPrefix((decimal)val).Format(val, Unit, format);
    }

    /// <summary>
    /// Formats the specified val.
    /// </summary>
    /// <param name="val">The val.</param>
    /// <returns></returns>
    public string Format(float val)
    {
      return GetPrefix((decimal)val).Format(val, Unit);
    }

    /// <summary>
    /// Gets the prefix.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns></returns>
    public SIPrefix GetPrefix(string text)
    {
      // Found a unit.  Strip it off
      if ((Unit != null && Unit != String.Empty))
      {
        text = text.Replace(Unit, null);
      }

      // Find the position of the last digit
      int numericPosition = -1;
      for (int i = text.Length - 1; i >= 0; --i)
      {
        if (char.IsDigit(text[i]) == true)
        {
          numericPosition = i;
          break;
        }
      }
      // Strip the text down to just the prefix
      text.Substring(0, (numericPosition + 1));
      // Everything after the last digit is the candidate prefix text. If there are no digits, it
      // is the whole string.
      string prefixOnly = text.Substring(numericPosition + 1);

      // Accept 'g' as well as 'G'.
      prefixOnly = prefixOnly.Replace("g", SIPrefix.Giga.Symbol);

      // Accept 'u' as well as 'μ'.
      prefixOnly = prefixOnly.Replace("u", SIPrefix.Micro.Symbol);

      SIPrefix retPrefix = null;
      // The first text position where any symbol matches wins. At one position, the longest
      // matching symbol is chosen, and among equal lengths the lowest-exponent match.
      for (int i = 0; i < prefixOnly.Length; ++i)
      {
        foreach (SIPrefix prefix in this)
        {
          // Ignore 'no' prefixes.
          if (prefix.Symbol != String.Empty)
          {
            if (prefixOnly.IndexOf(prefix.Symbol, i) == i &&
                (retPrefix == null || prefix.Symbol.Length > retPrefix.Symbol.Length))
            {
              retPrefix = prefix;
            }
          }
        }

        if (retPrefix != null)
        {
          break;
        }
      }

      // Now, did we find a prefix symbol?
      if (retPrefix == null)
      {
        // Text with no recognised symbol parses as an unscaled value.
        retPrefix = SIPrefix.Zero;
      }
      return retPrefix;
    }

    /// <summary>
    /// Gets the prefix.
    /// </summary>
    /// <param name="rangingValue">The ranging value.</param>
    /// <returns></returns>
    public SIPrefix GetPrefix(decimal rangingValue)
    {
      // An empty collection cannot range values, so every value is formatted unscaled.
      if (Count == 0)
      {
        return SIPrefix.Zero;
      }

      // See if there are base prefixes to return normally
      SIPrefix returnPrefix = null;
      // Zero has no magnitude to range on, so it is shown without a prefix.
      if (rangingValue == 0)
      {
        returnPrefix = SIPrefix.Zero;
      }
      else if (Math.Abs(rangingValue) < (decimal)((SIPrefix)list[0]).Power)
      {
        returnPrefix = (SIPrefix)list[0];
      }
      else
      {
        // Finds the largest prefix whose power is at or below |value|. Example: 4700 falls between
        // kilo (1000) and mega (10^6), so kilo is used, giving "4.7 k". The value 250 falls
        // between hecto and kilo, so it gives hecto.
        for (int i = 0; i < (Count - 1); ++i)
        {
          SIPrefix prefix1 = (SIPrefix)list[i];
          SIPrefix prefix2 = (SIPrefix)list[i + 1];
          decimal compareValue1 = (decimal)prefix1.Power;
          decimal compareValue2 = (decimal)prefix2.Power;

          if ((Math.Abs(rangingValue) >= compareValue1) && (Math.Abs(rangingValue) < compareValue2))
          {
            returnPrefix = prefix1;
            break;
          }
        }
      }
      // Reached only when |value| is at or above the largest power, so the largest prefix is used.
      if (returnPrefix == null)
      {
        returnPrefix = ((SIPrefix)list[Count - 1]);
      }
      return returnPrefix;
    }


    /// <summary>
    /// Removes the specified prefix.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    public void Remove(SIPrefix prefix)
    {
      list.Remove(prefix);
      // Removal alone keeps the order, so this sort only restates the ascending invariant.
      list.Sort();
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the unit.
    /// </summary>
    /// <value>The unit.</value>
    public string Unit
    {
      get
      {
        return unitPropertyValue;
      }

      set
      {
        // A null value throws here when foreach begins. Digits are rejected because parsing splits
        // the number from the prefix at the last digit, and a digit in the unit would move that
        // split.
        foreach (char c in value)
        {
          if (char.IsDigit(c))
          {
            throw new ArgumentException("Unit cannot contain digits.");
          }
        }

        unitPropertyValue = value;
      }
    }
    #endregion
  }
}
