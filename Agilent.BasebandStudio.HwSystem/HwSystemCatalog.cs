using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// The saved hardware systems, kept as one XML file. The file is read when the catalog is
	/// created and written after every change.
	/// </summary>
	public class HwSystemCatalog
	{
		private string m_path;
		private XmlSerializer m_serializer;
		private ArrayList m_systems = new ArrayList();

		/// <param name="path">The catalog file.</param>
		/// <param name="types">Every <see cref="Base_HwSystem" /> type the catalog may hold.</param>
		public HwSystemCatalog(string path, Type[] types)
		{
			m_path = path;
			m_serializer = new XmlSerializer(typeof(Base_HwSystem[]), types);

			if (File.Exists(m_path))
			{
				using (Stream stream = File.OpenRead(m_path))
				{
					XmlTextReader reader = new XmlTextReader(stream);
					reader.DtdProcessing = DtdProcessing.Prohibit;
					reader.XmlResolver = null;
					m_systems.AddRange((Base_HwSystem[])m_serializer.Deserialize(reader));
				}
			}
		}

		public Base_HwSystem Get(string name)
		{
			foreach (Base_HwSystem system in m_systems)
			{
				if (system.Name == name)
				{
					return system;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds a system; a saved system of the same name is replaced.
		/// </summary>
		public void Add(Base_HwSystem system)
		{
			Base_HwSystem existing = Get(system.Name);
			if (existing != null)
			{
				m_systems[m_systems.IndexOf(existing)] = system;
			}
			else
			{
				m_systems.Add(system);
			}
			Save();
		}

		public void Delete(string name)
		{
			Base_HwSystem existing = Get(name);
			if (existing != null)
			{
				m_systems.Remove(existing);
				Save();
			}
		}

		public bool Exists(string name)
		{
			return Get(name) != null;
		}

		/// <summary>
		/// A name is valid for a new system when it is not blank and not taken.
		/// </summary>
		public bool NameValid(string name)
		{
			return name != null && name.Trim() != "" && !Exists(name);
		}

		public string[] Discover()
		{
			return Discover(null);
		}

		/// <summary>
		/// Names of the saved systems of exactly this type (all if null), in the order they were added.
		/// </summary>
		public string[] Discover(Type systemType)
		{
			ArrayList names = new ArrayList();
			foreach (Base_HwSystem system in m_systems)
			{
				if (systemType == null || system.GetType() == systemType)
				{
					names.Add(system.Name);
				}
			}
			return (string[])names.ToArray(typeof(string));
		}

		private void Save()
		{
			string directory = Path.GetDirectoryName(m_path);
			if (directory != "" && !Directory.Exists(directory))
			{
				Directory.CreateDirectory(directory);
			}
			using (StreamWriter writer = File.CreateText(m_path))
			{
				XmlTextWriter xmlWriter = new XmlTextWriter(writer);
				xmlWriter.Formatting = Formatting.Indented;
				m_serializer.Serialize(xmlWriter, (Base_HwSystem[])m_systems.ToArray(typeof(Base_HwSystem)));
			}
		}
	}
}
