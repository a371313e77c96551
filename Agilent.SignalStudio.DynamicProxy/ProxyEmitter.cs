/*
 * Abstract emitter base that only forwards its DataTable to BaseEmitter.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
	internal abstract class ProxyEmitter : BaseEmitter
	{
		public ProxyEmitter( DataTable table ) : base( table ) {}
	}
}
