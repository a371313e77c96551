using System;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// The default channel and the standard channel models. Each model is a static property that
	/// carries a <see cref="StandardChannelAttribute"/> and returns a new <see cref="Channel"/>.
	/// </summary>
	public sealed class StandardChannels
	{
		private const double SpeedOfLight = 299792458.0;

		/// <summary>
		/// Paths of the default channel: as many as the widest fader bandwidth can process.
		/// </summary>
		private const int DefaultPathCount = 12;

		private static double ieee80216ChannelFrequency = 4E9;

		private StandardChannels()
		{
		}

		/// <summary>
		/// Gets a new channel in its default state: multipath fading with the first path
		/// enabled.
		/// </summary>
		public static Channel Default
		{
			get
			{
				MultipathFadingChannel channel = new MultipathFadingChannel();
				for (int i = 0; i < DefaultPathCount; i++)
				{
					channel.Paths.Add(new MultipathFadingPath());
				}
				channel.Paths[0].Enabled = true;
				return channel;
			}
		}

		/// <summary>
		/// Gets or sets the carrier frequency, in Hz, that the IEEE 802.16 models turn their
		/// Doppler frequencies into vehicle speeds with.
		/// </summary>
		public static double Ieee80216ChannelFrequency
		{
			get { return ieee80216ChannelFrequency; }
			set { ieee80216ChannelFrequency = value; }
		}

		/// <summary>IEEE 802.16 SUI-1: flat terrain, light tree density.</summary>
		[StandardChannel("IEEE 802.16/SUI-1", JakesSpectralShape.Rounded)]
		public static Channel Sui1
		{
			get { return CreateSuiChannel(new double[] { 0, 0.4E-6, 0.9E-6 }, new double[] { 0, 15, 20 }, 4, new double[] { 0.4, 0.3, 0.5 }); }
		}

		/// <summary>IEEE 802.16 SUI-2: flat terrain, moderate tree density.</summary>
		[StandardChannel("IEEE 802.16/SUI-2", JakesSpectralShape.Rounded)]
		public static Channel Sui2
		{
			get { return CreateSuiChannel(new double[] { 0, 0.4E-6, 1.1E-6 }, new double[] { 0, 12, 15 }, 2, new double[] { 0.2, 0.15, 0.25 }); }
		}

		/// <summary>IEEE 802.16 SUI-3: hilly terrain, light tree density.</summary>
		[StandardChannel("IEEE 802.16/SUI-3", JakesSpectralShape.Rounded)]
		public static Channel Sui3
		{
			get { return CreateSuiChannel(new double[] { 0, 0.4E-6, 0.9E-6 }, new double[] { 0, 5, 10 }, 1, new double[] { 0.4, 0.3, 0.5 }); }
		}

		/// <summary>IEEE 802.16 SUI-4: hilly terrain, moderate tree density.</summary>
		[StandardChannel("IEEE 802.16/SUI-4", JakesSpectralShape.Rounded)]
		public static Channel Sui4
		{
			get { return CreateSuiChannel(new double[] { 0, 1.5E-6, 4E-6 }, new double[] { 0, 4, 8 }, 0, new double[] { 0.2, 0.15, 0.25 }); }
		}

		/// <summary>IEEE 802.16 SUI-5: hilly terrain, heavy tree density.</summary>
		[StandardChannel("IEEE 802.16/SUI-5", JakesSpectralShape.Rounded)]
		public static Channel Sui5
		{
			get { return CreateSuiChannel(new double[] { 0, 4E-6, 10E-6 }, new double[] { 0, 5, 10 }, 0, new double[] { 2.0, 1.5, 2.5 }); }
		}

		/// <summary>IEEE 802.16 SUI-6: hilly terrain, heavy tree density, long delays.</summary>
		[StandardChannel("IEEE 802.16/SUI-6", JakesSpectralShape.Rounded)]
		public static Channel Sui6
		{
			get { return CreateSuiChannel(new double[] { 0, 14E-6, 20E-6 }, new double[] { 0, 10, 14 }, 0, new double[] { 0.4, 0.3, 0.5 }); }
		}

		/// <summary>
		/// Builds a three-tap SUI channel. The first tap is Rician when the model gives it a
		/// K-factor (linear), the others Rayleigh. Each tap gets its own Doppler frequency: the
		/// paths of a channel outside a simulation share one vehicle speed, so the channel is built
		/// in a Jakes simulation, whose paths keep their own, until it replaces a project's channel.
		/// </summary>
		private static Channel CreateSuiChannel(double[] delays, double[] losses, double firstTapKFactor,
			double[] dopplerFrequencies)
		{
			MultipathFadingChannel channel = new MultipathFadingChannel();
			FadingSimulation simulation = new FadingSimulation();
			simulation.Method = SimulationMethod.Jakes;
			simulation.Channels.Add(channel);
			channel.CarrierFrequency = ieee80216ChannelFrequency;
			for (int i = 0; i < delays.Length; i++)
			{
				MultipathFadingPath path = new MultipathFadingPath();
				path.Delay = delays[i];
				path.Loss = losses[i];
				if (i == 0 && firstTapKFactor > 0)
				{
					path.FadingType = FadingType.Rician;
					path.RicianKFactor = 10.0 * Math.Log10(firstTapKFactor);
				}
				path.VehicleSpeed = dopplerFrequencies[i] * SpeedOfLight / ieee80216ChannelFrequency;
				path.Enabled = true;
				channel.Paths.Add(path);
			}
			return channel;
		}
	}
}
