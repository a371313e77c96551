/*
 * Loads a read-only list of test-set applications that support fading, and checks a connected
 * E5515C against that list. The static constructor picks a data source once: a file named by a
 * registry value, else E5515CSupportedApps.xml beside the executable, else the embedded default
 * XML. ReadE5515CSupportedAppsList validates that source against the embedded schema and turns
 * each complete Application element into an Application entry. EnsureSupportsFader then queries
 * the instrument and asks each entry, through IsSubsetOf, whether it covers the reported model and
 * revision, before it checks the current format.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace Agilent.BasebandStudio.Fading.Hardware
{
	internal sealed class E5515CSupportedApplications
	{
		/// <summary>
		/// One supported application: immutable name, model and revision text, the revision parsed
		/// as a Version, and its own copy of the non-empty format names.
		/// </summary>
		private class Application
		{
			private static readonly Regex modelNumberRegex;
			private static readonly Regex revisionRegex;
			private static readonly Regex protoRevisionRegex;

			static Application()
			{
				// A model is split into a first part (E plus four digits) and one trailing capital
				// letter, which IsSubsetOf compares separately.
				modelNumberRegex = new Regex("(?<firstPart>E\\d{4})(?<lastChar>[A-Z])");
				revisionRegex = new Regex("(?<major>[A-Z])\\.(?<minor>\\d+)\\.(?<build>\\d+)");
				protoRevisionRegex = new Regex("(?<yy>\\d{2})(?<MM>\\d{2})(?<dd>\\d{2})(?<HH>\\d{2})");
			}

			/// <summary>
			/// Turns a lettered revision into a Version by mapping the letter to its alphabet
			/// position, so "B.03.07" gives 2.3.7. Failing that, eight digits become year, month,
			/// day and hour; the four-digit major number then compares above any lettered revision,
			/// whose major is at most 26. Neither pattern is anchored, so the first match anywhere
			/// in the string is used; anything else throws ArgumentException.
			/// </summary>
			private static Version ParseRevision(string revision)
			{
				Match match = revisionRegex.Match(revision);
				int major, minor, build;

				if (match.Success)
				{
					major = match.Groups["major"].Value[0] - 'A' + 1;
					minor = Int32.Parse(match.Groups["minor"].Value);
					build = Int32.Parse(match.Groups["build"].Value);

					return new Version(major, minor, build);
				}

				match = protoRevisionRegex.Match(revision);
				int year, month, day, hour;

				if (match.Success)
				{
					// 100 * (Year / 100) is the first year of the current century, so the two
					// digits are taken as a year within it.
					year = 100 * (DateTime.Now.Year / 100) + Int32.Parse(match.Groups["yy"].Value);
					month = Int32.Parse(match.Groups["MM"].Value);
					day = Int32.Parse(match.Groups["dd"].Value);
					hour = Int32.Parse(match.Groups["HH"].Value);

					return new Version(year, month, day, hour);
				}

				string message = String.Format("Revision string \"{0}\" does not match expected pattern \"{1}\".", revision, revisionRegex);
				throw new ArgumentException(message, "revision");
			}


			internal readonly string name;
			internal readonly string model;
			internal readonly string revision;
			internal readonly Version version;
			internal readonly StringCollection formats;


			/// <summary>
			/// Throws if any argument is null. The revision is parsed here, so an unparsable
			/// revision also throws and no entry is built. Null or empty format names are dropped,
			/// and the formats are copied into a new collection rather than kept.
			/// </summary>
			internal Application(string name, string model, string revision, StringCollection supportedFormats)
			{
				if (name == null)
					throw new ArgumentNullException("name");
				if (model == null)
					throw new ArgumentNullException("model");
				if (revision == null)
					throw new ArgumentNullException("revision");
				if (supportedFormats == null)
					throw new ArgumentNullException("format");

				this.name = name;
				this.model = model;
				this.revision = revision;
				this.version = Application.ParseRevision(revision);

				this.formats = new StringCollection();

				foreach (string supportedFormat in supportedFormats)
				{
					if (supportedFormat != null && supportedFormat.Length > 0)
						formats.Add(supportedFormat);
				}
			}

			/// <summary>
			/// With the same model, the given revision must parse and be at least this entry's
			/// version; a parse failure yields false. With a different model, both must match the
			/// model pattern with the same first part, and the given trailing letter must be later.
			/// For example, an entry for E1234A covers E1234B at any revision, but neither E1234A
			/// at a lower revision nor E1235B.
			/// </summary>
			internal bool IsSubsetOf(string model, string revision)
			{
				bool result = false;

				if (this.model.Equals(model))
				{
					try
					{
						result = (Application.ParseRevision(revision) >= this.version);
					}
					catch {}
				}
				else if (this.model.Length > 1)
				{
					// Check whether these two models belong to the same hardware family
					// in which case any higher revision digit is assumed to include
					// support for all functions of lower revisions.

					Match myMatch = modelNumberRegex.Match(this.model);
					Match rhsMatch = modelNumberRegex.Match(model);

					if (myMatch.Success && rhsMatch.Success)
					{
						string myHwPart = myMatch.Groups["firstPart"].Value;
						string rhsHwPart = rhsMatch.Groups["firstPart"].Value;

						if (myHwPart == rhsHwPart)
						{
							char myChar = myMatch.Groups["lastChar"].Value[0];
							char rhsChar = rhsMatch.Groups["lastChar"].Value[0];

							result = (rhsChar.CompareTo(myChar) > 0);
						}
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Only static members are used; the private constructor prevents instances.
		/// </summary>
		private E5515CSupportedApplications()
		{
		}


		private const string XsdEmbeddedResourceName = "Agilent.BasebandStudio.Fading.Hardware.E5515CSupportedApplications.xsd";

		private static readonly string DefaultsEmbeddedResourceName;
		private static readonly ArrayList supportedApplications;

		/// <summary>
		/// Schema validation messages are collected here instead of aborting the load.
		/// </summary>
		private static readonly ArrayList validationErrors;
		private static readonly ArrayList validationWarnings;


		static E5515CSupportedApplications()
		{
			DefaultsEmbeddedResourceName = "Agilent.BasebandStudio.Fading.Hardware.E5515CSupportedApplications.xml";
			supportedApplications = new ArrayList();

			// Used for keeping track of any validation problems as the user-specified and factory-default XML is being read.
			validationErrors = new ArrayList();
			validationWarnings = new ArrayList();

			// First we check for user-defined replacement data, which is stored at a location indicated
			// by a registry value that points to the path to the file. If no such registry location
			// exists or the path points to a file that doesn't exist, then the factory defaults, which
			// are stored as a resource in the assembly, are used instead.

			string dataFilePath = CommonAppDataRegistry.GetString("E5515CSupportedApps", String.Empty);

			// An empty or missing registry value, or one that names a missing file, falls back to
			// the file beside the executable.
			if (!File.Exists(dataFilePath))
			{
				string exePath = System.Windows.Forms.Application.StartupPath;
				dataFilePath = System.IO.Path.Combine(exePath, "E5515CSupportedApps.xml");
			}

			// A user file replaces the embedded defaults entirely. If reading it throws, the list
			// may be left empty, and the embedded defaults are not tried.
			if (File.Exists(dataFilePath))
			{
				try
				{
					ReadE5515CSupportedAppsList(File.OpenRead(dataFilePath));
				}
				catch {}
			}
			else
			{
				Assembly myAssembly = Assembly.GetExecutingAssembly();
				
				// A missing resource gives a null stream, which ReadE5515CSupportedAppsList
				// rejects; exceptions on this path are not caught here.
				System.IO.Stream frData = myAssembly.GetManifestResourceStream(DefaultsEmbeddedResourceName);

				ReadE5515CSupportedAppsList(frData);
			}

			// Wrapping after loading keeps the list fixed for the rest of the process; a static
			// readonly field may be reassigned inside the static constructor.
			supportedApplications = ArrayList.ReadOnly(supportedApplications);
		}

		private static void ReadE5515CSupportedAppsList(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");


			XmlValidatingReader validatingReader = new XmlValidatingReader(new XmlTextReader(stream));
			// A null resolver stops the reader from fetching external resources named in the
			// document.
			validatingReader.XmlResolver = null;

			Assembly myAssembly = Assembly.GetExecutingAssembly();
			
			System.IO.Stream xsdStream = myAssembly.GetManifestResourceStream(XsdEmbeddedResourceName);

			// The schema must use the default namespace (""), since the XML
			// files do not use any namespace attribute themselves.
			validatingReader.Schemas.Add(null, new XmlTextReader(xsdStream));
			validatingReader.ValidationType = ValidationType.Schema;
			// With a handler attached, schema errors and warnings go to the handler instead of
			// being thrown, so an invalid document still loads.
			validatingReader.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);

			XmlDocument xmlDoc = new XmlDocument();

			xmlDoc.Load(validatingReader);
			validatingReader.Close();
			xsdStream.Close();

			XmlElement rootElement = xmlDoc.DocumentElement;

			if (rootElement == null || rootElement.Name != "E5515CSupportedApplications")
			{
				string errorMessage = String.Format("'E5515CSupportedApplications' root XML element not found.");

				throw new ArgumentException(errorMessage);
			}

			XmlAttribute attribute = null;

			// GetElementsByTagName searches all descendants, so Application elements at any depth
			// are read, in document order.
			foreach (XmlElement applicationNode in rootElement.GetElementsByTagName("Application"))
			{
				string name = null;
				string model = null;
				string revision = null;
				StringCollection supportedFormats = new StringCollection();

				bool inputIsValid = true;

				attribute = applicationNode.Attributes["Name"];

				if (attribute != null)
					name = attribute.Value;
				else
					inputIsValid = false;

				attribute = applicationNode.Attributes["Model"];

				if (attribute != null)
					model = attribute.Value;
				else
					inputIsValid = false;

				attribute = applicationNode.Attributes["Revision"];

				if (attribute != null)
					revision = attribute.Value;
				else
					inputIsValid = false;

				// Formats from every SupportedFormats element under the application are merged;
				// Format elements without a Name are ignored.
				foreach (XmlElement supportedFormatsNode in applicationNode.GetElementsByTagName("SupportedFormats"))
				{
					foreach (XmlElement formatNode in supportedFormatsNode.GetElementsByTagName("Format"))
					{
						attribute = formatNode.Attributes["Name"];

						if (attribute != null)
							supportedFormats.Add(attribute.Value);
					}
				}

				// An entry needs all three attributes and at least one format; incomplete entries
				// are skipped without a message.
				if (supportedFormats.Count == 0)
					inputIsValid = false;

				if (inputIsValid)
				{
					// The constructor can still throw, for example on a revision neither pattern
					// accepts; such entries are skipped.
					try
					{
						Application application = new Application(name, model, revision, supportedFormats);

						supportedApplications.Add(application);
					}
					catch {}
				}
			}
		}

		/// <summary>
		/// Sorts validation messages by severity; anything that is not a warning counts as an
		/// error.
		/// </summary>
		private static void ValidationEventHandler(object sender, ValidationEventArgs e)
		{
			if (e.Severity == XmlSeverityType.Warning)
				validationWarnings.Add(e.Message);
			else
				validationErrors.Add(e.Message);
		}

		/// <summary>
		/// Queries the test set and returns true if some entry covers its model and revision and
		/// lists the current format. Otherwise errorMessage receives text meant for the user.
		/// </summary>
		internal static bool EnsureSupportsFader(E5515C e5515C, ref string errorMessage)
		{
			errorMessage = null;

			// Each reply has its double quotes removed before comparison, so "E1234A" and E1234A
			// compare equal.
			string applicationName = e5515C.Query("SYSTem:APPLication:CURRent:NAME?").Replace("\"", "");

			string model = e5515C.Query("SYSTem:CURRent:TA:MODel?").Replace("\"", "");
			string version = e5515C.Query("SYSTem:APPLication:CURRent:REVision?").Replace("\"", "");

			string format = e5515C.Query("SYSTem:APPLication:FORMat?").Replace("\"", "");


			Application supportedApplication = null;
			StringCollection supportedFormats = null;

			// The first covering entry that lists the format ends the search with true. Otherwise
			// supportedApplication ends as the last covering entry, while supportedFormats keeps
			// the formats of the first one for the message.
			foreach (Application candidateApp in supportedApplications)
			{
				if (candidateApp.IsSubsetOf(model, version))
				{
					supportedApplication = candidateApp;

					if (supportedApplication.formats.Contains(format))
						return true;

					if (supportedFormats == null)
					{
						supportedFormats = new StringCollection();

						foreach (string mfmt in supportedApplication.formats)
							supportedFormats.Add(mfmt);
					}
				}
			}

			// No entry covers the model and revision, so the message lists every entry's name and
			// minimum revision.
			if (supportedApplication == null)
			{
				errorMessage = String.Format("The current application \"{0}, {1}\" is not supported for fading.\r\nPlease switch to one of the following applications:", applicationName, version);

				foreach (Application app in supportedApplications)
					errorMessage += String.Format("\r\n    {0}, {1} (or later)", app.name, app.revision);

				return false;
			}

			// A covering entry reaches this point only when none of the covering entries listed
			// the current format.
			if (!supportedApplication.formats.Contains(format))
			{
				errorMessage = String.Format("The current format \"{0}\" is not supported for fading.\r\nPlease switch to one of the following formats:", format);

				foreach (string supportedFormat in supportedFormats)
					errorMessage += String.Format("\r\n    {0}", supportedFormat);

				return false;
			}

			return true;
		}
	}
}
