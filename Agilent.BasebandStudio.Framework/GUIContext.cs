using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// <para>
	/// Owner of the GUIContext is static throughout execution of the program, so
	/// that it need not be passed to every dialog box defined in the framework or in the
	/// product's GUI.
	/// </para>
	/// <para>
	/// For remote cases GUIContext is set to null. In such instances client programs should
	/// ensure to avoid making register or constraint settings that might raise any UI related
	/// requests.
	/// </para>
	/// <para>
	/// GUIContext (Graphical User Interface context) was introduced to accomodate a major  downside
	/// of the recursive (i.e. the following we call the recursive flavor) message pumping while
	/// showing a modal dialog box, say log viewer.Such a recursion could happen when executing
	/// manually, a control measure to ascertain program's  robustness, in spite of the 
	/// large body of queues (ConstraintQueue, DependencyQueue, TaskQueue, etc) in the framework
	/// that serve the chore.
	/// </para>
	/// <para>
	/// This is how & why the row of events cascade. While showing the log viewer you can run
	/// a second instance of whatever (good or bad) you were doing; moreover the second 
	/// instance too pops up the respective dialog boxes (including yet another log viewer)
	/// that said instance needs to show and and end-user consumes, either with Hardware
	/// Configuration Dialog Box or with Constraints dialog, or any other; needless to say
	/// log couldn't be green which is the bottom-line story of it all.
	/// </para>
	/// <para>
	/// The point to take is that a necessary owner of the dialog boxes broadly in the BSG
	/// environment or in a thread specifically, the cascading effect must be controlled
	/// as the cause described and illustrated. Owner is always the counterpart of a dialog
	/// box.
	/// </para>
	/// <seealso cref="HardwareConfigDlg.ConfigureHardware"/>
	/// </summary>
	public class GUIContext
	{
		/// <summary>
		/// Hide constructor
		/// </summary>
		private GUIContext()
		{
		}

		/// <summary>
		/// Set the global GUI Context
		/// </summary>
		internal static void SetGUIContext(IWin32Window owner)
		{
			// Internal, so only this assembly can change the owner. There is no locking: the value
			// is one static field shared by all threads, and the last write wins. Passing null is
			// accepted.
			_owner = owner;
		}

		/// <summary>
		/// Get the global owner of the graphical user interface context
		/// </summary>
		public static IWin32Window Owner
		{
			// Returns null until SetGUIContext has been called, and again after it is called with
			// null. Callers must handle a null owner.
			get {return _owner;}
		}

		/// <summary>
		/// Win32 window handle
		/// </summary>
		private static IWin32Window _owner = null;
	}
}
