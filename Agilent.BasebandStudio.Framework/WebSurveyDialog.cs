using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;


namespace Agilent.BasebandStudio.Framework
{
	public class WebSurveyDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// The survey shows only when the stored count equals exactly this value. A count of 16 or
		/// more stops it for good.
		/// </summary>
		private const int m_popupWebSurveyLimit = 15;
		private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonLater;
		private System.Windows.Forms.Button buttonNo;
		private string m_webLink;
		private string m_appName;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox pictureBox1;

		public WebSurveyDialog(string appName, string link) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_webLink = link;
			m_appName = appName;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebSurveyDialog));
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonLater = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonYes
			// 
			this.buttonYes.Location = new System.Drawing.Point(48, 212);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(90, 27);
			this.buttonYes.TabIndex = 0;
			this.buttonYes.Text = "Yes";
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// buttonLater
			// 
			this.buttonLater.Location = new System.Drawing.Point(256, 212);
			this.buttonLater.Name = "buttonLater";
			this.buttonLater.Size = new System.Drawing.Size(90, 27);
			this.buttonLater.TabIndex = 1;
			this.buttonLater.Text = "Later";
			this.buttonLater.Click += new System.EventHandler(this.buttonLater_Click);
			// 
			// buttonNo
			// 
			this.buttonNo.Location = new System.Drawing.Point(464, 212);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(90, 27);
			this.buttonNo.TabIndex = 2;
			this.buttonNo.Text = "No";
			this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(627, 269);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// WebSurveyDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 262);
			this.Controls.Add(this.buttonNo);
			this.Controls.Add(this.buttonLater);
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.pictureBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WebSurveyDialog";
			this.Text = "Survey Prompt";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void buttonYes_Click(object sender, System.EventArgs e)
		{
			Close();
			Process.Start(m_webLink);
		}

		private void buttonLater_Click(object sender, System.EventArgs e)
		{		
			// Later overwrites the 16 written by this check. The next checks read 10 through 14
			// without showing, and the sixth check reads 15 and shows the dialog.
			int count = 10;           // show dialog after another 5 times.
			WebSurveyCount(count);
			Close();
		}

		private void buttonNo_Click(object sender, System.EventArgs e)
		{					
			// The check that opened the dialog already wrote 16, so closing is enough to stop
			// further prompts.
			Close();
		}
		private bool WebSurveyTimeToPopup()
		{
			//create appdata/keysight/applicationName container if not exist
			string appData = string.Format(@"{0}\{1}\{2}\{3}",
				Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
				@"Keysight",
				@"Signal Studio",				
				System.Windows.Forms.Application.ProductName);

			// No separator is added, so the file name is joined straight onto the product name.
			// WebSurveyCount builds the same path and must stay in step with this one.
			string filePath = appData + m_appName + "Count";				// count file path 
			int times= 0;							// count how many times pop-up not seen by user
			try
			{
				if (File.Exists(filePath)) //file exists
				{
					using (StreamReader readStream = new StreamReader(filePath))
					{
						// An empty file gives 0. Text that is not a number throws, and the catch
						// leaves times at 0.
						times = Convert.ToInt32(readStream.ReadLine());
					}
				}
				else                                          // count file not exist, may be not created or deleted
				{					
					if (!Directory.Exists(appData))           // directory not exist, then create it.
						Directory.CreateDirectory(appData);					
				}
			}
			catch				
			
			{
				//ignore, failure can prompt survey dialog any time. But this exception should never happen in normal case.
			}
			
			// Worked example with no file: checks read 0 through 14 and write 1 through 15. The
			// 16th check reads 15, returns true and writes 16, and after that the count never
			// changes.
			bool isTimeToPopup   = times == m_popupWebSurveyLimit  ? true : false;
			if (times <= m_popupWebSurveyLimit)
			{
				times++;
				WebSurveyCount(times);
			}

			return isTimeToPopup;
		}

		private void WebSurveyCount(int count)
		{
			try
			{
				string appPath  = string.Format(@"{0}\{1}\{2}\{3}",
					Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
					@"Keysight",
					@"Signal Studio",					
					System.Windows.Forms.Application.ProductName);	
				string fileName = m_appName + "Count";
				// FileMode.Create truncates the file, so it always holds the single latest count.
				FileStream fileStream = new FileStream( appPath + fileName, FileMode.Create);
				StreamWriter writeStream = new StreamWriter(fileStream);
				writeStream.WriteLine(count.ToString());
				writeStream.Close();
			
			}
			catch
			{
				//ignore, failure can prompt survey dialog any time. But this exception should never happen in normal case.
			}
		}

		private void WebSurveyLater()
		{
			int count = 10;           // show dialog after another 5 times.
			WebSurveyCount(count);					
		}

		
		/// <summary>
		/// This does not override Form.ShowDialog. A call through a Form-typed reference skips the
		/// count check. The result is always None, whichever button is pressed.
		/// </summary>
		public virtual DialogResult ShowDialog(IWin32Window owner)
		{
			
			if (WebSurveyTimeToPopup())
				base.ShowDialog(owner);
			return DialogResult.None;				
		}

		public void WebSurveyNeverShow()
		{
			// 16 is above the limit, so the count is neither matched nor incremented again.
			int count = 16;           
			WebSurveyCount(count);	
		}

	}

}
