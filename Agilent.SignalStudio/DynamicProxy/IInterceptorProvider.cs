/*
 * Supplies an interceptor as an untyped object through one method.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
    public interface IInterceptorProvider
    {
        object GetInterceptor();
    }
}
