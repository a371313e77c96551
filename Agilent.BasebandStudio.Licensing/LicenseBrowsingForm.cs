/*
 * A dialog that lists license features found in subdirectories of
 * LicenseFile.LicenseDirectoryBase, one row per feature with its feature name, ID and vendor info.
 * The constructor builds the controls and then replaces the designer icon with an embedded App.ico
 * resource. FindFeatureLicense and FindPCLicense each clear the list, scan the directories
 * (skipping any path containing "Demo"), ask FlexLM.Instance for FeatureInfo records, and add the
 * rows. Callers fill the list through one of these two methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace Agilent.BasebandStudio.Licensing
{
	internal class LicenseBrowsingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView licenseListView;
		private System.Windows.Forms.ColumnHeader FeatureCol;
		private System.Windows.Forms.ColumnHeader BasebandIDCol;
		private System.Windows.Forms.ColumnHeader DescriptionCol;
		private System.Windows.Forms.Panel panelBt;
		private System.Windows.Forms.Button btOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public LicenseBrowsingForm()
		{
			InitializeComponent();

			//
			// Find the icon file, get it as a stream, and then turn
			// it into an icon object which the Form object can use.
			//
			Assembly imbed_asm = System.Reflection.Assembly.GetEntryAssembly();
			// This runs after InitializeComponent, so a matching embedded icon overrides the
			// designer one. If several resource names end with "App.ico", the last one found wins.
			string[] resources = imbed_asm.GetManifestResourceNames();
			foreach (string s in resources) {
				if (s.EndsWith("App.ico")) {
					Stream iconStream = imbed_asm.GetManifestResourceStream(s);
					if (iconStream != null) {
						Icon = new Icon(iconStream);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseBrowsingForm));
			this.licenseListView = new System.Windows.Forms.ListView();
			this.FeatureCol = new System.Windows.Forms.ColumnHeader();
			this.BasebandIDCol = new System.Windows.Forms.ColumnHeader();
			this.DescriptionCol = new System.Windows.Forms.ColumnHeader();
			this.panelBt = new System.Windows.Forms.Panel();
			this.btOk = new System.Windows.Forms.Button();
			this.panelBt.SuspendLayout();
			this.SuspendLayout();
			// 
			// licenseListView
			// 
			this.licenseListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.FeatureCol,
																							  this.BasebandIDCol,
																							  this.DescriptionCol});
			this.licenseListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.licenseListView.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.licenseListView.HoverSelection = true;
			this.licenseListView.Location = new System.Drawing.Point(0, 0);
			this.licenseListView.Name = "licenseListView";
			this.licenseListView.Size = new System.Drawing.Size(504, 261);
			this.licenseListView.TabIndex = 0;
			this.licenseListView.UseCompatibleStateImageBehavior = false;
			this.licenseListView.View = System.Windows.Forms.View.Details;
			// 
			// FeatureCol
			// 
            this.FeatureCol.Text = "Feature";
            this.FeatureCol.Width = 100;
			// 
			// BasebandIDCol
			// 
			this.BasebandIDCol.Text = "Baseband ID";
            this.BasebandIDCol.Width = 246;
			// 
			// DescriptionCol
			// 
			this.DescriptionCol.Text = "Description";
			this.DescriptionCol.Width = 200;
			// 
			// panelBt
			// 
			this.panelBt.Controls.Add(this.btOk);
			this.panelBt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBt.Location = new System.Drawing.Point(0, 261);
			this.panelBt.Name = "panelBt";
			this.panelBt.Size = new System.Drawing.Size(504, 48);
			this.panelBt.TabIndex = 1;
			// 
			// btOk
			// 
			this.btOk.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Location = new System.Drawing.Point(200, 16);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(112, 24);
			this.btOk.TabIndex = 0;
			this.btOk.Text = "OK";
			// 
			// LicenseBrowsingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 309);
			this.Controls.Add(this.licenseListView);
			this.Controls.Add(this.panelBt);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LicenseBrowsingForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "License Information";
			this.panelBt.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private string[] GetListOfDirectories()
		{
			// Starting with an empty array means any failure to list the base directory leaves no
			// rows instead of throwing.
			string[] licenseFeatureDir = new string[0];

			try 
			{
				licenseFeatureDir = Directory.GetDirectories(LicenseFile.LicenseDirectoryBase);
			}
			catch 
			{
			}
			return licenseFeatureDir;
		}

		public void FindFeatureLicense(LicensedFeatureAttribute[] featureAttributes)
		{
			// A null featureAttributes array throws here, before the list is cleared.
			string[] featureValues = new string[featureAttributes.Length];
			for (int i = 0; i < featureAttributes.Length; i++)
			{
				featureValues[i] = featureAttributes[i].featureValue;
			}

			// Clearing first keeps repeated calls from adding rows on top of earlier ones.
			licenseListView.Items.Clear();

			string[] licenseFeatureDir = GetListOfDirectories();

			FlexLM flex = FlexLM.Instance;

			foreach (string featureLicenseDir in licenseFeatureDir)
			{
				// The case-sensitive test checks the whole path, so "Demo" anywhere in it excludes
				// the directory, but "demo" does not.
				if (featureLicenseDir.IndexOf("Demo") < 0)
				{
					FeatureInfo[] featureInfo = flex.GetFeatureInfo(featureLicenseDir, featureValues);
					// A null result adds no rows for this directory.
					if (featureInfo != null)
					{
						foreach (FeatureInfo fi in featureInfo)
						{
							ListViewItem item = new ListViewItem();
							ListViewItem.ListViewSubItem featureItem =
								new ListViewItem.ListViewSubItem(item, fi.Feature);
							ListViewItem.ListViewSubItem basebandID =
								new ListViewItem.ListViewSubItem(item, fi.ID);
							ListViewItem.ListViewSubItem description =
								new ListViewItem.ListViewSubItem(item, fi.VendorInfo);

							// A new ListViewItem already holds one empty subitem. Replacing index
							// 0 sets the first column, and the two Adds fill Baseband ID and
							// Description in column order.
							item.SubItems[0] = featureItem;
							item.SubItems.Add(basebandID);
							item.SubItems.Add(description);

							licenseListView.Items.Add(item);
						}
					}
				}
			}
		}
		public void FindPCLicense()
		{
			licenseListView.Items.Clear();

			string[] licenseFeatureDir = GetListOfDirectories();

			FlexLM flex = FlexLM.Instance;

			foreach (string featureLicenseDir in licenseFeatureDir)
			{
				if (featureLicenseDir.IndexOf("Demo") < 0)
				{
                    // This is the same scan as FindFeatureLicense, but without a feature-value
                    // filter.
                    FeatureInfo[] featureInfo = flex.GetFeatureInfo(featureLicenseDir);

					if (featureInfo != null)
					{
						foreach (FeatureInfo fi in featureInfo)
						{
							ListViewItem item = new ListViewItem();
							ListViewItem.ListViewSubItem featureItem =
								new ListViewItem.ListViewSubItem(item, fi.Feature);
							ListViewItem.ListViewSubItem basebandID =
								new ListViewItem.ListViewSubItem(item, fi.ID);
							ListViewItem.ListViewSubItem description =
								new ListViewItem.ListViewSubItem(item, fi.VendorInfo);

							item.SubItems[0] = featureItem;
							item.SubItems.Add(basebandID);
							item.SubItems.Add(description);

							licenseListView.Items.Add(item);
						}
					}
				}
			}
		}
	}
}
