using System;
using System.IO;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Interface to the N5101A MGA/U2.
	/// </summary>
	public class N5101ASession
	{
		/// <summary>
		/// The session to the native API.
		/// </summary>
		private InternalN5101ASession _Session;

		/// <summary>
		/// Access to the MGA/U2 flash.
		/// </summary>
		private N5101AFlash _Flash;

		/// <summary>
		/// Whether the session is open.
		/// </summary>
		private bool _IsOpen;

		/// <summary>
		/// Guards only the register read and write entry points below; every other operation
		/// ignores this flag. It starts false and is never changed by the session itself.
		/// </summary>
		private bool	m_isLocked;
		/// <summary>
		/// When true, all four U2 register read/write overloads and their Begin counterparts throw
		/// before touching the device. Streaming, signals, LEDs and flash are not affected.
		/// </summary>
		public bool IsLocked
		{
			get	{ return m_isLocked; }
			set { m_isLocked = value; }
		}

		/// <summary>
		/// Raises an exception if the session is not open.
		/// </summary>
		private void CheckIsOpen()
		{
			// Every public member except IsOpen and Close calls this first, so a closed session
			// fails with InvalidOperationException before any native call is made.
			if (!_IsOpen)
				throw new InvalidOperationException("The session is closed");
		}

		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="session">The internal session.</param>
		public N5101ASession(
			InternalN5101ASession session
			)
		{
			// The session object is shared with the flash wrapper created next, so both talk to
			// the same native session.
			_Session = session;
			// The flash wrapper is built once here and handed out by Flash only while the session
			// is open. Flash updates run against this same instance.
			_Flash = new N5101AFlash(session);
		}

		/// <summary>
		/// Opens the session.
		/// </summary>
		/// <seealso cref="IsOpen"/>
		public void Open(
			)
		{
			// Open is not reentrant. A second call throws instead of reopening the native session,
			// so the native Open runs at most once per open/close cycle.
			if (_IsOpen)
				throw new InvalidOperationException("Already open");

			// The flag is set only after the native Open returns. If it throws, the session stays
			// closed and Open can be retried.
			_Session.Open();
			_IsOpen = true;
		}

		/// <summary>
		/// Closes the session.
		/// </summary>
		/// <seealso cref="IsOpen"/>
		public void Close(
			)
		{
			// Close on a session that is already closed, or was never opened, does nothing and
			// does not throw.
			if (_IsOpen)
			{
				_Session.Close();
				// Cleared only after the native Close returns. If that call throws, the session
				// still reports itself open.
				_IsOpen = false;
			}
		}

		/// <summary>
		/// Gets whether the session is open.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return _IsOpen;
			}
		}

		/// <summary>
		/// Gets access to the MGA/U2 flash.
		/// </summary>
		public N5101AFlash Flash
		{
			get
			{
				// The flash wrapper exists from construction onward, but it is exposed only while
				// the session is open.
				CheckIsOpen();
				return _Flash;
			}
		}

		/// <summary>
		/// Programs all the images in the specified file into the flash.
		/// </summary>
		/// <param name="fileName">The name of the file with the images to program.</param>
		public void UpdateFlash(
			string fileName
			)
		{
			// The null and existence checks repeat those in BeginUpdateFlash, so the synchronous
			// path reports the same exceptions before any thread is started.
			CheckIsOpen();

			if (fileName == null)
				throw new ArgumentNullException("fileName");

			// This only checks that the file exists when the call is made. The file is opened
			// later on the worker thread, so it can still disappear in between.
			if (!File.Exists(fileName))
				throw new FileNotFoundException();

			// The synchronous update is the asynchronous one followed by an immediate End, which
			// joins the worker thread.
			IAsyncResult asyncResult = BeginUpdateFlash(fileName, null);
			EndUpdateFlash(asyncResult);
		}

		/// <summary>
		/// Asynchronously programs all the images in the specified file into the flash.
		/// </summary>
		/// <param name="fileName">The name of the file with the images to program.</param>
		/// <param name="asyncState">A user-defined object containing any additional data
		///		that needs to be accessible to the completion handlers. The value of this
		///		parameter is stored in the <see cref="IAsyncResult.AsyncState"/> property
		///		of the result returned by <see cref="BeginUpdateFlash"/>.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpdateFlash(
			string fileName,
			object asyncState
			)
		{
			CheckIsOpen();

			if (fileName == null)
				throw new ArgumentNullException("fileName");

			if (!File.Exists(fileName))
				throw new FileNotFoundException();

			// Each call gets a new result object with its own worker thread, because a thread can
			// be started only once.
			UpdateFlashAsyncResult result = new UpdateFlashAsyncResult();
			// Begin returns as soon as the worker thread has started. Progress is read through
			// GetUpdateFlashProgress.
			result.Begin(_Flash, fileName, asyncState);
			return result;
		}

		/// <summary>
		/// Asynchronously programs all the images in the specified stream into the flash.
		/// </summary>
		/// <param name="stream">The stream with the images to program.</param>
		/// <param name="asyncState">A user-defined object containing any additional data
		///		that needs to be accessible to the completion handlers. The value of this
		///		parameter is stored in the <see cref="IAsyncResult.AsyncState"/> property
		///		of the result returned by <see cref="BeginUpdateFlash"/>.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginUpdateFlash(
			Stream stream,
			object asyncState
			)
		{
			CheckIsOpen();

			if (stream == null)
				throw new ArgumentNullException("stream");

			// The stream is read on the worker thread, so the caller must keep it open until
			// EndUpdateFlash returns.
			UpdateFlashAsyncResult result = new UpdateFlashAsyncResult();
			result.Begin(_Flash, stream, asyncState);
			return result;
		}

		/// <summary>
		/// Suspends until the completion of the specified asynchronous operation.
		/// </summary>
		/// <param name="ar">An IAsyncResult that references the asynchronous
		///		operation to wait for.</param>
		public void EndUpdateFlash(
			IAsyncResult ar
			)
		{
			CheckIsOpen();

			if (ar == null)
				throw new ArgumentNullException("ar");

			// This cast throws InvalidCastException for any IAsyncResult not returned by
			// BeginUpdateFlash.
			UpdateFlashAsyncResult result = (UpdateFlashAsyncResult)ar;
			// Blocks until the worker thread exits. An exception thrown on that thread is rethrown
			// to this caller.
			result.End();
		}

		/// <summary>
		/// Gets the progress of the specified asynchronous flash update operation.
		/// </summary>
		/// <param name="ar">An IAsyncResult that references the asynchronous
		///		flash update operation. This parameter must refer to an asynchronous
		///		flash update operation that has not completed yet.</param>
		/// <param name="description">A string containing an english description of the
		///		current operation.</param>
		/// <param name="progress">A ratio between 0.0 and 1.0 indicating the progress
		///		of the asynchronous flash update operation.</param>
		public void GetUpdateFlashProgress(
			IAsyncResult ar,
			out string description,
			out double progress
			)
		{
			CheckIsOpen();

			if (ar == null)
				throw new ArgumentNullException("ar");

			// Only results from BeginUpdateFlash are accepted; any other IAsyncResult fails this
			// cast.
			UpdateFlashAsyncResult result = (UpdateFlashAsyncResult)ar;
			// The description and progress are read together under the result's mutex, so the
			// progress always belongs to the image named in the description.
			result.GetProgress(out description, out progress);
		}

		/// <summary>
		/// Gets or sets whether the rear panel LED is on or off.
		/// </summary>
		/// <remarks>When an N5001A module is connected to the baseband latch module and
		/// is operating normally the board LED will be on and the rear panel LED
		/// will be off.</remarks>
		/// <seealso cref="BoardLed"/>
		public bool RearPanelLed
		{
			get
			{
				CheckIsOpen();
				return _Session.RearPanelLed;
			}
			set
			{
				CheckIsOpen();
				_Session.RearPanelLed = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the board LED is on or off.
		/// </summary>
		/// <remarks>When the baseband latch module is connected to an N5001A module
		/// and is operating normally the board LED will be on and the rear panel
		/// LED will be off.</remarks>
		/// <seealso cref="RearPanelLed"/>
		public bool BoardLed
		{
			get
			{
				CheckIsOpen();
				return _Session.BoardLed;
			}
			set
			{
				CheckIsOpen();
				_Session.BoardLed = value;
			}
		}

		/// <summary>
		/// Gets the value of application signal 0 coming from U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal0ToU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public bool AppSignal0FromU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal0FromU2;
			}
		}

		/// <summary>
		/// Gets the value of application signal 1 coming from U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal1ToU2"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public bool AppSignal1FromU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal1FromU2;
			}
		}

		/// <summary>
		/// Gets the value of application signal 2 coming from U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal2ToU2"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public bool AppSignal2FromU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal2FromU2;
			}
		}

		/// <summary>
		/// Gets the value of application signal 3 coming from U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal3ToU2"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		public bool AppSignal3FromU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal3FromU2;
			}
		}

		/// <summary>
		/// Waits until there is a rising edge on an application signal coming from U2.
		/// </summary>
		/// <param name="whichAppSignal">Specifies which application signal (0, 1, 2 or 3)
		///     coming from U2 to wait for.</param>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public void WaitForAppSignalFromU2(
			int whichAppSignal
			)
		{
			CheckIsOpen();

			// Only signal indexes 0 through 3 exist. The same range is checked again in every
			// overload, so each entry point validates on its own.
			if (whichAppSignal < 0 || whichAppSignal > 3)
				throw new ArgumentOutOfRangeException("whichAppSignal");

			// A TimeSpan of -1 ticks means wait forever. The timed overload tests for exactly this
			// value and then calls the untimed WaitOne.
			WaitForAppSignalFromU2(whichAppSignal, new TimeSpan(-1));
		}

		/// <summary>
		/// Waits until there is a rising edge on an application signal coming from U2 or
		/// until the specified time elapsed.
		/// </summary>
		/// <param name="whichAppSignal">Specifies which application signal (0, 1, 2 or 3)
		///     coming from U2 to wait for.</param>
		/// <param name="timeout">The maximum amount of time to wait for a rising edge.</param>
		/// <returns>true of a rising edge was detected; false if the specified timeout
		/// elapsed first.</returns>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public bool WaitForAppSignalFromU2(
			int whichAppSignal,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (whichAppSignal < 0 || whichAppSignal > 3)
				throw new ArgumentOutOfRangeException("whichAppSignal");

			// The wait is always started asynchronously. A timeout is then imposed by waiting on
			// the handle rather than by the native call.
			IAsyncResult asyncResult = BeginWaitForAppSignalFromU2(whichAppSignal, null);

			bool signaled;

			// The check is on Ticks == -1, a one-tick negative span. Timeout.InfiniteTimeSpan is
			// -1 millisecond (-10000 ticks), so it does not take this branch.
			if (timeout.Ticks == -1)
				signaled = asyncResult.AsyncWaitHandle.WaitOne();
			else
				signaled = asyncResult.AsyncWaitHandle.WaitOne(timeout, false);

			// Every started wait is either ended or cancelled before returning, so no native
			// operation is left pending after a timeout.
			if (signaled)
				EndWaitForAppSignalFromU2(asyncResult);
			else
				CancelWaitForAppSignalFromU2(asyncResult);

			return signaled;
		}

		/// <summary>
		/// Asynchronously waits until there is a rising edge on an application signal
		/// coming from U2.
		/// </summary>
		/// <param name="whichAppSignal">Specifies which application signal (0, 1, 2 or 3)
		///     coming from U2 to wait for.</param>
		/// <param name="asyncState">A user-defined object containing any additional data
		///		that needs to be accessible to the completion handlers. The value of this
		///		parameter is stored in the <see cref="IAsyncResult.AsyncState"/> property
		///		of the result returned by <see cref="BeginWaitForAppSignalFromU2"/>.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public IAsyncResult BeginWaitForAppSignalFromU2(
			int whichAppSignal,
			object asyncState
			)
		{
			CheckIsOpen();

			if (whichAppSignal < 0 || whichAppSignal > 3)
				throw new ArgumentOutOfRangeException("whichAppSignal");

			// Validation happens here because Begin can be called directly without going through
			// the synchronous wrappers.
			return _Session.BeginWaitForAppSignalFromU2(whichAppSignal, asyncState);
		}

		/// <summary>
		/// Suspends until the completion of the specified asynchronous operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous operation
		///		to wait for.</param>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public void EndWaitForAppSignalFromU2(
			IAsyncResult asyncResult
			)
		{
			CheckIsOpen();

			if (asyncResult == null)
				throw new ArgumentNullException("asyncResult");

			_Session.EndWaitForAppSignalFromU2(asyncResult);
		}

		/// <summary>
		/// Cancel the specified asynchronous wait-for-rising-edge operation.
		/// </summary>
		/// <remarks>Calling this method causes the current thread to block only
		/// until the pending asynchronous operation has been cancelled. On
		/// return the state of the asynchronous operation object will be as
		/// if the wait-for-rising-edge operation has completed.</remarks>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		wait-for-rising-edge operation to cancel.</param>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		public void CancelWaitForAppSignalFromU2(
			IAsyncResult asyncResult
			)
		{
			CheckIsOpen();

			if (asyncResult == null)
				throw new ArgumentNullException("asyncResult");

			// Blocks until the native operation is cancelled. Afterwards the result behaves as
			// completed.
			_Session.CancelWaitForAppSignalFromu2(asyncResult);
		}

		/// <summary>
		/// Gets or sets the value of application signal 0 going to U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal0FromU2"/>
		/// <seealso cref="AppSignal1ToU2"/>
		/// <seealso cref="AppSignal2ToU2"/>
		/// <seealso cref="AppSignal3ToU2"/>
		public bool AppSignal0ToU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal0ToU2;
			}
			set
			{
				CheckIsOpen();
				_Session.AppSignal0ToU2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of application signal 1 going to U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal1FromU2"/>
		/// <seealso cref="AppSignal0ToU2"/>
		/// <seealso cref="AppSignal2ToU2"/>
		/// <seealso cref="AppSignal3ToU2"/>
		public bool AppSignal1ToU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal1ToU2;
			}
			set
			{
				CheckIsOpen();
				_Session.AppSignal1ToU2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of application signal 2 going to U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal2FromU2"/>
		/// <seealso cref="AppSignal0ToU2"/>
		/// <seealso cref="AppSignal1ToU2"/>
		/// <seealso cref="AppSignal3ToU2"/>
		public bool AppSignal2ToU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal2ToU2;
			}
			set
			{
				CheckIsOpen();
				_Session.AppSignal2ToU2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of application signal 3 going to U2.
		/// </summary>
		/// <seealso cref="WaitForAppSignalFromU2(int)"/>
		/// <seealso cref="WaitForAppSignalFromU2(int,TimeSpan)"/>
		/// <seealso cref="BeginWaitForAppSignalFromU2(int,object)"/>
		/// <seealso cref="EndWaitForAppSignalFromU2"/>
		/// <seealso cref="AppSignal3FromU2"/>
		/// <seealso cref="AppSignal0ToU2"/>
		/// <seealso cref="AppSignal1ToU2"/>
		/// <seealso cref="AppSignal2ToU2"/>
		public bool AppSignal3ToU2
		{
			get
			{
				CheckIsOpen();
				return _Session.AppSignal3ToU2;
			}
			set
			{
				CheckIsOpen();
				_Session.AppSignal3ToU2 = value;
			}
		}

		/// <summary>
		/// Gets whether U2 is in failsafe mode.
		/// </summary>
		public bool Failsafe
		{
			get
			{
				CheckIsOpen();
				return _Session.Failsafe;
			}
		}

		/// <summary>
		/// Gets or sets the value of the test register.
		/// </summary>
		public uint TestRegister
		{
			get
			{
				CheckIsOpen();
				return _Session.TestRegister;
			}
			set
			{
				CheckIsOpen();
				_Session.TestRegister = value;
			}
		}

		/// <summary>
		/// Gets the local temperature in units of C/1024.
		/// </summary>
		public int LocalTemperature
		{
			get
			{
				CheckIsOpen();
				// The value is in 1/1024 degree C steps. For example, a reading of 25600 is 25.0
				// C.
				return _Session.LocalTemperature;
			}
		}

		/// <summary>
		/// Gets the remote temperature in units of C/1024.
		/// </summary>
		public int RemoteTemperature
		{
			get
			{
				CheckIsOpen();
				// Same units as LocalTemperature: 1/1024 degree C, so -2048 is -2.0 C.
				return _Session.RemoteTemperature;
			}
		}

		/// <summary>
		/// Configures the Xilinx FPGA from the specified .bit file.
		/// </summary>
		/// <param name="fileName">The name of the file containing the bitmap.</param>
		/// <remarks><para>The file is processed and downloaded through the USB pipe.</para>
		/// <para>The contents of the file are not stored in the device and will not
		/// survive a power cycle. The fpga needs to be configured once after power-up.
		/// It is recommended that the FPGA is configured immediately after power-up
		/// and that it is not reconfigured afterwards, otherwise the results will be
		/// indeterminant.</para></remarks>
		public void ConfigureU2(
			string fileName
			)
		{
			CheckIsOpen();

			if (fileName == null)
				throw new ArgumentNullException("fileName");

			// An empty name is rejected here with ArgumentException, before File.OpenRead would
			// reject it with its own exception.
			if (fileName.Length == 0)
				throw new ArgumentException("Empty string", "fileName");

			// The stream is closed in the finally block, even if converting or downloading the
			// image throws.
			Stream stream = File.OpenRead(fileName);

			try
			{
				// The file length is cast to int. The converter is given the whole file.
				ConfigureU2(stream, (int)stream.Length);
			}
			finally
			{
				stream.Close();
			}
		}

		/// <summary>
		/// Configures the Xilinx FPGA.
		/// </summary>
		/// <param name="stream">The stream containing the bitmap.</param>
		/// <param name="length">The length of the bitmap.</param>
		/// <remarks><para>The contents of the stream are processed and downloaded
		/// through the USB pipe.</para>
		/// <para>The contents of the stream are not stored in the device and will not
		/// survive a power cycle. The fpga needs to be configured once after power-up.
		/// It is recommended that the FPGA is configured immediately after power-up
		/// and that it is not reconfigured afterwards, otherwise the results will be
		/// indeterminant.</para></remarks>
		public void ConfigureU2(
			Stream stream,
			int length
			)
		{
			CheckIsOpen();

			if (stream == null)
				throw new ArgumentNullException("stream");

			// Only a strictly positive length is accepted.
			if (length < 0 || length == 0)
				throw new ArgumentOutOfRangeException("length");

			// The bit file is converted to a U2 byte image in memory first. Nothing is sent to the
			// device until the conversion has finished.
			byte[] bytes = N5101ABitFileToU2ImageConverter.Convert(stream, length);
			_Session.ConfigureU2(bytes);
		}

		/// <summary>
		/// Reads the value of U2 register at the specified address.
		/// </summary>
		/// <param name="address">The address of the register.</param>
		/// <returns>The content of the register.</returns>
		public ulong ReadU2Register(
			ushort address
			)
		{
			CheckIsOpen();
			// The lock check comes before any argument checks, so a locked session throws the
			// general Exception even for address 0.
			if (IsLocked) throw new Exception("Session is locked.");

			ulong value;
			// An infinite timeout means the result is always true, so the return value is ignored.
			ReadU2Register(address, out value, new TimeSpan(-1));
			return value;
		}

		/// <summary>
		/// Writes a 48-bit value to the U2 register at the specified address.
		/// </summary>
		/// <param name="address">The address of the register to write to.</param>
		/// <param name="value">The value to write to the register.</param>
		public void WriteU2Register(
			ushort address,
			ulong value
			)
		{
			CheckIsOpen();
			if (IsLocked) throw new Exception("Session is locked.");

			WriteU2Register(address, value, new TimeSpan(-1));
		}

		/// <summary>
		/// Waits until the read is complete or until the specified time elapsed.
		/// </summary>
		/// <param name="address">The address of the register to read from.</param>
		/// <param name="value">The value of the register on return.</param>
		/// <param name="timeout">The maximum amount of time to wait for the read operation.</param>
		/// <returns>true if the register was successfully read; false if the specified
		/// timeout elapsed first.</returns>
		public bool ReadU2Register(
			ushort address,
			out ulong value,
			TimeSpan timeout
			)
		{
			CheckIsOpen();
			if (IsLocked) throw new Exception("Session is locked.");

			IAsyncResult asyncResult = BeginReadU2Register(address, null);

			bool signaled;

			if (timeout.Ticks == -1)
				signaled = asyncResult.AsyncWaitHandle.WaitOne();
			else
				signaled = asyncResult.AsyncWaitHandle.WaitOne(timeout, false);

			// When the wait succeeds, the value comes from EndReadU2Register.
			if (signaled)
				value = EndReadU2Register(asyncResult);
			else
			{
				// On timeout the read is cancelled and value is set to 0. Because 0 can also be a
				// real register value, callers must check the return value to tell the two apart.
				CancelReadU2Register(asyncResult);
				value = 0;
			}

			return signaled;
		}

		/// <summary>
		/// Waits until the write is complete or until the specified time elapsed.
		/// </summary>
		/// <param name="address">The address of the register to write to.</param>
		/// <param name="value">The value to write to the register.</param>
		/// <param name="timeout">The maximum amount of time to wait for the write operation.</param>
		/// <returns>true if the register was successfully written; false if the specified
		/// timeout elapsed first.</returns>
		public bool WriteU2Register(
			ushort address,
			ulong value,
			TimeSpan timeout
			)
		{
			CheckIsOpen();
			if (IsLocked) throw new Exception("Session is locked.");

			IAsyncResult asyncResult = BeginWriteU2Register(address, value, null);

			bool signaled;

			if (timeout.Ticks == -1)
				signaled = asyncResult.AsyncWaitHandle.WaitOne();
			else
				signaled = asyncResult.AsyncWaitHandle.WaitOne(timeout, false);

			// A write that times out is cancelled. The return value only says whether it completed
			// in time, not whether the register changed.
			if (signaled)
				EndWriteU2Register(asyncResult);
			else
				CancelWriteU2Register(asyncResult);

			return signaled;
		}

		/// <summary>
		/// Asynchronously reads the value of U2 register at the specified address.
		/// </summary>
		/// <param name="address">The address of the register.</param>
		/// <param name="asyncState">A user-defined object containing any additional data
		///		that needs to be accessible to the completion handlers. The value of this
		///		parameter is stored in the <see cref="IAsyncResult.AsyncState"/> property
		///		of the result returned by <see cref="BeginReadU2Register"/>.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginReadU2Register(
			ushort address,
			object asyncState
			)
		{
			CheckIsOpen();
			if (IsLocked) throw new Exception("Session is locked.");

			// Address 0 is rejected for both reads and writes. Every other ushort value is passed
			// to the device unchecked.
			if (address == 0)
				throw new ArgumentOutOfRangeException("address", address,
					"Address 0 is not a valid register address");

			return _Session.BeginReadU2Register(address, asyncState);
		}

		/// <summary>
		/// Asynchronously writes a 48-bit value to the U2 register at the specified address.
		/// </summary>
		/// <param name="address">The address of the register to write to.</param>
		/// <param name="value">The value to write to the register.</param>
		/// <param name="asyncState">A user-defined object containing any additional data
		///		that needs to be accessible to the completion handlers. The value of this
		///		parameter is stored in the <see cref="IAsyncResult.AsyncState"/> property
		///		of the result returned by <see cref="BeginWriteU2Register"/>.</param>
		/// <returns>An IAsyncResult that references the asynchronous operation.</returns>
		public IAsyncResult BeginWriteU2Register(
			ushort address,
			ulong value,
			object asyncState
			)
		{
			CheckIsOpen();
			if (IsLocked) throw new Exception("Session is locked.");

			if (address == 0)
				throw new ArgumentOutOfRangeException("address", address,
					"Address 0 is not a valid register address");

			return _Session.BeginWriteU2Register(address, value, asyncState);
		}

		/// <summary>
		/// Suspends until the completion of the specified asynchronous register read operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		register read operation to wait for.</param>
		/// <returns>The value that was read from the register.</returns>
		public ulong EndReadU2Register(
			IAsyncResult asyncResult
			)
		{
			CheckIsOpen();
			// Unlike Begin, this does not check IsLocked or null, so it can complete an operation
			// that was started before the session was locked.
			return _Session.EndReadU2Register(asyncResult);
		}

		/// <summary>
		/// Suspends until the completion of the specified asynchronous register write operation.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		register write operation to wait for.</param>
		public void EndWriteU2Register(
			IAsyncResult asyncResult
			)
		{
			CheckIsOpen();
			_Session.EndWriteU2Register(asyncResult);
		}

		/// <summary>
		/// Cancel the specified asynchronous register read operation.
		/// </summary>
		/// <remarks>Calling this method causes the current thread to block only
		/// until the pending asynchronous operation has been cancelled. On
		/// return the state of the asynchronous operation object will be as
		/// if the register read operation has completed.</remarks>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		register read operation to cancel.</param>
		public void CancelReadU2Register(
			IAsyncResult asyncResult
			)
		{
			CheckIsOpen();
			// Cancel does not check the lock either, so a pending read can always be cancelled.
			_Session.CancelReadU2Register(asyncResult);
		}
		
		/// <summary>
		/// Cancel the specified asynchronous register write operation.
		/// </summary>
		/// <remarks>Calling this method causes the current thread to block only
		/// until the pending asynchronous operation has been cancelled. On
		/// return the state of the asynchronous operation object will be as
		/// if the register write operation has completed.</remarks>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		register write operation to cancel.</param>
		public void CancelWriteU2Register(
			IAsyncResult asyncResult
			)
		{
			CheckIsOpen();
			_Session.CancelWriteU2Register(asyncResult);
		}

		/// <summary>
		/// Allocates a streaming buffer of the specified size.
		/// </summary>
		/// <remarks>The returned <see cref="StreamingBuffer"/> must be disposed of by
		/// calling the <see cref="StreamingBuffer.Free"/> method.</remarks>
		/// <param name="sizeInBytes">The size of the streaming buffer in bytes.</param>
		/// <returns>A <see cref="StreamingBuffer"/> object describing the allocated buffer.</returns>
		/// <seealso cref="StreamFromU2(StreamingBuffer)"/>
		/// <seealso cref="StreamFromU2(StreamingBuffer,TimeSpan)"/>
		/// <seealso cref="StreamFromU2(StreamingBuffer,int,int)"/>
		/// <seealso cref="StreamFromU2(StreamingBuffer,int,int,TimeSpan)"/>
		/// <seealso cref="StreamFromU2(ulong[])"/>
		/// <seealso cref="StreamFromU2(ulong[],TimeSpan)"/>
		/// <seealso cref="StreamFromU2(ulong[],int,int)"/>
		/// <seealso cref="StreamFromU2(ulong[],int,int,TimeSpan)"/>
		/// <seealso cref="StreamToU2(StreamingBuffer)"/>
		/// <seealso cref="StreamToU2(StreamingBuffer,TimeSpan)"/>
		/// <seealso cref="StreamToU2(StreamingBuffer,int,int)"/>
		/// <seealso cref="StreamToU2(StreamingBuffer,int,int,TimeSpan)"/>
		/// <seealso cref="StreamToU2(ulong[])"/>
		/// <seealso cref="StreamToU2(ulong[],TimeSpan)"/>
		/// <seealso cref="StreamToU2(ulong[],int,int)"/>
		/// <seealso cref="StreamToU2(ulong[],int,int,TimeSpan)"/>
		public StreamingBuffer AllocStreamingBuffer(
			int sizeInBytes
			)
		{
			CheckIsOpen();
			// The native buffer is wrapped. Ownership passes to the caller, who must call Free;
			// nothing here frees it on their behalf.
			return new StreamingBuffer(_Session.AllocStreamingBuffer(sizeInBytes));
		}

		/// <summary>
		/// Streams data from U2 into the entire specified buffer.  This method
		/// will not return until the buffer has been filled with data.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer to store the data into. The amount of data
		/// copied into the buffer is the size of the buffer.</param>
		public void StreamFromU2(StreamingBuffer buffer)
		{
			CheckIsOpen();

			if (buffer == null)
				throw new ArgumentNullException("buffer");

			// The whole buffer is used, starting at offset 0. Note that offset and count are
			// relative to the buffer, not to the underlying Bytes array.
			StreamFromU2(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Streams data from U2 into the specified buffer.  This method
		/// will not return until the buffer has been filled with data or
		/// the specified timeout elapsed.  If the method is timed out, false
		/// is returned indcating that the buffer was not fully filled and the
		/// contents of the buffer are indeterminate.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer to store the data into. The amount of data
		/// copied into the buffer is the size of the buffer.</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the buffer was successfully filled; false if a timeout
		/// occurred and the buffer was not successfully filled.</returns>
		public bool StreamFromU2(
			StreamingBuffer buffer,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (buffer == null)
				throw new ArgumentNullException("buffer");

			return StreamFromU2(buffer, 0, buffer.Length, timeout);
		}

		/// <summary>
		/// Streams data from U2 into the specified region of the specified buffer.
		/// This method will not return until the region of the buffer indicated by
		/// the offset and count has been filled with data.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer to store the data into.</param>
		/// <param name="offset">The position in the buffer at which to store the data.</param>
		/// <param name="count">The amount of data in bytes to read</param>
		public void StreamFromU2(
			StreamingBuffer buffer,
			int offset,
			int count
			)
		{
			CheckIsOpen();
			// Validation is done in the four-argument overload, so this wrapper does not repeat
			// the null check.
			StreamFromU2(buffer, offset, count, new TimeSpan(-1));
		}

		/// <summary>
		/// Streams data from U2 into the specified region of the specified buffer.
		/// This method will not return until the region of the buffer indicated by
		/// the offset and count has been filled with data or the specified timeout
		/// elapsed.  If the method is timed out, false is returned indcating that the
		/// buffer was not fully filled and the contents of the buffer are indeterminate.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer to store the data into.</param>
		/// <param name="offset">The position in the buffer at which to store the data.</param>
		/// <param name="count">The amount of data in bytes to read</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the buffer was successfully filled; false if a timeout
		/// occurred and the buffer was not successfully filled.</returns>
		public bool StreamFromU2(
			StreamingBuffer buffer,
			int offset,
			int count,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (buffer == null)
				throw new ArgumentNullException("buffer");

			// An offset equal to Length is allowed only together with count 0, which returns true
			// at once.
			if (offset < 0 || offset > buffer.Length)
				throw new ArgumentOutOfRangeException("offset");

			// For example, with Length 1024, offset 1000 and count 24 is accepted, while count 25
			// throws.
			if (count < 0 || offset + count > buffer.Length)
				throw new ArgumentOutOfRangeException("count");

			// A zero-length transfer never reaches the device and always reports success.
			if (count == 0)
				return true;

			IAsyncResult asyncResult = BeginStreamFromU2(buffer, offset, count, null);

			bool signaled;

			if (timeout.Ticks == -1)
				signaled = asyncResult.AsyncWaitHandle.WaitOne();
			else
				signaled = asyncResult.AsyncWaitHandle.WaitOne(timeout, false);

			// On success the operation is ended. On timeout it is cancelled and the region's
			// contents are undefined.
			if (signaled)
				EndStreamFromU2(asyncResult);
			else
				CancelStreamFromU2(asyncResult);

			return signaled;
		}

		/// <summary>
		/// Streams data from U2 into the entire specified array.  The data is interpreted
		/// as an array of 48-bit quantities.  This method will not return until the array
		/// has been filled with data.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array to store the 48-bit data into.  The amount of
		/// data copied into the buffer is the size of the array.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		public void StreamFromU2(ulong[] values)
		{
			CheckIsOpen();

			if (values == null)
				throw new ArgumentNullException("values");

			StreamFromU2(values, 0, values.Length);
		}

		/// <summary>
		/// Streams data from U2 into the entire specified array.  The data is interpreted
		/// as an array of 48-bit quantities.  This method will not return until the array
		/// has been filled with data or the specified timeout elapsed.  If the method is
		/// timed out, false is returned indcating that the buffer was not fully filled and the
		/// contents of the buffer are indeterminate.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array to store the 48-bit data into.  The amount of
		/// data copied into the buffer is the size of the array.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the array was successfully filled; false if a timeout
		/// occurred and the array was not successfully filled.</returns>
		public bool StreamFromU2(
			ulong[] values,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (values == null)
				throw new ArgumentNullException("values");

			return StreamFromU2(values, 0, values.Length, timeout);
		}

		/// <summary>
		/// Streams data from U2 into the specified region of the specified array.
		/// The data is interpreted as an array of 48-bit quantities.  This method
		/// will not return until the region of the array indicated by the offset
		/// and count has been filled with data.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array to store the 48-bit data into.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		/// <param name="offset">The position in the array at which to store the data.</param>
		/// <param name="count">The amount of 48-bit noneces to write.  The size of the array
		/// is 8 * count bytes.</param>
		public void StreamFromU2(
			ulong[] values,
			int offset,
			int count
			)
		{
			CheckIsOpen();
			StreamFromU2(values, offset, count, new TimeSpan(-1));
		}

		/// <summary>
		/// Streams data from U2 into the specified region of the specified array.
		/// The data is interpreted as an array of 48-bit quantities.  This method
		/// will not return until the region of the array indicated by the offset
		/// and count has been filled with data or the specified timeout elapsed.
		/// If the method is timed out, false is returned indcating that the array
		/// was not fully filled and the contents of the array are indeterminate.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array to store the 48-bit data into.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		/// <param name="offset">The position in the array at which to store the data.</param>
		/// <param name="count">The amount of 48-bit noneces to write.  The size of the array is 8 * count bytes.</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the array was successfully filled; false if a timeout
		/// occurred and the array was not successfully filled.</returns>
		public bool StreamFromU2(
			ulong[] values,
			int offset,
			int count,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (values == null)
				throw new ArgumentNullException("values");

			if (offset < 0 || offset > values.Length)
				throw new ArgumentOutOfRangeException("offset");

			if (count < 0 || offset + count > values.Length)
				throw new ArgumentOutOfRangeException("count");

			if (count == 0)
				return true;

			// Each value takes 8 bytes in the staging buffer. For example, 100 values need an
			// 800-byte buffer. 8 * count overflows int once count exceeds 268435455.
			StreamingBuffer internalBuffer = AllocStreamingBuffer(8 * count);

			try
			{
				// The staging buffer is filled as a whole, starting at index 0.
				bool signaled = StreamFromU2(internalBuffer, 0, internalBuffer.Length, timeout);

				if (signaled)
				{
					// The buffer's Offset is applied here, because Bytes may be a larger array
					// that holds this buffer at some offset.
					BinaryReader reader = new BinaryReader(
						new MemoryStream(
						internalBuffer.Bytes,
						internalBuffer.Offset,
						internalBuffer.Length
						)
						);

					// BinaryReader reads little-endian 64-bit values. Element i of the array comes
					// from staging bytes (i - offset) * 8 onward.
					for (int i = offset; i < offset + count; i++)
						values[i] = reader.ReadUInt64();

					reader.Close();
				}

				// On timeout the array is left untouched.
				return signaled;
			}
			finally
			{
				// The staging buffer is always freed, even if streaming or reading throws.
				internalBuffer.Free();
			}
		}

		/// <summary>
		/// Streams data to U2 from the entire specified buffer.
		/// This method will not return until all of buffer has been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer from which to stream the data.  The amount of
		/// data transferred from the buffer is the size of the buffer.</param>
		public void StreamToU2(StreamingBuffer buffer)
		{
			CheckIsOpen();

			if (buffer == null)
				throw new ArgumentNullException("buffer");

			StreamToU2(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// Streams data to U2 from the entire specified buffer.
		/// This method will not return until all of buffer has been transferred or the
		/// specified timeout has elapsed.  If the method is timed out, false
		/// will be returned and only part of the buffer will have been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer from which to stream the data.  The amount of
		/// data transferred from the buffer is the size of the buffer.</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the entire buffer was successfully transferred; false if a timeout
		/// occurred and the entire buffer was not successfully transferred.</returns>
		public bool StreamToU2(
			StreamingBuffer buffer,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (buffer == null)
				throw new ArgumentNullException("buffer");

			return StreamToU2(buffer, 0, buffer.Length, timeout);
		}

		/// <summary>
		/// Streams data to U2 from the specified region of the specified buffer.
		/// This method will not return until the region of the buffer indicated by
		/// the offset and count has been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer from which to stream the data.</param>
		/// <param name="offset">The position in the buffer from which to start transferring data.</param>
		/// <param name="count">The amount of data in bytes to transfer</param>
		public void StreamToU2(
			StreamingBuffer buffer,
			int offset,
			int count
			)
		{
			CheckIsOpen();
			StreamToU2(buffer, offset, count, new TimeSpan(-1));
		}

		/// <summary>
		/// Streams data to U2 from the specified region of the specified buffer.
		/// This method will not return until the region of the buffer indicated by
		/// the offset and count has been transferred or until the specified timeout has
		/// elapsed.  If the method is timed out, false will be returned and only
		/// part of the region of the buffer will have been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer from which to stream the data.</param>
		/// <param name="offset">The position in the buffer from which to start transferring data.</param>
		/// <param name="count">The amount of data in bytes to transfer</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the entire region of the buffer was successfully
		/// transferred; false if a timeout occurred and the entire region of the buffer
		/// was not successfully transferred.</returns>
		public bool StreamToU2(
			StreamingBuffer buffer,
			int offset,
			int count,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (buffer == null)
				throw new ArgumentNullException("buffer");

			if (offset < 0 || offset > buffer.Length)
				throw new ArgumentOutOfRangeException("offset");

			if (count < 0 || offset + count > buffer.Length)
				throw new ArgumentOutOfRangeException("count");

			if (count == 0)
				return true;

			IAsyncResult asyncResult = BeginStreamToU2(buffer, offset, count, null);

			bool signaled;

			if (timeout.Ticks == -1)
				signaled = asyncResult.AsyncWaitHandle.WaitOne();
			else
				signaled = asyncResult.AsyncWaitHandle.WaitOne(timeout, false);

			if (signaled)
				EndStreamToU2(asyncResult);
			else
				CancelStreamToU2(asyncResult);

			return signaled;
		}

		/// <summary>
		/// Streams data to U2 from the entire specified array.  The data from
		/// the array is interpreted as an array of 48-bit quantities.
		/// This method will not return until the entire array has been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array from which to stream the data.  The amount of
		/// data transferred from the array is the size of the array.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		public void StreamToU2(ulong[] values)
		{
			CheckIsOpen();

			if (values == null)
				throw new ArgumentNullException("values");

			StreamToU2(values, 0, values.Length);
		}

		/// <summary>
		/// Streams data to U2 from the entire specified array.  The data from
		/// the array is interpreted as an array of 48-bit quantities.
		/// This method will not return until the entire array has been transferred or
		/// the specified timeout has elapsed.  If the method is timed out, false
		/// will be returned and only part of the array will have been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array from which to stream the data.  The amount of
		/// data transferred from the array is the size of the array.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the entire array was successfully transferred; false if a timeout
		/// occurred and the entire array was not successfully transferred.</returns>
		public bool StreamToU2(
			ulong[] values,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (values == null)
				throw new ArgumentNullException("values");

			return StreamToU2(values, 0, values.Length, timeout);
		}

		/// <summary>
		/// Streams data to U2 from the specified region of the specified array.
		/// The data from the array is interpreted as an array of 48-bit quantities.
		/// This method will not return until the region of the array indicated by
		/// the offset and count has been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array from which to stream the data.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		/// <param name="offset">The position in the array from which to start transferring data.</param>
		/// <param name="count">The amount of 48-bit noneces to transfer.</param>
		public void StreamToU2(
			ulong[] values,
			int offset,
			int count
			)
		{
			CheckIsOpen();
			StreamToU2(values, offset, count, new TimeSpan(-1));
		}

		/// <summary>
		/// Streams data to U2 from the specified region of the specified array.
		/// The data from the array is interpreted as an array of 48-bit quantities.
		/// This method will not return until the region of the array indicated by
		/// the offset and count has been transferred or until the specified timeout has
		/// elapsed.  If the method is timed out, false will be returned and only
		/// part of the region of the array will have been transferred.
		/// @since 1.1
		/// </summary>
		/// <param name="values">The array from which to stream the data.  The 48-bit noneces
		/// are stored in the array as 64-bit values.</param>
		/// <param name="offset">The position in the array from which to start transferring data.</param>
		/// <param name="count">The amount of 48-bit noneces to transfer.</param>
		/// <param name="timeout">The amount of time to wait before the stream operation times out.</param>
		/// <returns>True if the entire region of the array was successfully
		/// transferred; false if a timeout occurred and the entire region of the array
		/// was not successfully transferred.</returns>
		public bool StreamToU2(
			ulong[] values,
			int offset,
			int count,
			TimeSpan timeout
			)
		{
			CheckIsOpen();

			if (values == null)
				throw new ArgumentNullException("values");

			if (offset < 0 || offset > values.Length)
				throw new ArgumentOutOfRangeException("offset");

			if (count < 0 || offset + count > values.Length)
				throw new ArgumentOutOfRangeException("count");

			if (count == 0)
				return true;

			// As with StreamFromU2, each value takes 8 bytes. The staging buffer is freed in the
			// finally block.
			StreamingBuffer internalBuffer = AllocStreamingBuffer(8 * count);

			try
			{
				// Writing through a MemoryStream over Bytes, starting at Offset, puts each value
				// into the native buffer as a little-endian 64-bit value.
				BinaryWriter writer = new BinaryWriter(
					new MemoryStream(
					internalBuffer.Bytes,
					internalBuffer.Offset,
					internalBuffer.Length
					)
					);

				for (int i = offset; i < offset + count; i++)
					writer.Write(values[i]);

				// The writer is closed before streaming, so all bytes are flushed into the buffer.
				writer.Close();

				return StreamToU2(internalBuffer, 0, internalBuffer.Length, timeout);
			}
			finally
			{
				internalBuffer.Free();
			}
		}

		/// <summary>
		/// Begins the asynchronous process of streaming data from U2 into the specified buffer.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer to store the data into.  The amount of data copied
		/// into the buffer is the size of the buffer.</param>
		/// <param name="offset">The position in the buffer at which to start storing the data.</param>
		/// <param name="count">The amount of data in bytes to read.</param>
		/// <param name="asyncState">A user-defined object containing any additional data that
		/// needs to be accessible to the completion handlers.</param>
		/// <returns>An IAsyncResult that references the asynchronous read operation.</returns>
		public IAsyncResult BeginStreamFromU2(
			StreamingBuffer buffer,
			int offset,
			int count,
			object asyncState
			)
		{
			CheckIsOpen();
			// No null or range checks are made here. A null buffer throws NullReferenceException,
			// and the native layer sees offset and count as given.
			return _Session.BeginStreamFromU2(buffer.InternalStreamingBuffer, offset, count, asyncState);
		}

		/// <summary>
		/// Begins the asynchronous process of streaming data to U2 from the specified buffer.
		/// @since 1.1
		/// </summary>
		/// <param name="buffer">The buffer from which to stream the data.  The amount of data
		/// transferred is the size of the buffer.</param>
		/// <param name="offset">The position in the buffer at which to start transferring the data.</param>
		/// <param name="count">The amount of data in bytes to transfer.</param>
		/// <param name="asyncState">A user-defined object containing any additional data that
		/// needs to be accessible to the completion handlers.</param>
		/// <returns>An IAsyncResult that references the asynchronous write operation.</returns>
		public IAsyncResult BeginStreamToU2(
			StreamingBuffer buffer,
			int offset,
			int count,
			object asyncState
			)
		{
			CheckIsOpen();
			// Same as BeginStreamFromU2: the arguments are passed through unchecked.
			return _Session.BeginStreamToU2(buffer.InternalStreamingBuffer, offset, count, asyncState);
		}

		/// <summary>
		/// Suspends until the completion of the specified asynchronous stream from U2 operation.
		/// @since 1.1
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		stream from U2 operation to wait for.</param>
		public void EndStreamFromU2(IAsyncResult asyncResult)
		{
			CheckIsOpen();
			_Session.EndStreamFromU2(asyncResult);
		}

		/// <summary>
		/// Suspends until the completion of the specified asynchronous stream to U2 operation.
		/// @since 1.1
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		stream to U2 operation to wait for.</param>
		public void EndStreamToU2(IAsyncResult asyncResult)
		{
			CheckIsOpen();
			_Session.EndStreamToU2(asyncResult);
		}

		/// <summary>
		/// Cancel the specified asynchronous stream from U2 operation.
		/// @since 1.1
		/// <remarks>Calling this method causes the current thread to block only
		/// until the pending asynchronous operation has been cancelled. On
		/// return the state of the asynchronous operation object will be as
		/// if the stream operation has completed.</remarks>
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		stream from U2 operation to cancel.</param>
		public void CancelStreamFromU2(IAsyncResult asyncResult)
		{
			CheckIsOpen();
			_Session.CancelStreamFromU2(asyncResult);
		}

		/// <summary>
		/// Cancel the specified asynchronous stream to U2 operation.
		/// @since 1.1
		/// <remarks>Calling this method causes the current thread to block only
		/// until the pending asynchronous operation has been cancelled. On
		/// return the state of the asynchronous operation object will be as
		/// if the stream operation has completed.</remarks>
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that references the asynchronous
		///		stream to U2 operation to cancel.</param>
		public void CancelStreamToU2(IAsyncResult asyncResult)
		{
			CheckIsOpen();
			_Session.CancelStreamToU2(asyncResult);
		}
	}
}
