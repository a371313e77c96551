using System;
using System.Globalization;

namespace Agilent.SignalStudio
{
	/// <summary>
	/// Complex number in Cartesian form.<br/>
	/// Define a struct which can provide lots of complex values built in.
	/// </summary>
	[Serializable]
	public struct ComplexF : ICloneable , IComparable

	{
		/// <summary>
		/// Public mutable fields; the struct is copied on assignment, so changes to a copy do not
		/// reach the source.
		/// </summary>
		public float Real;
		public float Imag;

		#region ICloneable Member

		object ICloneable.Clone()
		{
			return new ComplexF(this);
		}

		#endregion

		#region IComparable 成员
		/// <summary>
		/// Ordering uses magnitude only, so 3+4i and 5 compare as equal while == reports them
		/// different.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}
			else if (obj is ComplexF)
			{
                return Magnitude.CompareTo(((ComplexF)obj).Magnitude);
			}
			else if (obj is double)
			{
                // Doubles are compared after widening the single-precision magnitude, so rounding
                // in the float can decide the result.
                return ((double)Magnitude).CompareTo((double)obj);
			}
			else if (obj is float)
			{
                return Magnitude.CompareTo((float)obj);
			}
			else
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
					"Type doesn't match in CompareTo(Object).")); 
			}
		}
        public static bool operator <(ComplexF a, ComplexF b)
        {
            return (a.CompareTo(b) < 0);
        }
        public static bool operator >(ComplexF a, ComplexF b)
        {
            return (a.CompareTo(b) > 0);
        }
		#endregion
        public override string ToString()
        {
            // Negative imaginary parts are printed as subtraction, for example "(1 - 2i)"; zero
            // prints "+ 0".
            if (this.Imag >= 0)
            {
                return string.Format(CultureInfo.InvariantCulture, "({0} + {1}i)", this.Real, this.Imag);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "({0} - {1}i)", this.Real, -this.Imag);
            }
        }

        public override int GetHashCode()
        {
            // Swapping Real and Imag gives the same hash, and 0 and -0 compare equal but may hash
            // differently.
            return Real.GetHashCode() ^ Imag.GetHashCode();
        }


		/// <summary>
        /// Creates a complex number.
		/// </summary>
		/// <param name="re">Real component.</param>
		/// <param name="im">Imaginary component.</param>
		public ComplexF(float re, float im)
		{
			Real=re;
			Imag=im;
		}
		/// <summary>
        /// Creates a complex number.
		/// </summary>
		/// <param name="c">Source complex number.</param>
        public ComplexF(ComplexF c)
		{
			Real=c.Real;
			Imag=c.Imag;
		}
		/// <summary>
        /// Magnitude.
		/// </summary>
        public float Magnitude
		{
			get 
			{
                // Squares are summed in float before widening, so components above about 1.8e19
                // overflow to infinity.
                return (float)Math.Sqrt(Real * Real + Imag * Imag);
			}
		}

        /// <summary>
        /// Magnitude squared (faster than <see cref="Magnitude" /> because sqrt() is a slow operation).
        /// </summary>
        public float MagnitudeSquared
        {
            get
            {
                return Real * Real + Imag * Imag;
            }
        }
		/// <summary>
        /// Phase.
		/// </summary>
		public float Phase
		{	
			get 
			{
				// Range is -pi to pi; zero gives 0.
				return (float)Math.Atan2(Imag, Real);
			}
		}


        /// <summary>
        /// Complex conjugate \f$ Z \rightarrow Z^* = |Z|e^{-j\theta} \f$;
        /// </summary>
        public ComplexF Conjugate
        {
            get
            {

                return new ComplexF(Real, -Imag);
            }
        }


        /// <summary>
        /// Complex square root.
        /// </summary>
        public ComplexF Sqrt
        {
            get 
            {
                // Principal root: for -4+0i, a=4, Real=sqrt(0)=0 and Imag=sqrt(4)=2, giving 2i.
                ComplexF val;

                double a = Math.Sqrt(Real * Real + Imag * Imag);

                val.Real = (float)Math.Sqrt(0.5 * (a + Real));

                // Imag's sign follows the input so the root stays in the right half plane; -0
                // counts as non-negative.
                if (Imag >= 0)
                {
                    val.Imag = (float)Math.Sqrt(0.5 * (a - Real));
                }
                else
                {
                    val.Imag = -(float)Math.Sqrt(0.5 * (a - Real));
                }


                return val;
            }
        }
		#region Operators

		/// <summary>
		/// Converts float to complex.
		/// </summary>
		/// <param name="x">Float number.</param>
		/// <returns>Complex number.</returns>
        public static explicit operator ComplexF(float x)
		{
            ComplexF val ;
			val.Real=x;
			val.Imag=0;
			return val;
		}

        /// <summary>
        /// Equal operation.
        /// </summary>
        /// <param name="a">Complex number.</param>
        /// <param name="b">Complex number.</param>
        /// <returns></returns>
        public static bool operator ==(ComplexF a, ComplexF b)
        {
            // Exact float comparison; NaN parts are never equal, even to themselves.
            return (a.Real == b.Real) && (a.Imag==b.Imag);
        }

        /// <summary>
        /// Not equal operation.
        /// </summary>
        /// <param name="a">Complex number.</param>
        /// <param name="b">Complex number.</param>
        /// <returns></returns>
        public static bool operator !=(ComplexF a, ComplexF b)
        {
            return (a.Real != b.Real) || (a.Imag != b.Imag);
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">Another object to compare to.</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if(obj == null) { return false; }

            if (obj is ComplexF)
            {
                ComplexF t = (ComplexF)obj;

                return this == t;
            }

            return false;

        }

		/// <summary>
		/// Unary plus the complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>The unchanged complex number.</returns>
        public static ComplexF operator +(ComplexF c)
		{
			return c;
		}

		/// <summary>
        /// Add Scalar right-side number to complex number.
		/// </summary>
		/// <param name="x">Float <c>x</c>.</param>
		/// <param name="c">Complex <c>c</c>.</param>
		/// <returns>Sum of <c>c</c> and <c>x</c> with real part x+c.real and imaginary part c.imag.</returns>
        public static ComplexF operator +(ComplexF c, float x)
		{	
            return new ComplexF(c.Real + x, c.Imag);
		}

		/// <summary>
        /// Add Scalar left-side number to complex number.
		/// </summary>
		/// <param name="x">Float <c>x</c>.</param>
		/// <param name="c">Complex <c>c</c>.</param>
		/// <returns>Sum of <c>c</c> and <c>x</c> with real part x+c.real and imaginary part c.imag.</returns>
        public static ComplexF operator +(float x, ComplexF c)
		{
            return new ComplexF(c.Real + x, c.Imag);
		}

		/// <summary>
		/// Add two complex numbers
		/// </summary>
		/// <param name="a">Complex <c>a</c>.</param>
		/// <param name="b">Complex <c>b</c>.</param>
		/// <returns>Sum of <c>a</c> and <c>b</c>.</returns>
        public static ComplexF operator +(ComplexF a, ComplexF b)
		{	
            ComplexF result ;
			result.Real=a.Real+b.Real;
			result.Imag=a.Imag+b.Imag;
			return result;
		}

		/// <summary>
		/// Unary minus the complex number.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <returns>Negative complex number.</returns>
        public static ComplexF operator -(ComplexF c)
		{	
            return new ComplexF(-c.Real, -c.Imag);
		}

		/// <summary>
        /// Subtract Scalar right-side number from complex number.
		/// </summary>
		/// <param name="x">Float <c>x</c>.</param>
		/// <param name="c">Complex <c>c</c>.</param>
		/// <returns>Difference of <c>c</c> and <c>x</c> with real part c.real-x and imaginary part c.imag.</returns>
        public static ComplexF operator -(ComplexF c, float x)
		{
            return new ComplexF(c.Real - x, c.Imag);
		}

		/// <summary>
        /// Subtract complex number from Scalar left-side number.
		/// </summary>
		/// <param name="x">Float <c>x</c>.</param>
		/// <param name="c">Complex <c>c</c>.</param>
        /// <returns>Difference of <c>x</c> and <c>c</c> with real part x-c.real and imaginary part -c.imag.</returns>
        public static ComplexF operator -(float x, ComplexF c)
		{
            return new ComplexF(x - c.Real, -c.Imag);
		}

		/// <summary>
		/// Subtract two complex numbers
		/// </summary>
		/// <param name="a">Complex <c>a</c>.</param>
		/// <param name="b">Complex <c>b</c>.</param>
		/// <returns>Difference of <c>a</c> and <c>b</c>.</returns>
        public static ComplexF operator -(ComplexF a, ComplexF b)
		{
            ComplexF result ;
			result.Real=a.Real-b.Real;
			result.Imag=a.Imag-b.Imag;
			return result;
		}

		/// <summary>
		/// mpy the complex number by a scalar factor.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <param name="x">Scalar factor.</param>
		/// <returns>Product of <c>c</c> and <c>x</c>.</returns>
        public static ComplexF operator *(ComplexF c, float x)
		{	
            ComplexF val ;
			val.Real=x*c.Real;
			val.Imag=x*c.Imag;
			return val;
		}

		/// <summary>
		/// mpy the complex number by a scalar factor.
		/// </summary>
		/// <param name="x">Scalar factor.</param>
		/// <param name="c">Complex number.</param>
		/// <returns>Product of <c>c</c> and <c>x</c>.</returns>
        public static ComplexF operator *(float x, ComplexF c)
		{
            ComplexF val ;
			val.Real=x*c.Real;
			val.Imag=x*c.Imag;
			return val;
		}

		/// <summary>
		/// mpy two complex numbers
		/// </summary>
		/// <param name="a">Complex <c>a</c>.</param>
		/// <param name="b">Complex <c>b</c>.</param>
		/// <returns>Product of <c>a</c> and <c>b</c>.</returns>
        public static ComplexF operator *(ComplexF a, ComplexF b)
		{
            ComplexF result ;
            result.Real = a.Real * b.Real - a.Imag * b.Imag;
            result.Imag = a.Real * b.Imag + a.Imag * b.Real;
			return result;
		}

		/// <summary>
		/// Divide operator divides complex number with float number.<br/>
		/// In the case of divide by zero, this method will throw an DivideByZeroException.
		/// </summary>
		/// <param name="c">Complex number.</param>
		/// <param name="x">Scalar number.</param>
		/// <returns>Quotient of <c>c</c> and <c>x</c>, a <see cref="ComplexF">ComplexF</see> number equal to (<c>c</c> * 1/<c>x</c>).</returns>
        public static ComplexF operator /(ComplexF c, float x)
		{	
			// Only the scalar division checks for zero; complex division by zero yields infinity
			// or NaN instead.
			if(x==0)
				throw new DivideByZeroException();
            ComplexF val ;
			val.Real=c.Real/x;
			val.Imag=c.Imag/x;
			return val;
		}

		/// <summary>
		/// Divide complex by another complex.
		/// </summary>
		/// <param name="a">complex.</param>
		/// <param name="b">complex.</param>
		/// <returns>complex.</returns>
        public static ComplexF operator /(ComplexF a, ComplexF b)
		{
            // Multiplies by the conjugate over |b|^2; for (1+2i)/(3+4i), t=1/25, giving (11+2i)/25
            // = 0.44+0.08i.
            float t = 1.0f / (b.Real * b.Real + b.Imag * b.Imag);
            ComplexF val;
            val.Real = (a.Real * b.Real + a.Imag * b.Imag) * t;
            val.Imag = (a.Imag * b.Real - a.Real * b.Imag) * t;
			return val;
		}

		#endregion 

        public ComplexF Pow(float exponent)
        {
            ComplexF r;


            // De Moivre: |z|^p = (|z|^2)^(p/2) and angle times p, so (0+1i) to the 2 gives roughly
            // -1+0i.
            double va = System.Math.Pow(this.Real * Real + Imag * Imag, exponent * 0.5);
            double ve = System.Math.Atan2(this.Imag, this.Real) * exponent;


            r.Real = (float)(va * System.Math.Cos(ve));
            r.Imag = (float)(va * System.Math.Sin(ve));

            return r;
        }

        public ComplexF Pow(ComplexF exponent)
        {


            double va2 = this.Real * Real + Imag * Imag;
            double ve2 = System.Math.Atan2(this.Imag, this.Real);
            // With z = r e^(i theta) and w = c+di, the magnitude is r^c e^(-d theta) and the angle
            // c theta + d ln r.
            double var = System.Math.Pow(va2, 0.5 * exponent.Real) * System.Math.Exp(-exponent.Imag * ve2);
            double ver = exponent.Real * ve2 + (exponent.Imag == 0 ? 0 : 0.5 * exponent.Imag * System.Math.Log(va2));

            return new ComplexF((float)(var * System.Math.Cos(ver)), (float)(var * System.Math.Sin(ver)));

        }


        /// <summary>
        /// Rotate complex number.
        /// </summary>
        /// <param name="radian">Angle of rotation.</param>
        /// <returns></returns>
        public ComplexF Rotate(float radian)
        {
            ComplexF val = new ComplexF(Real, Imag);

            val *= new ComplexF((float)System.Math.Cos((double)radian),
               (float)System.Math.Sin(radian));

            return val;
        }
  

        /// <summary>
        /// Mutates this instance in place; calling it on a copy leaves the original unchanged.
        /// </summary>
        public void Normalize()
        {
            float len = (float)System.Math.Sqrt(Real * Real + Imag * Imag);

            if(len == 0)
            {
                string msg = string.Format(CultureInfo.InvariantCulture,
                    "Attempt to normalize complex number equal to zero.");
                throw new DivideByZeroException(msg);
            }

            this.Real /= len;  
            this.Imag /= len;
        }

        public static ComplexF FromPolarComplexF(float mag, float phase)
        {
            return new ComplexF((float)(System.Math.Cos(phase) * mag), 
                (float)(System.Math.Sin(phase) * mag));
        }

        /// <summary>
        /// Uses the current culture for signs and separators.
        /// </summary>
        public static ComplexF Parse(string s)
        {
            return Parse(s, null);
        }

        public static ComplexF Parse(string s, IFormatProvider provider)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            if (s.Length == 0)
            {
                throw new System.FormatException("not a valid string for ComplexF to Parse");
            }

            if (provider == null)
            {
                provider = NumberFormatInfo.CurrentInfo;
            }

            NumberFormatInfo numFormat = NumberFormatInfo.GetInstance(provider);

            // Works on a fixed-length array; characters are blanked to spaces instead of removed,
            // so length never changes.
            char[] cs = s.ToCharArray();

            string garbage = "()[]*";
            Replace(cs, garbage.ToCharArray(), ' ');

            // Shifts left one place per iteration until the first character is not a space,
            // removing at most Length leading spaces.
            for (int i = 0; i < cs.Length; i++)
            {
                if (cs[0] == ' ')
                {
                    for (int j = 1; j < cs.Length; j++)
                    {
                        cs[j - 1] = cs[j];
                    }
                    cs[cs.Length - 1] = ' ';
                }
            }

            // Joins "- 3" into "-3" so a sign is found directly before its digits.
            RemoveSpacesAfterSignBeforeDigit(cs, numFormat);

            int index = IndexOfAny(cs, new char[] { 'i', 'j' });

            // The group separator, not the decimal one, is taken as the split between real and
            // imaginary parts; with a comma separator "1,2i" splits there.
            char groupSeparator = numFormat.NumberGroupSeparator[0];
            int separatorIndex = IndexOf(cs, groupSeparator);

            if (index >= 0)
            {
                if (separatorIndex >= 1 && separatorIndex < index)
                {
                    return MakeComplexF(cs, separatorIndex, numFormat, true);
                }
                else
                {
                    // Without a separator, the last sign before 'i' splits the parts, as in "3-4i"
                    // split at the '-'.
                    int i2 = LastIndexOfAny(cs, new char[] { numFormat.PositiveSign[0], numFormat.NegativeSign[0] });
                    if (i2 > index)
                    {
                        i2 = -1;
                    }
                    if (i2 > 0)
                    {
                        bool containsDigit = false;
                        // A sign only splits when a digit precedes it; otherwise "-4i" would be
                        // read as a real part and a bare sign.
                        for (int i = 0; i < i2; i++)
                            if (IsDigit(cs[i]))
                                containsDigit = true;

                        if (containsDigit)
                            return MakeComplexF(cs, i2, numFormat, true);
                    }

                    Replace(cs, new char[] { 'i', 'j', groupSeparator }, ' ');

                    string ss = new string(cs).Trim();
                    // A bare "i" means 1i and a lone sign means plus or minus 1i.
                    if (ss.Length == 0)
                    {
                        ss = "1";
                    }
                    else if (ss == numFormat.NegativeSign ||
                        ss == numFormat.PositiveSign)
                    {
                        ss += "1";
                    }

                    return new ComplexF(0, float.Parse(ss, numFormat));
                }

            }
            else
            {
                // Without 'i', a space between two numbers splits them, so "3 4" gives 3+4i.
                if (separatorIndex < 0)
                    separatorIndex = IndexOf(cs, ' ');

                if (separatorIndex < 0)
                {
                    string ss = new string(cs);
                    return new ComplexF(float.Parse(ss, numFormat), 0);
     
                }
                else
                {
                    return MakeComplexF(cs, separatorIndex, numFormat, false);
                }
            }
        }
        /// <summary>
        /// For each sign, pulls following characters left over the spaces until a non-space arrives
        /// or only spaces remain.
        /// </summary>
        private static void RemoveSpacesAfterSignBeforeDigit(char[] c, NumberFormatInfo info)
        {
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == info.NegativeSign[0] || c[i] == info.PositiveSign[0])
                {
                    int j = i + 1;
                    while (j < c.Length && c[j] == ' ')
                    {
                        bool blanked = true;
                        for (int n = j; n + 1 < c.Length; n++)
                        {
                            c[n] = c[n + 1];
                            if (c[n] != ' ')
                                blanked = false;
                            c[n + 1] = ' ';
                        }
                        if (blanked)
                            break;
                    }
                }
            }
        }
        private static void Replace(char[] c, char[] oldValue, char newValue)
        {
            foreach (char old in oldValue)
            {
                for (int i = 0; i < c.Length; i++)
                {
                    if (c[i] == old)
                        c[i] = newValue;
                }
            }
        }
        private static int IndexOfAny(char[] c, char[] pattern)
        {
            for (int i = 0; i < c.Length; i++)
            {
                for (int j = 0; j < pattern.Length; j++)
                {
                    if (c[i] == pattern[j])
                        return i;
 
                }
            }
            return -1;
        }
        private static int LastIndexOfAny(char[] c, char[] pattern)
        {
            for (int i = c.Length - 1; i >= 0; i--)
            {
                for (int j = 0; j < pattern.Length; j++)
                {
                    if (c[i] == pattern[j])
                        return i;

                }
            }
            return -1;
        }
        private static int IndexOf(char[] c, char pattern)
        {
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == pattern)
                    return i;
            }

            return -1;
        }
        private static bool IsDigit(char c)
        {
            return '0' <= c && c <= '9';
        }
        /// <summary>
        /// Splits at the index; the part from it on, including any sign there, is the imaginary
        /// part; an empty real part reads as 0.
        /// </summary>
        private static ComplexF MakeComplexF(char[] c, int ixSeperator, NumberFormatInfo info, bool containsIJ)
        {
            string ss = "ij" + info.NumberGroupSeparator;

            Replace(c, ss.ToCharArray(), ' ');

            char[] c2 = SubCharArray(c, 0, ixSeperator);
            char[] c3 = SubCharArray(c, ixSeperator, c.Length - ixSeperator);

            string str1 = new string(c2).Trim();

            if (str1.Length == 0)
            {
                str1 = "0";
            }

            float re = float.Parse(str1, info);

            RemoveSpacesAfterSignBeforeDigit(c3, info);

            string str3 = new string(c3).Trim();
            // An empty imaginary part means 1 when 'i' was present and 0 otherwise.
            if (str3.Length == 0)
            {
                if (containsIJ)
                    str3 = "1";
                else
                    str3 = "0";
            }
            else if ((containsIJ && str3 == info.NegativeSign) || str3 == info.PositiveSign)
            {
                str3 += "1";
            }

            float im = float.Parse(str3, info);

            return new ComplexF(re, im);
        }
        private static char[] SubCharArray(char[] c, int index, int length)
        {
            char[] result = new char[length];
            Array.Copy(c, index, result, 0, length);
            return result;
        }


        /// <summary>
        /// Zero complex, (0,0i).
        /// </summary>
        public static ComplexF Zero
        {
            get
            {
                return new ComplexF(0,0);
            }
        }

        /// <summary>
        /// Imaginary unit complex, (0,1i).
        /// </summary>
        public static ComplexF I
        {
            get
            {
                return new ComplexF(0, 1);
            }
        }
	}
}
