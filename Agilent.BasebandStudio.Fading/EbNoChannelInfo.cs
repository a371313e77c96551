using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Represents information about an Eb/No channel.
	/// </summary>
	/// <remarks>EbNoChannelInfo is used in the user interface to list and configure the available Eb/No channels.</remarks>
	/// <seealso cref="EbNoChannel"/>
	/// <seealso cref="AdditiveWhiteGaussianNoiseEbNoSection"/>
	public class EbNoChannelInfo
	{
		private static Hashtable names;
		/// <summary>
		/// Maps each EbNoChannel value to the DisplayName on its enum field. Fields without exactly
		/// one DisplayNameAttribute get no entry, and their Name is then null.
		/// </summary>
		static EbNoChannelInfo()
		{
			names = new Hashtable();
			FieldInfo[] fieldInfoArray = typeof(EbNoChannel).GetFields();
			foreach (FieldInfo fieldInfo in fieldInfoArray)
			{
				object[] attributes = fieldInfo.GetCustomAttributes(typeof(DisplayNameAttribute), false);
				if (attributes.Length == 1)
				{
					DisplayNameAttribute displayNameAttribute = (DisplayNameAttribute)attributes[0];
					// Hashtable.Add throws on duplicate keys, so two enum names with the same
					// value would fail the type initializer.
					names.Add(Enum.Parse(typeof(EbNoChannel), fieldInfo.Name), displayNameAttribute.DisplayName);
				}
			}
		}

		private EbNoChannel identifier;
		private string name;
		/// <summary>
		/// bitRate defaults to 1000 so that a Custom channel made with the parameterless
		/// constructor already passes the greater-than-zero rule that the BitRate setter enforces.
		/// relativePower defaults to 0.
		/// </summary>
		private double relativePower, bitRate=1000;
		private bool isEcNo;

		/// <summary>
		/// Initializes a new instance of the EbNoChannelInfo class.
		/// </summary>
		public EbNoChannelInfo()
		{
			this.identifier = EbNoChannel.Custom;
			this.name = (string)names[EbNoChannel.Custom];
		}
		/// <summary>
		/// Rejects identifier values that are not named members of EbNoChannel, because such values
		/// would cast silently and give no name.
		/// </summary>
		internal EbNoChannelInfo(EbNoChannel identifier, double relativePower, double bitRate, bool isEcNo)
		{
			if (!Enum.IsDefined(typeof(EbNoChannel), identifier))
			{
				string message = "Identifier is not defined as one of the EbNoChannel values.";
				throw new InvalidEnumArgumentException(message, (int)identifier, typeof(EbNoChannel));
			}

			this.identifier = identifier;
			this.name = (string)names[identifier];
			this.relativePower = relativePower;
			this.bitRate = bitRate;
			this.isEcNo = isEcNo;
		}

		/// <summary>
		/// Indicates the Eb/No channel represented by this Eb/No channel info.
		/// </summary>
		/// <value>The Eb/No channel identifier for this Eb/No channel info.</value>
		/// <seealso cref="EbNoChannel"/>
		public EbNoChannel Identifier { get { return this.identifier; } }
		/// <summary>
		/// Indicates the name of this Eb/No channel.
		/// </summary>
		public string Name { get { return this.name; } }

		/// <summary>
		/// Gets or sets the relative power gain of this custom Eb/No channel.
		/// </summary>
		/// <exception cref="InvalidOperationException">Only set the RelativePower on custom Eb/No channels.</exception>
		/// <seealso cref="AdditiveWhiteGaussianNoiseEbNoSection"/>
		public double RelativePower
		{
			get { return this.relativePower; }
			set
			{
				// The value check comes before the Custom check, so a positive value on a
				// non-Custom channel reports the range error first. BitRate checks in the opposite
				// order.
				if (0 < value)
				{
					string message = "RelativePower must be less than or equal to zero.";
					throw new ArgumentOutOfRangeException("RelativePower", value, message);
				}
				if (EbNoChannel.Custom != this.Identifier)
					throw new InvalidOperationException("Can only set the RelativePower for Custom Eb/No Channels.");
				this.relativePower = value;
			}
		}

		/// <summary>
		/// Gets or sets the bit rate of this custom Eb/No channel.
		/// </summary>
		/// <remarks>
		/// This property is used to calculate AdditiveWhiteGaussianNoiseEbNoSection's an additive white Gaussian noise C/(I+N) level setting.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">Bit rate must be greater than zero.</exception>
		/// <exception cref="InvalidOperationException">Only set the BitRate on custom Eb/No channels.</exception>
		/// <seealso cref="AdditiveWhiteGaussianNoiseEbNoSection"/>
		public double BitRate
		{
			get { return this.bitRate; }
			set
			{
				if (EbNoChannel.Custom != this.Identifier)
					throw new InvalidOperationException("Can only set the BitRate for Custom Eb/No Channels.");
				// Also rejects zero. A NaN value passes this check.
				if (value <= 0)
				{
					string message = "BitRate must be greater than zero";
					throw new ArgumentOutOfRangeException("BitRate", value, message);
				}
				this.bitRate = value;
			}
		}
		/// <summary>
		/// Indicates whether this Eb/No channel represents an Ec/No channel.
		/// </summary>
		/// <seealso cref="AdditiveWhiteGaussianNoiseEbNoSection"/>
		public bool IsEcNo { get { return this.isEcNo; } }

		/// <summary>
		/// Returns the string representation of the Eb/No channel descriptor.
		/// </summary>
		/// <returns>A string representing the Eb/No channel descriptor.</returns>
		/// <seealso cref="EbNoChannelInfo.Name"/>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
