/*
 * Abstract emitter that only passes the DataTable through to BaseEmitter.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
    internal abstract class ProxyEmitter : BaseEmitter
    {

        public ProxyEmitter(DataTable table) : base(table)
        {
        }
    }
}
