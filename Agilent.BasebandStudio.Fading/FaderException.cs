/*
 * Exception for fader failures that can name the channel and path involved; both stay null unless
 * a constructor supplies them.
 */
using System;

namespace Agilent.BasebandStudio.Fading
{
	public class FaderException : ApplicationException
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

		public FaderException(string message) : base(message) {}

		public FaderException(string message, Channel channel) : base(message)
		{
			this.channel = channel;
		}

		public FaderException(string message, Channel channel, Path path) : base(message)
		{
			this.channel = channel;
			this.path    = path;
		}

		/// <summary>
		/// Turns a FaderError into a throwable form, copying its message, channel and path; its
		/// error level is not kept.
		/// </summary>
		internal FaderException(FaderError e) : base(e.ErrorMessage)
		{
			this.channel = e.Channel;
			this.path    = e.Path;
		}
	}
}
