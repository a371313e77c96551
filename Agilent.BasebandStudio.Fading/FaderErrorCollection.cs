using System;
using System.Collections;

namespace Agilent.BasebandStudio.Fading
{
	public class FaderErrorCollection : ReadOnlyCollectionBase
	{
		/// <summary>Gets the FaderError at the specified index.</summary>
		/// <param name="index">The zero-based index of the FaderError to get.</param>
		public FaderError this[int index]
		{
			get { return (FaderError) InnerList[index]; }
		}

		public FaderErrorCollection() {}

		/// <summary>
		/// Replaces any earlier contents with the project's current errors and returns the new
		/// count. A null project throws before the list is cleared.
		/// </summary>
		public int GetErrors(FadingSimulationProject project)
		{
			if (project == null)
				throw new ArgumentNullException("project");

			InnerList.Clear();
			InnerList.AddRange(project.GetErrors());

			return InnerList.Count;
		}
	}
}
