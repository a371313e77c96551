using System;

namespace Agilent.SignalStudio
{
	/// <summary>
	/// Complex number in Cartesian form with double precision; the double counterpart of ComplexF.
	/// Public mutable fields, laid out as Real then Imag (16 bytes), as Function.Copy expects.
	/// </summary>
	[Serializable]
	public struct Complex
	{
		public double Real;
		public double Imag;

		public Complex(double real, double imag)
		{
			Real = real;
			Imag = imag;
		}

		public double MagnitudeSquared
		{
			get { return Real * Real + Imag * Imag; }
		}

		public static Complex operator +(Complex a, Complex b)
		{
			return new Complex(a.Real + b.Real, a.Imag + b.Imag);
		}

		public static Complex operator -(Complex a, Complex b)
		{
			return new Complex(a.Real - b.Real, a.Imag - b.Imag);
		}

		public static Complex operator *(Complex a, Complex b)
		{
			return new Complex(a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real);
		}

		public static Complex operator *(Complex a, double f)
		{
			return new Complex(a.Real * f, a.Imag * f);
		}

		public static Complex operator /(Complex a, double f)
		{
			return new Complex(a.Real / f, a.Imag / f);
		}
	}
}
