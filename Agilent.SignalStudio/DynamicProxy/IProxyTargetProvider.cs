/*
 * Exposes a proxy target plus a read-write closed flag and context object.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
    public interface IProxyTargetProvider
    {
        object GetProxyTarget();

        bool ProxyClosed { get; set; }
        object ProxyContext { get; set; }
    }
}
