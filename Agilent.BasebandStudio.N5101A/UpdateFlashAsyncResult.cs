using System;
using System.IO;
using System.Threading;
using System.Text;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Internal class for implementing asynchronous flash update.
	/// </summary>
	internal class UpdateFlashAsyncResult : IAsyncResult
	{
		#region Private Fields

		/// <summary>
		/// The current flash object.
		/// </summary>
		private N5101AFlash _Flash;
		
		/// <summary>
		/// The name of the file to update the flash with.
		/// </summary>
		private string _FileName;
		
		/// <summary>
		/// The stream to update the flash with.
		/// </summary>
		private Stream _Stream;
		
		/// <summary>
		/// The user-defined async state.
		/// </summary>
		private object _AsyncState;
		
		/// <summary>
		/// The thread.
		/// </summary>
		private Thread _Thread;
		
		/// <summary>
		/// Notification that the thread has finished executing.
		/// </summary>
		private ManualResetEvent _ThreadEvent;

		/// <summary>
		/// Lock.
		/// </summary>
		private Mutex _Mutex;

		/// <summary>
		/// The description.
		/// </summary>
		private string _ProgressDescription;

		/// <summary>
		/// This field and _AsyncResult are shared with GetProgress and are changed only while
		/// _Mutex is held.
		/// </summary>
		private N5101AFlashU1Image _FlashImage;
		private IAsyncResult _AsyncResult;

		/// <summary>
		/// The exception raised by the worker thread, if any.
		/// </summary>
		private Exception _Exception;

		#endregion

		#region Private Methods

		/// <summary>
		/// The images are written one after another in file order. The event is set only after the
		/// last one has finished.
		/// </summary>
		private void WorkerThread()
		{
			try
			{
			// Begin sets either a file name or a stream. If neither is set, update stays null and
			// the loop throws.
			N5101AFlashUpdate update = null;

			if (_FileName != null)
				update = new N5101AFlashUpdate(_FileName);
			else if (_Stream != null)
				update = new N5101AFlashUpdate(_Stream);

			foreach (N5101AU1Image image in update.Images)
			{
				// ThreeVolts is labelled 3 V and any other voltage 5 V; Failsafe is labelled failsafe
				// and any other mode production.
				string voltage = image.Voltage == N5101AU1ImageVoltage.ThreeVolts ? "3 volt" : "5 volt";
				string mode = image.Mode == N5101AU1ImageMode.Failsafe ? "failsafe" : "production";

				StringBuilder description = new StringBuilder();

				description.Append("Updating ");
				description.Append(voltage);
				description.Append(" ");
				description.Append(mode);
				description.Append(" image");

				// The description and the target image are published together, so a concurrent
				// GetProgress never pairs the new description with the previous image.
				_Mutex.WaitOne();
				_ProgressDescription = description.ToString();
				// Find returns null when the flash has no slot with this voltage and mode. The
				// following BeginWriteImage then throws on the worker thread.
				_FlashImage = _Flash.U1Images.Find(image.Voltage, image.Mode);
				_Mutex.ReleaseMutex();

				// The write runs outside the mutex, so GetProgress can poll it while the write is
				// blocking.
				_AsyncResult = _FlashImage.BeginWriteImage(image);
				_FlashImage.EndWriteImage(_AsyncResult);

				_Mutex.WaitOne();
				// Clearing the image makes progress read 0 between images.
				_FlashImage = null;
				_AsyncResult = null;
				_Mutex.ReleaseMutex();
			}

			}
			catch (Exception ex)
			{
				_Exception = ex;
			}

			// The wait handle is set whether or not an image throws. End rethrows any failure
			// after joining the thread.
			_ThreadEvent.Set();
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public UpdateFlashAsyncResult()
		{
			_Flash = null;
			_FileName = null;
			_Stream = null;
			_AsyncState = null;
			// The thread is created here but started only by Begin, so each result object supports
			// a single Begin.
			_Thread = new Thread(new ThreadStart(WorkerThread));
			_ThreadEvent = new ManualResetEvent(false);
			_Mutex = new Mutex();
			// This is the text reported before the first image is selected.
			_ProgressDescription = "Updating flash";
			_FlashImage = null;
			_AsyncResult = null;
		}

		#endregion

		#region IAsyncResult Interface

		/// <summary>
		/// See documentation for <c>IAsyncResult.AsyncState</c>.
		/// </summary>
		public object AsyncState
		{
			get
			{
				return _AsyncState;
			}
		}

		/// <summary>
		/// See documentation for <c>IAsyncResult.AsyncWaitHandle</c>.
		/// </summary>
		public WaitHandle AsyncWaitHandle
		{
			get
			{
				return _ThreadEvent;
			}
		}

		/// <summary>
		/// See documentation for <c>IAsyncResult.CompletedSynchronously</c>.
		/// </summary>
		public bool CompletedSynchronously
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// See documentation for <c>IAsyncResult.IsCompleted</c>.
		/// </summary>
		public bool IsCompleted
		{
			get
			{
				// A zero timeout polls the event without blocking.
				return _ThreadEvent.WaitOne(0, false);
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Start the async process.
		/// </summary>
		public void Begin(
			N5101AFlash flash,
			string fileName,
			object asyncState
			)
		{
			_Flash = flash;
			_FileName = fileName;
			_AsyncState = asyncState;

			// The event is reset before the thread starts, so completion can only be signalled by
			// this run.
			_ThreadEvent.Reset();
			_Thread.Start();
		}

		/// <summary>
		/// Start the async process.
		/// </summary>
		public void Begin(
			N5101AFlash flash,
			Stream stream,
			object asyncState
			)
		{
			_Flash = flash;
			_Stream = stream;
			_AsyncState = asyncState;

			_ThreadEvent.Reset();
			_Thread.Start();
		}

		/// <summary>
		/// End the async process.
		/// </summary>
		public void End()
		{
			// Join waits for the thread to exit. It does not wait on the event. A failure in the
			// worker is rethrown here.
			_Thread.Join();
			if (_Exception != null)
				throw _Exception;
		}

		/// <summary>
		/// Gets the current async progress.
		/// </summary>
		public void GetProgress(out string description, out double progress)
		{
			_Mutex.WaitOne();
			description = _ProgressDescription;
			if (_FlashImage == null)
				progress = 0;
			else
				progress = _FlashImage.GetWriteImageProgress(null);
			_Mutex.ReleaseMutex();
		}

		#endregion
	}
}
