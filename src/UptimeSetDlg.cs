/*
 * A fixed-size dialog collects an uptime alarm: a title, a days/hour/minute trigger, and up to
 * three actions (alert text, sound file, task file). Its input controls are public fields, so
 * their values can be read once the dialog closes with OK. Each action checkbox enables or
 * disables its own group of controls. File paths come from Browse buttons or from files dropped
 * onto the read-only path boxes. The Set button runs check_values, which closes the dialog only
 * when every field passes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlarmPanel
{
	public class UptimeSetDlg : System.Windows.Forms.Form
	{
				private System.Windows.Forms.Label labelTitle;
				private System.Windows.Forms.Label labelHour;
				private System.Windows.Forms.Label labelSound;
				public System.Windows.Forms.TextBox textSound;
				private System.Windows.Forms.Button btnBrowse;
				public System.Windows.Forms.TextBox textDays;
				private System.Windows.Forms.Label labelActions;
				private System.Windows.Forms.Label labelText;
				private System.Windows.Forms.Button btnCancel;
				private System.Windows.Forms.Label labelDays;
				private System.Windows.Forms.Label labelMin;
				private System.Windows.Forms.Button btnOK;
				public System.Windows.Forms.CheckBox checkAlert;
				public System.Windows.Forms.TextBox textTitle;
				public System.Windows.Forms.TextBox textHour;
				public System.Windows.Forms.TextBox textText;
				public System.Windows.Forms.CheckBox checkSound;
				public System.Windows.Forms.TextBox textMin;
				private System.Windows.Forms.Label labelType;
				public System.Windows.Forms.CheckBox checkTask;
				public System.Windows.Forms.TextBox textTask;
				private System.Windows.Forms.Label labelTask;
				private System.Windows.Forms.Button btnBrowse2;
				private System.Windows.Forms.OpenFileDialog openFileDialog2;
				private System.Windows.Forms.OpenFileDialog openFileDialog1;
				/// <summary>
				/// Starting folder for the sound file picker; it is read once, during
				/// InitializeComponent.
				/// </summary>
				private string musicinitdir;

				public UptimeSetDlg(string musicinit)
				{
								// Must be assigned before InitializeComponent, which copies it
								// into openFileDialog1.InitialDirectory.
								musicinitdir=musicinit;
								//
								// Required for Windows Form Designer support
								//
								InitializeComponent();
				}

				/// <summary>
				/// Every control is created before any is configured, so the enable handlers called
				/// mid-setup with null arguments can reach their dependent controls. Each checkbox
				/// starts unchecked, so each of those calls disables its group. MaximumSize and
				/// MinimumSize are both set to the current Size, which locks the window size. An
				/// exception during setup is shown in a message box instead of being thrown.
				/// </summary>
				private void InitializeComponent()  {
					try {
						  this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
							this.labelType = new System.Windows.Forms.Label();
							this.textMin = new System.Windows.Forms.TextBox();
							this.checkSound = new System.Windows.Forms.CheckBox();
							this.textText = new System.Windows.Forms.TextBox();
							this.textHour = new System.Windows.Forms.TextBox();
							this.textTitle = new System.Windows.Forms.TextBox();
							this.checkAlert = new System.Windows.Forms.CheckBox();
							this.btnOK = new System.Windows.Forms.Button();
							this.labelMin = new System.Windows.Forms.Label();
							this.labelDays = new System.Windows.Forms.Label();
							this.btnCancel = new System.Windows.Forms.Button();
							this.labelText = new System.Windows.Forms.Label();
							this.labelActions = new System.Windows.Forms.Label();
							this.textDays = new System.Windows.Forms.TextBox();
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
							this.openFileDialog1.InitialDirectory = this.musicinitdir;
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
							this.labelType.Text = "Uptime Alarm Set";
							this.labelType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
							// 
							// textMin
							// 
							this.textMin.Location = new System.Drawing.Point(224, 80);
							this.textMin.MaxLength = 2;
							this.textMin.Name = "textMin";
							this.textMin.Size = new System.Drawing.Size(40, 21);
							this.textMin.TabIndex = 8;
							this.textMin.Text = "";
							this.textMin.WordWrap = false;
							// 
							// checkSound
							// 
							this.checkSound.Checked = false;
							this.checkSound.CheckState = System.Windows.Forms.CheckState.Unchecked;
							this.sound_enable(null,null);
							this.checkSound.FlatStyle = System.Windows.Forms.FlatStyle.System;
							this.checkSound.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.checkSound.Location = new System.Drawing.Point(8, 208);
							this.checkSound.Name = "checkSound";
							this.checkSound.Size = new System.Drawing.Size(152, 24);
							this.checkSound.TabIndex = 13;
							this.checkSound.Text = "Play Sound File";
							this.checkSound.CheckedChanged += new System.EventHandler(this.sound_enable);
							// 
							// textText
							// 
							this.textText.Location = new System.Drawing.Point(48, 176);
							this.textText.Name = "textText";
							this.textText.Size = new System.Drawing.Size(112, 21);
							this.textText.TabIndex = 12;
							this.textText.Text = "";
							this.textText.WordWrap = false;
							// 
							// textHour
							// 
							this.textHour.Location = new System.Drawing.Point(136, 80);
							this.textHour.MaxLength = 2;
							this.textHour.Name = "textHour";
							this.textHour.Size = new System.Drawing.Size(40, 21);
							this.textHour.TabIndex = 6;
							this.textHour.Text = "";
							this.textHour.WordWrap = false;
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
							this.alert_enable(null,null);
							this.checkAlert.FlatStyle = System.Windows.Forms.FlatStyle.System;
							this.checkAlert.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.checkAlert.Location = new System.Drawing.Point(8, 144);
							this.checkAlert.Name = "checkAlert";
							this.checkAlert.TabIndex = 10;
							this.checkAlert.Text = "Show Alert Window";
							this.checkAlert.CheckedChanged += new System.EventHandler(this.alert_enable);
							this.checkAlert.Size = new System.Drawing.Size(152, 24);
							// 
							// btnOK
							// 
							this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
							this.btnOK.Location = new System.Drawing.Point(88, 344);
							this.btnOK.Name = "btnOK";
							this.btnOK.Size = new System.Drawing.Size(80, 32);
							this.btnOK.TabIndex = 21;
							this.btnOK.Text = "Set";
							this.btnOK.Click += new System.EventHandler(this.check_values);
							// 
							// labelMin
							// 
							this.labelMin.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.labelMin.Location = new System.Drawing.Point(192, 80);
							this.labelMin.Name = "labelMin";
							this.labelMin.Size = new System.Drawing.Size(32, 16);
							this.labelMin.TabIndex = 7;
							this.labelMin.Text = "Min:";
							// 
							// labelDays
							// 
							this.labelDays.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.labelDays.Location = new System.Drawing.Point(8, 80);
							this.labelDays.Name = "labelDays";
							this.labelDays.Size = new System.Drawing.Size(40, 16);
							this.labelDays.TabIndex = 3;
							this.labelDays.Text = "Days:";
							this.labelDays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
							// 
							// btnCancel
							// 
							this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
							this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
							this.btnCancel.Location = new System.Drawing.Point(184, 344);
							this.btnCancel.Name = "btnCancel";
							this.btnCancel.Size = new System.Drawing.Size(80, 32);
							this.btnCancel.TabIndex = 22;
							this.btnCancel.Text = "Cancel";
							// 
							// labelText
							// 
							this.labelText.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.labelText.Location = new System.Drawing.Point(8, 176);
							this.labelText.Name = "labelText";
							this.labelText.Size = new System.Drawing.Size(40, 16);
							this.labelText.TabIndex = 11;
							this.labelText.Text = "Text:";
							// 
							// labelActions
							// 
							this.labelActions.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.labelActions.Location = new System.Drawing.Point(8, 120);
							this.labelActions.Name = "labelActions";
							this.labelActions.Size = new System.Drawing.Size(56, 16);
							this.labelActions.TabIndex = 9;
							this.labelActions.Text = "Actions:";
							// 
							// textDays
							// 
							this.textDays.Location = new System.Drawing.Point(48, 80);
							this.textDays.MaxLength = 3;
							this.textDays.Name = "textDays";
							this.textDays.Size = new System.Drawing.Size(40, 21);
							this.textDays.TabIndex = 4;
							this.textDays.Text = "";
							this.textDays.WordWrap = false;
							// 
							// btnBrowse
							// 
							this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
							this.btnBrowse.Location = new System.Drawing.Point(208, 240);
							this.btnBrowse.Name = "btnBrowse";
							this.btnBrowse.Size = new System.Drawing.Size(64, 24);
							this.btnBrowse.TabIndex = 16;
							this.btnBrowse.Text = "Browse";
							this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
							// 
							// textSound
							// 
							this.textSound.AllowDrop = true;
							this.textSound.ReadOnly = true;
							this.textSound.Location = new System.Drawing.Point(40, 240);
							this.textSound.Name = "textSound";
							this.textSound.Size = new System.Drawing.Size(160, 21);
							this.textSound.TabIndex = 15;
							this.textSound.Text = "";
							this.textSound.WordWrap = false;
							this.textSound.DragDrop += new System.Windows.Forms.DragEventHandler(this.textSound_DragDrop);
							this.textSound.DragEnter += new System.Windows.Forms.DragEventHandler(this.textSound_DragEnter);
							// 
							// labelSound
							// 
							this.labelSound.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.labelSound.Location = new System.Drawing.Point(8, 240);
							this.labelSound.Name = "labelSound";
							this.labelSound.Size = new System.Drawing.Size(32, 16);
							this.labelSound.TabIndex = 14;
							this.labelSound.Text = "File:";
							// 
							// labelHour
							// 
							this.labelHour.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.labelHour.Location = new System.Drawing.Point(96, 80);
							this.labelHour.Name = "labelHour";
							this.labelHour.Size = new System.Drawing.Size(40, 16);
							this.labelHour.TabIndex = 5;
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
							this.task_enable(null,null);
							this.checkTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
							this.checkTask.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.checkTask.Location = new System.Drawing.Point(8, 275);
							this.checkTask.Name = "checkTask";
							this.checkTask.Size = new System.Drawing.Size(152, 24);
							this.checkTask.TabIndex = 17;
							this.checkTask.Text = "Run Task";
							this.checkTask.CheckedChanged += new System.EventHandler(this.task_enable);
							// 
							// labelTask
							// 
							this.labelTask.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
							this.labelTask.Location = new System.Drawing.Point(8, 307);
							this.labelTask.Name = "labelTask";
							this.labelTask.Size = new System.Drawing.Size(32, 16);
							this.labelTask.TabIndex = 18;
							this.labelTask.Text = "File:";
							// 
							// textTask
							// 
							this.textTask.AllowDrop = true;
							this.textTask.ReadOnly = true;
							this.textTask.Location = new System.Drawing.Point(40, 307);
							this.textTask.Name = "textTask";
							this.textTask.Size = new System.Drawing.Size(160, 21);
							this.textTask.TabIndex = 19;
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
							this.btnBrowse2.TabIndex = 20;
							this.btnBrowse2.Text = "Browse";
							this.btnBrowse2.Click += new System.EventHandler(this.btnBrowse2_Click);
							// 
							// openFileDialog2
							// 
							this.openFileDialog2.Filter = "All files (*.*)|*.*";
							this.openFileDialog2.Title = "Find File";
							this.openFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog2FileOk);
							// 
							// UptimeSetDlg
							// 
							this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
							this.CancelButton = this.btnCancel;
							this.ClientSize = new System.Drawing.Size(280, 401);
							this.ControlBox = false;
							this.Controls.Add(this.textDays);
							this.Controls.Add(this.labelDays);
							this.Controls.Add(this.textText);
							this.Controls.Add(this.labelText);
							this.Controls.Add(this.btnCancel);
							this.Controls.Add(this.btnOK);
							this.Controls.Add(this.btnBrowse);
							this.Controls.Add(this.textSound);
							this.Controls.Add(this.labelSound);
							this.Controls.Add(this.checkSound);
							this.Controls.Add(this.checkAlert);
							this.Controls.Add(this.labelActions);
							this.Controls.Add(this.textMin);
							this.Controls.Add(this.labelMin);
							this.Controls.Add(this.textHour);
							this.Controls.Add(this.labelHour);
							this.Controls.Add(this.textTitle);
							this.Controls.Add(this.labelTitle);
							this.Controls.Add(this.labelType);
							this.Controls.Add(this.checkTask);
							this.Controls.Add(this.labelTask);
							this.Controls.Add(this.textTask);
							this.Controls.Add(this.btnBrowse2);
							this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
							this.MaximizeBox = false;
							this.MaximumSize = this.Size;
							this.MinimumSize = this.Size;
							this.Name = "UptimeSetDlg";
							this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
							this.Text = "Uptime Alarm";
							this.TopMost = false;
							this.ResumeLayout(false);
						}
						catch (Exception ex) {
							MessageBox.Show(""+ex);
						}
				}

     					/// <summary>
     					/// Neither FileOk handler acts on the choice; the Browse handlers read
     					/// FileName after ShowDialog returns OK.
     					/// </summary>
     					private void OpenFileDialog1FileOk(object sender, System.ComponentModel.CancelEventArgs e){
					}
					private void OpenFileDialog2FileOk(object sender, CancelEventArgs e) {
					}

				/// <summary>
				/// Enables the sound label, path box and Browse button together to match
				/// checkSound. Because sender and e are never read, the null calls made during
				/// setup work.
				/// </summary>
				private void sound_enable(object sender, System.EventArgs e) {
						try {
								if(this.checkSound.Checked == true) {
										this.labelSound.Enabled = true;
										this.textSound.Enabled = true;
										this.btnBrowse.Enabled = true;
								}
								else {
										this.labelSound.Enabled = false;
										this.textSound.Enabled = false;
										this.btnBrowse.Enabled = false;
								}
						}
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}


				/// <summary>
				/// Enables or disables the task group to match checkTask, the same way sound_enable
				/// does.
				/// </summary>
				private void task_enable(object sender, System.EventArgs e) {
						try {
								if(this.checkTask.Checked == true) {
										this.labelTask.Enabled = true;
										this.textTask.Enabled = true;
										this.btnBrowse2.Enabled = true;
								}
								else {
										this.labelTask.Enabled = false;
										this.textTask.Enabled = false;
										this.btnBrowse2.Enabled = false;
								}
						}
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}

				/// <summary>
				/// The alert group is only the text label and box, since it has no file to pick.
				/// </summary>
				private void alert_enable(object sender, System.EventArgs e) {
						try {
								if(this.checkAlert.Checked == true) {
										this.labelText.Enabled = true;
										this.textText.Enabled = true;
								}
								else {
										this.labelText.Enabled = false;
										this.textText.Enabled = false;
								}
						}
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}

     				/// <summary>
     				/// The path box is read-only, so this button and drag-and-drop are the only
     				/// ways to fill it. Cancelling the picker keeps the earlier path.
     				/// </summary>
     				private void btnBrowse_Click(object sender, System.EventArgs e) {
						try {
								if (this.openFileDialog1.ShowDialog()==DialogResult.OK)
				        this.textSound.Text = this.openFileDialog1.FileName;
				    }
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}

			/// <summary>
			/// This picker accepts any file type, and no starting folder is set.
			/// </summary>
			private void btnBrowse2_Click(object sender, EventArgs e) {
					try {
							if (this.openFileDialog2.ShowDialog()==DialogResult.OK)
			        this.textTask.Text = this.openFileDialog2.FileName;
			    }
					catch(Exception ex) {
						MessageBox.Show(""+ex);
					}
				}

				/// <summary>
				/// Checks run in a fixed order and only the first failure is reported, leaving the
				/// dialog open. For example, Days "2", Hour "24", Min "5" passes the days test and
				/// then stops at the hour range message. Days "0" is accepted. Input such as "ab"
				/// in a time field makes Convert.ToInt32 throw FormatException, which the catch
				/// turns into one message. Only when every test passes does setting DialogResult to
				/// OK close the modal dialog.
				/// </summary>
				private void check_values(object sender, System.EventArgs e) {
						try {
						    if(this.textTitle.Text=="")
					        	MessageBox.Show("Please provide a title for this alarm.");
						    else
						    	if ((this.textHour.Text=="")||(this.textMin.Text=="")||(this.textDays.Text==""))
						        	MessageBox.Show("Please provide a trigger time for this alarm.");
						    	else
							     	if (Convert.ToInt32(this.textDays.Text) < 0)
							         	MessageBox.Show("Days field must be positive.");
							     	else
								  			if ((Convert.ToInt32(this.textHour.Text) < 0)||(Convert.ToInt32(this.textHour.Text) > 23))
									        MessageBox.Show("Hour field must be between 0 and 23.");
								    		else
											if ((Convert.ToInt32(this.textMin.Text) < 0)||(Convert.ToInt32(this.textMin.Text) > 59))
								        		MessageBox.Show("Min field must be between 0 and 59.");
								    		else
									        	if((this.checkAlert.Checked==false)&&(this.checkSound.Checked==false)&&(this.checkTask.Checked==false))
									        		MessageBox.Show("You must select an action for this alarm.");
									    		else
												 	if ((this.checkAlert.Checked == true)&&(this.textText.Text == ""))
												 			MessageBox.Show("You must enter a text for the alert window.");
								        else
											 	  		if ((this.checkSound.Checked == true)&&(this.textSound.Text == ""))
											         	MessageBox.Show("You must enter a path to a valid sound file.");
											    else
											        if ((this.checkTask.Checked == true)&&(this.textTask.Text == ""))
												     			MessageBox.Show("You must enter a path to a valid task file.");
												  		else
												          this.DialogResult = DialogResult.OK;

						}
						catch (FormatException) {MessageBox.Show("You must use numbers for all time related fields.");}
				}

				/// <summary>
				/// The drop is allowed, as a copy, only when the dragged data is a file list;
				/// anything else is refused.
				/// </summary>
				protected void textSound_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
						try {
								if(e.Data.GetDataPresent(DataFormats.FileDrop))
						    	e.Effect = DragDropEffects.Copy;
								else
								 	e.Effect = DragDropEffects.None;
						}
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}

				/// <summary>
				/// When several files are dropped, only the first path is kept. The extension is
				/// not checked, unlike the picker's filter.
				/// </summary>
				protected void textSound_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
						try {
								string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
								if(files!=null)
								 	this.textSound.Text = files[0];
						}
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}

				/// <summary>
				/// Accepts only dropped file lists, like textSound_DragEnter.
				/// </summary>
				protected void textTask_DragEnter(object sender, DragEventArgs e) {
						try {
								if(e.Data.GetDataPresent(DataFormats.FileDrop))
			    			e.Effect = DragDropEffects.Copy;
								else
							 		e.Effect = DragDropEffects.None;
						}
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}

				/// <summary>
				/// Keeps the first dropped path; any file type is taken.
				/// </summary>
				protected void textTask_DragDrop(object sender, DragEventArgs e) {
						try {
								string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
								if(files!=null)
								 	this.textTask.Text = files[0];
						}
						catch(Exception ex) {
							MessageBox.Show(""+ex);
						}
				}
	}
}
