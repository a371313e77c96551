using System;
using System.Collections;

namespace Agilent.BasebandStudio.Visa
{
	/// <summary>
	/// A resource that can be allocated by a scheduling software in a integrated test system
	/// </summary>
	public abstract class Resource
	{
		private Address _Address;
		/// <summary>
		/// The static Acquire treats a false result as failure to get the resource within timeout.
		/// </summary>
		public abstract bool	Acquire(TimeSpan timeout);
		public abstract void	Release();
		/// <summary>
		/// Construct a resource
		/// </summary>
		/// <param name="address"></param>
		public Resource(Address address)
		{
			_Address = address;
		}
		/// <summary>
		/// Contains the address for a resource
		/// </summary>
		public Address		Address
		{
			get	{ return _Address; }
		}
		/// <summary>
		/// A plain-text name for this resource.
		/// </summary>
		public virtual string	Name
		{
			get
			{
				return _Address.ToString();
			}
		}

		/// <summary>
		/// Acquire a number of resources. Either all resources are acquired, or none is acquired.
		/// </summary>
		/// <param name="resources"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public static bool	Acquire(ResourceList resources, TimeSpan timeout)
		{
			// Holds the resources obtained so far. On the first failure each of them is released,
			// so either all of the resources are held or none is.
			ArrayList	acquired = new ArrayList();
			foreach (Resource r in resources) {
				bool	wasItAcquired = r.Acquire(timeout);
				if (wasItAcquired) {
					acquired.Add(r);
				} else {
					foreach (Resource seenAcquired in acquired) {
						seenAcquired.Release();
					}
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Calls Release on every resource in list order. This undoes a successful Acquire of the
		/// same list.
		/// </summary>
		public static void	Release(ResourceList resources)
		{
			foreach (Resource r in resources)
			{
				r.Release();
			}

		}

		/// <summary>
		/// Change the name of this resource.
		/// Default implementation does nothing.
		/// </summary>
		/// <param name="newName"></param>
		public virtual void	Rename(string newName)
		{
		}

	}
}
