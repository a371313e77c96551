/*
 * Finds the optional transport plugin assemblies by strong name and creates their explorer
 * objects, returning only those that loaded. Each plugin is requested at the same version as the
 * executing assembly, and any failure for one plugin is swallowed so that it is simply left out.
 * Explorers add resources to a caller-supplied ArrayList, and each resource can create sessions.
 */
using System.Collections;
using System.Reflection;

namespace Agilent.BasebandStudio.N5101A.Runtime {
	public class N5101AExplorerServices {
		public static InternalN5101AExplorer[] CreateExplorers() {
			int enabled = 0;
			// Sized for the two candidates; enabled counts the filled slots, which are packed from
			// index 0.
			InternalN5101AExplorer[] explorers = new InternalN5101AExplorer[2];
			string[] asmNames =
				{
					"Agilent.BasebandStudio.N5101A.Pci",
					"Agilent.BasebandStudio.N5101A.Remote"
				};
			string[] publicTokens =
				{
					"447ef85b2d4b3ecc",
					"a6efac906f635a95"
				};
			string[] typeNames =
				{
					"Agilent.BasebandStudio.N5101A.Pci.PciMercuryExplorer",
					"Agilent.BasebandStudio.N5101A.Remote.RemoteMercuryExplorer"
				};
			// A plugin built with any other version will not resolve through the strong name built
			// below.
			string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

			for (int index = 0; index < typeNames.Length; index++) {
				try {
					string assemblyName = asmNames[index] +
						", Version=" + version +
						", Culture=neutral, PublicKeyToken=" + publicTokens[index];
					string typeName = typeNames[index];
					// Type.GetType returns null when the name cannot be resolved, so reading
					// .Assembly then throws and the catch skips this plugin.
					Assembly plugin = System.Type.GetType(
						string.Format("{0}, {1}", typeName, assemblyName)).Assembly;
					explorers[enabled] = (InternalN5101AExplorer)plugin.CreateInstance(typeName);
					enabled++;
				} catch {
					// Looks like our plugin isn't there. 
				}
			}

			// Copying into an exact-length array means that with no plugins present the result is
			// an empty array, not null.
			InternalN5101AExplorer[] retVal = new InternalN5101AExplorer[enabled];
			for (int index = 0; index < enabled; index++) {
				retVal[index] = explorers[index];
			}
			return retVal;
		}
	}

	public interface InternalN5101AExplorer {
		void Discover(ArrayList resourceList);
	}

	public interface InternalN5101AResource {
		Address Address { get; }
		string Description { get; }
		Hashtable Properties { get; }
		InternalN5101ASession CreateSession();
	}
}
