using System;
using System.Collections;

namespace Agilent.BasebandStudio.Fading.Hardware {
	internal sealed partial class HardwareOrchestrator {
		/// <summary>
		/// For each trigger index up to the largest DigitalBusSyncTriggerCount of the sources, the
		/// sources that take that trigger are armed, every channel's N5101A sends one sync trigger
		/// on the digital bus, and the sources are told the trigger has occurred.
		/// </summary>
		void SendDigitalBusSyncTriggers(IList channelOrchestratorList) {
			int triggerCount = 0;
			foreach(ChannelOrchestrator ch in channelOrchestratorList) {
				triggerCount = Math.Max(triggerCount, ch.Source.DigitalBusSyncTriggerCount);
			}
			for(int t = 0; t < triggerCount; t++) {
				foreach(ChannelOrchestrator ch in channelOrchestratorList) {
					if(t < ch.Source.DigitalBusSyncTriggerCount) {
						ch.Source.DigitalBusSyncTriggering(t);
					}
				}
				foreach(ChannelOrchestrator ch in channelOrchestratorList) {
					N5101ATranslator.SendDigitalBusSyncTrigger(ch.Resource.N5101AResource);
				}
				foreach(ChannelOrchestrator ch in channelOrchestratorList) {
					if(t < ch.Source.DigitalBusSyncTriggerCount) {
						ch.Source.DigitalBusSyncTriggered(t);
					}
				}
			}
		}
	}
}
