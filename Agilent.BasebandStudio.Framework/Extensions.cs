/*
 * Provides small helpers: attribute lookup on properties, the ArgumentInfo record that CommandLine
 * fills while parsing switches, static settings read from appSettings, null-propagating extension
 * methods, string-to-number conversion with fallbacks, clipping and brace-scoped replacement, and
 * loading a form icon from embedded resources. The string converters return the supplied fallback
 * instead of throwing on empty or unparsable text. CommonAppSettings is populated by its static
 * constructor, so each property holds a non-null string from first access.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Globalization;

namespace Agilent.BasebandStudio.Framework
{
    internal static class PropertyInfoExtensions
    {
        public static T CustomAttribute<T>(this PropertyInfo propertyInfo) where T : Attribute
        {
            // Inherited attributes count too; with several matches the first is returned, and null
            // when none match, which CommandLine's Return calls turn into defaults.
            return propertyInfo.GetCustomAttributes(typeof(T), true).Cast<T>().FirstOrDefault();
        }
    }

    /// <summary>
    /// The application uses this class to convert argument text and command line arguments into config setting values.
    /// </summary>
    public class ArgumentInfo
    {
        public string Name { get; set; }
        public PropertyInfo PropertyInfo { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool Browsable { get; set; }
        /// <summary>
        /// CommandLine.ProcessArgs appends each word that follows a switch, so a switch given twice
        /// collects both sets of words.
        /// </summary>
        public List<string> SubArguments { get; set; }

        /// <summary>
        /// The strings and SubArguments start non-null, so an empty record from GetArgument for an
        /// unknown name can be counted and indexed safely; PropertyInfo stays null and Browsable
        /// false until set.
        /// </summary>
        public ArgumentInfo()
        {
            Name = string.Empty;
            DisplayName = string.Empty;
            Description = string.Empty;
            SubArguments = new List<string>();
        }
    }

    public class CommonAppSettings
    {
        /// <summary>
        /// Every public static property is assigned by matching its own name against an appSettings
        /// key.
        /// </summary>
        static CommonAppSettings()
        {
            SoftwareKeyboard = string.Empty;
            foreach (var key in typeof(CommonAppSettings).GetProperties(BindingFlags.Static | BindingFlags.Public))
            {
                key.SetValue(null, GetText(key.Name), null);
            }
        }

        public static string GetText(string name)
        {
            // An absent key becomes an empty string, which the string converters below treat as a
            // signal to use their fallback.
            return System.Configuration.ConfigurationManager.AppSettings[name] ?? "";
        }

        public static string YearUpdate { get; set; }

        public static string CopyrightYear { get; set; }

        public static string Version { get; set; }

        public static string VersionDate { get; set; }

        public static string ReleaseDate { get; set; }

        public static string SplashEnabled { get; set; }

        public static string SplashTimeMS { get; set; }

        public static string AboutEnabled { get; set; }

        public static string AboutApplicationName { get; set; }

        public static string Pro { get; set; }

        // Converter
        public static string ConvertWaveformEnabled { get; set; }

        public static string SoftwareKeyboardEnabled { get; set; }

        public static string SoftwareKeyboard { get; set; }
    }

    internal static class NullChecks
    {
        /// <summary>
        /// Returns null for null input without calling evaluator; both types are classes so null
        /// can be returned.
        /// </summary>
        public static TResult With<TInput, TResult>(this TInput input, Func<TInput, TResult> evaluator)
          where TInput : class
          where TResult : class
        {
            if (input == null)
            {
                return null;
            }

            return evaluator(input);
        }

        /// <summary>
        /// Like With but for any result type, substituting failureValue on null input; a property
        /// with no DescriptionAttribute thus gets string.Empty in CommandLine.
        /// </summary>
        public static TResult Return<TInput, TResult>(this TInput input, Func<TInput, TResult> evaluator, TResult failureValue)
          where TInput : class
        {
            if (input == null)
            {
                return failureValue;
            }

            return evaluator(input);
        }

        /// <summary>
        /// Passes input through only when the predicate holds; null input or a false predicate both
        /// yield null.
        /// </summary>
        public static TInput If<TInput>(this TInput input, Func<TInput, bool> evaluator)
          where TInput : class
        {
            if (input == null)
            {
                return null;
            }

            if (!evaluator(input))
            {
                return null;
            }

            return input;
        }

        /// <summary>
        /// The inverse of If: input survives only when the predicate is false.
        /// </summary>
        public static TInput Unless<TInput>(this TInput input, Func<TInput, bool> evaluator)
          where TInput : class
        {
            if (input == null)
            {
                return null;
            }

            if (evaluator(input))
            {
                return null;
            }

            return input;
        }

        /// <summary>
        /// Runs action for its side effect and returns the same instance so calls can be chained;
        /// null input skips the action.
        /// </summary>
        public static TInput Do<TInput>(this TInput input, Action<TInput> action)
          where TInput : class
        {
            if (input == null)
            {
                return null;
            }

            action(input);
            return input;
        }
    }

    internal static class StringExtensions
    {
        private static readonly char[] comma = new char[] { ',' };

        /// <summary>
        /// Both null and empty count as missing and yield failedValue.
        /// </summary>
        public static string Return(this string input, string failedValue = "")
        {
            return string.IsNullOrEmpty(input) ? failedValue : input;
        }

        public static bool ToBoolean(this string input, bool failedValue = false)
        {
            if (string.IsNullOrEmpty(input))
            {
                return failedValue;
            }

            // Only a case-insensitive "true" gives true; any other non-empty text, such as "1" or
            // "yes", gives false rather than failedValue.
            return input.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static int ToInt32(this string input, int failedValue = 0)
        {
            if (string.IsNullOrEmpty(input))
            {
                return failedValue;
            }

            int value;
            // Invariant culture keeps parsing independent of the machine locale; out-of-range text
            // such as "3000000000" fails TryParse and yields failedValue.
            if (!int.TryParse(input, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value))
            {
                value = failedValue;
            }
            return value;
        }

        public static long ToInt64(this string input, long failedValue = 0)
        {
            if (string.IsNullOrEmpty(input))
            {
                return failedValue;
            }

            long value;
            if (!long.TryParse(input, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value))
            {
                value = failedValue;
            }
            return value;
        }

        public static double ToDouble(this string input, double failedValue = 0)
        {
            if (string.IsNullOrEmpty(input))
            {
                return failedValue;
            }

            double value;
            // With AllowThousands and invariant culture, "1,234.5" reads as 1234.5 and "1,5" reads
            // as 15.
            if (!double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, NumberFormatInfo.InvariantInfo, out value))
            {
                value = failedValue;
            }
            return value;
        }

        public static string Clip(this string value, int length)
        {
            // Null is treated as empty; longer strings keep only their first length characters.
            value = value ?? string.Empty;

            if (value.Length > length)
            {
                value = value.Substring(0, length);
            }

            return value;
        }

        /// <summary>
        /// Characters outside validChars are dropped before counting, so Clip("a-b-c", 2, "abc")
        /// keeps a, skips the dash, keeps b, reaches length 2 and returns "ab"; empty validChars
        /// falls back to plain clipping.
        /// </summary>
        public static string Clip(this string value, int length, string validChars)
        {
            if (string.IsNullOrEmpty(validChars))
            {
                return value.Clip(length);
            }

            value = value ?? string.Empty;

            var sb = new StringBuilder();
            foreach (var c in value)
            {
                if (validChars.Contains(c))
                {
                    sb.Append(c);
                }

                if (sb.Length >= length)
                {
                    break;
                }
            }

            return sb.ToString();
        }

        public static string[] SplitByComma(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return new[] { string.Empty };
            }

            return value.Split(comma, StringSplitOptions.RemoveEmptyEntries);
        }

        //When "{" appearing place before the "textFlag",find the matching "}" which should place after the "textFlag".
        //If the oldValue is outside of the "textFlag" word, replace it with the newValue.
        //Return the original string if all conditions are not met.
        //Example:
        //string line = "{string1: ""data is \"\\\{Frame duration\\/slot definitions\\\}\""}";
        //line = line.ReplaceJsonText("\\\\\\\\\\{Frame duration\\\\/slot definitions\\\\\\\\\\}",\"\\\\/\",\"/\");
        //will get the result line = "{string1: ""data is \"\\\{Frame duration\/slot definitions\\\}\""}";
        public static string ReplaceJsonText(this string value, string textFlag, string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(oldValue))
            {
                return value;
            }
            int textFlagPos = value.IndexOf(textFlag);
            // A flag at position 0 is handled like a missing flag, since no brace can precede it.
            if (textFlagPos <= 0)
            {
                return value;
            }
            int startPos = value.LastIndexOf("{", textFlagPos);//found the matching front bracket
            if (startPos < 0)
            {
                return value.Replace(oldValue, newValue);//replace the "oldValue" at all place
            }
            // Depth starts at 1 for the opening brace and nested braces raise it, so the loop
            // stops at the brace that brings it to zero; in "{a{b}c}" the depth goes 1, 2, 1, 0
            // and endPos is 6.
            int bracketsRightNumber = 1;//A bracket is checked
            int endPos = -1;
            for (int i = startPos + 1; i < value.Length; i++)
            {
                if (value[i] == '{')
                {
                    bracketsRightNumber++;
                }
                else if (value[i] == '}')
                {
                    bracketsRightNumber--;
                }
                if (bracketsRightNumber == 0)//there is no bracket left after the right bracket
                {
                    endPos = i;
                    break;
                }
            }
            // The search starts at the brace, so only the first occurrence of oldValue inside the
            // block counts; if the block never closes, endPos stays -1 and the string comes back
            // unchanged.
            int oldValuePos = value.IndexOf(oldValue, startPos);
            if (oldValuePos < 0 || endPos < oldValuePos)//if the oldValue appears behind the target text, return the original string without replacing.
            {
                return value;
            }
            // Splicing by position rather than calling Replace changes exactly one occurrence.
            string sheadPart = value.Substring(0, oldValuePos);
            string stailPart = value.Substring(oldValuePos + oldValue.Length, value.Length - oldValuePos - oldValue.Length);
            return sheadPart + newValue + stailPart;
        }

        public static double[] ToDoubleArray(this string value, double failedValue)
        {
            // Each comma-separated piece is parsed on its own, so "1.5,x,2" becomes 1.5,
            // failedValue, 2.
            return value.SplitByComma().Select(x => x.ToDouble(failedValue)).ToArray();
        }
    }

    internal static class FormExtensions
    {
        /// <summary>
        /// Use a one-liner to set the form Icon.
        /// </summary>
        /// <param name="form"></param>
        /// <param name="assembly"></param>
        public static void UpdateIcon(this Form form, Assembly assembly = null)
        {
            // A null form makes the call a no-op; with no assembly given, the executing assembly
            // that holds this code supplies the resources.
            if (form == null)
            {
                return;
            }

            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }

            if (assembly != null)
            {
                foreach (var name in assembly.GetManifestResourceNames())
                {
                    // Every resource ending in App.ico is loaded in turn, so with several matches
                    // the last one listed sets the icon.
                    if (name.EndsWith("App.ico"))
                    {
                        var stream = assembly.GetManifestResourceStream(name);
                        if (stream != null)
                        {
                            form.Icon = new Icon(stream);
                        }
                    }
                }
            }
        }
    }
}
