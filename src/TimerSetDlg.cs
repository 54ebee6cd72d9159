/*
 * Builds a fixed-size Windows Forms dialog that collects an alarm's title, an
 * hours:minutes:seconds time and one or more actions: an alert text, a sound file and a task file.
 * The constructor stores the sound picker's start folder and then builds the controls. Each action
 * checkbox has a handler that enables or disables that action's controls. Sound and task paths go
 * into read-only boxes, filled by Browse or by dropping a file on them. Set runs check_values,
 * which closes the dialog with OK only after every check passes, while Cancel closes it through
 * CancelButton.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AlarmPanel
{
	public class TimerSetDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelHour;
		private System.Windows.Forms.Label labelSound;
		/// <summary>
		/// The public controls let other code read the entered values, such as textSound.Text,
		/// after the dialog closes.
		/// </summary>
		public System.Windows.Forms.TextBox textSound;
		public System.Windows.Forms.CheckBox checkTask;
		public System.Windows.Forms.TextBox textTask;
		private System.Windows.Forms.Label labelTask;
		private System.Windows.Forms.Button btnBrowse2;
		private System.Windows.Forms.OpenFileDialog openFileDialog2;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label labelActions;
		private System.Windows.Forms.Label labelText;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.Label labelSec;
		private System.Windows.Forms.Button btnOK;
		public System.Windows.Forms.CheckBox checkAlert;
		public System.Windows.Forms.TextBox textTitle;
		public System.Windows.Forms.TextBox textText;
		public System.Windows.Forms.TextBox textHour;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		public System.Windows.Forms.CheckBox checkSound;
		public System.Windows.Forms.TextBox textMin;
		public System.Windows.Forms.TextBox textSec;
		private System.Windows.Forms.Label labelType;
		/// <summary>
		/// Folder passed to the constructor. It becomes openFileDialog1's InitialDirectory.
		/// </summary>
		private string musicinitdir;

		public TimerSetDlg(string musicinit)
		{
			// This must be set before InitializeComponent, because InitializeComponent reads it.
			musicinitdir = musicinit;
			InitializeComponent();
		}
		
		/// <summary>
		/// If any exception is thrown here, the exception text is shown in a message box and the
		/// form is left only partly built.
		/// </summary>
		private  void InitializeComponent()
		{
			try
			{
				labelType = new System.Windows.Forms.Label();
				textMin = new System.Windows.Forms.TextBox();
				textSec = new System.Windows.Forms.TextBox();
				checkSound = new System.Windows.Forms.CheckBox();
				openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
				textHour = new System.Windows.Forms.TextBox();
				textText = new System.Windows.Forms.TextBox();
				textTitle = new System.Windows.Forms.TextBox();
				checkAlert = new System.Windows.Forms.CheckBox();
				btnOK = new System.Windows.Forms.Button();
				labelMin = new System.Windows.Forms.Label();
				labelSec = new System.Windows.Forms.Label();
				btnCancel = new System.Windows.Forms.Button();
				labelText = new System.Windows.Forms.Label();
				labelActions = new System.Windows.Forms.Label();
				btnBrowse = new System.Windows.Forms.Button();
				textSound = new System.Windows.Forms.TextBox();
				labelSound = new System.Windows.Forms.Label();
				labelHour = new System.Windows.Forms.Label();
				labelTitle = new System.Windows.Forms.Label();
				checkTask = new System.Windows.Forms.CheckBox();
				textTask = new System.Windows.Forms.TextBox();
				labelTask = new System.Windows.Forms.Label();
				btnBrowse2 = new System.Windows.Forms.Button();
				openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
				SuspendLayout();

				labelType.Font = new Font("Tahoma",12.0F,FontStyle.Bold,GraphicsUnit.Point,0);
				labelType.Location = new System.Drawing.Point(  8, 8);
				labelType.Name = "labelType";
				labelType.Size = new System.Drawing.Size(256, 24);
				labelType.TabIndex = 0;
				labelType.Text = "Timer Alarm Set";
				labelType.TextAlign = ContentAlignment.MiddleCenter;

				textMin.Location = new System.Drawing.Point(155, 80);
				textMin.MaxLength = 2;
				textMin.Name = "textMin";
				textMin.Size = new System.Drawing.Size(40, 21);
				textMin.TabIndex = 6;
				textMin.Text = "";
				textMin.WordWrap = false;

				textSec.Location = new System.Drawing.Point(215, 80);
				textSec.MaxLength = 2;
				textSec.Name = "textSec";
				textSec.Size = new System.Drawing.Size(40, 21);
				textSec.TabIndex = 8;
				textSec.Text = "";
				textSec.WordWrap = false;

				checkSound.Checked = false;
				checkSound.CheckState = System.Windows.Forms.CheckState.Unchecked;
				sound_enable(null, null);
				checkSound.FlatStyle = FlatStyle.System;
				checkSound.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				checkSound.Location = new System.Drawing.Point(8, 208);
				checkSound.Name = "checkSound";
				checkSound.Size = new System.Drawing.Size(152, 24);
				checkSound.TabIndex = 13;
				checkSound.Text = "Play Sound File";
				checkSound.CheckedChanged += new System.EventHandler(this.sound_enable);

				openFileDialog1.Filter = "Sound files (*.mp3, *.wav, *.mid)|*.mp3;*.wav;*.mid";
				openFileDialog1.InitialDirectory = musicinitdir;
				openFileDialog1.Title = "Find Sound File";
				openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog1FileOk);

				textHour.Location = new System.Drawing.Point(95, 80);
				textHour.MaxLength = 2;
				textHour.Name = "textHour";
				textHour.Size = new System.Drawing.Size(40, 21);
				textHour.TabIndex = 4;
				textHour.Text = "";
				textHour.WordWrap = false;

				textText.Location = new System.Drawing.Point(48, 176);
				textText.Name = "textText";
				textText.Size = new System.Drawing.Size(112, 21);
				textText.TabIndex = 12;
				textText.Text = "";
				textText.WordWrap = false;

				textTitle.Location = new System.Drawing.Point(48, 40);
				textTitle.Name = "textTitle";
				textTitle.Size = new System.Drawing.Size(104, 21);
				textTitle.TabIndex = 2;
				textTitle.Text = "";
				textTitle.WordWrap = false;

				checkAlert.Checked = false;
				checkAlert.CheckState = System.Windows.Forms.CheckState.Unchecked;
				alert_enable(null, null);
				checkAlert.FlatStyle = FlatStyle.System;
				checkAlert.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				checkAlert.Location = new System.Drawing.Point(8, 144);
				checkAlert.Name = "checkAlert";
				checkAlert.Size = new System.Drawing.Size(152, 24);
				checkAlert.TabIndex = 10;
				checkAlert.Text = "Show Alert Window";
				checkAlert.CheckedChanged += new System.EventHandler(this.alert_enable);

				btnOK.FlatStyle = FlatStyle.System;
				btnOK.Location = new System.Drawing.Point(88, 344);
				btnOK.Name = "btnOK";
				btnOK.Size = new System.Drawing.Size(80, 32);
				btnOK.TabIndex = 21;
				btnOK.Text = "Set";
				btnOK.Click += new System.EventHandler(this.check_values);

				labelMin.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelMin.Location = new System.Drawing.Point(140, 80);
				labelMin.Name = "labelMin";
				labelMin.Size = new System.Drawing.Size(10, 16);
				labelMin.TabIndex = 5;
				labelMin.Text = ":";

				labelSec.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelSec.Location = new System.Drawing.Point(200, 80);
				labelSec.Name = "labelSec";
				labelSec.Size = new System.Drawing.Size(10, 16);
				labelSec.TabIndex = 7;
				labelSec.Text = ":";

				btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				btnCancel.FlatStyle = FlatStyle.System;
				btnCancel.Location = new System.Drawing.Point(184, 344);
				btnCancel.Name = "btnCancel";
				btnCancel.Size = new System.Drawing.Size(80, 32);
				btnCancel.TabIndex = 22;
				btnCancel.Text = "Cancel";

				labelText.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelText.Location = new System.Drawing.Point(8, 176);
				labelText.Name = "labelText";
				labelText.Size = new System.Drawing.Size(40, 16);
				labelText.TabIndex = 11;
				labelText.Text = "Text:";

				labelActions.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelActions.Location = new System.Drawing.Point(8, 120);
				labelActions.Name = "labelActions";
				labelActions.Size = new System.Drawing.Size(56, 16);
				labelActions.TabIndex = 9;
				labelActions.Text = "Actions:";

				btnBrowse.FlatStyle = FlatStyle.System;
				btnBrowse.Location = new System.Drawing.Point(208, 240);
				btnBrowse.Name = "btnBrowse";
				btnBrowse.Size = new System.Drawing.Size(64, 24);
				btnBrowse.TabIndex = 16;
				btnBrowse.Text = "Browse";
				btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);

				textSound.AllowDrop = true;
				textSound.ReadOnly = true;
				textSound.Location = new System.Drawing.Point(40, 240);
				textSound.Name = "textSound";
				textSound.Size = new System.Drawing.Size(160, 21);
				textSound.TabIndex = 15;
				textSound.Text = "";
				textSound.WordWrap = false;
				textSound.DragDrop += new System.Windows.Forms.DragEventHandler(this.textSound_DragDrop);
				textSound.DragEnter += new System.Windows.Forms.DragEventHandler(this.textSound_DragEnter);

				labelSound.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelSound.Location = new System.Drawing.Point(8, 240);
				labelSound.Name = "labelSound";
				labelSound.Size = new System.Drawing.Size(32, 16);
				labelSound.TabIndex = 14;
				labelSound.Text = "File:";

				labelHour.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelHour.Location = new System.Drawing.Point(8, 80);
				labelHour.Name = "labelHour";
				labelHour.Size = new System.Drawing.Size(100, 16);
				labelHour.TabIndex = 3;
				labelHour.Text = "HH:MM:SS";
				labelHour.TextAlign = ContentAlignment.MiddleLeft;

				labelTitle.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelTitle.Location = new System.Drawing.Point(8, 40);
				labelTitle.Name = "labelTitle";
				labelTitle.Size = new System.Drawing.Size(40, 16);
				labelTitle.TabIndex = 1;
				labelTitle.Text = "Title:";
				labelTitle.TextAlign = ContentAlignment.MiddleLeft;

				checkTask.Checked = false;
				checkTask.CheckState = System.Windows.Forms.CheckState.Unchecked;
				task_enable(null, null);
				checkTask.FlatStyle = FlatStyle.System;
				checkTask.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				checkTask.Location = new System.Drawing.Point(8, 275);
				checkTask.Name = "checkTask";
				checkTask.Size = new System.Drawing.Size(152, 24);
				checkTask.TabIndex = 17;
				checkTask.Text = "Run Task";
				checkTask.CheckedChanged += new System.EventHandler(this.task_enable);

				labelTask.Font = new Font("Tahoma",9.75F,FontStyle.Regular,GraphicsUnit.Point,0);
				labelTask.Location = new System.Drawing.Point(8, 307);
				labelTask.Name = "labelTask";
				labelTask.Size = new System.Drawing.Size(32, 16);
				labelTask.TabIndex = 18;
				labelTask.Text = "File:";

				textTask.AllowDrop = true;
				textTask.ReadOnly = true;
				textTask.Location = new System.Drawing.Point(40, 307);
				textTask.Name = "textTask";
				textTask.Size = new System.Drawing.Size(160, 21);
				textTask.TabIndex = 19;
				textTask.Text = "";
				textTask.WordWrap = false;
				textTask.DragDrop += new System.Windows.Forms.DragEventHandler(this.textTask_DragDrop);
				textTask.DragEnter += new System.Windows.Forms.DragEventHandler(this.textTask_DragEnter);

				btnBrowse2.FlatStyle = FlatStyle.System;
				btnBrowse2.Location = new System.Drawing.Point(208, 307);
				btnBrowse2.Name = "btnBrowse2";
				btnBrowse2.Size = new System.Drawing.Size(64, 24);
				btnBrowse2.TabIndex = 20;
				btnBrowse2.Text = "Browse";
				btnBrowse2.Click += new System.EventHandler(this.btnBrowse2_Click);

				openFileDialog2.Filter = "All files (*.*)|*.*";
				openFileDialog2.Title = "Find File";
				openFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog2FileOk);

				AutoScaleBaseSize = new System.Drawing.Size(5, 14);
				CancelButton = btnCancel;
				ClientSize = new System.Drawing.Size(280, 401);
				ControlBox = false;
				Controls.Add(textText);
				Controls.Add(labelText);
				Controls.Add(btnCancel);
				Controls.Add(btnOK);
				Controls.Add(btnBrowse);
				Controls.Add(textSound);
				Controls.Add(labelSound);
				Controls.Add(checkSound);
				Controls.Add(checkAlert);
				Controls.Add(labelActions);
				Controls.Add(textMin);
				Controls.Add(textSec);
				Controls.Add(labelMin);
				Controls.Add(labelSec);
				Controls.Add(textHour);
				Controls.Add(labelHour);
				Controls.Add(textTitle);
				Controls.Add(labelTitle);
				Controls.Add(labelType);
				Controls.Add(checkTask);
				Controls.Add(labelTask);
				Controls.Add(textTask);
				Controls.Add(btnBrowse2);
				FormBorderStyle = FormBorderStyle.FixedDialog;
				MaximizeBox = false;
				MaximumSize = Size;
				MinimumSize = Size;
				Name = "TimerSetDlg";
				StartPosition = FormStartPosition.CenterScreen;
				Text = "Timer Alarm";
				TopMost = false;
				this.AllowDrop = true;
				ResumeLayout(false);
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		/// <summary>
		/// The handler never sets e.Cancel, so any file chosen in the sound picker is accepted.
		/// </summary>
		private void OpenFileDialog1FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		private void OpenFileDialog2FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{

		}

		/// <summary>
		/// InitializeComponent also calls this with null arguments before it attaches the handler,
		/// so the sound controls start disabled to match the unchecked box. The sender and e
		/// arguments are not used.
		/// </summary>
		private void sound_enable(object sender, System.EventArgs e)
		{
			try
			{
				if(checkSound.Checked){
					labelSound.Enabled = true;
					textSound.Enabled = true;
					btnBrowse.Enabled = true;
				}else{
					labelSound.Enabled = false;
					textSound.Enabled = false;
					btnBrowse.Enabled = false;
				}
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		/// <summary>
		/// Works the same way as sound_enable, for the task file's label, box and second Browse
		/// button.
		/// </summary>
		private void task_enable(object sender, System.EventArgs e)
		{
			try
			{
				if(checkTask.Checked){
					labelTask.Enabled = true;
					textTask.Enabled = true;
					btnBrowse2.Enabled = true;
				}else{
					labelTask.Enabled = false;
					textTask.Enabled = false;
					btnBrowse2.Enabled = false;
				}
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		/// <summary>
		/// The alert action has only a label and a text box to toggle, with no Browse button.
		/// </summary>
		private void alert_enable(object sender, System.EventArgs e)
		{
			try
			{
				if(checkAlert.Checked){
					labelText.Enabled = true;
					textText.Enabled = true;
				}else{
					labelText.Enabled = false;
					textText.Enabled = false;
				}
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only OK copies the path, so cancelling the picker keeps the earlier path.
				if(openFileDialog1.ShowDialog() == DialogResult.OK)
					textSound.Text = openFileDialog1.FileName;
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		private void btnBrowse2_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Uses the all-files filter, so any file type can be chosen as the task.
				if(openFileDialog2.ShowDialog() == DialogResult.OK)
					textTask.Text = openFileDialog2.FileName;
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		/// <summary>
		/// Runs on Set. btnOK has no DialogResult of its own, so the dialog stays open until a
		/// check passes and DialogResult is set to OK. Checks run top to bottom and the first
		/// failure shows its message. Each checked action (alert, then sound, then task) must have
		/// its field filled.
		/// </summary>
		private void check_values(object sender, System.EventArgs e)
		{
			// Each number is parsed with Convert.ToInt32, so a blank or non-numeric time field
			// throws FormatException and lands in the catch below. For example, hour "1", minute
			// "0" and an empty second field show the "use numbers" message. MaxLength 2 still
			// allows "-1" as the hour, which fails the check for a negative hour. An hour of "0"
			// passes that check, as long as the minute or second is not 0.
			try
			{
				if(textTitle.Text == "")
					MessageBox.Show("Please provide a title for this alarm.");
				else if(textHour.Text == "" || textMin.Text == "")
					MessageBox.Show("Please provide a trigger time for this alarm.");
				else if(System.Convert.ToInt32(textHour.Text) == 0 && System.Convert.ToInt32(textMin.Text) == 0 && System.Convert.ToInt32(textSec.Text) == 0)
					MessageBox.Show("The Hour, Min, and Sec fields can not all be 0.");
				else if(System.Convert.ToInt32(textHour.Text) < 0)
					MessageBox.Show("Hour field must be positive.");
				else if(System.Convert.ToInt32(textMin.Text) < 0 || System.Convert.ToInt32(textMin.Text) > 59)
					MessageBox.Show("Minute field must be between 0 and 59.");
				else if(System.Convert.ToInt32(textSec.Text) < 0 || System.Convert.ToInt32(textSec.Text) > 59)
					MessageBox.Show("Second field must be between 0 and 59.");
				else if(!checkAlert.Checked && !checkSound.Checked && !checkTask.Checked)
					MessageBox.Show("You must select an action for this alarm.");
				else if(checkAlert.Checked && textText.Text == "")
					MessageBox.Show("You must enter a text for the alert window.");
				else if(checkSound.Checked && textSound.Text == "")
					MessageBox.Show("You must enter a path to a valid sound file.");
				else if(checkTask.Checked && textTask.Text == "")
					MessageBox.Show("You must enter a path to a valid task file.");
				else
					DialogResult = System.Windows.Forms.DialogResult.OK;
			}
			catch(FormatException)
			{
				MessageBox.Show("You must use numbers for all time related fields.");
			}
		}

		protected void textSound_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// Allows a copy only when the drag carries a file list. Any other data gets None,
				// so the drop is refused.
				if(e.Data.GetDataPresent(DataFormats.FileDrop))
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		protected void textSound_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// Only the first dropped file is kept, and any others are ignored. Text can be set
				// here even though the box is read-only, because ReadOnly blocks only typing.
				string[] s = (string[])e.Data.GetData(DataFormats.FileDrop);
				if(s != null) 
					textSound.Text = s[0];
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}


		protected void textTask_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				if(e.Data.GetDataPresent(DataFormats.FileDrop))
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}

		protected void textTask_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// Works the same way as textSound_DragDrop: the first dropped path becomes the
				// task file.
				string[] s = (string[])e.Data.GetData(DataFormats.FileDrop);
				if(s != null) 
					textTask.Text = s[0];
			}
			catch(Exception err)
			{
				MessageBox.Show("" + err);
			}
		}
	}
}
