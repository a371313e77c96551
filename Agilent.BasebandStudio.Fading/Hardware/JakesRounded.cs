/*
 * Looks up a precomputed set of normalized oscillator frequencies for a given oscillator count.
 * The sets are held in a static read-only table built once by the static constructor.
 * GetOscillatorFrequencies checks the count against the table size and returns a copy of the
 * matching set.
 */
namespace Agilent.BasebandStudio.Fading.Hardware {
	using System;
	using System.Collections;

	/// <summary>
	/// Computes normalized oscillator frequencies that "round" the Jakes power
	/// spectrum.  That is, they define the Gaussian quadratures that can be used
	/// to reasonably approximate the continuous Jakes power spectrum in the limit
	/// of high oscillator count.
	/// </summary>
	internal sealed class JakesRounded {
		#region Fields.
		/// <summary>
		/// The oscillator frequencies corresponding to the Jakes power spectrum.
		/// </summary>
		static readonly ArrayList oscillatorFrequencies = null;

		/// <summary>
		/// The array for count n is named with n−1 and holds n ascending values that end in 1.0.
		/// </summary>
		static readonly double[] jakes00 = { 1.0 };
		static readonly double[] jakes01 = { 0.1989405503, 1.0 };
		static readonly double[] jakes02 = { 0.1176144554, 0.3803536303, 1.0 };
		static readonly double[] jakes03 = { 0.08368188891, 0.259921177, 0.4740523384, 1.0 };
		static readonly double[] jakes04 = { 0.06498224474, 0.1989405503, 0.3473614449, 0.5344569675, 1.0 };
		static readonly double[] jakes05 = { 0.05312461468, 0.1615146057, 0.277141144 , 0.4085921792, 0.5778657129, 1.0 };
		static readonly double[] jakes06 = { 0.04493089407, 0.1360739795, 0.231393774, 0.3350547259, 0.4547853308, 0.6111618857, 1.0 };
		static readonly double[] jakes07 = { 0.03892887227, 0.1176144554, 0.1989405503, 0.2852801154, 0.3803536303, 0.4913667073, 0.6378397402, 1.0 };
		static readonly double[] jakes08 = { 0.03434238715, 0.1035930255, 0.1746232786, 0.2489277045, 0.328616774, 0.417144458, 0.5213447328, 0.6598912592, 1.0 };
		static readonly double[] jakes09 = { 0.03072325078, 0.09257366879, 0.155682116, 0.2210567739, 0.2900239924, 0.3645355161, 0.4478607101, 0.5465448334, 0.6785557843, 1.0 };
		static readonly double[] jakes10 = { 0.02779449559, 0.08368188891, 0.140492223, 0.1989405503, 0.259921177, 0.3246569997, 0.3949909658, 0.4740523384, 0.5681495145, 0.6946421421, 1.0 };
		static readonly double[] jakes11 = { 0.02537571171, 0.07635383896, 0.1280295239, 0.1809297355, 0.2356892321, 0.293130822, 0.3544065199, 0.4212779622, 0.4967616116, 0.5869645351, 0.7086999505, 1.0 };
		static readonly double[] jakes12 = { 0.02334433011, 0.07020926697, 0.1176144554, 0.1659602068, 0.2157150462, 0.2674622176, 0.3219752565, 0.3803536303, 0.4442944486, 0.5167195931, 0.6035608925, 0.721146565, 1.0 };
		static readonly double[] jakes13 = { 0.02161415654, 0.06498224474, 0.1087773926, 0.1533112748, 0.1989405503, 0.2460954479, 0.2953233846, 0.3473614449, 0.4032678287, 0.464686249, 0.5344569675, 0.6183562092, 0.7322924236, 1.0 };
		#endregion Fields.
		#region Constructors.
		/// <summary>
		/// Order matters here: position i in the list must hold the set for i+1 oscillators, which
		/// the lookup relies on.
		/// </summary>
		static JakesRounded() {
			ArrayList t = new ArrayList();
			t.Add(jakes00);
			t.Add(jakes01);
			t.Add(jakes02);
			t.Add(jakes03);
			t.Add(jakes04);
			t.Add(jakes05);
			t.Add(jakes06);
			t.Add(jakes07);
			t.Add(jakes08);
			t.Add(jakes09);
			t.Add(jakes10);
			t.Add(jakes11);
			t.Add(jakes12);
			t.Add(jakes13);
			// The read-only wrapper stops the list itself from changing; the arrays inside it are
			// still mutable, which is why the lookup returns a clone.
			oscillatorFrequencies = ArrayList.ReadOnly(t);
		}
		/// <summary>
		/// The private constructor blocks instances; only the static members are used.
		/// </summary>
		JakesRounded() {
		}
		#endregion Constructors.
		#region Properties.
		#endregion Properties.
		#region Methods.
		/// <summary>
		/// Valid counts run from 1 to the number of stored sets, 14. For example, a count of 3
		/// reads index 2, which is jakes02, and returns its three values.
		/// </summary>
		internal static double[] GetOscillatorFrequencies(int numberOfOscillators) {
			string msg;
			if(numberOfOscillators < 1) {
				msg = "numberOfOscillators must be greater than or equal to 1.";
				throw new ArgumentOutOfRangeException("numberOfOscillators", numberOfOscillators, msg);
			}
			// For safety reasons, we restrict the number of produced oscillator frequencies
			// to the number of sample frequencies that have been precomputed.
			if(numberOfOscillators > oscillatorFrequencies.Count) {
				msg = "numberOfOscillators must be less than or equal to ";
				msg += oscillatorFrequencies.Count.ToString();
				throw new ArgumentOutOfRangeException("numberOfOscillators", numberOfOscillators, msg);
			}
			double[] oscillatorList = (double[]) oscillatorFrequencies[numberOfOscillators - 1];
			// Returns a copy, so a caller that changes the result cannot alter the shared table.
			return (double[]) oscillatorList.Clone();
		}
		#endregion Methods.
	}
}
