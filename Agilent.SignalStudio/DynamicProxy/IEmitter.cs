/*
 * Internal contract with one parameterless Emit method returning nothing.
 */
namespace Agilent.SignalStudio.DynamicProxy
{
    interface IEmitter
    {
        void Emit();
    }
}
