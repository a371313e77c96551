/*
 * Shows fader errors as rows in a details list view, each with an icon for its level, the message,
 * and one-based channel and path numbers. Callers fill it through Add and Clear. Each row works
 * out its channel and path numbers by finding the error's channel and path in their owners' lists.
 * A custom-drawn caption strip holds a small close button, and focus changes and mouse presses set
 * a shared hasFocus flag that UpdateCaption turns into active or inactive caption colours. The
 * close button raises CloseButtonClicked, and right-clicking a row offers Copy, which puts the
 * selected messages on the clipboard.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.Fading;

namespace Agilent.BasebandStudio.Fading.Gui
{
    class ErrorWindow : System.Windows.Forms.UserControl
    {
		#region FaderErrorListViewItem class

		/// <summary>
		/// List row that keeps its FaderError so the Copy command can read the message back from
		/// the selected rows.
		/// </summary>
		private class FaderErrorListViewItem : ListViewItem
		{
			private FaderError faderError;
			public FaderError FaderError
			{
				get { return faderError; }
			}

			public FaderErrorListViewItem(FaderError error) : base()
			{
				this.faderError = error;
				// Indexes into imageList, which the constructor fills with Information, Warning
				// and Error in that order, so the icon follows the numeric value of ErrorLevel.
				this.ImageIndex = (int)error.ErrorLevel;
				string message = error.ErrorMessage;
				// Stay empty when the channel or path is null, has no owner, or is missing from
				// its owner's list, which leaves that cell blank.
				string channel = "";
				string path = "";
				Channel c = error.Channel;
				if (c != null && c.FadingSimulation != null)
				{
					// IndexOf is zero-based, so the third channel in the simulation shows as "3";
					// -1 means not found.
					int ichan = c.FadingSimulation.Channels.IndexOf(c);
					if (ichan != -1)
					{
						channel = (ichan+1).ToString();
					}
				}
				Path p = error.Path;
				if (p != null && p.Channel != null)
				{
					int ipath = p.Channel.Paths.IndexOf(p);
					if (ipath != -1)
					{
						path = (ipath+1).ToString();
					}
				}
				// The item's own text stays empty under the icon column, so these three sub-items
				// fill the Description, Channel and Path columns in that order.
				this.SubItems.Add(message);
				this.SubItems.Add(channel);
				this.SubItems.Add(path);
			}
		}
		#endregion

		#region Member Variables

		private Label captionLabel;
        private Button closeButton;
        private ListView listView;
        private ColumnHeader errorLevelColumnHeader;
        private ColumnHeader errorMessageColumnHeader;
		private ColumnHeader channelNumberColumnHeader;
		private ColumnHeader pathNumberColumnHeader;

		/// <summary>
		/// Tracks whether captionLabel is in Controls; it starts true because InitializeComponent
		/// adds the label.
		/// </summary>
		private bool captionVisible = true;
		private bool hasFocus = false;
		/// <summary>
		/// True between MouseDown and MouseUp on the close button, and used by closeButton_Paint to
		/// choose the pressed border.
		/// </summary>
		private bool closeButtonMouseDown = false;
		private ImageList imageList = new ImageList();

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

		#region Constructors
		public ErrorWindow()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Replaces the designer's FixedSingle border, because captionLabel_Paint draws its own
            // border.
            this.captionLabel.BorderStyle = BorderStyle.None;
            // Moves the button inside the label so it paints over it; 16 px from the right gives
            // Left 584 on the 600-wide label.
            this.captionLabel.Controls.Add(closeButton);
            this.closeButton.Top = 2;
            this.closeButton.Left = this.captionLabel.Width - 16;
			// The order of these icons must match the ErrorLevel values used as ImageIndex.
			imageList.Images.Add(SystemIcons.Information);
			imageList.Images.Add(SystemIcons.Warning);
			imageList.Images.Add(SystemIcons.Error);
			this.listView.SmallImageList = imageList;
        }
        #endregion

		#region Properties
		public string CaptionText
		{
			get { return captionLabel.Text; }
			set { captionLabel.Text = value; }
		}
		
		public bool CaptionVisible
		{
			get { return this.captionVisible; }
			set
			{
				// Unchanged values return early, so the label is never added or removed twice.
				if (value != this.captionVisible)
				{
					this.captionVisible = value;
					if (this.captionVisible)
					{
						this.Controls.Add(this.captionLabel);

						// With the caption at Top 2 and Height 16, Bottom is 18, so the list
						// starts at 20 and is 180 high in a 200-high control.
						this.listView.Top = this.captionLabel.Bottom+2;
						this.listView.Height = this.Height-this.listView.Top;
					}
					else
					{
						this.Controls.Remove(this.captionLabel);
						this.listView.Top = 0;
						this.listView.Height = this.Height;
					}
					this.Invalidate();
					this.Update();
				}
			}
		}
		#endregion

		#region Methods
		public void Add(FaderError error)
		{
			// Null errors are dropped without adding a row.
			if (error == null)
			{
				return;
			}
			listView.Items.Add(new FaderErrorListViewItem(error));
		}

		public void Clear()
		{
			listView.Items.Clear();
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);
			hasFocus = true;
			UpdateCaption();
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);
			hasFocus = false;
			UpdateCaption();
		}
		
		private void UpdateCaption()
		{
			if(hasFocus)
			{
                this.captionLabel.BackColor = System.Drawing.SystemColors.ActiveCaption;
                this.captionLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
                this.closeButton.BackColor = System.Drawing.SystemColors.ActiveCaption;
                this.closeButton.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            }
			else
			{
                this.captionLabel.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                this.captionLabel.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                this.closeButton.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                this.closeButton.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
            }
             
            // Invalidating children too repaints the close button inside the label with its new
            // colours.
            this.captionLabel.Invalidate(true);
            this.captionLabel.Update();
		}
		#endregion

		#region Event Handling
		public event EventHandler CloseButtonClicked;

		private void RaiseCloseButtonClicked()
		{
			// The event is null when nothing has subscribed.
			if (CloseButtonClicked != null)
			{
				CloseButtonClicked(this, EventArgs.Empty);
			}
		}
		#endregion

		#region OnDispose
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
        #endregion


        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.listView = new System.Windows.Forms.ListView();
			this.errorLevelColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.errorMessageColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.channelNumberColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.pathNumberColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.captionLabel = new System.Windows.Forms.Label();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.errorLevelColumnHeader,
																					   this.errorMessageColumnHeader,
																					   this.channelNumberColumnHeader,
																					   this.pathNumberColumnHeader});
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView.Location = new System.Drawing.Point(0, 20);
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(600, 180);
			this.listView.TabIndex = 0;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDown);
			// 
			// errorLevelColumnHeader
			// 
			this.errorLevelColumnHeader.Text = "";
			this.errorLevelColumnHeader.Width = 20;
			// 
			// errorMessageColumnHeader
			// 
			this.errorMessageColumnHeader.Text = "Description";
			this.errorMessageColumnHeader.Width = 900;
			// 
			// channelNumberColumnHeader
			// 
			this.channelNumberColumnHeader.Text = "Channel";
			this.channelNumberColumnHeader.Width = 55;
			// 
			// pathNumberColumnHeader
			// 
			this.pathNumberColumnHeader.Text = "Path";
			this.pathNumberColumnHeader.Width = 40;
			// 
			// captionLabel
			// 
			this.captionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.captionLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.captionLabel.Location = new System.Drawing.Point(0, 2);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new System.Drawing.Size(600, 16);
			this.captionLabel.TabIndex = 1;
			this.captionLabel.Text = " Fader Errors";
			this.captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.captionLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.captionLabel_Paint);
			this.captionLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.captionLabel_MouseDown);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.closeButton.Location = new System.Drawing.Point(584, 4);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(12, 12);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "X";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			this.closeButton.Paint += new System.Windows.Forms.PaintEventHandler(this.closeButton_Paint);
			this.closeButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.closeButton_MouseDown);
			this.closeButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.closeButton_MouseUp);
			// 
			// ErrorWindow
			// 
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.captionLabel);
			this.Controls.Add(this.listView);
			this.Name = "ErrorWindow";
			this.Size = new System.Drawing.Size(600, 200);
			this.ResumeLayout(false);

		}
        #endregion

		#region Event Handling
		
		private void captionLabel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clicking the caption draws it as active even when focus has not entered the control.
			hasFocus = true;
			UpdateCaption();
		}
		private void captionLabel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The lines end one pixel short of each corner, so the corners stay unpainted.
			int right = this.captionLabel.Width-1;
			int bottom = this.captionLabel.Height-1;
			e.Graphics.DrawLine(SystemPens.ControlDark, 1, 0, right-1, 0);
			e.Graphics.DrawLine(SystemPens.ControlDark, 1, bottom, right-1, bottom);
			e.Graphics.DrawLine(SystemPens.ControlDark, right, 1, right, bottom-1);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, 1, 0, bottom-1);
		}
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			this.RaiseCloseButtonClicked();
		}
		private void closeButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			hasFocus = true;
			closeButtonMouseDown = true;
			UpdateCaption();
		}
		private void closeButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			closeButtonMouseDown = false;
			UpdateCaption();
		}

		private void closeButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The button's Bounds are relative to its parent label, so the mouse position is
			// converted into label coordinates first.
			Point mousePos = this.captionLabel.PointToClient(Control.MousePosition);

			bool inside = (this.closeButton.Bounds.Contains(mousePos));
			ButtonBorderStyle style = ButtonBorderStyle.Outset;
			// The sunken look is used only while pressed with the pointer still over the button.
			if (closeButtonMouseDown && inside)
			{
				style = ButtonBorderStyle.Inset;
			}
			// Fill
			e.Graphics.FillRectangle(new SolidBrush(this.closeButton.BackColor), e.ClipRectangle);
			// Cross
			int left = 0+3;
			// The cross is inset by 3 px, so on the 12x12 button it runs from (3,3) to (9,9).
			int right = this.closeButton.Width-0-3;
			int top = 0+3;
			int bottom = this.closeButton.Height-0-3;
			Pen pen = new Pen(this.closeButton.ForeColor, 1.0f);
			e.Graphics.DrawLine(pen, left, top, right, bottom);
			e.Graphics.DrawLine(pen, right, top, left, bottom);
			// Border
			if (closeButtonMouseDown || inside)
			{
				ControlPaint.DrawBorder(e.Graphics, e.ClipRectangle,
					ControlPaint.LightLight(this.closeButton.BackColor), 1, style,
					ControlPaint.LightLight(this.closeButton.BackColor), 1, style,
					ControlPaint.DarkDark(this.closeButton.BackColor), 1, style,
					ControlPaint.DarkDark(this.closeButton.BackColor), 1, style);
			}
		}
		#endregion

		#region ListView-MouseDown

		private void listView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// The cast holds because Add is the only place rows are created.
				FaderErrorListViewItem item = 
					(FaderErrorListViewItem)this.listView.GetItemAt(e.X, e.Y);
				if (item != null)
				{
					// The clicked row is selected so Copy includes it; rows already selected stay
					// selected.
					item.Selected = true;
					ContextMenu cm = new ContextMenu();
					MenuItem mi = new MenuItem();
					mi.Text = "Copy";
					mi.Click += new System.EventHandler(copyMenuItem_Click);
					cm.MenuItems.Add(mi);
					cm.Show(this.listView, new Point(e.X, e.Y));
				}
			}

		}

		private void copyMenuItem_Click(object sender, System.EventArgs e)
		{
			// Stays null until a selected row is found, and messages are joined with no separator.
			string message = null;
			foreach (FaderErrorListViewItem item in this.listView.SelectedItems)
			{
				message += item.FaderError.ErrorMessage;
			}
			// When no row is selected, the clipboard is left unchanged.
			if (message != null)
			{
				Clipboard.SetDataObject(message);
			}
			
	
		}

		#endregion
    }
}
