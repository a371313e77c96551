/*
 * Delegate for data-change notifications carrying member name and old value.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
    public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs e);
}
