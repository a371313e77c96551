using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Agilent.BasebandStudio.Framework
{
    /// <summary>
    /// Attach to parent console to see output from command line arguments.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1811:AvoidUncalledPrivateCode", Justification = "Used from app.manifest file")]
    [Obfuscation(Exclude = true)]
    internal class CommandLine
    {
        #region Attach Console to Parent Process

        #region External Win32 Methods
        /// <summary>
        /// Lets the process write to the console of the shell that started it, so usage text from
        /// the command line is visible.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool AttachConsole(int dwProcessId);

        [DllImport("kernel32.dll")]
        internal static extern bool FreeConsole();

        /// <summary>
        /// Passing -1 to AttachConsole attaches to the parent process's console, not to a process
        /// with a given id.
        /// </summary>
        private const int ATTACH_PARENT_PROCESS = -1;
        #endregion

        #endregion

        #region internal static class I/O constants

        /// <summary>
        /// Enter a description to output when executing /help at the command line.
        /// </summary>
        [DisplayName("Get help")]
        [Description("")]
        public static string Help { get; set; }

        /// <summary>
        /// Is help specified at the command line?
        /// </summary>
        public static bool HelpEnabled
        {
            // A switch given with no words after it still sets the property to an empty string, so
            // only null means the switch was absent.
            get { return Help != null; }
        }

        /// <summary>
        /// Enter a description to output when executing a specific function.
        /// </summary>
        [DisplayName("Function")]
        public static string Function { get; set; }

        /// <summary>
        /// Is function specified at the command line?
        /// </summary>
        public static bool FunctionEnabled
        {
            get { return Function != null; }
        }

        /// <summary>
        /// Enter a description to output when executing with a hardware type.
        /// </summary>
        [DisplayName("Hardware")]
        public static string Hardware { get; set; }

        /// <summary>
        /// Is Hardware specified at the command line?
        /// </summary>
        public static bool HardwareEnabled
        {
            get { return Hardware != null; }
        }

        /// <summary>
        /// Enter a description to output when connecting to hardware.
        /// </summary>
        [DisplayName("Connect")]
        public static string Connect { get; set; }

        /// <summary>
        /// Is connect specified at the command line?
        /// </summary>
        public static bool ConnectEnabled
        {
            get { return Connect != null; }
        }

        #endregion

        /// <summary>
        /// Fills the switch table before any static member is read; ProcessArgs, GetDescriptions
        /// and FormatKey all depend on it.
        /// </summary>
        static CommandLine()
        {
            Initialize(typeof(CommandLine));
        }

        #region Methods

        protected static Dictionary<string, ArgumentInfo> dict;

        /// <summary>
        /// Only public static string properties that are writable and carry DisplayName become
        /// switches; the property name is the dictionary key and also the switch text.
        /// </summary>
        protected static void Initialize(Type t)
        {
            // get a collection of settings types based on the presence of a custom attribute
            dict = (from pi in t.GetProperties(BindingFlags.Static | BindingFlags.Public)
                    where pi.PropertyType == typeof(string) && pi.CanWrite && pi.GetCustomAttributes(typeof(DisplayNameAttribute), true).Length > 0
                    select new ArgumentInfo
                    {
                        // ToDictionary throws on duplicate names, but static property names on one
                        // type are unique, so each switch maps to a single entry.
                        Name = pi.Name,
                        PropertyInfo = pi,
                        DisplayName = pi.CustomAttribute<DisplayNameAttribute>().Return(x => x.DisplayName, string.Empty),
                        Description = pi.CustomAttribute<DescriptionAttribute>().Return(x => x.Description, string.Empty),
                        Browsable = pi.CustomAttribute<BrowsableAttribute>().Return(x => x.Browsable, true),
                    }).ToDictionary(x => x.Name);
        }

        /// <summary>
        /// Builds the usage text: a title with version and build month, a one-line synopsis of all
        /// switches, then each switch with its display name on the next line.
        /// </summary>
        public static string GetDescriptions()
        {
            // The entry assembly supplies the exe name and the build date, while the version comes
            // from the assembly holding this class; these can differ when the framework lives in
            // its own DLL.
            string assemblyName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().CodeBase);
            var buildDate = new BuildDate(Assembly.GetEntryAssembly().GetName().CodeBase);
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendFormat("Keysight Signal Studio Command Line {0} - {1}" + Environment.NewLine, version, buildDate.MonthAndYear);
            sb.AppendLine();
            sb.AppendFormat("Usage: {0}", assemblyName);
            foreach (KeyValuePair<string, ArgumentInfo> pair in dict)
            {
                sb.AppendFormat(" /{0}", pair.Key.ToLower());
                if (!string.IsNullOrEmpty(pair.Value.Description))
                {
                    sb.AppendFormat(" {0}", pair.Value.Description);
                }
            }
            sb.AppendLine();

            foreach (KeyValuePair<string, ArgumentInfo> pair in dict)
            {
                sb.AppendFormat("/{0}", pair.Key.ToLower());
                sb.AppendLine();
                sb.AppendFormat("   {0}" + Environment.NewLine, pair.Value.DisplayName);
            }
            return sb.ToString();
        }

        #region I/O

        /// <summary>
        /// <c>Useage: string s = CommandLine.Extract(() => CommandLine.Function, 1);</c>
        /// </summary>
        /// <typeparam name="TProperty">TProperty is a <see cref="String"/></typeparam>
        /// <param name="propertyExpression">a CommandLine property</param>
        /// <param name="index">zero based index is used to extract individual words</param>
        /// <returns>The sub argument at <paramref name="index"/>, or an empty string.</returns>
        protected static string Extract<TProperty>(Expression<Func<TProperty>> propertyExpression, int index)
        {
            // An unknown property comes back as an empty ArgumentInfo, so any index gives an empty
            // string and nothing throws.
            ArgumentInfo argument = GetArgument(propertyExpression);
            // Negative or out-of-range indexes return an empty string. For example, with sub
            // arguments "a" and "b", index 2 gives "".
            if (index >= 0 && index < argument.SubArguments.Count)
            {
                return argument.SubArguments[index];
            }
            return string.Empty;
        }

        public static ArgumentInfo GetArgument<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            // Throws InvalidCastException unless the lambda body is a plain member access such as
            // () => CommandLine.Function.
            string name = Member.PropertyName(propertyExpression);
            if (!dict.ContainsKey(name))
            {
                return new ArgumentInfo();
            }
            return dict[name];
        }

        /// <summary>
        /// Maps user input to the stored key case-insensitively, so "help", "HELP" and "Help" all
        /// match "Help". Returns null when nothing matches.
        /// </summary>
        protected static string FormatKey(string key)
        {
            return dict.Keys.FirstOrDefault(x => x.Equals(key, StringComparison.OrdinalIgnoreCase));
        }
        #endregion

        /// <summary>
        /// Requires Application.manifest modification.
        /// 
        /// <![CDATA[
        /// // Windows Settings
        /// // This is used to attach to parent process console for command lines in debug mode
        /// <windowsSettings xmlns="http://schemas.microsoft.com/SMI/2005/WindowsSettings">
        ///   <consoleNT:consoleAllocationPolicy xmlns:consoleNT="http://schemas.microsoft.com/SMI/2011/WindowsSettings"  
        ///     mode="detectConsoleAndAttachOrAllocateHidden" />
        /// </windowsSettings>
        /// ]]>
        /// </summary>
        internal static void EnableConsole()
        {
            // attach to parent process console for command lines in debug mode
            AttachConsole(ATTACH_PARENT_PROCESS);
        }

        /// <summary>
        /// Use space and quotes to separate arguments. Unmatched strings are ignored.
        /// </summary>
        /// <example>
        /// C:> app.exe /Help /q /Log "dsd dsd" /Trace /q
        /// C:> app.exe /?  /q /Log "dsd dsd" /Trace /q
        /// </example>
        /// <param name="args"></param>
        internal static void ProcessArgs(string[] args)
        {
            // The inner loop moves i past the words it consumes, so the outer loop resumes at the
            // next switch and never reads those words as switches.
            for (int i = 0; i < args.Length; ++i)
            {
                if (!string.IsNullOrEmpty(args[i]))
                {
                    // "/?" is rewritten in the args array itself so it goes through the same
                    // lookup as "/Help".
                    if (args[i].Equals("/?", StringComparison.Ordinal))
                    {
                        args[i] = "/Help";
                    }
                    // Only leading slashes are removed. Text that does not start with "/" can
                    // still match a key, but the StartsWith check below rejects it.
                    string key = FormatKey(args[i].TrimStart('/'));

                    if (args[i].StartsWith("/") && key != null)
                    {
                        var info = dict[key];
                        string value = string.Empty;

                        /////////////////////////////////////
                        // do value processing
                        if (i < (args.Length - 1))
                        {
                            StringBuilder sb = new StringBuilder();
                            // Every word after the switch up to the next "/" word belongs to this
                            // switch. For example, "/Log a b /Trace" gives Log the value "a b" and
                            // the sub arguments "a" and "b".
                            for (; i < (args.Length - 1) && !args[i + 1].StartsWith("/"); i++)
                            {
                                if (sb.Length > 0)
                                {
                                    // add spaces between words
                                    sb.Append(" ");
                                }

                                // quote arguments that contain spaces
                                if (args[i + 1].Contains(' '))
                                {
                                    sb.Append('"');
                                }
                                sb.Append(args[i + 1]);
                                // Sub arguments pile up across repeats of the same switch, since
                                // the list is never cleared.
                                info.SubArguments.Add(args[i + 1]);
                                if (args[i + 1].Contains(' '))
                                {
                                    sb.Append('"');
                                }
                            }
                            value = sb.ToString();
                        }


                        /////////////////////////////////////
                        // split the rest of the args up and stuff values into sub arguments list
                        if (info.PropertyInfo.GetValue(null, null) == null || value.Length > 0)
                        {
                            info.PropertyInfo.SetValue(null, value, null);
                        }

                    }
                }
            }
        }
        #endregion

/////////////////////////////////////////////////////////////////////////////////////////////////////

        #region Nested type: Member

        /// <summary>
        /// Provides static/ref type Method, Property and Field getter methods.
        /// </summary>
        /// <remarks>
        /// http://stackoverflow.com/questions/671968/retrieving-property-name-from-lambda-expression
        /// Example:
        /// <c>string name = PropertyName<SomeType>(() => foo.Description);</c>
        /// </remarks>
        public sealed class Member
        {
            private Member()
            {
            }

            /// <summary>
            /// Returns the method called in the expression body.
            /// </summary>
            public static MethodInfo Method<TMethod>(Expression<System.Action<TMethod>> methodExpression)
            {
                // Each Method overload throws InvalidCastException if the lambda body is not a
                // method call.
                return ((MethodCallExpression)methodExpression.Body).Method;
            }

            /// <summary>
            /// Returns the method called in the expression body.
            /// </summary>
            public static MethodInfo Method<TMethod, TArg>(Expression<System.Action<TMethod, TArg>> methodExpression)
            {
                return ((MethodCallExpression)methodExpression.Body).Method;
            }

            /// <summary>
            /// Returns the method called in the expression body.
            /// </summary>
            public static MethodInfo Method<T, TArg, TMethod>(Expression<Func<T, TArg, TMethod>> methodExpression)
            {
                return ((MethodCallExpression)methodExpression.Body).Method;
            }

            /// <summary>
            /// Returns the method called in the expression body.
            /// </summary>
            public static MethodInfo Method<T, TMethod>(Expression<Func<T, TMethod>> methodExpression)
            {
                return ((MethodCallExpression)methodExpression.Body).Method;
            }

            /// <summary>
            /// Returns the method called in the expression body.
            /// </summary>
            public static MethodInfo Method<TMethod>(Expression<Func<TMethod>> methodExpression)
            {
                return ((MethodCallExpression)methodExpression.Body).Method;
            }

            /// <summary>
            /// Example:
            /// <c>string name = Member.PropertyName(() => foo.Description);</c>
            /// </summary>
            /// <typeparam name="TProperty">type of the property</typeparam>
            /// <param name="propertyExpression">expression for a Property</param>
            /// <returns>the property name</returns>
            public static string PropertyName<TProperty>(Expression<Func<TProperty>> propertyExpression)
            {
                // Throws InvalidCastException unless the body is a member access. A property whose
                // value type needs boxing to fit TProperty would arrive wrapped in a Convert node.
                return ((MemberExpression)propertyExpression.Body).Member.Name;
            }

            /// <summary>
            /// Example:
            /// <c>string name = Member.PropertyName<SomeType, string>(x => x.Description);</c>
            /// </summary>
            /// <typeparam name="TProperty">type of the property</typeparam>
            /// <param name="propertyExpression">expression for a Property</param>
            /// <returns>the property name</returns>
            public static string PropertyName<T, TProperty>(Expression<Func<T, TProperty>> propertyExpression)
            {
                return ((MemberExpression)propertyExpression.Body).Member.Name;
            }

            /// <summary>
            /// Example:
            /// <c>PropertyInfo info = Member.Property(() => foo.Description);</c>
            /// </summary>
            /// <typeparam name="TProperty">type of the property</typeparam>
            /// <param name="propertyExpression">expression for a Property</param>
            /// <returns>the property info, or null if the member is not a property</returns>
            public static PropertyInfo Property<TProperty>(Expression<Func<TProperty>> propertyExpression)
            {
                // A field access passes the cast but yields null, because the member is a
                // FieldInfo.
                return ((MemberExpression)propertyExpression.Body).Member as PropertyInfo;
            }
        }
        #endregion
    }
}
