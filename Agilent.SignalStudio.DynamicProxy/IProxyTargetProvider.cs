using System;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Object, that implements this interface, means that can send(give) the proxy target.
	/// </summary>
	public interface IProxyTargetProvider
	{
        /// <summary>
        /// Sends proxy target(the target linked to specified proxy object).
        /// </summary>
		object GetProxyTarget();

        /// <summary>
        /// Gets or sets the flag that determines whether or not doing proxy scheme is closed.
        /// </summary>
        bool ProxyClosed
        {
            get;
            set;
        }
	}
}
