/*
 * Holds the paths of a multipath fading channel and hides the base indexer so that reads return
 * MultipathFadingPath directly.
 */
using System;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>
	/// Summary description for MultipathFadingPathCollection.
	/// </summary>
	[Serializable]
	public class MultipathFadingPathCollection : Agilent.BasebandStudio.Fading.PathCollection
	{
		internal MultipathFadingPathCollection(MultipathFadingChannel owner) : base(owner)
		{
		}

        /// <summary>
        /// The deserialization constructor adds no state of its own and relies on the base to
        /// restore the stored paths.
        /// </summary>
        private MultipathFadingPathCollection(System.Runtime.Serialization.SerializationInfo info, 
                                              System.Runtime.Serialization.StreamingContext context) 
            : base(info, context) {
        }

		public new Agilent.BasebandStudio.Fading.MultipathFadingPath this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if the base holds an element that is not a
				// MultipathFadingPath.
				return (Agilent.BasebandStudio.Fading.MultipathFadingPath)base[index];
			}
			set
			{
				base[index] = value;
			}
		}
	}
}
