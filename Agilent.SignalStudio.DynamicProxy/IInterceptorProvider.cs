using System;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Object, that implements this interface, means that can send(give) the interceptor.
	/// </summary>
	public interface IInterceptorProvider
	{
		/// <summary>
		/// Sends the interceptor.
		/// </summary>
		/// <returns>Interceptor.</returns>
		object GetInterceptor();
	}
}
