/*
 * Collects the settings for an alarm that fires once, in a fixed-size Windows Forms dialog: a
 * title, month and day, hour and minute, and at least one action. The actions are an alert window
 * with text, a sound file, or a file to run. Each action checkbox turns its own input controls on
 * or off. The path boxes are filled by a Browse dialog or by dropping a file on them. The Set
 * button runs the validation, and only a full pass sets DialogResult to OK and closes the dialog;
 * the caller then reads the public controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Win32;
using System.IO;

namespace AlarmPanel
{
	public class OneTimeSetDlg : System.Windows.Forms.Form
	{

		/// <summary>
		/// The directory is stored before InitializeComponent runs, because that method copies it
		/// into the sound file dialog's InitialDirectory.
		/// </summary>
		public OneTimeSetDlg(string musicinit)
		{
			musicinitdir = musicinit;
			InitializeComponent();
		}
		
		#region Fields
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelHour;
		private System.Windows.Forms.Label labelSound;
		/// <summary>
		/// Public controls let the code that opened the dialog read the entered values after it
		/// closes with OK.
		/// </summary>
		public System.Windows.Forms.TextBox textSound;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label labelActions;
		private System.Windows.Forms.Label labelText;
		private System.Windows.Forms.Label labelDay;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.Button btnOK;
		public System.Windows.Forms.TextBox textMonth;
		public System.Windows.Forms.CheckBox checkAlert;
		public System.Windows.Forms.TextBox textTitle;
		public System.Windows.Forms.TextBox textDay;
		public System.Windows.Forms.TextBox textHour;
		public System.Windows.Forms.TextBox textText;
		public System.Windows.Forms.CheckBox checkSound;
		public System.Windows.Forms.TextBox textMin;
		private System.Windows.Forms.Label labelMonth;
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		public System.Windows.Forms.CheckBox checkTask;
		public System.Windows.Forms.TextBox textTask;
		private System.Windows.Forms.Label labelTask;
		private System.Windows.Forms.Button btnBrowse2;
		private System.Windows.Forms.OpenFileDialog openFileDialog2;
		/// <summary>
		/// Read only once, during InitializeComponent, as the starting folder for the sound Browse
		/// dialog.
		/// </summary>
		private string musicinitdir;
		#endregion
		
		#region Methods
		
		/// <summary>
		/// This method is called by the Visual Studio SharpDevelop Form Designer.
		/// It is used to initialize all components on the Form.
		/// Warning: DO NOT MODIFY this method's content using the code editor!
		/// </summary>
		private void InitializeComponent()
		{
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.labelType = new System.Windows.Forms.Label();
			this.labelMonth = new System.Windows.Forms.Label();
			this.textMin = new System.Windows.Forms.TextBox();
			this.checkSound = new System.Windows.Forms.CheckBox();
			this.textText = new System.Windows.Forms.TextBox();
			this.textHour = new System.Windows.Forms.TextBox();
			this.textDay = new System.Windows.Forms.TextBox();
			this.textTitle = new System.Windows.Forms.TextBox();
			this.checkAlert = new System.Windows.Forms.CheckBox();
			this.textMonth = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.labelMin = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.labelDay = new System.Windows.Forms.Label();
			this.labelText = new System.Windows.Forms.Label();
			this.labelActions = new System.Windows.Forms.Label();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.textSound = new System.Windows.Forms.TextBox();
			this.labelSound = new System.Windows.Forms.Label();
			this.labelHour = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.checkTask = new System.Windows.Forms.CheckBox();
			this.textTask = new System.Windows.Forms.TextBox();
			this.labelTask = new System.Windows.Forms.Label();
			this.btnBrowse2 = new System.Windows.Forms.Button();
			this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Sound files (*.mp3, *.wav, *.mid)|*.mp3;*.wav;*.mid";
			this.openFileDialog1.InitialDirectory = musicinitdir;
			this.openFileDialog1.Title = "Find Sound File";
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog1FileOk);
			// 
			// labelType
			// 
			this.labelType.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelType.Location = new System.Drawing.Point(8, 8);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(256, 24);
			this.labelType.TabIndex = 0;
			this.labelType.Text = "One Time Only Alarm Set";
			this.labelType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelMonth
			// 
			this.labelMonth.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMonth.Location = new System.Drawing.Point(8, 72);
			this.labelMonth.Name = "labelMonth";
			this.labelMonth.Size = new System.Drawing.Size(48, 24);
			this.labelMonth.TabIndex = 3;
			this.labelMonth.Text = "Month:";
			this.labelMonth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textMin
			// 
			this.textMin.Location = new System.Drawing.Point(136, 104);
			this.textMin.MaxLength = 2;
			this.textMin.Name = "textMin";
			this.textMin.Size = new System.Drawing.Size(40, 21);
			this.textMin.TabIndex = 10;
			this.textMin.Text = "";
			this.textMin.WordWrap = false;
			// 
			// checkSound
			// 
			this.checkSound.Checked = false;
			this.checkSound.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.sound_enable(null, null);
			this.checkSound.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkSound.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkSound.Location = new System.Drawing.Point(8, 224);
			this.checkSound.Name = "checkSound";
			this.checkSound.Size = new System.Drawing.Size(152, 24);
			this.checkSound.TabIndex = 15;
			this.checkSound.Text = "Play Sound File";
			this.checkSound.CheckedChanged += new System.EventHandler(this.sound_enable);
			// 
			// textText
			// 
			this.textText.Location = new System.Drawing.Point(48, 192);
			this.textText.Name = "textText";
			this.textText.Size = new System.Drawing.Size(112, 21);
			this.textText.TabIndex = 14;
			this.textText.Text = "";
			this.textText.WordWrap = false;
			// 
			// textHour
			// 
			this.textHour.Location = new System.Drawing.Point(48, 104);
			this.textHour.MaxLength = 2;
			this.textHour.Name = "textHour";
			this.textHour.Size = new System.Drawing.Size(40, 21);
			this.textHour.TabIndex = 8;
			this.textHour.Text = "";
			this.textHour.WordWrap = false;
			// 
			// textDay
			// 
			this.textDay.Location = new System.Drawing.Point(144, 72);
			this.textDay.MaxLength = 2;
			this.textDay.Name = "textDay";
			this.textDay.Size = new System.Drawing.Size(40, 21);
			this.textDay.TabIndex = 6;
			this.textDay.Text = "";
			this.textDay.WordWrap = false;
			// 
			// textTitle
			// 
			this.textTitle.Location = new System.Drawing.Point(48, 40);
			this.textTitle.Name = "textTitle";
			this.textTitle.Size = new System.Drawing.Size(104, 21);
			this.textTitle.TabIndex = 2;
			this.textTitle.Text = "";
			this.textTitle.WordWrap = false;
			// 
			// checkAlert
			// 
			this.checkAlert.Checked = false;
			this.checkAlert.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.alert_enable(null, null);
			this.checkAlert.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkAlert.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkAlert.Location = new System.Drawing.Point(8, 160);
			this.checkAlert.Name = "checkAlert";
			this.checkAlert.Size = new System.Drawing.Size(152, 24);
			this.checkAlert.TabIndex = 12;
			this.checkAlert.Text = "Show Alert Window";
			this.checkAlert.CheckedChanged += new System.EventHandler(this.alert_enable);
			// 
			// textMonth
			// 
			this.textMonth.Location = new System.Drawing.Point(56, 72);
			this.textMonth.MaxLength = 2;
			this.textMonth.Name = "textMonth";
			this.textMonth.Size = new System.Drawing.Size(40, 21);
			this.textMonth.TabIndex = 4;
			this.textMonth.Text = "";
			this.textMonth.WordWrap = false;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(96, 360);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 32);
			this.btnOK.TabIndex = 23;
			this.btnOK.Text = "Set";
			this.btnOK.Click += new System.EventHandler(this.check_values);
			// 
			// labelMin
			// 
			this.labelMin.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMin.Location = new System.Drawing.Point(104, 104);
			this.labelMin.Name = "labelMin";
			this.labelMin.Size = new System.Drawing.Size(32, 16);
			this.labelMin.TabIndex = 9;
			this.labelMin.Text = "Min:";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(192, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 32);
			this.btnCancel.TabIndex = 24;
			this.btnCancel.Text = "Cancel";
			// 
			// labelDay
			// 
			this.labelDay.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDay.Location = new System.Drawing.Point(112, 72);
			this.labelDay.Name = "labelDay";
			this.labelDay.Size = new System.Drawing.Size(32, 24);
			this.labelDay.TabIndex = 5;
			this.labelDay.Text = "Day:";
			this.labelDay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelText
			// 
			this.labelText.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelText.Location = new System.Drawing.Point(8, 192);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(40, 16);
			this.labelText.TabIndex = 13;
			this.labelText.Text = "Text:";
			// 
			// labelActions
			// 
			this.labelActions.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelActions.Location = new System.Drawing.Point(8, 136);
			this.labelActions.Name = "labelActions";
			this.labelActions.Size = new System.Drawing.Size(56, 16);
			this.labelActions.TabIndex = 11;
			this.labelActions.Text = "Actions:";
			// 
			// btnBrowse
			// 
			this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBrowse.Location = new System.Drawing.Point(208, 256);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(64, 24);
			this.btnBrowse.TabIndex = 18;
			this.btnBrowse.Text = "Browse";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// textSound
			// 
			this.textSound.AllowDrop = true;
			this.textSound.Location = new System.Drawing.Point(40, 256);
			this.textSound.Name = "textSound";
			this.textSound.ReadOnly = true;
			this.textSound.Size = new System.Drawing.Size(160, 21);
			this.textSound.TabIndex = 17;
			this.textSound.Text = "";
			this.textSound.WordWrap = false;
			this.textSound.DragDrop += new System.Windows.Forms.DragEventHandler(this.textSound_DragDrop);
			this.textSound.DragEnter += new System.Windows.Forms.DragEventHandler(this.textSound_DragEnter);
			// 
			// labelSound
			// 
			this.labelSound.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelSound.Location = new System.Drawing.Point(8, 256);
			this.labelSound.Name = "labelSound";
			this.labelSound.Size = new System.Drawing.Size(32, 16);
			this.labelSound.TabIndex = 16;
			this.labelSound.Text = "File:";
			// 
			// labelHour
			// 
			this.labelHour.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHour.Location = new System.Drawing.Point(8, 104);
			this.labelHour.Name = "labelHour";
			this.labelHour.Size = new System.Drawing.Size(40, 16);
			this.labelHour.TabIndex = 7;
			this.labelHour.Text = "Hour:";
			this.labelHour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(8, 40);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(40, 16);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "Title:";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkTask
			// 
			this.checkTask.Checked = false;
			this.checkTask.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.task_enable(null, null);
			this.checkTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkTask.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkTask.Location = new System.Drawing.Point(8, 291);
			this.checkTask.Name = "checkTask";
			this.checkTask.Size = new System.Drawing.Size(152, 24);
			this.checkTask.TabIndex = 19;
			this.checkTask.Text = "Run Task";
			this.checkTask.CheckedChanged += new System.EventHandler(this.task_enable);
			// 
			// labelTask
			// 
			this.labelTask.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTask.Location = new System.Drawing.Point(8, 323);
			this.labelTask.Name = "labelTask";
			this.labelTask.Size = new System.Drawing.Size(32, 16);
			this.labelTask.TabIndex = 20;
			this.labelTask.Text = "File:";
			// 
			// textTask
			// 
			this.textTask.AllowDrop = true;
			this.textTask.Location = new System.Drawing.Point(40, 323);
			this.textTask.Name = "textTask";
			this.textTask.ReadOnly = true;
			this.textTask.Size = new System.Drawing.Size(160, 21);
			this.textTask.TabIndex = 21;
			this.textTask.Text = "";
			this.textTask.WordWrap = false;
			this.textTask.DragDrop += new System.Windows.Forms.DragEventHandler(this.textTask_DragDrop);
			this.textTask.DragEnter += new System.Windows.Forms.DragEventHandler(this.textTask_DragEnter);
			// 
			// btnBrowse2
			// 
			this.btnBrowse2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBrowse2.Location = new System.Drawing.Point(208, 323);
			this.btnBrowse2.Name = "btnBrowse2";
			this.btnBrowse2.Size = new System.Drawing.Size(64, 24);
			this.btnBrowse2.TabIndex = 22;
			this.btnBrowse2.Text = "Browse";
			this.btnBrowse2.Click += new System.EventHandler(this.btnBrowse2_Click);
			// 
			// openFileDialog2
			// 
			this.openFileDialog2.Filter = "All files (*.*)|*.*";
			this.openFileDialog2.Title = "Find File";
			this.openFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog2FileOk);
			// 
			// OneTimeSetDlg
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(280, 396);
			this.Controls.Add(this.textDay);
			this.Controls.Add(this.labelDay);
			this.Controls.Add(this.textMonth);
			this.Controls.Add(this.labelMonth);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelHour);
			this.Controls.Add(this.labelSound);
			this.Controls.Add(this.textSound);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.labelActions);
			this.Controls.Add(this.labelText);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.labelMin);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.checkAlert);
			this.Controls.Add(this.textTitle);
			this.Controls.Add(this.textText);
			this.Controls.Add(this.textHour);
			this.Controls.Add(this.checkSound);
			this.Controls.Add(this.textMin);
			this.Controls.Add(this.labelType);
			this.Controls.Add(this.checkTask);
			this.Controls.Add(this.labelTask);
			this.Controls.Add(this.textTask);
			this.Controls.Add(this.btnBrowse2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MaximumSize = this.Size;
			this.MinimumSize = this.Size;
			this.Name = "OneTimeSetDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "One Time Only Alarm";
			this.ResumeLayout(false);

		}
		
		private void OpenFileDialog1FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		
		private void OpenFileDialog2FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		
		/// <summary>
		/// InitializeComponent calls this with null arguments to set the starting state, which is
		/// unchecked and disabled. After that it runs on each CheckedChanged. Any exception is
		/// shown in a message box and not rethrown.
		/// </summary>
		private void sound_enable(object sender, System.EventArgs e)
		{
		
		try{
		if (checkSound.Checked == true)
			{
			labelSound.Enabled = true;
			textSound.Enabled = true;
			btnBrowse.Enabled = true;
			}
		else
			{
			labelSound.Enabled = false;
			textSound.Enabled = false;
			btnBrowse.Enabled = false;
			}
		}
		catch(Exception ex)
		{
			MessageBox.Show(""+ex);
		}
		}
		
		/// <summary>
		/// Works like sound_enable, but for the task path box and its Browse button.
		/// </summary>
		private void task_enable(object sender, System.EventArgs e)
		{
		try{
		if (checkTask.Checked == true)
			{
			labelTask.Enabled = true;
			textTask.Enabled = true;
			btnBrowse2.Enabled = true;
			}
		else
			{
			labelTask.Enabled = false;
			textTask.Enabled = false;
			btnBrowse2.Enabled = false;
			}
		}
		catch(Exception ex)
		{
			MessageBox.Show(""+ex);
		}
		}
		
		/// <summary>
		/// Works like sound_enable, but for the alert text label and box.
		/// </summary>
		private void alert_enable(object sender, System.EventArgs e)
		{
		
		try
		{
		if ( checkAlert.Checked == true)
			{
			labelText.Enabled = true;
			textText.Enabled = true;
			}
		else
			{
			labelText.Enabled = false;
			textText.Enabled = false;
			}
		}
		catch(Exception ex)
		{
			MessageBox.Show(""+ex);
		}
		}
		
		/// <summary>
		/// The path box is changed only when the dialog returns OK, so cancelling keeps the earlier
		/// path.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
		try{
		if ( openFileDialog1.ShowDialog() == DialogResult.OK )
			{
			textSound.Text = openFileDialog1.FileName;
			}
		}
		catch(Exception ex)
		{
			MessageBox.Show(""+ex);
		}
		}
		
		private void btnBrowse2_Click(object sender, System.EventArgs e)
		{
		try{
		if ( openFileDialog2.ShowDialog() == DialogResult.OK )
			{
			textTask.Text = openFileDialog2.FileName;
			}
		}
		catch(Exception ex)
		{
			MessageBox.Show(""+ex);
		}
		}
		
		/// <summary>
		/// The Set button has no DialogResult of its own, so the form stays open after each failed
		/// check. A check that fails shows one message and stops the checks that follow it.
		/// </summary>
		private void check_values(object sender, System.EventArgs e)
		{
		
		
		try
		{
		// The empty-field checks come before any Convert.ToInt32 call, so a blank field gets its
		// own message instead of the generic number message.
		if (textTitle.Text == "") 
			{
			MessageBox.Show("Please provide a title for this alarm.");
			}
		else if (textMonth.Text == "" || textDay.Text == "")
			{
			MessageBox.Show("Please provide a valid date for this alarm.");	
			}
		else if (textHour.Text == "" || textMin.Text == "")
			{
			MessageBox.Show("Please provide a trigger time for this alarm.");	
			}
		else if (System.Convert.ToInt32 (textMonth.Text) < 1 || System.Convert.ToInt32 (textMonth.Text) > 12 )
			{
			MessageBox.Show("Month field must be between 1 and 12.");			
			}
		else if (System.Convert.ToInt32 (textDay.Text) < 1 || System.Convert.ToInt32 (textDay.Text) > 31 )
			{
			MessageBox.Show("Day field must be between 1 and 31.");
			}
		else
			{
			// For months other than February, the limit uses the current year. For example, month
			// 4 gives DaysInMonth = 30, so day 31 is rejected.
			if ( System.Convert.ToInt32 (textMonth.Text) != 2 )
				{
				if ( System.Convert.ToInt32 (textDay.Text) > DateTime.DaysInMonth (DateTime.Now.Year,System.Convert.ToInt32 (textMonth.Text)))
				{
				MessageBox.Show("Day is invalid for the specified month.");
				return;
				}
			}
			if ( System.Convert.ToInt32 (textMonth.Text) == 2 )
			{
					
				
				// A February day that does not fit shows a message and returns. A day that fits
				// goes on to the hour, minute and action checks below, as other months do.
				if (DateTime.Now.Month <= 2)
				{
						// In January or February, the limit is February of this year: 29 in a leap
						// year, otherwise 28.
						if (System.Convert.ToInt32 (textDay.Text) < 0 || System.Convert.ToInt32 (textDay.Text) > DateTime.DaysInMonth (DateTime.Now.Year,2))
							{
							MessageBox.Show("Day field must be between 1 and 29 in February of this year.");	
							return;
							}
				}
				else if (DateTime.Now.Month > 2)
					{
					// next year
					if (DateTime.IsLeapYear(DateTime.Now.Year+1))
						{
						// After February has passed, the date is checked against next February. If
						// next year is a leap year, day 29 passes; otherwise the limit at 572 caps
						// the day at 28.
						if (System.Convert.ToInt32 (textDay.Text) < 0 || System.Convert.ToInt32 (textDay.Text) > 29)
							{
							MessageBox.Show("Day field must be between 1 and 29 in February of next year.");	
							return;
							}
						}
					else
						{
						if (System.Convert.ToInt32 (textDay.Text) < 0 || System.Convert.ToInt32 (textDay.Text) > 28)
							{
							MessageBox.Show("Day field must be between 1 and 28 in February of next year.");	
							return;
							}
						}
					}
				}
			// Hour and minute are read as 24-hour clock values, so 0:00 is midnight and 23:59 is
			// the last valid minute.
			if (System.Convert.ToInt32 (textHour.Text) < 0 || System.Convert.ToInt32 (textHour.Text) > 23 )
				{
				MessageBox.Show("Hour field must be between 0 and 23.");	
				}
			else if (System.Convert.ToInt32 (textMin.Text) < 0 || System.Convert.ToInt32 (textMin.Text) > 59 )
				{
				MessageBox.Show("Min field must be between 0 and 59.");	
				}
			else if (checkAlert.Checked == false && checkSound.Checked == false && checkTask.Checked == false)
				{
				MessageBox.Show("You must select an action for this alarm.");
				}
			else if (checkAlert.Checked == true && textText.Text == "")
				{
				MessageBox.Show("You must enter a text for the alert window.");
				}
			else if (checkSound.Checked == true && textSound.Text == "")
				{
				MessageBox.Show("You must enter a path to a valid sound file.");
				}
			else if (checkTask.Checked == true && textTask.Text == "")
				MessageBox.Show("You must enter a path to a valid task file.");
			else
				DialogResult = DialogResult.OK;	
			}
				}
		catch (System.FormatException)
		{
			// Convert.ToInt32 throws FormatException for text that is not a number, such as "ab".
			// Any of the numeric checks above can therefore end here.
			MessageBox.Show("You must use numbers for all time related fields.");
		}
		
		}
		
		/// <summary>
		/// Only drags that carry files show the copy cursor. Anything else is refused, so DragDrop
		/// does not fire for it.
		/// </summary>
		protected void textSound_DragEnter(object sender, DragEventArgs e)
		{
			try{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;

			}catch(Exception ex){
				MessageBox.Show("" + ex);
			}
		}
		
		protected void textSound_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// When several files are dropped, only the first path is kept. The box is
				// read-only, so a path gets in only from a drop or from Browse.
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				if(files!=null)
				textSound.Text = files[0];
			}catch(Exception ex){
				MessageBox.Show("" + ex);
			}
		}
		
		
		/// <summary>
		/// Same rule as textSound_DragEnter, applied to the task path box.
		/// </summary>
		protected void textTask_DragEnter(object sender, DragEventArgs e)
		{
			try{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;

			}catch(Exception ex){
				MessageBox.Show("" + ex);
			}
		}
		
		/// <summary>
		/// Same rule as textSound_DragDrop: the first dropped path replaces the task path.
		/// </summary>
		protected void textTask_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				if(files!=null)
				textTask.Text = files[0];
			}catch(Exception ex){
				MessageBox.Show("" + ex);
			}
		}
		
		#endregion
	}
}
