using System;
using System.ComponentModel;
using System.Reflection;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Represents the feature and version of the object when
	/// checking licenses.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class LicensedFeatureAttribute : Attribute
	{
		/// <summary>
		/// Creates a <see cref="LicensedFeatureAttribute"/> for a
		/// specified baseband feature and version.
		/// </summary>
		/// <param name="feature">The baseband feature to be verified.</param>
		/// <param name="version">The version of the baseband feature.</param>
		public LicensedFeatureAttribute(string feature, string version)
		{
			// A null argument keeps the empty-string default, so both fields are never null after
			// construction.
			if (feature != null)
				featureValue = feature;
			if (version != null)
				this.version = version;
		}

		/// <summary>
		/// Gets the feature and version from a specified <see cref="Type"/>.
		/// </summary>
		/// <param name="type">A <see cref="Type"/> representing a type to get feature
		/// and version from.</param>
		/// <param name="instance">An <see cref="Object"/> representing the object on which to throw
		/// a <see cref="LicenseException"/>.</param>
		/// <param name="feature">The feature value extracted from the specified type.</param>
		/// <param name="version">The version value extracted from the specified type.</param>
		public static void GetFeatureAndVersion(Type type, object instance, out string feature, out string version)
		{
			// The inherit flag is false, so an attribute declared only on a base class is not
			// found and this throws.
			object[] feaAttribs = type.GetCustomAttributes(typeof(LicensedFeatureAttribute), false);
			if (feaAttribs.Length == 0)
				throw new LicenseException(type, instance, "The licensed class must have a feature attribute");
			// The public fields are read by reflection using their names, so renaming either field
			// breaks this lookup.
			FieldInfo feaInfo = feaAttribs[0].GetType().GetField("featureValue");
			feature = (string)feaInfo.GetValue(feaAttribs[0]);
			feaInfo = feaAttribs[0].GetType().GetField("version");
			version = (string)feaInfo.GetValue(feaAttribs[0]);
		}

		public static LicensedFeatureAttribute GetFeatureAttribute(Type type, object instance)
		{
			object[] feaAttribs = type.GetCustomAttributes(typeof(LicensedFeatureAttribute), false);
			if (feaAttribs.Length == 0)
				throw new LicenseException(type, instance, "The licensed class must have a feature attribute");
			return feaAttribs[0] as LicensedFeatureAttribute;
		}

		public override int GetHashCode()
		{
			// The hash uses plain concatenation, so equal attributes always hash alike.
			return (featureValue + version).GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj is LicensedFeatureAttribute)
			{
				LicensedFeatureAttribute lfa = obj as LicensedFeatureAttribute;
				// The comparison is case-sensitive on both version and feature.
				if (	String.Compare(this.version, lfa.version, false) == 0 
					&& String.Compare(this.featureValue, lfa.featureValue, false) ==0)
					return true;
				return false;
			}
			else return false;
		}

		#region public fields
		/// <summary>
		/// Represents the baseband feature.
		/// </summary>
		public string featureValue = "";
		/// <summary>
		/// Represents the baseband version.
		/// </summary>
		public string version = "";
		#endregion
	}
}
