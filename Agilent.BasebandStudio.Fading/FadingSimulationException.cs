/*
 * Exception type marked obsolete in favour of FaderException; because the flag is false,
 * references to it give a warning rather than an error.
 */
using System;

namespace Agilent.BasebandStudio.Fading
{
	[Obsolete("The FadingSimulationException class is no longer in use. Use the FaderException class instead.", false)]
	public class FadingSimulationException : ApplicationException
	{
		private Channel channel;
		private Path path;


		public Channel Channel
		{
			get { return channel; }
		}

		public Path Path
		{
			get { return path; }
		}

		public FadingSimulationException(string message) : base(message) {}

		/// <summary>
		/// Argument order differs from FaderException: channel and path come before the message.
		/// </summary>
		public FadingSimulationException(Channel channel, Path path, string message) : base(message)
		{
			this.channel = channel;
			this.path    = path;
		}
	}
}
