/*
 * Holds one error report: a level, a message, and optionally the channel and path it concerns, all
 * set only by the constructors and exposed read-only.
 */
using System;

namespace Agilent.BasebandStudio.Fading
{
	public class FaderError
	{
		private ErrorLevel errorLevel;
		private string     errorMessage;
		/// <summary>
		/// Stays null when the error is not tied to a channel; path likewise stays null unless the
		/// four-argument constructor supplies it.
		/// </summary>
		private Channel    channel;
		private Path       path;

		public ErrorLevel ErrorLevel { get { return errorLevel; } }
		public string ErrorMessage
		{
			get { return errorMessage; }
		}
		public Channel Channel
		{
			get { return channel; }
		}
		public Path Path
		{
			get { return path; }
		}

		public FaderError(ErrorLevel errorLevel, String errorMessage)
		{
			// Each constructor rejects a level outside the enum's defined values, so ErrorLevel is
			// always a named member; the message itself is not checked and may be null.
			if (!Enum.IsDefined(typeof(ErrorLevel), errorLevel))
				throw new System.ComponentModel.InvalidEnumArgumentException("errorLevel", (int) errorLevel, typeof(ErrorLevel));

			this.errorLevel   = errorLevel;
			this.errorMessage = errorMessage;
		}


		public FaderError(ErrorLevel errorLevel, String errorMessage, Channel channel)
		{
			if (!Enum.IsDefined(typeof(ErrorLevel), errorLevel))
				throw new System.ComponentModel.InvalidEnumArgumentException("errorLevel", (int) errorLevel, typeof(ErrorLevel));

			this.errorLevel   = errorLevel;
			this.errorMessage = errorMessage;
			this.channel      = channel;
		}


		public FaderError(ErrorLevel errorLevel, String errorMessage, Channel channel, Path path)
		{
			if (!Enum.IsDefined(typeof(ErrorLevel), errorLevel))
				throw new System.ComponentModel.InvalidEnumArgumentException("errorLevel", (int) errorLevel, typeof(ErrorLevel));

			this.errorLevel      = errorLevel;
			this.errorMessage    = errorMessage;
			this.channel         = channel;
			this.path            = path;
		}
	}
}
