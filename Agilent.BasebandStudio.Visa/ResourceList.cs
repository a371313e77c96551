using System;
using System.Collections;

namespace Agilent.BasebandStudio.Visa
{
	
	/// <summary>
	/// Maintain a list of exclusive-use resources (such as GPIB boards)
	/// </summary>
	public class ResourceList:IEnumerable
	{
		/// <summary>
		/// The storage is untyped, but Add and AddRange accept only Resource, so the indexer cast
		/// holds.
		/// </summary>
		private ArrayList _ArrayList;
		/// <summary>
		/// Create a list of resources
		/// </summary>
		public ResourceList()
		{
			_ArrayList = new ArrayList();
		}
		/// <summary>
		/// Gets the resource by index
		/// </summary>
		public Resource this[int index]
		{
			get
			{
				return (Resource) _ArrayList[index];
			}
		}
		/// <summary>
		/// Gets the number of resources in the list
		/// </summary>
		public int Count
		{
			get	{	return _ArrayList.Count;	}
		}

		/// <summary>
		/// Add a resource to the list
		/// </summary>
		/// <param name="resource"></param>
		public void Add(Resource resource)
		{
			// Duplicates are accepted. Resource.Acquire would then acquire the same resource
			// twice.
			_ArrayList.Add(resource);
		}
		/// <summary>
		/// Add a number of resources to the list
		/// </summary>
		/// <param name="resources"></param>
		public void	AddRange(Resource[] resources)
		{
			_ArrayList.AddRange(resources);
		}
		/// <summary>
		/// See if a given resource is present.
		/// </summary>
		/// <param name="resource"></param>
		/// <returns></returns>
		public bool	Contains(Resource resource)
		{
			// Contains and Remove use Equals. Remove drops only the first match and does nothing
			// if the item is absent.
			return _ArrayList.Contains(resource);
		}
		/// <summary>
		/// Gets an enumeration over the entire list.
		/// </summary>
		/// <returns></returns>
		public IEnumerator	GetEnumerator()
		{
			// Items are enumerated in insertion order, which is the order Resource.Acquire takes
			// them and the order Release frees them.
			return _ArrayList.GetEnumerator();
		}
		/// <summary>
		/// Remove a resource from the list.
		/// </summary>
		/// <param name="resource"></param>
		public void	Remove(Resource resource)
		{
			_ArrayList.Remove(resource);
		}

	}
}
