/*
 * Shows a progress window while a delegate runs on a background thread started in OnLoad; the
 * window is also the operation's progress listener. The worker stores the return value, then posts
 * the outcome to the UI thread with BeginInvoke. There it shows any error, sets finished and sets
 * DialogResult, which closes the dialog. Listener calls arrive on the worker thread and are posted
 * to the UI thread. Cancelling only raises a flag that the operation polls through
 * HasUserCancelled, so the operation decides when to stop.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Runs a dynamic fading import or export on a background thread and shows its progress. It
	/// closes with OK when the operation has finished, Cancel when the user cancelled it, and Abort
	/// when it failed.
	/// </summary>
	internal class DynamicFadingProgressDialog : Form, DynamicFadingExcelAdapter.IProgressListener
	{
		private readonly Delegate operation;
		private readonly object[] args;
		private object returnValue = null;
		/// <summary>
		/// Volatile because the worker thread reads this flag while the UI thread sets it.
		/// </summary>
		private volatile bool userCancelled = false;
		/// <summary>
		/// Read and written only on the UI thread; it lets OnClosing tell the worker's own close
		/// apart from a close the user asks for.
		/// </summary>
		private bool finished = false;

		private Label line1Label;
		private Label line2Label;
		private ProgressBar progressBar;
		private Button cancelButton;

		/// <summary>
		/// The value the operation returned.
		/// </summary>
		public object ReturnValue
		{
			get { return returnValue; }
		}

		/// <param name="operation">The operation; it is invoked with args.</param>
		/// <param name="args">The arguments, read when the dialog is shown.</param>
		public DynamicFadingProgressDialog(Delegate operation, object[] args)
		{
			if (operation == null) { throw new ArgumentNullException("operation"); }

			InitializeComponent();

			this.operation = operation;
			this.args = args;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.line1Label = new System.Windows.Forms.Label();
			this.line2Label = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// line1Label
			// 
			this.line1Label.Location = new System.Drawing.Point(12, 12);
			this.line1Label.Name = "line1Label";
			this.line1Label.Size = new System.Drawing.Size(376, 20);
			this.line1Label.TabIndex = 0;
			// 
			// line2Label
			// 
			this.line2Label.Location = new System.Drawing.Point(12, 36);
			this.line2Label.Name = "line2Label";
			this.line2Label.Size = new System.Drawing.Size(376, 20);
			this.line2Label.TabIndex = 1;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 62);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(376, 20);
			this.progressBar.TabIndex = 2;
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(313, 94);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// DynamicFadingProgressDialog
			// 
			this.ClientSize = new System.Drawing.Size(400, 129);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.line2Label);
			this.Controls.Add(this.line1Label);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DynamicFadingProgressDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dynamic Fading Setup";
			this.ResumeLayout(false);
		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Starting the worker in OnLoad means the window handle exists before the worker posts
			// any update. As a background thread, it does not keep the process alive on exit.
			Thread thread = new Thread(new ThreadStart(Run));
			thread.IsBackground = true;
			thread.Start();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The dialog stays open until the operation has returned; closing it asks to cancel.
			if (!finished)
			{
				// Cancelling the close keeps the window open until Run's posted callback sets
				// finished; Cancel only raises the flag.
				e.Cancel = true;
				Cancel();
			}
			base.OnClosing(e);
		}

		private void Run()
		{
			DialogResult result = DialogResult.OK;
			Exception error = null;

			try
			{
				// DynamicInvoke wraps an exception thrown by the operation in a
				// TargetInvocationException, so the inner exception is the one reported.
				returnValue = operation.DynamicInvoke(args);
			}
			catch (TargetInvocationException e)
			{
				error = e.InnerException;
				result = DialogResult.Abort;
			}

			// A cancelled run closes with Cancel even if the operation also failed, and the error
			// message is still shown.
			if (userCancelled) { result = DialogResult.Cancel; }

			BeginInvoke(new MethodInvoker(delegate
			{
				if (error != null)
				{
					MessageBox.Show(this, error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finished = true;
				// finished is set before DialogResult, so the close this triggers passes
				// OnClosing.
				DialogResult = result;
			}));
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			Cancel();
		}

		private void Cancel()
		{
			userCancelled = true;
			cancelButton.Enabled = false;
			line2Label.Text = "Cancelling...";
		}

		private void Post(MethodInvoker method)
		{
			// Updates are dropped while the window has no handle, because BeginInvoke needs one.
			if (IsHandleCreated) { BeginInvoke(method); }
		}

		bool DynamicFadingExcelAdapter.IProgressListener.HasUserCancelled()
		{
			return userCancelled;
		}

		void DynamicFadingExcelAdapter.IProgressListener.SetLine1Text(string line1Text)
		{
			Post(delegate { line1Label.Text = line1Text; });
		}

		void DynamicFadingExcelAdapter.IProgressListener.SetLine2Text(string line2Text)
		{
			// After a cancel, line2Label keeps showing 'Cancelling...' instead of the operation's
			// text.
			Post(delegate { if (!userCancelled) { line2Label.Text = line2Text; } });
		}

		void DynamicFadingExcelAdapter.IProgressListener.SetCurrent(int current)
		{
			// Values above Maximum are clamped, because ProgressBar rejects values outside its
			// range.
			Post(delegate { progressBar.Value = Math.Min(current, progressBar.Maximum); });
		}

		void DynamicFadingExcelAdapter.IProgressListener.SetUpperBound(int upperBound)
		{
			Post(delegate { progressBar.Maximum = upperBound; });
		}
	}
}
