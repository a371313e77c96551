using System;

namespace Agilent.BasebandStudio
{
	/// <summary>
	/// Provides a version number for this BSE code.
	/// </summary>
	public class FrameworkVersion
	{
        /// <summary>
        /// Const values compile into callers; rebuild dependents after changing this.
        /// </summary>
        public const string Version = "7.3.12.0";
		public FrameworkVersion() {}
	}
}
