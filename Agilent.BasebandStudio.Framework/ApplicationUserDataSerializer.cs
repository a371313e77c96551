/*
 * Saves and restores per-user settings as an XML file: application name and version, a
 * serialization version, the welcome-dialog flag, the last directory, and the current hardware
 * system with its function. The constructor builds an XmlSerializer for CurrentSystem that knows
 * the given hardware types. Callers set the properties before Serialize, or read them after
 * Deserialize. Both methods swap one vendor prefix in the application name for the other, so the
 * name in the file and the name in memory differ in that prefix.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Security;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Framework
{
	internal class ApplicationUserDataSerializer
	{
		private const string ShowWelcomeDlgTag = "ShowWelcomeDialog";
		private const string LastDirectoryTag = "LastDirectory";
		private string m_filename = "";
		private string m_applicationName = "";
		private string m_applicationVersion = "0.0.0.0";
		private string m_applicationUserDataVersion = "1.0";
		private CurrentSystem m_system = null;
		private XmlSerializer m_systemSerializer = null;
        private string _lastDirectory;
        private bool m_showWelcomeDialog = true;

		public ApplicationUserDataSerializer(string filename, Type[] systemTypes)
		{
			// Replace changes every occurrence of the literal anywhere in the path, not only a
			// leading one.
			m_filename = filename.Replace("Keysight", "Agilent");
			m_system = new CurrentSystem();
			
			XmlAttributeOverrides xOver = new XmlAttributeOverrides();
			XmlAttributes attrs = new XmlAttributes();

			foreach (Type systemType in systemTypes)
			{
				attrs.XmlElements.Add(new XmlElementAttribute(systemType));
			}

			// Replaces the attributes on CurrentSystem.HardwareSystem with one XmlElement per
			// given type, so each listed subtype is written and recognized under its own element;
			// a hardware system of an unlisted type cannot be serialized.
			xOver.Add(typeof(CurrentSystem), "HardwareSystem", attrs);

			m_systemSerializer = new XmlSerializer(typeof(CurrentSystem), xOver);
		}

		private string Filename
		{
			get { return m_filename; }
		}
		
		public string ApplicationName
		{
			set { m_applicationName = value; }
			get { return m_applicationName; }
		}
	
		public string ApplicationUserDataVersion
		{
			get{ return m_applicationUserDataVersion; }
			set{ m_applicationUserDataVersion = value; }
		}

		public string ApplicationVersion
		{
			get{ return m_applicationVersion; }
			set{ m_applicationVersion = value; }
		}

		public Base_HwSystem HardwareSystem
		{
			get 
			{ 
				return (m_system == null) ? null : m_system.HardwareSystem; 
			}
			set
			{ 
				m_system.HardwareSystem = value; 
			}
		}

		public string Function
		{
			get 
			{
				return (m_system == null) ? "" : m_system.Function; 
			}
			set
			{
				m_system.Function = value; 
			}
		}
		
        public bool ShowWelcomeDialog
		{
			get { return m_showWelcomeDialog; }
			set { m_showWelcomeDialog = value; }
		}

        public string LastDirectory
        {
            get { return _lastDirectory; }
            set { _lastDirectory = value; }
        }

		public void Deserialize()
		{
			// A missing file is not an error: every property keeps its current value.
			if (!File.Exists(Filename))
				return;
			
			XmlTextReader xmlReader = new XmlTextReader(Filename);
			// A null resolver stops the reader from fetching external DTDs or entities named in
			// the file.
			xmlReader.XmlResolver = null;
			XmlDocument xDoc = new XmlDocument();

			try
			{
				xDoc.Load(xmlReader);

				XmlNode app = xDoc.SelectSingleNode("//Application");
				// If the Application element or any attribute read here is missing, a
				// NullReferenceException is rethrown by the catch below, after the finally closes
				// the file.
				ApplicationName = app.Attributes["Name"].Value;

                if (false == String.IsNullOrEmpty(ApplicationName) && (ApplicationName.StartsWith("Agilent")))
                {
                    ApplicationName = ApplicationName.Replace("Agilent", "Keysight");
                }

				ApplicationVersion = app.Attributes["Version"].Value;

				XmlNode nodeFW = app.SelectSingleNode("Framework");
				ApplicationUserDataVersion = nodeFW.Attributes["SerializationVersion"].Value;

				XmlNode swWelcomeNode = nodeFW.SelectSingleNode(ShowWelcomeDlgTag);
				// Only the exact text "no" gives false; any other text, including an empty
				// element, gives true.
				ShowWelcomeDialog = swWelcomeNode == null ? true : (swWelcomeNode.InnerText == "no") == false; // missing node defaults to true

				XmlNode lastDirNode = nodeFW.SelectSingleNode(LastDirectoryTag);
                LastDirectory = lastDirNode == null ? string.Empty : lastDirNode.InnerText;

                XmlNode nodeSys = nodeFW.SelectSingleNode("CurrentSystem");
				XmlNodeReader systemReader = new XmlNodeReader(nodeSys);
				// If the result is not a CurrentSystem, m_system becomes null and the
				// HardwareSystem and Function getters fall back to null and "".
				m_system = m_systemSerializer.Deserialize(systemReader) as CurrentSystem;
			}
			catch
			{
				throw;
			}
			finally
			{
				if (xmlReader != null)
					xmlReader.Close();
			}
		}
		
		public void Serialize()
		{
			if (!Directory.Exists(Path.GetDirectoryName(Filename)))
				Directory.CreateDirectory(Path.GetDirectoryName(Filename));

			XmlTextWriter xmlWriter = new XmlTextWriter(Filename, System.Text.Encoding.UTF8);
			
			try
			{
				xmlWriter.Formatting = System.Xml.Formatting.Indented;
				xmlWriter.Indentation = 4;
				xmlWriter.WriteStartDocument(true);
				xmlWriter.WriteStartElement("Application");
				
                var appName = ApplicationName;
                // Reverses the rename done in Deserialize, on a local copy so that ApplicationName
                // itself is left unchanged.
                if (false == String.IsNullOrEmpty(appName) && (appName.StartsWith("Keysight")))
                {
                    appName = appName.Replace("Keysight", "Agilent");
                }

				xmlWriter.WriteAttributeString("Name", appName);
				xmlWriter.WriteAttributeString("Version", ApplicationVersion);
				xmlWriter.WriteStartElement("Framework");
				xmlWriter.WriteAttributeString("SerializationVersion", ApplicationUserDataVersion);
				// An empty-prefix namespace set keeps the xsi and xsd declarations off the
				// CurrentSystem element, whose name comes from the type and matches what
				// Deserialize selects.
				m_systemSerializer.Serialize(xmlWriter, m_system, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName("") }));
				xmlWriter.WriteElementString(ShowWelcomeDlgTag, ShowWelcomeDialog ? "yes" : "no");
			    xmlWriter.WriteElementString(LastDirectoryTag, LastDirectory ?? string.Empty);
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();
				xmlWriter.Close();
			}
			catch (Exception ex)
			{
				// On a failed write the file is closed and deleted before the exception is
				// rethrown, so no half-written settings file is left behind.
				if (xmlWriter != null)
				{
					xmlWriter.Close();

					if (File.Exists(Filename))
						File.Delete(Filename);
				}

				throw(ex);
			}
		}
	}
}
