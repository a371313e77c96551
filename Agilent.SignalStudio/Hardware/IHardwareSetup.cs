/*
 * Contract for a hardware setup: initialized from an address, it exposes the generator and its
 * options, tracks a dirty flag with a change event, and syncs data both ways with the instrument.
 */
namespace Agilent.SignalStudio.Hardware
{
    public interface IHardwareSetup
    {
        event DirtyValueChangedEventHandler DirtyValueChanged;
        bool IsDirty { get; set; }

        SignalGenerator SignalGenerator { get; }
        IInstrumentOptions InstrumentOptions { get; set; }
        void ClearDirtyValueChanged();

        void Init(string address);

        /// <summary>
        /// 从抽象软件模块向硬件同步数据
        /// </summary>
        void UpdateToInstrument();

        /// <summary>
        /// 从硬件向抽象软件模块同步数据
        /// </summary>
        void UpdateFromInstrument();
    }
}
