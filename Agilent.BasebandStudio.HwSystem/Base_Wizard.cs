using System;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// A wizard whose pages are the pages of <see cref="tabControl" />. It is hosted by
	/// <see cref="WizardMainForm" />, which covers the page tabs with its header and drives the wizard
	/// with <see cref="DoNextButtonPressed" /> and <see cref="DoBackButtonPressed" />; the wizard
	/// drives the form's buttons and header through its events. A wizard can also lend its pages
	/// to another wizard (<see cref="GetPages" />), which then forwards the page calls.
	/// </summary>
	public class Base_Wizard : UserControl
	{
		public delegate void SetDialogResultEventHandler(DialogResult result);
		public delegate void BackButtonVisibleEventHandler(bool isVisible);
		public delegate void FinishButtonVisibleEventHandler(bool isVisible);
		public delegate void NextButtonEnableEventHandler(bool isEnable);
		public delegate void NextButtonSelectEventHandler();
		public delegate void PageTitleDescriptionChangeEventHandler(string title, string description);

		public event SetDialogResultEventHandler SetDialogResult;
		public event BackButtonVisibleEventHandler BackButtonVisible;
		public event FinishButtonVisibleEventHandler FinishButtonVisible;
		public event NextButtonEnableEventHandler NextButtonEnable;
		public event NextButtonSelectEventHandler NextButtonSelect;
		public event PageTitleDescriptionChangeEventHandler PageTitleDescriptionChange;

		protected TabControl tabControl;

		public Base_Wizard()
		{
			tabControl = new TabControl();
			tabControl.SuspendLayout();
			SuspendLayout();
			tabControl.Location = new System.Drawing.Point(0, 0);
			tabControl.Name = "tabControl";
			tabControl.SelectedIndex = 0;
			tabControl.Size = new System.Drawing.Size(462, 328);
			tabControl.TabIndex = 0;
			Controls.Add(tabControl);
			Name = "Base_Wizard";
			Size = new System.Drawing.Size(462, 328);
			tabControl.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// The wizard title.
		/// </summary>
		public virtual string Description
		{
			get { return ""; }
		}

		/// <summary>
		/// Called after a page became the current one. The base shows the page's step and text in
		/// the header.
		/// </summary>
		public virtual void DoPageChanged(TabPage page)
		{
			OnPageTitleDescriptionChange("Step " + (tabControl.TabPages.IndexOf(page) + 1) + " of " + Description + ":", page.Text);
		}

		/// <summary>
		/// Called before leaving the page with Next (or Finish); false keeps the page.
		/// </summary>
		public virtual bool DoPageChangingNextButtonPressed(TabPage page)
		{
			return true;
		}

		/// <summary>
		/// Called before leaving the page with Back; false keeps the page.
		/// </summary>
		public virtual bool DoPageChangingBackButtonPressed(TabPage page)
		{
			return true;
		}

		/// <summary>
		/// Called when the wizard is finished, before the dialog closes with OK.
		/// </summary>
		public virtual void DoFinishButtonPressed()
		{
		}

		/// <param name="next">True for Next, false for Finish.</param>
		public void DoNextButtonPressed(bool next)
		{
			TabPage page = tabControl.SelectedTab;
			if (page == null || !DoPageChangingNextButtonPressed(page))
			{
				return;
			}
			if (next)
			{
				// The page may have added pages after itself, so its index is looked up again.
				int index = tabControl.TabPages.IndexOf(page) + 1;
				if (index < tabControl.TabPages.Count)
				{
					DoActualPageChange(index);
				}
			}
			else
			{
				DoFinishButtonPressed();
				OnSetDialogResult(DialogResult.OK);
			}
		}

		public void DoBackButtonPressed()
		{
			TabPage page = tabControl.SelectedTab;
			int index = tabControl.SelectedIndex;
			if (page != null && index > 0 && DoPageChangingBackButtonPressed(page))
			{
				DoActualPageChange(index - 1);
			}
		}

		/// <summary>
		/// The pages, to be shown by another wizard.
		/// </summary>
		public TabPage[] GetPages()
		{
			TabPage[] pages = new TabPage[tabControl.TabPages.Count];
			((System.Collections.ICollection)tabControl.TabPages).CopyTo(pages, 0);
			return pages;
		}

		/// <summary>
		/// Makes the page at index the current one: Back shows on all but the first page, Finish on
		/// the last; then <see cref="DoPageChanged" /> may change both.
		/// </summary>
		protected void DoActualPageChange(int index)
		{
			if (index < 0 || index >= tabControl.TabPages.Count)
			{
				return;
			}
			tabControl.SelectedIndex = index;
			OnBackButtonVisible(index > 0);
			OnFinishButtonVisible(index == tabControl.TabPages.Count - 1);
			DoPageChanged(tabControl.TabPages[index]);
		}

		protected override void OnLoad(EventArgs e)
		{
			DoActualPageChange(0);
			base.OnLoad(e);
		}

		protected void OnSetDialogResult(DialogResult result)
		{
			if (SetDialogResult != null)
				SetDialogResult(result);
		}

		protected void OnBackButtonVisible(bool isVisible)
		{
			if (BackButtonVisible != null)
				BackButtonVisible(isVisible);
		}

		protected void OnFinishButtonVisible(bool isVisible)
		{
			if (FinishButtonVisible != null)
				FinishButtonVisible(isVisible);
		}

		protected void OnNextButtonEnable(bool isEnable)
		{
			if (NextButtonEnable != null)
				NextButtonEnable(isEnable);
		}

		protected void OnNextButtonSelect()
		{
			if (NextButtonSelect != null)
				NextButtonSelect();
		}

		protected void OnPageTitleDescriptionChange(string title, string description)
		{
			if (PageTitleDescriptionChange != null)
				PageTitleDescriptionChange(title, description);
		}
	}
}
