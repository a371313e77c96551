/*
 * Event data carrying one public status message string for handlers.
 */
namespace Agilent.BasebandStudio.SigGen
{
	using System;


	public class SigGenStatusArgs : EventArgs
	{
		public string statusText;

		public SigGenStatusArgs()
		{
		}
	}
}
