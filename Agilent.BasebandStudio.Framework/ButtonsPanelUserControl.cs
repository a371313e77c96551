/*
 * A docked toolbar panel whose button clicks are routed to per-button handlers registered through
 * AddToolBarButton, and whose image list can be extended with extra images after the
 * designer-loaded ones.
 */
#pragma warning disable 648
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Framework
{
	/// <summary>
	/// Summary description for ButtonsPanelUserControl.
	/// </summary>
	public class ButtonsPanelUserControl : System.Windows.Forms.UserControl
	{
    private System.Windows.Forms.ImageList m_additionalToolbarImageList;

    private System.Windows.Forms.ImageList toolbarImageList;
    protected System.Windows.Forms.Panel panel;
    protected System.Windows.Forms.ToolBar toolBar1;
    protected System.Windows.Forms.ToolBarButton toolBarButton1;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Count of designer-loaded images, taken right after InitializeComponent; images at this index
    /// and above belong to AdditionalImageList.
    /// </summary>
    private int m_numOfImages;

    public ButtonsPanelUserControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      m_numOfImages = toolbarImageList.Images.Count; 
    }

    public ImageList AdditionalImageList
    {
      get 
      {
        return m_additionalToolbarImageList;
      }
      set 
      {
        // Trims the list back to the designer images before appending, so a new list replaces the
        // old extras instead of adding to them: with 10 built-in images, setting a list of 3 gives
        // 13, then setting 2 gives 12, and null gives 10. Extra image i sits at index
        // m_numOfImages + i.
        m_additionalToolbarImageList = value;
        ImageList imageList = toolbarImageList;

        while ((imageList.Images.Count > m_numOfImages))
          imageList.Images.RemoveAt(imageList.Images.Count - 1);

        if (m_additionalToolbarImageList != null)
        {
          foreach (Image image in m_additionalToolbarImageList.Images)
            imageList.Images.Add(image);
        }
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ButtonsPanelUserControl));
      this.panel = new System.Windows.Forms.Panel();
      this.toolBar1 = new System.Windows.Forms.ToolBar();
      this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
      this.toolbarImageList = new System.Windows.Forms.ImageList(this.components);
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel.Controls.Add(this.toolBar1);
      this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel.Location = new System.Drawing.Point(0, 0);
      this.panel.Name = "panel";
      this.panel.Size = new System.Drawing.Size(352, 32);
      this.panel.TabIndex = 3;
      // 
      // toolBar1
      // 
      this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                 this.toolBarButton1});
      this.toolBar1.DropDownArrows = true;
      this.toolBar1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.toolBar1.ImageList = this.toolbarImageList;
      this.toolBar1.Location = new System.Drawing.Point(0, 0);
      this.toolBar1.Name = "toolBar1";
      this.toolBar1.ShowToolTips = true;
      this.toolBar1.Size = new System.Drawing.Size(348, 28);
      this.toolBar1.TabIndex = 0;
      this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
      this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnToolBarButtonClicked);
      // 
      // toolBarButton1
      // 
      this.toolBarButton1.ImageIndex = 9;
      this.toolBarButton1.Text = "Restore Defaults";
      this.toolBarButton1.ToolTipText = "Restore Defaults";
      // 
      // toolbarImageList
      // 
      this.toolbarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
      this.toolbarImageList.ImageSize = new System.Drawing.Size(16, 16);
      this.toolbarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImageList.ImageStream")));
      this.toolbarImageList.TransparentColor = System.Drawing.Color.Gray;
      // 
      // ButtonsPanelUserControl
      // 
      this.Controls.Add(this.panel);
      this.Name = "ButtonsPanelUserControl";
      this.Size = new System.Drawing.Size(352, 32);
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    protected virtual void OnToolBarButtonClicked(object sender, ToolBarButtonClickEventArgs e)
    {
      // A button with no registered handler, such as the designer's Restore Defaults button, looks
      // up null in the Hashtable and its click is ignored.
      ToolBarButtonClickEventHandler handler = (ToolBarButtonClickEventHandler)_buttonToCallback[e.Button];
      if (handler != null)
        handler(sender, e);
    }

    public void AddToolBarButton(ToolBarButton button, ToolBarButtonClickEventHandler handler)
    {
      toolBar1.Buttons.Add(button);
      // Hashtable.Add throws for a button that is already registered, but only after the toolbar
      // has received that button a second time.
      _buttonToCallback.Add(button, handler);
    }

    private System.Collections.Hashtable _buttonToCallback = new System.Collections.Hashtable();
  }
}
