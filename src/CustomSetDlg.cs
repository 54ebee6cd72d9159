/*
 * A modal dialog collects one daily alarm: a title, an hour and minute, one or more weekdays, and
 * at least one action (alert text, sound file or task file). Each action checkbox switches its own
 * label, text box and browse button on or off. The browse buttons and file drag-and-drop fill the
 * read-only path boxes. The Set button checks every field and closes the dialog with OK only when
 * all checks pass; the entered values stay in the public controls.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace AlarmPanel
{
	public class CustomSetDlg : Form
	{
		private Label labelTitle;
		private Label labelHour;
		public CheckBox checkThurs;
		public TextBox textSound;
		private Button btnBrowse;
		private Button btnBrowse2;
		private Label labelActions;
		private Button btnCancel;
		public CheckBox checkTask;
		public TextBox textTask;
		public CheckBox checkSun;
		public CheckBox checkMon;
		public CheckBox checkSat;
		private Button btnOK;
		private Label labelMin;
		public CheckBox checkAlert;
		public CheckBox checkFri;
		public TextBox textTitle;
		public CheckBox checkWed;
		private Label labelSound;
		private Label labelTask;
		public TextBox textHour;
		public CheckBox checkTues;
		public TextBox textText;
		public CheckBox checkSound;
		public TextBox textMin;
		private Label labelText;
		private Label labelType;
		private OpenFileDialog openFileDialog2;
		
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// InitializeComponent reads this value into openFileDialog1.InitialDirectory, so it has to
		/// be set before that call.
		/// </summary>
		private string musicinitdir;
		public CustomSetDlg(string musicinit)
		{
			// If these two lines were swapped, the sound browser would start with a null initial
			// directory.
			musicinitdir = musicinit;
			InitializeComponent();
		}
		/// <summary>
		/// Every control is created before any property is set. Because of that, the enable
		/// handlers can be called directly below, before they are attached, so each action's fields
		/// start disabled to match the unchecked box.
		/// </summary>
		private void InitializeComponent() {
			this.openFileDialog1 = new OpenFileDialog();
			this.openFileDialog2 = new OpenFileDialog();
			this.labelType = new Label();
			this.labelText = new Label();
			this.textMin = new TextBox();
			this.checkSound = new CheckBox();
			this.textText = new TextBox();
			this.checkTues = new CheckBox();
			this.textHour = new TextBox();
			this.labelTask = new Label();
			this.labelSound = new Label();
			this.checkWed = new CheckBox();
			this.textTitle = new TextBox();
			this.checkFri = new CheckBox();
			this.checkAlert = new CheckBox();
			this.labelMin = new Label();
			this.btnOK = new Button();
			this.checkSat = new CheckBox();
			this.checkMon = new CheckBox();
			this.checkSun = new CheckBox();
			this.textTask = new TextBox();
			this.checkTask = new CheckBox();
			this.btnCancel = new Button();
			this.labelActions = new Label();
			this.btnBrowse2 = new Button();
			this.btnBrowse = new Button();
			this.textSound = new TextBox();
			this.checkThurs = new CheckBox();
			this.labelHour = new Label();
			this.labelTitle = new Label();
			this.SuspendLayout();
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "Sound files (*.mp3, *.wav, *.mid)|*.mp3;*.wav;*.mid";
			this.openFileDialog1.InitialDirectory = this.musicinitdir;
			this.openFileDialog1.Title = "Find Sound File";
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog1FileOk);
			// 
			// openFileDialog2
			// 
			this.openFileDialog2.Filter = "All files (*.*)|*.*";
			this.openFileDialog2.Title = "Find File";
			this.openFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog2FileOk);
			// 
			// labelType
			// 
			this.labelType.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			this.labelType.Location = new Point(8, 8);
			this.labelType.Name = "labelType";
			this.labelType.Size = new Size(256, 24);
			this.labelType.TabIndex = 0;
			this.labelType.Text = "Custom Daily Alarm Set";
			this.labelType.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// labelText
			// 
			this.labelText.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.labelText.Location = new Point(8, 232);
			this.labelText.Name = "labelText";
			this.labelText.Size = new Size(40, 16);
			this.labelText.TabIndex = 16;
			this.labelText.Text = "Text:";
			// 
			// textMin
			// 
			this.textMin.Location = new Point(136, 80);
			this.textMin.MaxLength = 2;
			this.textMin.Name = "textMin";
			this.textMin.Size = new Size(40, 20);
			this.textMin.TabIndex = 6;
			this.textMin.Text = "";
			this.textMin.WordWrap = false;
			// 
			// checkSound
			// 
			this.checkSound.Checked = false;
			this.checkSound.CheckState = CheckState.Unchecked;
			this.sound_enable(null, null);
			this.checkSound.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkSound.Location = new Point(8, 264);
			this.checkSound.Name = "checkSound";
			this.checkSound.Size = new Size(152, 24);
			this.checkSound.TabIndex = 18;
			this.checkSound.Text = "Play Sound File";
			this.checkSound.CheckedChanged += new EventHandler(this.sound_enable);
			// 
			// textText
			// 
			this.textText.Location = new Point(48, 232);
			this.textText.Name = "textText";
			this.textText.Size = new Size(112, 20);
			this.textText.TabIndex = 17;
			this.textText.Text = "";
			this.textText.WordWrap = false;
			// 
			// checkTues
			// 
			this.checkTues.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkTues.Location = new Point(72, 112);
			this.checkTues.Name = "checkTues";
			this.checkTues.Size = new Size(56, 24);
			this.checkTues.TabIndex = 8;
			this.checkTues.Text = "Tues";
			// 
			// textHour
			// 
			this.textHour.Location = new Point(48, 80);
			this.textHour.MaxLength = 2;
			this.textHour.Name = "textHour";
			this.textHour.Size = new Size(40, 20);
			this.textHour.TabIndex = 4;
			this.textHour.Text = "";
			this.textHour.WordWrap = false;
			// 
			// labelTask
			// 
			this.labelTask.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.labelTask.Location = new Point(8, 363);
			this.labelTask.Name = "labelTask";
			this.labelTask.Size = new Size(32, 16);
			this.labelTask.TabIndex = 23;
			this.labelTask.Text = "File:";
			// 
			// labelSound
			// 
			this.labelSound.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.labelSound.Location = new Point(8, 296);
			this.labelSound.Name = "labelSound";
			this.labelSound.Size = new Size(32, 16);
			this.labelSound.TabIndex = 19;
			this.labelSound.Text = "File:";
			// 
			// checkWed
			// 
			this.checkWed.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkWed.Location = new Point(136, 112);
			this.checkWed.Name = "checkWed";
			this.checkWed.Size = new Size(56, 24);
			this.checkWed.TabIndex = 9;
			this.checkWed.Text = "Wed";
			// 
			// textTitle
			// 
			this.textTitle.Location = new Point(48, 40);
			this.textTitle.Name = "textTitle";
			this.textTitle.Size = new Size(104, 20);
			this.textTitle.TabIndex = 2;
			this.textTitle.Text = "";
			this.textTitle.WordWrap = false;
			// 
			// checkFri
			// 
			this.checkFri.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkFri.Location = new Point(8, 144);
			this.checkFri.Name = "checkFri";
			this.checkFri.Size = new Size(40, 24);
			this.checkFri.TabIndex = 11;
			this.checkFri.Text = "Fri";
			// 
			// checkAlert
			// 
			this.checkAlert.Checked = false;
			this.checkAlert.CheckState = CheckState.Unchecked;
			this.alert_enable(null, null);
			this.checkAlert.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkAlert.Location = new Point(8, 200);
			this.checkAlert.Name = "checkAlert";
			this.checkAlert.Size = new Size(152, 24);
			this.checkAlert.TabIndex = 15;
			this.checkAlert.Text = "Show Alert Window";
			this.checkAlert.CheckedChanged += new EventHandler(this.alert_enable);
			// 
			// labelMin
			// 
			this.labelMin.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.labelMin.Location = new Point(104, 80);
			this.labelMin.Name = "labelMin";
			this.labelMin.Size = new Size(32, 16);
			this.labelMin.TabIndex = 5;
			this.labelMin.Text = "Min:";
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(96, 400);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(80, 32);
			this.btnOK.TabIndex = 26;
			this.btnOK.Text = "Set";
			this.btnOK.Click += new EventHandler(this.check_values);
			// 
			// checkSat
			// 
			this.checkSat.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkSat.Location = new Point(72, 144);
			this.checkSat.Name = "checkSat";
			this.checkSat.Size = new Size(48, 24);
			this.checkSat.TabIndex = 12;
			this.checkSat.Text = "Sat";
			// 
			// checkMon
			// 
			this.checkMon.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkMon.Location = new Point(8, 112);
			this.checkMon.Name = "checkMon";
			this.checkMon.Size = new Size(56, 24);
			this.checkMon.TabIndex = 7;
			this.checkMon.Text = "Mon";
			// 
			// checkSun
			// 
			this.checkSun.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkSun.Location = new Point(136, 144);
			this.checkSun.Name = "checkSun";
			this.checkSun.Size = new Size(48, 24);
			this.checkSun.TabIndex = 13;
			this.checkSun.Text = "Sun";
			// 
			// textTask
			// 
			this.textTask.AllowDrop = true;
			this.textTask.Location = new Point(40, 363);
			this.textTask.Name = "textTask";
			this.textTask.ReadOnly = true;
			this.textTask.Size = new Size(160, 20);
			this.textTask.TabIndex = 24;
			this.textTask.Text = "";
			this.textTask.WordWrap = false;
            this.textTask.DragDrop += new System.Windows.Forms.DragEventHandler(this.textTask_DragDrop);
            this.textTask.DragEnter += new System.Windows.Forms.DragEventHandler(this.textTask_DragEnter);
			// 
			// checkTask
			// 
			this.checkTask.Checked = false;
			this.checkTask.CheckState = CheckState.Unchecked;
			this.task_enable(null, null);
			this.checkTask.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkTask.Location = new Point(8, 331);
			this.checkTask.Name = "checkTask";
			this.checkTask.Size = new Size(152, 24);
			this.checkTask.TabIndex = 22;
			this.checkTask.Text = "Run Task";
			this.checkTask.CheckedChanged += new EventHandler(this.task_enable);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(192, 400);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(80, 32);
			this.btnCancel.TabIndex = 27;
			this.btnCancel.Text = "Cancel";
			// 
			// labelActions
			// 
			this.labelActions.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.labelActions.Location = new Point(8, 176);
			this.labelActions.Name = "labelActions";
			this.labelActions.Size = new Size(56, 16);
			this.labelActions.TabIndex = 14;
			this.labelActions.Text = "Actions:";
			// 
			// btnBrowse2
			// 
			this.btnBrowse2.Location = new Point(208, 363);
			this.btnBrowse2.Name = "btnBrowse2";
			this.btnBrowse2.Size = new Size(64, 24);
			this.btnBrowse2.TabIndex = 25;
			this.btnBrowse2.Text = "Browse";
			this.btnBrowse2.Click += new EventHandler(this.btnBrowse2_Click);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new Point(208, 296);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new Size(64, 24);
			this.btnBrowse.TabIndex = 21;
			this.btnBrowse.Text = "Browse";
			this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
			// 
			// textSound
			// 
			this.textSound.AllowDrop = true;
			this.textSound.Location = new Point(40, 296);
			this.textSound.Name = "textSound";
			this.textSound.ReadOnly = true;
			this.textSound.Size = new Size(160, 20);
			this.textSound.TabIndex = 20;
			this.textSound.Text = "";
			this.textSound.WordWrap = false;
            this.textSound.DragDrop += new System.Windows.Forms.DragEventHandler(this.textSound_DragDrop);
            this.textSound.DragEnter += new System.Windows.Forms.DragEventHandler(this.textSound_DragEnter);
			// 
			// checkThurs
			// 
			this.checkThurs.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.checkThurs.Location = new Point(200, 112);
			this.checkThurs.Name = "checkThurs";
			this.checkThurs.Size = new Size(64, 24);
			this.checkThurs.TabIndex = 10;
			this.checkThurs.Text = "Thurs";
			// 
			// labelHour
			// 
			this.labelHour.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.labelHour.Location = new Point(8, 80);
			this.labelHour.Name = "labelHour";
			this.labelHour.Size = new Size(40, 16);
			this.labelHour.TabIndex = 3;
			this.labelHour.Text = "Hour:";
			this.labelHour.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.labelTitle.Location = new Point(8, 40);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new Size(40, 16);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "Title:";
			this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// CustomSetDlg
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(280, 438);
			this.Controls.Add(this.checkSun);
			this.Controls.Add(this.checkSat);
			this.Controls.Add(this.checkFri);
			this.Controls.Add(this.checkThurs);
			this.Controls.Add(this.checkWed);
			this.Controls.Add(this.checkTues);
			this.Controls.Add(this.checkMon);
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
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MaximumSize = this.Size;
			this.MinimumSize = this.Size;
			this.Name = "CustomSetDlg";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Custom Daily Alarm";
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Neither FileOk handler sets e.Cancel, so any file picked is accepted. The Browse click
		/// handlers read the chosen path.
		/// </summary>
		private void OpenFileDialog1FileOk(object sender, CancelEventArgs e) {
		}
		private void OpenFileDialog2FileOk(object sender, CancelEventArgs e) {
		}
		/// <summary>
		/// The sender and event args are never read, which is why InitializeComponent can call this
		/// with nulls.
		/// </summary>
		private void sound_enable(object sender,EventArgs e) {
			try {
				if(checkSound.Checked) {
					labelSound.Enabled = true;
					textSound.Enabled = true;
					btnBrowse.Enabled = true;
				}
				else {
					labelSound.Enabled = false;
					textSound.Enabled = false;
					btnBrowse.Enabled = false;
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		private void task_enable(object sender,EventArgs e) {
			try {
				if(checkTask.Checked) {
					labelTask.Enabled = true;
					textTask.Enabled = true;
					btnBrowse2.Enabled = true;
				}
				else {
					labelTask.Enabled = false;
					textTask.Enabled = false;
					btnBrowse2.Enabled = false;
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		/// <summary>
		/// The alert action has no file, so only the label and text box are toggled.
		/// </summary>
		private void alert_enable(object sender,EventArgs e) {
			try {
				if(checkAlert.Checked) {
					labelText.Enabled = true;
					textText.Enabled = true;
				}
				else {
					labelText.Enabled = false;
					textText.Enabled = false;
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		/// <summary>
		/// Only OK copies the path; cancelling keeps the earlier text. The box is read-only, so
		/// browsing or dropping a file are the only ways to fill it.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e) {
			try {
				if(this.openFileDialog1.ShowDialog() == DialogResult.OK) {
					textSound.Text = this.openFileDialog1.FileName;
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		private void btnBrowse2_Click(object sender, EventArgs e) {
			try {
				if(this.openFileDialog2.ShowDialog() == DialogResult.OK) {
					textTask.Text = this.openFileDialog2.FileName;
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		/// <summary>
		/// Checks fields in a fixed order and shows only the first failure; the dialog closes only
		/// when DialogResult is set to OK. Each checked action (alert, then sound, then task) must
		/// have its field filled. A non-numeric hour or minute ends up in the FormatException
		/// handler.
		/// </summary>
		private void check_values(object sender,EventArgs e) {
			try {
				if(textTitle.Text=="") { MessageBox.Show("Please provide a title for this alarm."); }
				else if(textHour.Text == "" || textMin.Text == "") { MessageBox.Show("Please provide a trigger time for this alarm."); }
				else if(Convert.ToInt32(textHour.Text) < 0 || Convert.ToInt32(textHour.Text) > 23) { MessageBox.Show("Hour field must be between 0 and 23."); }
				else if(Convert.ToInt32(textMin.Text) < 0 || Convert.ToInt32(textMin.Text) > 59) { MessageBox.Show("Min field must be between 0 and 59."); }
				else if(!checkMon.Checked && !checkTues.Checked && !checkWed.Checked && !checkThurs.Checked && !checkFri.Checked && !checkSat.Checked && !checkSun.Checked) {
					MessageBox.Show("You must select at least one weekday.");
				}
				else if(!checkAlert.Checked && !checkSound.Checked && !checkTask.Checked) {
					MessageBox.Show("You must select an action for this alarm.");
				}
				else if(checkAlert.Checked && textText.Text == "") { MessageBox.Show("You must enter a text for the alert window."); }
				else if(checkSound.Checked && textSound.Text == "") { MessageBox.Show("You must enter a path to a valid sound file."); }
				else if(checkTask.Checked && textTask.Text == "") { MessageBox.Show("You must enter a path to a valid task file."); }
				else {
					// Setting DialogResult closes the modal form. The failing branches leave it at
					// None, so the dialog stays open for correction.
					this.DialogResult = DialogResult.OK;
				}
			}
			catch(FormatException) { MessageBox.Show("You must use numbers for all time related fields."); }
		}
		/// <summary>
		/// A non-file drag gets None, which blocks the drop, so DragDrop only ever sees file lists.
		/// </summary>
		protected void textSound_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) { 
			try {
				if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
					e.Effect = DragDropEffects.Copy;
				}
				else {
					e.Effect = DragDropEffects.None;
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		protected void textSound_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
			try {
				string[] strFiles = ((strFiles = (string[])e.Data.GetData(DataFormats.FileDrop)) == null ? null : strFiles);
				if(strFiles != null) {
					// Only the first of several dropped files is kept. Its extension is not
					// checked, unlike the sound filter used in the browse dialog.
					textSound.Text = strFiles[0];
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		protected void textTask_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) { 
			try {
				if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
					e.Effect = DragDropEffects.Copy;
				}
				else {
					e.Effect = DragDropEffects.None;
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}
		protected void textTask_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
			try {
				string[] strFiles = ((strFiles = (string[])e.Data.GetData(DataFormats.FileDrop)) == null ? null : strFiles);
				if(strFiles != null) {
					// Only the first dropped path is kept, the same as for the sound box; any file
					// type is accepted.
					textTask.Text = strFiles[0];
				}
			}
			catch(Exception e2) { MessageBox.Show("" + e2); }
		}

	}
}
