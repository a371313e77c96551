/*
 * Carries one FaderError to event handlers and exposes its level, message, channel and path
 * directly, so handlers need not unwrap it.
 */
using System;

namespace Agilent.BasebandStudio.Fading
{
	public class FaderErrorEventArgs : EventArgs
	{
		private FaderError faderError;

		public FaderError FaderError
		{
			get { return faderError; }
		}
		public ErrorLevel ErrorLevel
		{
			get { return faderError.ErrorLevel; }
		}
		public string ErrorMessage
		{
			get { return faderError.ErrorMessage; }
		}
		public Channel Channel
		{
			get { return faderError.Channel;    }
		}
		public Path Path
		{
			get { return faderError.Path;       }
		}


		public FaderErrorEventArgs(FaderError faderError)
		{
			// Every property below reads through faderError, so null is refused up front.
			if (faderError == null)
				throw new ArgumentNullException("faderError");

			this.faderError = faderError;
		}
	}
}
