/*
 * A Windows Forms user control that lists the contents of three stores held by one ArbWaveform:
 * WFM1 segments, NVWFM segments and sequences. Refresh makes each store re-read through its Update
 * call and then rebuilds its ListView by reflecting over the browsable properties of the stored
 * items. Each list view reports focus to one shared handler, and the list that last had focus
 * decides which store a Remove click deletes from. Address is passed straight to the ArbWaveform,
 * so it should be set before UpdateGui is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Agilent.BasebandStudio.Visa;

using Agilent.SignalStudio;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	public class ArbWaveformControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.TabControl tabControlLeft;
		private System.Windows.Forms.TabControl tabControlRight;
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.Panel panelToolbar;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton toolBarButtonRemove;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBarButton toolBarButtonRefresh;
		private System.Windows.Forms.ToolBarButton toolBarButtonOpen;
		private System.Windows.Forms.ImageList imageList;
		/// <summary>
		/// The tab pages are built when the field is initialised; the constructor gives them
		/// columns and places WFM1 on the left and sequences plus NVWFM on the right.
		/// </summary>
		private ListViewTabPage tabPageWfm1 = new ListViewTabPage("WMF1");
		private ListViewTabPage tabPageNvwfm = new ListViewTabPage("NVWFM");
		private ListViewTabPage tabPageSeq = new ListViewTabPage("Sequences");
		private ArbWaveform arbWaveform = new ArbWaveform();
		private System.Windows.Forms.ToolBarButton toolBarButtonBuildSeq;
		/// <summary>
		/// Stays null until any list view gets focus, and while it is null a Remove click does
		/// nothing.
		/// </summary>
		private ListView focusedListView;

		/// <summary>
		/// Reads and writes the ArbWaveform's Address directly with no local copy, so a new value
		/// takes effect on the next UpdateGui or delete.
		/// </summary>
		public string Address
		{
			get
			{
				return this.arbWaveform.Address;
			}
			set
			{
				this.arbWaveform.Address = value;
			}
		}

		public ArbWaveformControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// These headers show only until the first UpdateListView call, which clears every
			// column and rebuilds them from item properties; an empty store leaves the list with
			// no columns at all.
			tabPageWfm1.ListView.Columns.Add("Segments", 120, HorizontalAlignment.Right);
			tabPageWfm1.ListView.Columns.Add("Points", 120, HorizontalAlignment.Right);

			this.tabControlLeft.TabPages.Add(tabPageWfm1);

			tabPageSeq.ListView.Columns.Add("Sequence", 120, HorizontalAlignment.Right);
			tabPageSeq.ListView.Columns.Add("Size", 120, HorizontalAlignment.Right);

			tabPageNvwfm.ListView.Columns.Add("Segments", 120, HorizontalAlignment.Right);
			tabPageNvwfm.ListView.Columns.Add("Points", 120, HorizontalAlignment.Right);

			this.tabControlRight.TabPages.AddRange(new TabPage[]{this.tabPageSeq, this.tabPageNvwfm});

			// All three lists share this one handler, and that is how toolBar_ButtonClick can tell
			// which store a delete targets.
			tabPageWfm1.ListView.GotFocus += new EventHandler(this.listView_GotFocus);
			tabPageNvwfm.ListView.GotFocus += new EventHandler(this.listView_GotFocus);
			tabPageSeq.ListView.GotFocus += new EventHandler(this.listView_GotFocus);
		}

		/// <summary>
		/// Each store runs Update before its view is rebuilt, so the lists show the store as it
		/// stands after re-reading, in the order WFM1, NVWFM, sequences.
		/// </summary>
		public void UpdateGui()
		{
			this.arbWaveform.Wfm1Segments.Update();
			UpdateListView(this.tabPageWfm1.ListView, this.arbWaveform.Wfm1Segments);

			this.arbWaveform.NvwfmSegments.Update();
			UpdateListView(this.tabPageNvwfm.ListView, this.arbWaveform.NvwfmSegments);

			this.arbWaveform.Sequences.Update();
			UpdateListView(this.tabPageSeq.ListView, this.arbWaveform.Sequences);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ArbWaveformControl));
			this.panelTop = new System.Windows.Forms.Panel();
			this.panelToolbar = new System.Windows.Forms.Panel();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRefresh = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonBuildSeq = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.panelTitle = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.tabControlRight = new System.Windows.Forms.TabControl();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.tabControlLeft = new System.Windows.Forms.TabControl();
			this.panelTop.SuspendLayout();
			this.panelToolbar.SuspendLayout();
			this.panelTitle.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.panelToolbar);
			this.panelTop.Controls.Add(this.splitter3);
			this.panelTop.Controls.Add(this.panelTitle);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(576, 56);
			this.panelTop.TabIndex = 0;
			// 
			// panelToolbar
			// 
			this.panelToolbar.Controls.Add(this.toolBar);
			this.panelToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelToolbar.Location = new System.Drawing.Point(0, 27);
			this.panelToolbar.Name = "panelToolbar";
			this.panelToolbar.Size = new System.Drawing.Size(576, 29);
			this.panelToolbar.TabIndex = 2;
			// 
			// toolBar
			// 
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButtonOpen,
																					   this.toolBarButtonRefresh,
																					   this.toolBarButtonRemove,
																					   this.toolBarButtonBuildSeq});
			this.toolBar.ButtonSize = new System.Drawing.Size(22, 21);
			this.toolBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(576, 27);
			this.toolBar.TabIndex = 0;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButtonOpen
			// 
			this.toolBarButtonOpen.ImageIndex = 7;
			this.toolBarButtonOpen.Visible = false;
			// 
			// toolBarButtonRefresh
			// 
			this.toolBarButtonRefresh.ImageIndex = 8;
			// 
			// toolBarButtonRemove
			// 
			this.toolBarButtonRemove.ImageIndex = 2;
			// 
			// toolBarButtonBuildSeq
			// 
			this.toolBarButtonBuildSeq.ImageIndex = 0;
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(15, 15);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Purple;
			// 
			// splitter3
			// 
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter3.Location = new System.Drawing.Point(0, 24);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(576, 3);
			this.splitter3.TabIndex = 1;
			this.splitter3.TabStop = false;
			// 
			// panelTitle
			// 
			this.panelTitle.Controls.Add(this.labelTitle);
			this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTitle.Location = new System.Drawing.Point(0, 0);
			this.panelTitle.Name = "panelTitle";
			this.panelTitle.Size = new System.Drawing.Size(576, 24);
			this.panelTitle.TabIndex = 0;
			// 
			// labelTitle
			// 
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(128, 24);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Arb Waveform";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 56);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(576, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panelMain
			// 
			this.panelMain.AllowDrop = true;
			this.panelMain.Controls.Add(this.panelRight);
			this.panelMain.Controls.Add(this.splitter2);
			this.panelMain.Controls.Add(this.panelLeft);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 59);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(576, 285);
			this.panelMain.TabIndex = 2;
			this.panelMain.DragEnter += new System.Windows.Forms.DragEventHandler(this.panelMain_DragEnter);
			this.panelMain.DragOver += new System.Windows.Forms.DragEventHandler(this.panelMain_DragOver);
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.tabControlRight);
			this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRight.Location = new System.Drawing.Point(283, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(293, 285);
			this.panelRight.TabIndex = 2;
			// 
			// tabControlRight
			// 
			this.tabControlRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlRight.Location = new System.Drawing.Point(0, 0);
			this.tabControlRight.Name = "tabControlRight";
			this.tabControlRight.SelectedIndex = 0;
			this.tabControlRight.Size = new System.Drawing.Size(293, 285);
			this.tabControlRight.TabIndex = 0;
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(280, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 285);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.tabControlLeft);
			this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(280, 285);
			this.panelLeft.TabIndex = 0;
			// 
			// tabControlLeft
			// 
			this.tabControlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlLeft.Location = new System.Drawing.Point(0, 0);
			this.tabControlLeft.Name = "tabControlLeft";
			this.tabControlLeft.SelectedIndex = 0;
			this.tabControlLeft.Size = new System.Drawing.Size(280, 285);
			this.tabControlLeft.TabIndex = 0;
			// 
			// ArbWaveformControl
			// 
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelTop);
			this.Name = "ArbWaveformControl";
			this.Size = new System.Drawing.Size(576, 344);
			this.panelTop.ResumeLayout(false);
			this.panelToolbar.ResumeLayout(false);
			this.panelTitle.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only Refresh and Remove have branches here, so a click on Open (hidden) or BuildSeq has
		/// no effect in this handler.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{	
			if(e.Button == this.toolBarButtonRefresh)
			{
				UpdateGui();
				return;
			}
			if(e.Button == this.toolBarButtonRemove)
			{
				WaveformFile file = null;
				ListView listView = null;

				// The list that last had keyboard focus decides which store the delete goes to (a
				// toolbar may take the focus on the click). If no list had it, the click does nothing.
				if(this.tabPageWfm1.ListView == this.focusedListView)
				{	
					file = this.arbWaveform.Wfm1Segments;
					listView = this.tabPageWfm1.ListView;
				}
				else if(this.tabPageNvwfm.ListView == this.focusedListView)
				{
					file = this.arbWaveform.NvwfmSegments;
					listView =this.tabPageNvwfm.ListView;
				}
				else if(this.tabPageSeq.ListView == this.focusedListView)
				{
					file = this.arbWaveform.Sequences;
					listView = this.tabPageSeq.ListView;
				}

				if(file != null && listView != null)
				{
					// All selected names go to Delete in one call, and only this list is rebuilt,
					// from the store as it stands after the delete and without calling Update.
					file.Delete(GetSelectedName(listView));
					UpdateListView(listView, file);
				}
			}
		}

		private void listView_GotFocus(object sender, System.EventArgs e)
		{
			this.focusedListView = (ListView)sender;
		}

		/// <summary>
		/// Returns the Text of each selected item, in SelectedItems order. That Text is the first
		/// property column set by UpdateListView. With nothing selected it returns an empty array.
		/// </summary>
		static private string[] GetSelectedName(ListView listView)
		{
			string[] names = new string[listView.SelectedItems.Count];
			for(int i = 0; i < names.Length; i++)
			{
				names[i] = listView.SelectedItems[i].Text;
			}

			return names;
		}

		static private void UpdateListView(ListView listView, IList list)
		{
			// Passes null for the excluded-column argument.
			UpdateListView(listView, list, null);
		}

		private void panelMain_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Console.WriteLine(e);
		}

		private void panelMain_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Console.WriteLine(e);
		}

		/// <summary>
		/// Columns come from the browsable properties of the runtime type of the first item, and
		/// rows are built only for items of exactly that type. A null list view or list throws
		/// ArgumentNullException.
		/// </summary>
		static private void UpdateListView(ListView listView, IList list, string[] excludedColumn)
		{
			if(listView == null)
			{
				throw new ArgumentNullException("listView");
			}
			if(list == null)
			{
				throw new ArgumentNullException("list");
			}

			// Clearing comes before the count check, so an empty store leaves a blank view rather
			// than stale rows.
			listView.Columns.Clear();
			listView.Items.Clear();
			if(list.Count > 0)
			{
				Type type = list[0].GetType();
				PropertyDescriptorCollection pdc;

				pdc = TypeDescriptor.GetProperties(type ,new Attribute[]{BrowsableAttribute.Yes});
				ArrayList pdcList = new ArrayList(pdc);
				// Column order comes from DescriptorPositionComparer, and the rebuilt collection
				// keeps that order for both headers and cells.
				pdcList.Sort(new DescriptorPositionComparer());
				pdc = new PropertyDescriptorCollection(pdcList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);

				for(int i = 0; i < pdc.Count; i++)
				{
					string name = pdc[i].DisplayName;
					Agilent.SignalStudio.PropertySupport.DisplayNameAttribute dna = pdc[i].Attributes[typeof(Agilent.SignalStudio.PropertySupport.DisplayNameAttribute)] as Agilent.SignalStudio.PropertySupport.DisplayNameAttribute;
					// A non-empty DisplayName from the PropertySupport attribute overrides the
					// descriptor's own display name.
					if(dna != null && dna.DisplayName != String.Empty)
					{
						name = dna.DisplayName;
					}
					listView.Columns.Add(name, 120, HorizontalAlignment.Right);
				}

				foreach(object o in list)
				{
					// The type test is an exact match, so for a list holding [A, B, A], where B is
					// another type, two rows appear and B is skipped.
					if(type.Equals(o.GetType()))
					{
						ListViewItem item = new ListViewItem();
						for(int i = 0; i < pdc.Count; i++)
						{
							object propertyValue = pdc[i].GetValue(o);
							string s = propertyValue.ToString();
							TypeConverter convert = pdc[i].Converter;
							// A converter that can produce a string replaces the plain ToString
							// text.
							if(convert != null && convert.CanConvertTo(typeof(string)))
							{
								s = convert.ConvertToString(propertyValue);
							}

							// The first property fills item.Text, which is the name
							// GetSelectedName later hands to Delete.
							if(i == 0)
							{
								item.Text = s;
							}
							else
							{
								item.SubItems.Add(s);
							}
						}

						listView.Items.Add(item);
					}
				}
			}
		}
	}
}
