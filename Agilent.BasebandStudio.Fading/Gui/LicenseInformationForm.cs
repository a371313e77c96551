using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.IOConfig.Runtime;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for LicenseInformationForm.
	/// </summary>
	public class LicenseInformationForm : System.Windows.Forms.Form
	{
        #region Nested classes

        /// <summary>
        /// Interprets the sorting of the items, to see if it should be ascending, or reversed ie descending
        /// </summary>
        private class ListViewItemComparer : IComparer
        {
            private int column;
            private SortOrder sortOrder;

            public ListViewItemComparer(int column, SortOrder sortOrder)
            {
                this.column = column;
                this.sortOrder = sortOrder;
            }

            /// <summary>
            /// Cells are compared as culture-sensitive text, so numbers sort lexically. With
            /// SortOrder.None every pair compares equal.
            /// </summary>
            public int Compare(object x, object y)
            {
                string item1 = ((ListViewItem)x).SubItems[this.column].Text;
                string item2 = ((ListViewItem)y).SubItems[this.column].Text;
                int comparisonResults = 0;

                // Compare the two items
                //
                if (this.sortOrder == SortOrder.Ascending)
                {
                    comparisonResults = string.Compare(item1, item2);
                }
                else if (this.sortOrder == SortOrder.Descending)
                {
                    comparisonResults = (-1) * string.Compare(item1, item2);
                }

                return comparisonResults;
            }
        }

        #endregion
        
        private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.ColumnHeader featureColumnHeader;
		private System.Windows.Forms.ColumnHeader barCodeColumnHeader;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Saves the last sorted column, used to determine the sorting order, fire + old column index
        /// </summary>
        private int lastSortedColumnIndex = -1;

        /// <summary>
        /// Saves the last sorted column, used to determine the sorting order, fire + old order
        /// </summary>
        private SortOrder lastSortedColumnSortOrder = SortOrder.None;
		
		public LicenseInformationForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

            //
            // Create an instance of the license manager class.
            //
            BasebandStudioLicenseManager licenseManager = new BasebandStudioLicenseManager();

            //
            // Extract the license information the license manager class provides
            // for the features that match the pattern "N5115A*".
            //
            foreach (BasebandStudioLicenseInfo licenseInformation in licenseManager.license_info_for_all)
            {
                // Only features with this prefix are listed; the second column holds the
                // N5101ABarcode value.
                if (licenseInformation.Feature.StartsWith("N5115A"))
                {
                    ListViewItem item = new ListViewItem(licenseInformation.Feature);
                    item.SubItems.Add(licenseInformation.N5101ABarcode);
                    listView.Items.Add(item);
                }
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( this.components != null )
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView = new System.Windows.Forms.ListView();
			this.featureColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.barCodeColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.featureColumnHeader,
																					   this.barCodeColumnHeader});
			this.listView.FullRowSelect = true;
			this.listView.Location = new System.Drawing.Point(8, 8);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(416, 203);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
			// 
			// featureColumnHeader
			// 
			this.featureColumnHeader.Text = "Feature";
            this.featureColumnHeader.Width = 150;
			// 
			// barCodeColumnHeader
			// 
			this.barCodeColumnHeader.Text = "N5101A Bar Code";
			this.barCodeColumnHeader.Width = 200;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(176, 219);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// LicenseInformationForm
			// 
            this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(434, 250);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.listView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseInformationForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Baseband Studio for Fading License Information";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handler Event Handlers
		
		/// <summary>
		/// Recipe for sorting , fire + store array index + sortorder
		/// is this the new col + not 2nd click = A
		/// is this the new col + 2nd click + A = D
		/// is this the new col + 2nd click + D = A
		/// is the old col = A
		/// is the old col + D = A
		/// is the old col + A = D
		/// </summary>
		private void listView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// A newly clicked column always starts ascending.
			SortOrder sortOrder = SortOrder.Ascending;;
			
			// If they've clicked the same colummn
			if (this.lastSortedColumnIndex == e.Column)
			{
				// Check if this is the second click
				if (this.lastSortedColumnSortOrder == SortOrder.Ascending)
				{
					sortOrder = SortOrder.Descending;
				}
				else if (this.lastSortedColumnSortOrder == SortOrder.Descending)
				{
					sortOrder = SortOrder.Ascending;
				}
			}
			
			// Set the list view sorter
			//
			this.listView.ListViewItemSorter = new ListViewItemComparer(e.Column, sortOrder);
			
			// Sort
			//
			this.listView.Sort();
			
			// Keep a copy of order + column clicked
			//
			this.lastSortedColumnIndex = e.Column;
			// Stored so the next click on the same column reverses the order.
			this.lastSortedColumnSortOrder = sortOrder;
		}

		#endregion
	}
}
