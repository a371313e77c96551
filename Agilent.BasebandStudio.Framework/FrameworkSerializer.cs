/*
 * Reads and writes a settings file holding the application name and version, a framework
 * serialization version, the current hardware system, and one component's exported XML. Serialize
 * gets the component's content by calling Export on Component. Deserialize does not call the
 * component; it leaves a reader over the first child of CurrentComponent in ComponentReader for
 * the caller to use. The hardware system passes through an XmlSerializer built in the constructor
 * for the given types, and the vendor prefix of the application name is swapped in each direction.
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
	public class FrameworkSerializer
	{
		private string m_filename = "";
		private string m_applicationName = "";
		private string m_applicationVersion = "0.0.0.0";
		private string m_frameworkVersion = "1.0";
		private CurrentSystem m_system = null;
		/// <summary>
		/// Set by Deserialize to a reader over the saved component content, or null when
		/// CurrentComponent has no children.
		/// </summary>
		private XmlReader m_componentReader = null;
		private ISupportFramework m_component = null;
		private XmlSerializer m_systemSerializer = null;
		
		public FrameworkSerializer(string filename, Type[] systemTypes)
		{
			m_filename = filename;
			m_system = new CurrentSystem();
			
			XmlAttributeOverrides xOver = new XmlAttributeOverrides();
			XmlAttributes attrs = new XmlAttributes();

			foreach (Type systemType in systemTypes)
			{
				attrs.XmlElements.Add(new XmlElementAttribute(systemType));
			}

			// Each listed type gets its own element under HardwareSystem, so the serializer can
			// write and read that subtype; a system of any other type fails to serialize.
			xOver.Add(typeof(CurrentSystem), HardwareSystemTag, attrs);

			m_systemSerializer = new XmlSerializer(typeof(CurrentSystem), xOver);
		}

		private string Filename
		{
			get
			{ return m_filename; }
		}

		public Base_HwSystem HardwareSystem
		{
			get { return (m_system == null) ? null : m_system.HardwareSystem; }
			set { m_system.HardwareSystem = value; }
		}

		public string Function
		{
			get { return (m_system == null) ? "" : m_system.Function; }
			set { m_system.Function = value; }
		}

		public string ApplicationVersion
		{
			get{ return m_applicationVersion; }
			set{ m_applicationVersion = value; }
		}

		public string FrameworkSerializationVersion
		{
			get{ return m_frameworkVersion; }
			set{ m_frameworkVersion = value; }
		}

		public string ApplicationName
		{
			set { m_applicationName = value; }
			get { return m_applicationName; }
		}
		
		public XmlReader ComponentReader
		{
			get{ return m_componentReader; }
			set{ m_componentReader = value; }
		}

		public ISupportFramework Component
		{
			get{ return m_component; }
			set{ m_component = value; }
		}

		public void Deserialize()
		{
			// There is no existence check here: a missing file makes Load throw, and the catch
			// below rethrows that exception.
			XmlTextReader xmlReader = new XmlTextReader(Filename);
			xmlReader.XmlResolver = null;
			XmlDocument xDoc = new XmlDocument();

			try
			{
				xDoc.Load(xmlReader);

				XmlNode app = xDoc.SelectSingleNode("//Application");
				ApplicationName = app.Attributes[NameAttribute].Value;

                if (false == String.IsNullOrEmpty(ApplicationName) && (ApplicationName.StartsWith("Agilent")))
                {
                    ApplicationName = ApplicationName.Replace("Agilent", "Keysight");
                }

				ApplicationVersion = app.Attributes[VersionAttribute].Value;

				XmlNode nodeFW = app.SelectSingleNode(FrameworkTag);
				// A missing Framework, CurrentSystem or CurrentComponent element, or a missing
				// attribute, surfaces as a NullReferenceException from these lookups.
				FrameworkSerializationVersion = nodeFW.Attributes[FileVersonAttribute].Value;

				XmlNode nodeSys = nodeFW.SelectSingleNode(CurrentSystemTag);
				XmlNodeReader systemReader = new XmlNodeReader(nodeSys);
				m_system = m_systemSerializer.Deserialize(systemReader) as CurrentSystem;

				XmlNode nodeComp = nodeFW.SelectSingleNode(CurrentComponentTag);
				// Only the first child node is exposed and any further children are ignored; an
				// empty element yields null.
				ComponentReader = (nodeComp.ChildNodes.Count > 0) ? new XmlNodeReader(nodeComp.ChildNodes[0]) : null;
			}
            catch (System.Exception ex)
            {
                if (ex is XmlException)
                {
                    // Non-XML content is reported as a plain Exception naming the file; the check
                    // matches the XmlException message text, so it depends on that exact wording.
                    // Every other exception is rethrown.
                    if (ex.Message.IndexOf("Data at the root level is invalid") >= 0)
                    {
                        throw new System.Exception(Filename + " is an invalid Settings File");
                    }
                }

                throw ex;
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
				xmlWriter.WriteStartElement(ApplicationTag);
				
                var appName = ApplicationName;
                if (false == String.IsNullOrEmpty(appName) && (appName.StartsWith("Keysight")))
                {
                    appName = appName.Replace("Keysight", "Agilent");
                }

				xmlWriter.WriteAttributeString(NameAttribute, appName);

                xmlWriter.WriteAttributeString(VersionAttribute, ApplicationVersion);
				xmlWriter.WriteStartElement(FrameworkTag);
				xmlWriter.WriteAttributeString(FileVersonAttribute, FrameworkSerializationVersion);

				m_systemSerializer.Serialize(xmlWriter, m_system, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName("") }));

				// CurrentComponent is always written, left empty when Component is null, so
				// Deserialize finds the element either way.
				xmlWriter.WriteStartElement(CurrentComponentTag);
				if (Component != null)
				{
					Component.Export(xmlWriter);
				}
				// Ends CurrentComponent, then Framework, then Application; Component.Export must
				// leave its own elements balanced for this nesting to come out right.
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();
				xmlWriter.Close();
			}
			catch
			{
				if (xmlWriter != null)
				{
					// A failed write closes and deletes the partial file before rethrowing, so no
					// truncated settings file is left.
					xmlWriter.Close();

					if (File.Exists(Filename))
						File.Delete(Filename);
				}

				throw;
			}
		}

		/// <summary>
		/// Element and attribute names shared by Serialize and Deserialize; renaming one changes
		/// the file format and stops existing files from being read.
		/// </summary>
		public const string FrameworkTag = "Framework";
		public const string ApplicationTag = "Application";
		public const string CurrentSystemTag = "CurrentSystem";
		public const string CurrentComponentTag = "CurrentComponent";
		public const string HardwareSystemTag = "HardwareSystem";
		public const string FunctionTag = "Function";
		public const string VersionAttribute = "Version";
		public const string FileVersonAttribute = "SerializationVersion";
		public const string NameAttribute = "Name";
	}
}
