/*
 * Supplies BitsBase with the public instance fields of a type that carry BitsAttribute, in the
 * order GetFields returns them. It reads and writes those fields by reflection through that index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
	public class BitsField : BitsBase
	{
        private FieldInfo[] info;

        /// <summary>
        /// Keeps only attributed fields and checks each one's type and width. Names map to fields
        /// and to positions shared with count, which MakeCount sets before any packing. A type with
        /// no such field throws, naming the type.
        /// </summary>
        public BitsField(Type targetType) : base(targetType)
        {
            if (targetType == null) throw new ArgumentNullException("targetType");

            ArrayList   fiArray     = new ArrayList();
            ArrayList   countArray  = new ArrayList();
            FieldInfo[] field       = targetType.GetFields(BindingFlags.Instance | BindingFlags.Public);
            foreach (FieldInfo fi in field)
            {
                AttributeCollection attrs   = new AttributeCollection(fi.GetCustomAttributes(typeof(Attribute), true) as Attribute[]);
                BitsAttribute       ab      = attrs[typeof(BitsAttribute)] as BitsAttribute;
                if (ab != null)
                {
                    VerifyType(fi.FieldType, ab);
                    HashMember[fi.Name] = fi;
                    // The position is taken before Add, so it equals the field's index in info and
                    // count.
                    HashIndex[fi.Name]  = fiArray.Count;

                    fiArray.Add(fi);
                    countArray.Add(ab.Count);
                }
            }
            info = fiArray.ToArray(typeof(FieldInfo)) as FieldInfo[];
            MakeCount(countArray);

            if (info.Length == 0)
            {
                string instring = String.Format(CultureInfo.InvariantCulture, "No BitsAttribute on the Fields of XXXXX.");
                instring = instring.Replace(@"XXXXX", targetType.ToString());
                throw new InvalidOperationException(instring);
            }
        }

		/// <summary>
		/// GetValue returns a boxed value, and MakeByte branches on its runtime type.
		/// </summary>
		protected override object DoGetValue(object obj, int index)
		{
            return info[index].GetValue(obj);
		}
		
        protected override void DoSetValue(object obj, int index, object value)
		{
            info[index].SetValue(obj, value);
		}

        protected override Type GetMemberType(int index)
		{
            return info[index].FieldType;
		}
        
        protected override MemberInfo GetMemberInfo(int index)
		{
            return info[index];
		}
	}	
}
