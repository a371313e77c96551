using System;

namespace Agilent.BasebandStudio.Visa
{
	/// <summary>
	/// Represents something that, like a race car on a track, is either here or there, and communicates with GPIB or LAN.
	/// </summary>
	public class AtomicResource:Resource
	{
		private ResourceLock _Lock;
		protected AtomicResource(Address address): base(address)
		{
			// Each resource has one lock, named by its address text. Acquire and Release only
			// forward to it.
			this._Lock = new ResourceLock(address.ToString());
		}
		public override bool Acquire(TimeSpan timeout)
		{
			return _Lock.Acquire(timeout);
		}
		public override void Release()
		{
			_Lock.Release();
		}
	}
}
