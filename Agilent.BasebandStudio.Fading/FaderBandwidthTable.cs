using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// The configurations the fader hardware of a <see cref="Channel"/> can run in. Each row
	/// decimates the channel's data rate by a fixed factor: the narrower the fader bandwidth, the
	/// more paths the hardware processes in the time it gains. A second N5101A doubles the paths of
	/// every row.
	/// </summary>
	public class FaderBandwidthTable
	{
		/// <summary>
		/// Share of the decimated data rate that the fader filters pass; at the top data rate of
		/// 100 MHz and no decimation this gives the 80 MHz maximum fader bandwidth.
		/// </summary>
		private const double PassBandFraction = 0.8;

		/// <summary>
		/// Paths one N5101A processes at the full data rate, and at most.
		/// </summary>
		private const int PathsAtFullRate = 12;
		private const int MaxPathsPerN5101A = 48;

		/// <summary>
		/// The Ruby FIR interpolates by up to 16; beyond that it interpolates by 4 and the CIC
		/// filter does the rest.
		/// </summary>
		private const int MaxRubyInterpolation = 16;
		private const int RubyInterpolationWithCic = 4;

		/// <summary>
		/// Latency of the fader pipeline in data-rate clock periods, and of the interpolation
		/// filters in decimated samples.
		/// </summary>
		private const double PipelineLatencyClocks = 128.0;
		private const double FilterLatencySamples = 32.0;

		private static readonly int[] DecimationFactors = new int[] {
			1, 2, 3, 4, 5, 6, 8, 10, 12, 16, 20, 24, 32, 40, 48, 64, 80, 96,
			128, 160, 192, 256, 320, 384, 512, 640, 768, 1024 };

		private readonly Channel channel;
		private readonly ReadOnlyCollection<FaderBandwidthRow> rows;
		private int currentRow;
		private bool dualN5101AModeEnabled;

		/// <summary>
		/// Raised when <see cref="CurrentRow"/> changes.
		/// </summary>
		public event EventHandler CurrentRowChanged;

		/// <summary>
		/// Raised when <see cref="DualN5101AModeEnabled"/> changes.
		/// </summary>
		public event EventHandler DualN5101AModeEnabledChanged;

		/// <summary>
		/// Creates the table of the given channel; its fader bandwidths follow the channel's
		/// <see cref="Channel.DataRate"/>.
		/// </summary>
		public FaderBandwidthTable(Channel channel)
		{
			if (channel == null) throw new ArgumentNullException("channel");
			this.channel = channel;

			List<FaderBandwidthRow> list = new List<FaderBandwidthRow>();
			for (int i = 0; i < DecimationFactors.Length; i++)
			{
				list.Add(new FaderBandwidthRow(this, DecimationFactors[i], i));
			}
			this.rows = list.AsReadOnly();
		}

		/// <summary>
		/// Gets the rows, widest fader bandwidth first.
		/// </summary>
		public ReadOnlyCollection<FaderBandwidthRow> Rows
		{
			get { return this.rows; }
		}

		/// <summary>
		/// Gets the row at the given index.
		/// </summary>
		public FaderBandwidthRow this[int index]
		{
			get { return this.rows[index]; }
		}

		/// <summary>
		/// Gets or sets the index of the row the hardware is configured for.
		/// </summary>
		public int CurrentRow
		{
			get { return this.currentRow; }
			set
			{
				if (value < 0 || value >= this.rows.Count)
				{
					throw new ArgumentOutOfRangeException("CurrentRow", value,
						"The row must be an index into the fader bandwidth table.");
				}
				if (value != this.currentRow)
				{
					this.currentRow = value;
					if (CurrentRowChanged != null) CurrentRowChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the channel runs on two N5101A cards, which doubles the paths of
		/// every row.
		/// </summary>
		public bool DualN5101AModeEnabled
		{
			get { return this.dualN5101AModeEnabled; }
			set
			{
				if (value != this.dualN5101AModeEnabled)
				{
					this.dualN5101AModeEnabled = value;
					if (DualN5101AModeEnabledChanged != null) DualN5101AModeEnabledChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the fader bandwidth of the current row, in Hz.
		/// </summary>
		public double FaderBandwidth
		{
			get { return this.rows[this.currentRow].FaderBandwidth; }
		}

		/// <summary>
		/// Gets the paths the current row can process.
		/// </summary>
		public int MaxPathsPerChannel
		{
			get { return this.rows[this.currentRow].MaxPathsPerChannel; }
		}

		/// <summary>
		/// Gets the widest fader bandwidth of the rows that can process the channel's paths.
		/// </summary>
		public double MaxFaderBandwidth
		{
			get
			{
				double max = 0.0;
				foreach (FaderBandwidthRow row in this.rows)
				{
					if (row.MaxPathsPerChannel >= this.channel.Paths.Count)
					{
						max = Math.Max(max, row.FaderBandwidth);
					}
				}
				return max;
			}
		}

		/// <summary>
		/// Gets the approximate delay, in seconds, that the fader adds at the current row.
		/// </summary>
		public double ApproximateLatency
		{
			get
			{
				int decimationFactor = this.rows[this.currentRow].DecimationFactor;
				return (PipelineLatencyClocks + FilterLatencySamples * decimationFactor)
					/ this.channel.DataRate;
			}
		}

		/// <summary>
		/// Finds the narrowest row that passes the target fader bandwidth and can process the
		/// channel's paths.
		/// </summary>
		/// <param name="targetFaderBandwidth">The fader bandwidth to pass, in Hz.</param>
		/// <returns>The index of the row, or -1 when no row fits.</returns>
		public int FindRowForTargetFaderBandwidth(double targetFaderBandwidth)
		{
			int found = -1;
			for (int i = 0; i < this.rows.Count; i++)
			{
				FaderBandwidthRow row = this.rows[i];
				if (row.FaderBandwidth >= targetFaderBandwidth &&
					row.MaxPathsPerChannel >= this.channel.Paths.Count &&
					(found == -1 || row.FaderBandwidth < this.rows[found].FaderBandwidth))
				{
					found = i;
				}
			}
			return found;
		}

		/// <summary>
		/// Gets, for each number of paths the hardware offers, the row with the widest fader
		/// bandwidth: the paths-bandwidth configurations to choose from.
		/// </summary>
		public FaderBandwidthRow[] GetMaxPathsMaxBandwidthRows()
		{
			List<FaderBandwidthRow> result = new List<FaderBandwidthRow>();
			foreach (FaderBandwidthRow row in this.rows)
			{
				int index = result.FindIndex(delegate(FaderBandwidthRow r) { return r.MaxPathsPerChannel == row.MaxPathsPerChannel; });
				if (index == -1)
				{
					result.Add(row);
				}
				else if (row.FaderBandwidth > result[index].FaderBandwidth)
				{
					result[index] = row;
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// One configuration of the fader hardware: the decimation of the data rate and the
		/// output filter settings that interpolate back to it.
		/// </summary>
		public class FaderBandwidthRow
		{
			private readonly FaderBandwidthTable table;
			private readonly int decimationFactor;
			private readonly int rubyFilterCoefficientSet;

			internal FaderBandwidthRow(FaderBandwidthTable table, int decimationFactor,
				int rubyFilterCoefficientSet)
			{
				this.table = table;
				this.decimationFactor = decimationFactor;
				this.rubyFilterCoefficientSet = rubyFilterCoefficientSet;
			}

			/// <summary>
			/// Gets the fader bandwidth of the row at the channel's data rate, in Hz.
			/// </summary>
			public double FaderBandwidth
			{
				get { return PassBandFraction * this.table.channel.DataRate / this.decimationFactor; }
			}

			/// <summary>
			/// Gets the paths the hardware processes in this row.
			/// </summary>
			public int MaxPathsPerChannel
			{
				get
				{
					int paths = Math.Min(MaxPathsPerN5101A, PathsAtFullRate * this.decimationFactor);
					return this.table.DualN5101AModeEnabled ? 2 * paths : paths;
				}
			}

			/// <summary>
			/// Gets the factor by which the data rate is decimated.
			/// </summary>
			public int DecimationFactor
			{
				get { return this.decimationFactor; }
			}

			/// <summary>
			/// Gets the interpolation of the Ruby FIR filter.
			/// </summary>
			public int RubyInterpolationFactor
			{
				get { return this.decimationFactor <= MaxRubyInterpolation ? this.decimationFactor : RubyInterpolationWithCic; }
			}

			/// <summary>
			/// Gets the right shift that makes up for the gain of the Ruby interpolation.
			/// </summary>
			public int RubyBitShifter
			{
				get { return (int)Math.Ceiling(Math.Log(RubyInterpolationFactor, 2.0)); }
			}

			/// <summary>
			/// Gets the interpolation of the CIC filter; 0 when the CIC filter is bypassed.
			/// </summary>
			public int CicFilterInterpolationFactor
			{
				get { return this.decimationFactor <= MaxRubyInterpolation ? 0 : this.decimationFactor / RubyInterpolationWithCic; }
			}

			/// <summary>
			/// Gets the Ruby FIR coefficient set (0 to 63) of this row.
			/// </summary>
			public int RubyFilterCoefficientSet
			{
				get { return this.rubyFilterCoefficientSet; }
			}
		}
	}
}
