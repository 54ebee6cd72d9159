/*
 * Collects one daily alarm in a modal Windows Forms dialog: a title, an hour and minute, and any
 * mix of three actions (alert text, sound file, task file). Each action checkbox has a handler
 * that enables or disables that action's inputs. InitializeComponent calls each handler once
 * directly, so the inputs start disabled. The path boxes are read-only, so users fill them with
 * the Browse buttons or by dropping a file. Set runs check_values, which closes the dialog with OK
 * only when every check passes; Cancel closes it through CancelButton.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlarmPanel
{
	public class DailySetDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.Label labelTitle;
		public System.Windows.Forms.TextBox textTitle;
		private System.Windows.Forms.Label labelHour;
		public System.Windows.Forms.TextBox textHour;
		private System.Windows.Forms.Label labelMin;
		public System.Windows.Forms.TextBox textMin;
		private System.Windows.Forms.Label labelActions;
		public System.Windows.Forms.CheckBox checkAlert;
		private System.Windows.Forms.Label labelText;
		public System.Windows.Forms.TextBox textText;
		public System.Windows.Forms.CheckBox checkSound;
		private System.Windows.Forms.Label labelSound;
		public System.Windows.Forms.TextBox textSound;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		public System.Windows.Forms.CheckBox checkTask;
		private System.Windows.Forms.Label labelTask;
		public System.Windows.Forms.TextBox textTask;
		private System.Windows.Forms.Button btnBrowse2;
		private System.Windows.Forms.OpenFileDialog openFileDialog2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Starting folder for the sound-file picker, copied into openFileDialog1.InitialDirectory
		/// during InitializeComponent.
		/// </summary>
		private string musicinitdir;

		public DailySetDlg(string musicinit)
		{
			// Must be assigned before InitializeComponent, which reads it into openFileDialog1.
			musicinitdir = musicinit;
			InitializeComponent();
		}		
		
		/// <summary>
		/// Any exception while building the controls is shown in a message box, and the form stays
		/// partly built. The enable handlers are called with null arguments before their
		/// CheckedChanged events are attached, so each action's inputs start in the state matching
		/// the unchecked box.
		/// </summary>
		private void InitializeComponent()
		{
			try
			{
				this.labelType = new System.Windows.Forms.Label();
				this.labelTitle = new System.Windows.Forms.Label();
				this.textTitle = new System.Windows.Forms.TextBox();
				this.labelHour = new System.Windows.Forms.Label();
				this.textHour = new System.Windows.Forms.TextBox();
				this.labelMin = new System.Windows.Forms.Label();
				this.textMin = new System.Windows.Forms.TextBox();
				this.labelActions = new System.Windows.Forms.Label();
				this.checkAlert = new System.Windows.Forms.CheckBox();
				this.labelText = new System.Windows.Forms.Label();
				this.textText = new System.Windows.Forms.TextBox();
				this.checkSound = new System.Windows.Forms.CheckBox();
				this.labelSound = new System.Windows.Forms.Label();
				this.textSound = new System.Windows.Forms.TextBox();
				this.btnBrowse = new System.Windows.Forms.Button();
				this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
				this.checkTask = new System.Windows.Forms.CheckBox();
				this.labelTask = new System.Windows.Forms.Label();
				this.textTask = new System.Windows.Forms.TextBox();
				this.btnBrowse2 = new System.Windows.Forms.Button();
				this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
				this.btnOK = new System.Windows.Forms.Button();
				this.btnCancel = new System.Windows.Forms.Button();
				this.SuspendLayout();
				// 
				// labelType
				// 
				this.labelType.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelType.Location = new System.Drawing.Point(8, 8);
				this.labelType.Name = "labelType";
				this.labelType.Size = new System.Drawing.Size(256, 24);
				this.labelType.TabIndex = 0;
				this.labelType.Text = "Daily Alarm Set";
				this.labelType.TextAlign = ContentAlignment.MiddleCenter;
				// 
				// labelTitle
				// 
				this.labelTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelTitle.Location = new System.Drawing.Point(8, 40);
				this.labelTitle.Name = "labelTitle";
				this.labelTitle.Size = new System.Drawing.Size(40, 16);
				this.labelTitle.TabIndex = 1;
				this.labelTitle.Text = "Title:";
				this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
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
				// labelHour
				// 
				this.labelHour.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelHour.Location = new System.Drawing.Point(8, 80);
				this.labelHour.Name = "labelHour";
				this.labelHour.Size = new System.Drawing.Size(40, 16);
				this.labelHour.TabIndex = 3;
				this.labelHour.Text = "Hour:";
				this.labelHour.TextAlign = ContentAlignment.MiddleLeft;
				// 
				// textHour
				// 
				this.textHour.Location = new System.Drawing.Point(48, 80);
				this.textHour.MaxLength = 2;
				this.textHour.Name = "textHour";
				this.textHour.Size = new System.Drawing.Size(40, 21);
				this.textHour.TabIndex = 4;
				this.textHour.Text = "";
				this.textHour.WordWrap = false;
				// 
				// labelMin
				// 
				this.labelMin.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelMin.Location = new System.Drawing.Point(104, 80);
				this.labelMin.Name = "labelMin";
				this.labelMin.Size = new System.Drawing.Size(32, 16);
				this.labelMin.TabIndex = 5;
				this.labelMin.Text = "Min:";
				// 
				// textMin
				// 
				this.textMin.Location = new System.Drawing.Point(136, 80);
				this.textMin.MaxLength = 2;
				this.textMin.Name = "textMin";
				this.textMin.Size = new System.Drawing.Size(40, 21);
				this.textMin.TabIndex = 6;
				this.textMin.Text = "";
				this.textMin.WordWrap = false;
				// 
				// labelActions
				// 
				this.labelActions.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelActions.Location = new System.Drawing.Point(8, 120);
				this.labelActions.Name = "labelActions";
				this.labelActions.Size = new System.Drawing.Size(56, 16);
				this.labelActions.TabIndex = 7;
				this.labelActions.Text = "Actions:";
				// 
				// checkAlert
				// 
				this.checkAlert.Checked = false;
				this.checkAlert.CheckState = System.Windows.Forms.CheckState.Unchecked;
				this.alert_enable(null, null);
				this.checkAlert.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.checkAlert.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.checkAlert.Location = new System.Drawing.Point(8, 144);
				this.checkAlert.Name = "checkAlert";
				this.checkAlert.Size = new System.Drawing.Size(152, 24);
				this.checkAlert.TabIndex = 8;
				this.checkAlert.Text = "Show Alert Window";
				this.checkAlert.CheckedChanged += new System.EventHandler(this.alert_enable);
				// 
				// labelText
				// 
				this.labelText.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelText.Location = new System.Drawing.Point(8, 176);
				this.labelText.Name = "labelText";
				this.labelText.Size = new System.Drawing.Size(40, 16);
				this.labelText.TabIndex = 9;
				this.labelText.Text = "Text:";
				// 
				// textText
				// 
				this.textText.Location = new System.Drawing.Point(48, 176);
				this.textText.Name = "textText";
				this.textText.Size = new System.Drawing.Size(112, 21);
				this.textText.TabIndex = 10;
				this.textText.Text = "";
				this.textText.WordWrap = false;
				// 
				// checkSound
				// 
				this.checkSound.Checked = false;
				this.checkSound.CheckState = System.Windows.Forms.CheckState.Unchecked;
				this.sound_enable(null, null);
				this.checkSound.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.checkSound.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.checkSound.Location = new System.Drawing.Point(8, 208);
				this.checkSound.Name = "checkSound";
				this.checkSound.Size = new System.Drawing.Size(152, 24);
				this.checkSound.TabIndex = 11;
				this.checkSound.Text = "Play Sound File";
				this.checkSound.CheckedChanged += new System.EventHandler(this.sound_enable);
				// 
				// labelSound
				// 
				this.labelSound.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelSound.Location = new System.Drawing.Point(8, 240);
				this.labelSound.Name = "labelSound";
				this.labelSound.Size = new System.Drawing.Size(32, 16);
				this.labelSound.TabIndex = 12;
				this.labelSound.Text = "File:";
				// 
				// textSound
				// 
				this.textSound.AllowDrop = true;
				this.textSound.ReadOnly = true;
				this.textSound.Location = new System.Drawing.Point(40, 240);
				this.textSound.Name = "textSound";
				this.textSound.Size = new System.Drawing.Size(160, 21);
				this.textSound.TabIndex = 13;
				this.textSound.Text = "";
				this.textSound.WordWrap = false;
				this.textSound.DragDrop += new System.Windows.Forms.DragEventHandler(this.textSound_DragDrop);
				this.textSound.DragEnter += new System.Windows.Forms.DragEventHandler(this.textSound_DragEnter);
				// 
				// btnBrowse
				// 
				this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnBrowse.Location = new System.Drawing.Point(208, 240);
				this.btnBrowse.Name = "btnBrowse";
				this.btnBrowse.Size = new System.Drawing.Size(64, 24);
				this.btnBrowse.TabIndex = 14;
				this.btnBrowse.Text = "Browse";
				this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
				// 
				// openFileDialog1
				// 
				this.openFileDialog1.Filter = "Sound files (*.mp3, *.wav, *.mid)|*.mp3;*.wav;*.mid";
				this.openFileDialog1.InitialDirectory = this.musicinitdir;
				this.openFileDialog1.Title = "Find Sound File";
				this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog1FileOk);
				// 
				// checkTask
				// 
				this.checkTask.Checked = false;
				this.checkTask.CheckState = System.Windows.Forms.CheckState.Unchecked;
				this.task_enable(null, null);
				this.checkTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.checkTask.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.checkTask.Location = new System.Drawing.Point(8, 275);
				this.checkTask.Name = "checkTask";
				this.checkTask.Size = new System.Drawing.Size(152, 24);
				this.checkTask.TabIndex = 15;
				this.checkTask.Text = "Run Task";
				this.checkTask.CheckedChanged += new System.EventHandler(this.task_enable);
				// 
				// labelTask
				// 
				this.labelTask.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.labelTask.Location = new System.Drawing.Point(8, 307);
				this.labelTask.Name = "labelTask";
				this.labelTask.Size = new System.Drawing.Size(32, 16);
				this.labelTask.TabIndex = 16;
				this.labelTask.Text = "File:";
				// 
				// textTask
				// 
				this.textTask.AllowDrop = true;
				this.textTask.ReadOnly = true;
				this.textTask.Location = new System.Drawing.Point(40, 307);
				this.textTask.Name = "textTask";
				this.textTask.Size = new System.Drawing.Size(160, 21);
				this.textTask.TabIndex = 17;
				this.textTask.Text = "";
				this.textTask.WordWrap = false;
				this.textTask.DragDrop += new System.Windows.Forms.DragEventHandler(this.textTask_DragDrop);
				this.textTask.DragEnter += new System.Windows.Forms.DragEventHandler(this.textTask_DragEnter);
				// 
				// btnBrowse2
				// 
				this.btnBrowse2.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnBrowse2.Location = new System.Drawing.Point(208, 307);
				this.btnBrowse2.Name = "btnBrowse2";
				this.btnBrowse2.Size = new System.Drawing.Size(64, 24);
				this.btnBrowse2.TabIndex = 18;
				this.btnBrowse2.Text = "Browse";
				this.btnBrowse2.Click += new System.EventHandler(this.btnBrowse2_Click);
				// 
				// openFileDialog2
				// 
				this.openFileDialog2.Filter = "All files (*.*)|*.*";
				this.openFileDialog2.Title = "Find File";
				this.openFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog2FileOk);
				// 
				// btnOK
				// 
				this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnOK.Location = new System.Drawing.Point(88, 344);
				this.btnOK.Name = "btnOK";
				this.btnOK.Size = new System.Drawing.Size(80, 32);
				this.btnOK.TabIndex = 19;
				this.btnOK.Text = "Set";
				this.btnOK.Click += new System.EventHandler(this.check_values);
				// 
				// btnCancel
				// 
				this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnCancel.Location = new System.Drawing.Point(184, 344);
				this.btnCancel.Name = "btnCancel";
				this.btnCancel.Size = new System.Drawing.Size(80, 32);
				this.btnCancel.TabIndex = 20;
				this.btnCancel.Text = "Cancel";
				// 
				// DailySetDlg
				// 
				this.AllowDrop = true;
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
				this.CancelButton = this.btnCancel;
				this.ClientSize = new System.Drawing.Size(280, 401);
				this.ControlBox = false;
				this.Controls.AddRange(new System.Windows.Forms.Control[] {
																			  this.textText,
																			  this.labelText,
																			  this.btnCancel,
																			  this.btnOK,
																			  this.btnBrowse,
																			  this.btnBrowse2,
																			  this.textSound,
																			  this.textTask,
																			  this.labelSound,
																			  this.labelTask,
																			  this.checkSound,
																			  this.checkAlert,
																			  this.checkTask,
																			  this.labelActions,
																			  this.textMin,
																			  this.labelMin,
																			  this.textHour,
																			  this.labelHour,
																			  this.textTitle,
																			  this.labelTitle,
																			  this.labelType});
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MaximumSize = this.Size;
				this.MinimumSize = this.Size;
				this.Name = "DailySetDlg";
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.Text = "Daily Alarm";
				this.TopMost = false;
				this.ResumeLayout(false);
			}
			catch(Exception e)
			{
				MessageBox.Show(""+e);
			}
		}

		/// <summary>
		/// Neither handler cancels the event, so any file the user picks is accepted.
		/// </summary>
		private void OpenFileDialog1FileOk(object sender, CancelEventArgs e){ }

		private void OpenFileDialog2FileOk(object sender, CancelEventArgs e){ }
		
		
		/// <summary>
		/// Copies checkSound.Checked onto the sound label, path box and Browse button; task_enable
		/// and alert_enable do the same for their own controls.
		/// </summary>
		private void sound_enable(object sender, EventArgs e)
		{
			try
			{
				if (this.checkSound.Checked)
				{
					this.labelSound.Enabled = true;
					this.textSound.Enabled = true;
					this.btnBrowse.Enabled = true;
				}
				else
				{
					this.labelSound.Enabled = false;
					this.textSound.Enabled = false;
					this.btnBrowse.Enabled = false;
				}
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		private void task_enable(object sender, EventArgs e)
		{
			try
			{
				if (this.checkTask.Checked)
				{
					this.labelTask.Enabled = true;
					this.textTask.Enabled = true;
					this.btnBrowse2.Enabled = true;
				}
				else
				{
					this.labelTask.Enabled = false;
					this.textTask.Enabled = false;
					this.btnBrowse2.Enabled = false;
				}
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		/// <summary>
		/// The alert action has no file to pick, so only its label and text box are toggled.
		/// </summary>
		private void alert_enable(object sender, EventArgs e)
		{
			try
			{
				if (this.checkAlert.Checked)
				{
					this.labelText.Enabled = true;
					this.textText.Enabled = true;
				}
				else
				{
					this.labelText.Enabled = false;
					this.textText.Enabled = false;
				}
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			try
			{
			  	// The path changes only when the user confirms the picker; cancelling it keeps the
			  	// previous path.
			  	if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
			  		this.textSound.Text = this.openFileDialog1.FileName;
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		private void btnBrowse2_Click(object sender, EventArgs e)
		{
			try
			{
			  	if (this.openFileDialog2.ShowDialog() == DialogResult.OK)
			  		this.textTask.Text = this.openFileDialog2.FileName;
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		/// <summary>
		/// Checks run in a fixed order, and only the first failure is reported. DialogResult stays
		/// unset on failure, so the dialog remains open. For example, hour "24" parses but fails
		/// the 0–23 range. Hour "ab" makes Convert.ToInt32 throw FormatException, which the catch
		/// turns into the numbers message.
		/// </summary>
		private void check_values(object sender, EventArgs e)
		{
			try
			{
				if (textTitle.Text == "")
					MessageBox.Show("Please provide a title for this alarm.");
				else if (textHour.Text == "" || textMin.Text == "")
					MessageBox.Show("Please provide a trigger time for this alarm.");
				else if (Convert.ToInt32(textHour.Text) < 0 || Convert.ToInt32(textHour.Text) >  23)
					MessageBox.Show("Hour field must be between 0 and 23.");
				else if (Convert.ToInt32(textMin.Text) < 0 || Convert.ToInt32(textMin.Text) >  59)
					MessageBox.Show("Min field must be between 0 and 59.");
				else if (! checkAlert.Checked && ! checkSound.Checked && ! checkTask.Checked )
					MessageBox.Show("You must select an action for this alarm.");
				else if (checkAlert.Checked && textText.Text == "")
					MessageBox.Show("You must enter a text for the alert window.");
			    else if (checkSound.Checked && textSound.Text == "")
					MessageBox.Show("You must enter a path to a valid sound file.");
				else if (checkTask.Checked && textTask.Text == "")
					MessageBox.Show("You must enter a path to a valid task file.");
				else
					DialogResult = DialogResult.OK;

			}
			catch(System.FormatException)
			{
				MessageBox.Show("You must use numbers for all time related fields.");
			}
		}
		
		
		protected void textSound_DragEnter(object sender, DragEventArgs e)
		{
			try
			{
				// Offers Copy only for file drops; for other data the effect is None, and no drop
				// follows.
				if(e.Data.GetDataPresent(DataFormats.FileDrop)) 
				e.Effect = DragDropEffects.Copy;
				else
				e.Effect = DragDropEffects.None;
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		protected void textSound_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
			  	// With several files dropped, only the first path is kept.
			  	string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

				if (files != null)
				this.textSound.Text = files[0];
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		/// <summary>
		/// Same drag rules as the sound box, applied to the task path box.
		/// </summary>
		protected void textTask_DragEnter(object sender, DragEventArgs e)
		{
			try
			{
				if(e.Data.GetDataPresent(DataFormats.FileDrop)) 
				e.Effect = DragDropEffects.Copy;
				else
				e.Effect = DragDropEffects.None;
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
		
		
		protected void textTask_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
			  	// As with sound, only the first dropped file becomes the task path.
			  	string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

				if (files != null)
				this.textTask.Text = files[0];
			}
			catch(Exception e2)
			{
				MessageBox.Show(""+e2);
			}
		}
	}
}
