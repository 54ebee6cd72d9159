/*
 * Registers an alarm panel with the desktop sidebar and provides the properties dialog used to
 * configure it. Load fills in the plugin's descriptive fields, loads a 16x16 icon from an embedded
 * resource and registers the "AlarmPanel" class. The host later passes that same class name to
 * CreatePanel to get a panel instance. PropertiesDlg collects settings and returns DialogResult.OK
 * only after its numeric fields pass validation.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using DesktopSidebar;

namespace AlarmPanel
{
    public class Plugin : IPlugin, IPanelCreator
    {
        public void Unload() {}

        public void OnPluginLoaded(string plugin) {}

        public void Load(out string author, out string authorEMail, out string description, out string homepage, int sidebarBuild, Sidebar Sidebar, IXmlNode pluginConfig, int pluginCookie)
        {
            author = "GardaRex";
            authorEMail = "";
            description = "Implements multiple alarm clocks.";
            homepage = "";
            
            ImageList icons = new ImageList();
            
			// If the resource is missing or unreadable, a message is shown and registration still
			// runs with an empty image list.
			System.Drawing.Icon sbIco = null;
			try
			{
				Assembly myAssembly = Assembly.GetExecutingAssembly();
				Stream img = myAssembly.GetManifestResourceStream( "alarmclock.ico" );
				sbIco = new System.Drawing.Icon(img,new System.Drawing.Size(16,16));
				img.Close();
				icons.Images.Add( sbIco );
			}
			catch( System.Exception e )
			{
				MessageBox.Show( e.Message, "AlarmPanel Plugin" );
			}
            // The image list's native handle is passed as an int; the list and icon are disposed
            // as soon as registration returns.
            Sidebar.RegisterPanel("AlarmPanel", "Alarm Panel", "Implements multiple alarm clocks.", icons.Handle.ToInt32(), "0", "Time Management", "0", "", "", pluginCookie);
            icons.Dispose();
			if( sbIco != null ) sbIco.Dispose();
        }

        private void InitializeComponent()
        {

        }

        public void CreatePanel(ref IPanel panel, string panelClass)
        {
            // Only the class name registered in Load produces a panel; any other name leaves panel
            // as the caller passed it.
            if( panelClass == "AlarmPanel" ) panel = new AlarmPanel.Panel();
        }
    }


    public class PropertiesDlg : System.Windows.Forms.Form
    {
        public System.Windows.Forms.CheckBox checkSilence;
        public System.Windows.Forms.TextBox textMax;
        public System.Windows.Forms.TextBox textMusicInit;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		public System.Windows.Forms.CheckBox checkDayfirst;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelSilent;
		private System.Windows.Forms.Button buttonMusicInitBrowse;
		public System.Windows.Forms.CheckBox checkRTL;
		private System.Windows.Forms.Button buttonCancel;
		public System.Windows.Forms.TextBox textSilent;
		private System.Windows.Forms.Label labelMusicInit;
		public System.Windows.Forms.CheckBox checkLoop;
		private System.Windows.Forms.Label labelMax;
		
        /// <summary>
        /// Current alarm count supplied by the caller; the new maximum may not fall below it.
        /// </summary>
        int curcount;
		public PropertiesDlg( int i )
		{
			curcount = i;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelMax = new System.Windows.Forms.Label();
			this.checkLoop = new System.Windows.Forms.CheckBox();
			this.labelMusicInit = new System.Windows.Forms.Label();
			this.textSilent = new System.Windows.Forms.TextBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.checkRTL = new System.Windows.Forms.CheckBox();
			this.buttonMusicInitBrowse = new System.Windows.Forms.Button();
			this.labelSilent = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelTitle = new System.Windows.Forms.Label();
			this.checkDayfirst = new System.Windows.Forms.CheckBox();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.textMusicInit = new System.Windows.Forms.TextBox();
			this.textMax = new System.Windows.Forms.TextBox();
			this.checkSilence = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// labelMax
			// 
			this.labelMax.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.labelMax.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMax.Location = new System.Drawing.Point(16, 56);
			this.labelMax.Name = "labelMax";
			this.labelMax.Size = new System.Drawing.Size(160, 24);
			this.labelMax.TabIndex = 1;
			this.labelMax.Text = "Maximum # of Alarms:";
			this.labelMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkLoop
			// 
			this.checkLoop.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.checkLoop.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkLoop.Location = new System.Drawing.Point(32, 88);
			this.checkLoop.Name = "checkLoop";
			this.checkLoop.Size = new System.Drawing.Size(200, 24);
			this.checkLoop.TabIndex = 3;
			this.checkLoop.Text = "Loop Sound Files";
			// 
			// labelMusicInit
			// 
			this.labelMusicInit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.labelMusicInit.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMusicInit.Location = new System.Drawing.Point(32, 248);
			this.labelMusicInit.Name = "labelMusicInit";
			this.labelMusicInit.Size = new System.Drawing.Size(192, 16);
			this.labelMusicInit.TabIndex = 9;
			this.labelMusicInit.Text = "Initial Music Directory:";
			// 
			// textSilent
			// 
			this.textSilent.Location = new System.Drawing.Point(160, 216);
			this.textSilent.Name = "textSilent";
			this.textSilent.Size = new System.Drawing.Size(56, 21);
			this.textSilent.TabIndex = 8;
			this.textSilent.Text = "";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonCancel.Location = new System.Drawing.Point(184, 312);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(96, 32);
			this.buttonCancel.TabIndex = 13;
			this.buttonCancel.Text = "Cancel";
			// 
			// checkRTL
			// 
			this.checkRTL.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.checkRTL.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkRTL.Location = new System.Drawing.Point(32, 152);
			this.checkRTL.Name = "checkRTL";
			this.checkRTL.Size = new System.Drawing.Size(200, 24);
			this.checkRTL.TabIndex = 5;
			this.checkRTL.Text = "Use Right To Left (RTL)";
			// 
			// buttonMusicInitBrowse
			// 
			this.buttonMusicInitBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonMusicInitBrowse.Location = new System.Drawing.Point(200, 272);
			this.buttonMusicInitBrowse.Name = "buttonMusicInitBrowse";
			this.buttonMusicInitBrowse.Size = new System.Drawing.Size(80, 24);
			this.buttonMusicInitBrowse.TabIndex = 11;
			this.buttonMusicInitBrowse.Text = "Browse";
			this.buttonMusicInitBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// labelSilent
			// 
			this.labelSilent.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.labelSilent.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSilent.Location = new System.Drawing.Point(48, 216);
			this.labelSilent.Name = "labelSilent";
			this.labelSilent.Size = new System.Drawing.Size(104, 24);
			this.labelSilent.TabIndex = 7;
			this.labelSilent.Text = "Time in Minutes:";
			// 
			// buttonOK
			// 
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonOK.Location = new System.Drawing.Point(80, 312);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(96, 32);
			this.buttonOK.TabIndex = 12;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.check_values);
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(16, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(264, 32);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "Alarm Panel - By GardaRex";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkDayfirst
			// 
			this.checkDayfirst.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.checkDayfirst.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkDayfirst.Location = new System.Drawing.Point(32, 120);
			this.checkDayfirst.Name = "checkDayfirst";
			this.checkDayfirst.Size = new System.Drawing.Size(200, 24);
			this.checkDayfirst.TabIndex = 4;
			this.checkDayfirst.Text = "Use dd/mm/yy Format";
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.Description = "Select a folder that will be the initial directory where alarms will look for sou" +
				"nd files.";
			this.folderBrowserDialog1.ShowNewFolderButton = false;
			// 
			// textMusicInit
			// 
			this.textMusicInit.Location = new System.Drawing.Point(32, 272);
			this.textMusicInit.Name = "textMusicInit";
			this.textMusicInit.Size = new System.Drawing.Size(160, 21);
			this.textMusicInit.TabIndex = 10;
			this.textMusicInit.Text = "";
			// 
			// textMax
			// 
			this.textMax.Location = new System.Drawing.Point(184, 56);
			this.textMax.MaxLength = 2;
			this.textMax.Name = "textMax";
			this.textMax.Size = new System.Drawing.Size(48, 21);
			this.textMax.TabIndex = 2;
			this.textMax.Text = "";
			// 
			// checkSilence
			// 
			this.checkSilence.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.checkSilence.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkSilence.Location = new System.Drawing.Point(32, 184);
			this.checkSilence.Name = "checkSilence";
			this.checkSilence.Size = new System.Drawing.Size(200, 24);
			this.checkSilence.TabIndex = 6;
			this.checkSilence.Text = "Automatically Silence Alarms";
			this.checkSilence.CheckedChanged += new System.EventHandler(this.silence_enable);
			// 
			// PropertiesDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 351);
			this.Controls.Add(this.checkRTL);
			this.Controls.Add(this.buttonMusicInitBrowse);
			this.Controls.Add(this.textMusicInit);
			this.Controls.Add(this.labelMusicInit);
			this.Controls.Add(this.textSilent);
			this.Controls.Add(this.labelSilent);
			this.Controls.Add(this.checkSilence);
			this.Controls.Add(this.checkDayfirst);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.checkLoop);
			this.Controls.Add(this.textMax);
			this.Controls.Add(this.labelMax);
			this.Controls.Add(this.labelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "PropertiesDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Alarm Panel Properties";
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Sets DialogResult to OK, which closes the form, only when every check passes; otherwise
		/// the dialog stays open. For example, textMax "3" with curcount 5 fails the second check.
		/// Non-numeric or out-of-range text raises FormatException or OverflowException, which is
		/// caught below.
		/// </summary>
		private void check_values(object sender, System.EventArgs e)
		{
			try
			{
				if (int.Parse(this.textMax.Text) < 1)
					MessageBox.Show("Max alarms must be greater than 0.");
				else
					if (int.Parse(this.textMax.Text) < curcount)
					MessageBox.Show("Max alarms must be greater than current alarm count of " + curcount + ".\nDelete some alarms to reduce this value.");
				else 
					if (this.textSilent.Enabled && int.Parse(this.textSilent.Text) < 1)
					MessageBox.Show("Auto-Silence time must be greater than 0.");
				else
					this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex) when (ex is FormatException || ex is OverflowException)
			{
				MessageBox.Show("You must use numbers for all fields.");
			}
		}

		/// <summary>
		/// Keeps the minutes label and box enabled exactly when auto-silence is checked, which
		/// decides whether check_values validates that box.
		/// </summary>
		public void silence_enable(Object sender, System.EventArgs e)
		{
			try
			{
				if (checkSilence.Checked)
				{
					labelSilent.Enabled = true;
					textSilent.Enabled = true;
				}
				else
				{
					labelSilent.Enabled = false;
					textSilent.Enabled = false;
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("" + exc);
			}
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The text box changes only when the user confirms a folder.
				if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
					this.textMusicInit.Text = folderBrowserDialog1.SelectedPath;
			}
			catch (Exception exc)
			{
				MessageBox.Show("" + exc);
			}

		}
	}
}
