/*
 * Declares what the sink and source sides of a fading channel each expose, including a settable
 * ChannelOrchestrator link: paired before-and-after notifications for enabling and disabling the
 * channel, a fader capability check, and digital bus enable and disable. Only the source side
 * reports a sync trigger count and a bus clock rate, takes per-trigger notifications keyed by
 * index, and accepts channel settings. Only the sink side has Apply and RestoreSettings.
 */
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;


namespace Agilent.BasebandStudio.Fading.Hardware
{
    internal delegate void DigitalBusSyncTriggerCallback(int triggerIndex);


    internal interface ISinkOrchestrator
    {
        ChannelOrchestrator ChannelOrchestrator { get; set; }
        void HandleChannelEnabling();
        void HandleChannelEnabled();
        void HandleChannelDisabling();
        void HandleChannelDisabled();
        void EnsureFaderCapable();
        void EnableDigitalBus();
        void Apply();
        void RestoreSettings();
        void DisableDigitalBus();
    }


    internal interface ISourceOrchestrator
    {
        int DigitalBusSyncTriggerCount { get; }
        double DigitalBusClockRate { get; }

        ChannelOrchestrator ChannelOrchestrator { get; set; }
        void HandleChannelEnabling();
        void HandleChannelEnabled();
        void HandleChannelDisabling();
        void HandleChannelDisabled();
        void EnsureFaderCapable();
        void EnableDigitalBus();
        void DigitalBusSyncTriggering(int triggerIndex);
        void DigitalBusSyncTriggered(int triggerIndex);
        void DisableDigitalBus();

        void UploadChannelSettings(ChannelSettings settings);
    }
}
