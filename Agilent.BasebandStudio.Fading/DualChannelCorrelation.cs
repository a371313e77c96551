//---------------------------------------------------------------------
//
// File: "DualChannelCorrelation.cs"
//
// Description:
//    Dual channel correlation object
//
//---------------------------------------------------------------------
using System;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Correlation coefficients for dual channel applications
	/// </summary>
	[Serializable]
	public sealed class DualChannelCorrelation
	{
		#region Exceptions
		/// <summary>
		/// Thrown by AccessCoefficient when a coefficient cannot be used; LastValue carries the
		/// value stored for that path at the moment the check failed, so a caller can still show
		/// it.
		/// </summary>
		public class DualChannelNotApplicableException: ApplicationException
		{
			public readonly double LastValue;
			public DualChannelNotApplicableException(string message, double lastValue)
				: base(message)
			{
				LastValue = lastValue;
			}
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// One coefficient per path index, sized from the MaxPaths of a temporary
		/// MultipathFadingChannel; entries start at 0.
		/// </summary>
		private double[] coefficients = new double[new MultipathFadingChannel().MaxPaths];

		private bool enabled = false;
		#endregion // Private Fields

		#region Private Fields
		private readonly FadingSimulation fadingSimulation;

		/// <summary>
		/// Privately held and immutable FadingSimulation object.
		/// </summary>
		public FadingSimulation FadingSimulation
		{
			get {return this.fadingSimulation;}
		}
		#endregion // Private Fields

		#region Life Cycle
		internal DualChannelCorrelation (FadingSimulation owner)
		{
			if (owner == null) {
				string message = "Cannot create DualChannelCorrelation object for null FadingSimulation";
				throw new ArgumentNullException("owner", message);
			}

			this.fadingSimulation = owner;
		}

		/// <summary>
		/// Copies the state of another instance but binds to a new owner.
		/// </summary>
		internal DualChannelCorrelation (
			FadingSimulation owner,
			DualChannelCorrelation original)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			if (original == null)
			{
				throw new ArgumentNullException("original");
			}

			this.fadingSimulation = owner;

			// The array is cloned so that later coefficient changes on the copy leave the original
			// untouched.
			this.coefficients = (double[])original.coefficients.Clone();
			this.enabled = original.enabled;
		}
		#endregion

		/// <summary>
		/// Only checks that the owner has at least two channels; channel and path state are left to
		/// AccessCoefficient.
		/// </summary>
		public bool IsDualChannelApplicable
		{
			get {
				if (fadingSimulation == null || fadingSimulation.Channels == null)
					return false;
				if (fadingSimulation.Channels.Count <= 1)
					return false;
				return true;
			}
		}
		public bool IsCoefficientApplicable(int pathIndex)
		{
			if (!IsDualChannelApplicable)
				return false;

			// Any exception from the checks, including an index outside the coefficient array,
			// turns into false here.
			try
			{
				AccessCoefficient(pathIndex);
			}
			catch
			{
				return false;
			}

			return true;
		}

		#region PublicProperties
		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				// Assigning the current value does nothing, so no Modified event is raised.
				if (value != this.enabled)
				{
					this.enabled = value;
					this.RaiseModified();
					// Turning this on switches off the owner's N-channel correlation, so the two
					// are not left enabled together.
					if (this.enabled == true)
						this.fadingSimulation.NChannelCorrelation.Enabled = false;
				}
			}
		}

		public double this[int pathIndex]
		{
			get	{
				// The read runs the same checks as the write, so reading also throws while
				// dual-channel use is not applicable.
				AccessCoefficient(pathIndex);

				return this.coefficients[pathIndex]; }
			set
			{
				AccessCoefficient(pathIndex);

				// The range is 0 to 1 inclusive: 0.5 is stored, while 1.2 or -0.1 throws before
				// the array is touched.
				if (value < 0 || value > 1)
				{
					string message = "Correlation coefficient value must be greater than or equal to zero and less than or equal to one.";
					throw new ArgumentOutOfRangeException("value", message);
				}

				this.coefficients[pathIndex] = value;

				this.RaiseModified();
			}
		}
		#endregion

		void RaiseModified()
		{
			if (this.fadingSimulation != null)
				this.fadingSimulation.RaiseModified();
		}


		/// <summary>
		/// Validates a path index and throws on the first failing check, in this order: channel
		/// count, channel one enabled, channel two enabled, both paths multipath, both paths
		/// enabled.
		/// </summary>
		void AccessCoefficient(int pathIndex)
		{
			// Read first, so an index outside the array throws IndexOutOfRangeException before any
			// channel check.
			double val = coefficients[pathIndex];

			if (this.fadingSimulation.Channels.Count <= 1)
				throw new DualChannelNotApplicableException(
					"Fading Simulation Should Have At Least Two Channels",
					val);
			if (this.fadingSimulation.Channels[0].Enabled == false)
				throw new DualChannelNotApplicableException(
					"Channel One Need to be Turned On",
					val);
			if (this.fadingSimulation.Channels[1].Enabled == false)
				throw new DualChannelNotApplicableException(
					"Channel Two Need to be Turned On",
					val);

			if (!(fadingSimulation.Channels[0].Paths[pathIndex] is MultipathFadingPath))
				throw new DualChannelNotApplicableException(
					"Channel One, Path " + pathIndex.ToString() + "should be a MutipathFadingPath",
					val);
			if (!(fadingSimulation.Channels[1].Paths[pathIndex] is MultipathFadingPath))
				throw new DualChannelNotApplicableException(
					"Channel Two, Path " + pathIndex.ToString() + "should be a MutipathFadingPath",
					val);

			if (fadingSimulation.Channels[0].Paths[pathIndex].Enabled == false)
				throw new DualChannelNotApplicableException(
					"Channel One, Path " + pathIndex.ToString() + "is not Enabled",
					val);
			if (fadingSimulation.Channels[1].Paths[pathIndex].Enabled == false)
				throw new
					DualChannelNotApplicableException(
					"Channel Two, Path " + pathIndex.ToString() + "is not Enabled",
					val);
		}

	}
}
