/*
 * Lists the names of the N5101A cards that discovery finds, except names the caller has hidden,
 * and turns the selected name back into a card by looking it up. The constructor, each hide or
 * unhide, and each Refresh click run discovery again. The selection stays when its name is still
 * listed; otherwise it moves to the first entry.
 */
using System.Collections;
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control that lists the N5101A PCI cards in this computer for the user to pick one.
	/// Cards already taken by another page can be hidden from the list.
	/// </summary>
	public class N5101AResourceSelection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.ListBox n5101AListBox;
		private System.Windows.Forms.Button refreshButton;

		/// <summary>
		/// A name is never added twice, so one Remove in UnhideN5101AFromList is enough to unhide
		/// it.
		/// </summary>
		private ArrayList m_hiddenNames = new ArrayList();

		public N5101AResourceSelection()
		{
			InitializeComponent();
			RefreshN5101AListBox();
		}

		private void InitializeComponent()
		{
			this.headerLabel = new System.Windows.Forms.Label();
			this.n5101AListBox = new System.Windows.Forms.ListBox();
			this.refreshButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// headerLabel
			this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.headerLabel.Location = new System.Drawing.Point(13, 12);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(328, 44);
			this.headerLabel.TabIndex = 124;
			this.headerLabel.Text = "Select the N5101A PCI card of the hardware system from the list below:";
			// n5101AListBox
			this.n5101AListBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.n5101AListBox.Location = new System.Drawing.Point(27, 72);
			this.n5101AListBox.Name = "n5101AListBox";
			this.n5101AListBox.Size = new System.Drawing.Size(300, 186);
			this.n5101AListBox.TabIndex = 120;
			// refreshButton
			this.refreshButton.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.refreshButton.Location = new System.Drawing.Point(339, 72);
			this.refreshButton.Name = "refreshButton";
			this.refreshButton.Size = new System.Drawing.Size(85, 32);
			this.refreshButton.TabIndex = 121;
			this.refreshButton.Text = "Refresh";
			this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			// N5101AResourceSelection
			this.Controls.Add(this.refreshButton);
			this.Controls.Add(this.n5101AListBox);
			this.Controls.Add(this.headerLabel);
			this.Name = "N5101AResourceSelection";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);
		}

		public bool IsN5101ASelected()
		{
			return n5101AListBox.SelectedItem != null;
		}

		/// <summary>
		/// The selected card, or null.
		/// </summary>
		public N5101AResource GetN5101AResource()
		{
			// The list holds names, not cards, so the card is looked up again by its name.
			return n5101AListBox.SelectedItem == null ? null : N5101AExplorer.Find((string)n5101AListBox.SelectedItem);
		}

		public void HideN5101AFromList(string name)
		{
			if (!m_hiddenNames.Contains(name))
			{
				m_hiddenNames.Add(name);
			}
			RefreshN5101AListBox();
		}

		public void UnhideN5101AFromList(string name)
		{
			m_hiddenNames.Remove(name);
			RefreshN5101AListBox();
		}

		/// <summary>
		/// Lists the cards found now; the selection is kept when its card is still listed.
		/// </summary>
		private void RefreshN5101AListBox()
		{
			object selected = n5101AListBox.SelectedItem;
			n5101AListBox.Items.Clear();
			foreach (N5101AResource n5101A in N5101AExplorer.Discover())
			{
				if (!m_hiddenNames.Contains(n5101A.Name))
				{
					n5101AListBox.Items.Add(n5101A.Name);
				}
			}
			if (selected != null && n5101AListBox.Items.Contains(selected))
			{
				n5101AListBox.SelectedItem = selected;
			}
			else if (n5101AListBox.Items.Count > 0)
			{
				// An empty list leaves nothing selected, so IsN5101ASelected then returns false.
				n5101AListBox.SelectedIndex = 0;
			}
		}

		private void refreshButton_Click(object sender, System.EventArgs e)
		{
			RefreshN5101AListBox();
		}
	}
}
