using Agilent.BasebandStudio.N5101A.Runtime;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// An N5101A card found by <see cref="N5101AExplorer"/>.
	/// </summary>
	public class N5101AResource : AtomicResource
	{
		/// <summary>
		/// The resource of the plug-in that found the card.
		/// </summary>
		private InternalN5101AResource _Resource;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="resource">The internal resource.</param>
		public N5101AResource(
			InternalN5101AResource resource
			) : base(resource.Address)
		{
			_Resource = resource;
		}

		/// <summary>
		/// Gets the description of the card's location.
		/// </summary>
		public string Description
		{
			get
			{
				return _Resource.Description;
			}
		}

		/// <summary>
		/// Creates a new session to the card; the session is not open.
		/// </summary>
		public N5101ASession CreateSession()
		{
			return new N5101ASession(_Resource.CreateSession());
		}
	}
}
