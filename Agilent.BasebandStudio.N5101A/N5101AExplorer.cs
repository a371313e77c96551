using System.Collections;
using Agilent.BasebandStudio.N5101A.Runtime;
using ResourceCollection = Agilent.BasebandStudio.Visa.ResourceList;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Finds the N5101A cards through the installed plug-ins.
	/// </summary>
	public class N5101AExplorer
	{
		/// <summary>
		/// Lists the cards of every plug-in that loads.
		/// </summary>
		/// <returns>A collection of <see cref="N5101AResource"/>.</returns>
		public static ResourceCollection Discover()
		{
			ResourceCollection resources = new ResourceCollection();

			foreach (InternalN5101AExplorer explorer in N5101AExplorerServices.CreateExplorers())
			{
				ArrayList found = new ArrayList();
				explorer.Discover(found);

				foreach (InternalN5101AResource resource in found)
					resources.Add(new N5101AResource(resource));
			}

			return resources;
		}

		/// <summary>
		/// Searches for the card with the supplied name.
		/// </summary>
		/// <returns>The card, or <c>null</c> if there's no card of that name.</returns>
		public static N5101AResource Find(
			string name
			)
		{
			foreach (N5101AResource resource in Discover())
			{
				if (resource.Name == name)
					return resource;
			}

			return null;
		}
	}
}
