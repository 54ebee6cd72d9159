using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using DesktopSidebar;
using AlarmPanel;

namespace AlarmPanel {
    /// <summary>
    /// Alarm class to represent an 'alarm' entity.
    /// </summary>
    public class Alarm : System.ICloneable {
        /// <summary>
        /// Constructor
        /// </summary>
        public Alarm() {
            System.DateTime current_time = System.DateTime.Now;
            this.m_year = current_time.Year;
            this.m_objPlay = new cController();
            this.m_objPlay.PlayFinishedCallback += new PlayFinishedHandler(this.m_objPlay_PlayFinishedCallback);
        }
		
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="al"></param>
        public Alarm(Alarm al) {
            this.m_type = al.m_type;
            this.m_id = al.m_id;
            this.m_title = al.m_title;
            this.m_enabled = al.m_enabled;
            this.m_showalert = al.m_showalert;
            this.m_playsong = al.m_playsong;
            this.m_runtask = al.m_runtask;
            this.m_alertText = al.m_alertText;
            this.m_songPath = al.m_songPath;
            this.m_taskPath = al.m_taskPath;
            this.m_timer = al.m_timer;
            this.m_thePanel = al.m_thePanel;
            this.m_days = al.m_days;
            this.m_hour = al.m_hour;
            this.m_min = al.m_min;
            this.m_sec = al.m_sec;
            // The player, panel and timers are shared references, not copies. Stopping or
            // destroying them through a clone affects the original alarm.
            this.m_objPlay = al.m_objPlay;
            this.m_alias = al.m_alias;
            // The weekday array is shared with the source, so setWeekdays on a clone changes the
            // original's days too.
            this.m_weekdays = al.m_weekdays;
            this.m_counthrs = al.m_counthrs;
            this.m_countmins = al.m_countmins;
            this.m_countsecs = al.m_countsecs;
            this.m_month = al.m_month;
            this.m_dayofmonth = al.m_dayofmonth;
            this.m_year = al.m_year;
        }
		
        /// <summary>
        /// Clone this alarm object.
        /// </summary>
        /// <returns>this alarm object cloned</returns>
        public Object Clone() {
            return new Alarm(this);
        }
        
        /// <summary>
        /// Set panel.
        /// </summary>
        /// <param name="p">panel to set to</param>
        public void setPanel(Panel p) {
            this.m_thePanel = p;
        }
		
        /// <summary>
        /// Set alias.
        /// </summary>
        /// <param name="i">value to set alias to</param>
        public void setAlias(int i) {
            // The alias is the MCI device name. Each alarm needs a distinct number so that alarms
            // do not close each other's device.
            this.m_alias = "Music" + i;
        }
		
        /// <summary>
        /// Play MP3 song for this alarm.
        /// </summary>
        public void PlayMp3() {
            // The file is opened under this alarm's alias. Any result other than "Success" is the
            // MCI error text and is thrown.
            string ret = this.m_objPlay.OpenMultimedia(0,this.m_alias,this.m_songPath,"MPEGVideo");
            if (ret != "Success")
                throw new System.Exception(ret);
            this.m_objPlay.ChannelsControl(this.m_alias,"all","on");
            // 100 here becomes the MCI volume 1000 inside SetVolume.
            this.m_objPlay.SetVolume(this.m_alias,"both",100);
            this.m_objPlay.PlayMultimedia(this.m_alias);
        }
		
        /// <summary>
        /// Stop playing a MP3 song for this alarm.
        /// </summary>
        public void StopMp3() {
            // This closes, not just stops, the device, so PlayMp3 must reopen the file before
            // playing again.
            string ret = this.m_objPlay.CloseMultimedia(this.m_alias);
            if (ret != "Success")
                throw new System.Exception(ret);
        }
		
        /// <summary>
        /// Close MP3 and free resources
        /// </summary>
        public void CloseMp3() {
            string ret = this.m_objPlay.CloseAll();
            if (ret != "Success")
                throw new System.Exception(ret);
        }
		
        /// <summary>
        /// Determines if the related alarm timer exists.
        /// </summary>
        /// <returns>true if this alarm timer exists, false otherwise</returns>
        public bool timerExists() {
            if (this.m_timer == null)	
                return false;
	    else
                return true;
	}
		
	/// <summary>
        /// Destroys this alarm's auto-stop timer
        /// </summary>
        public void destroyAutoStopTimer() {
            try {
                if (this.m_autostoptimer != null) {
                    this.m_autostoptimer.Stop();
                    this.m_autostoptimer.Dispose();
                    this.m_autostoptimer = null;
                }
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show (""+e);
            }
        }
		
        /// <summary>
        /// Destroys this alarm's timer.  Must call this to make resources available to garbage collector.
        /// </summary>
        public void destroyTimer() {
            try {
                if (this.m_timer != null) {
                    this.m_timer.Stop();
                    // Destroying the main timer also marks the alarm disabled, and DeleteAlarmByID
                    // and ClearAlarms test that flag.
                    this.m_enabled = false;
                    this.m_timer.Dispose();
                    this.m_timer = null;
                }
                if (this.m_countdowntimer != null) {
                    this.m_countdowntimer.Stop();
                    this.m_countdowntimer.Dispose();
                    this.m_countdowntimer = null;
                }
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show (""+e);
            }
        }
        
        /// <summary>
        /// Stops this alarm's timer.
        /// </summary>
        /// <remarks>Should be used when you eventually to call .Dispose() on timer.</remarks>
        public void stopTimer() {
            try {
                // Nothing happens unless the alarm is both armed and enabled, so a second call is
                // a no-op.
                if (this.m_timer != null && this.m_enabled) {
                    this.m_timer.Stop();
                    if (this.m_countdowntimer != null && this.m_type == 2)
                        this.m_countdowntimer.Stop();
                    this.m_enabled = false;
                }
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show (""+e);
            } 
        }
        
        /// <summary>
        /// Starts/restarts this alarm's timer.
        /// </summary>
        /// <returns>true on success, false otherwise</returns>
        public bool startTimer() {
            try {
                if (this.m_timer != null) {
                    this.m_timer.Start();
                    this.m_enabled = true;
                    if (this.m_type == 2 && this.m_countdowntimer != null)  {
                        this.m_countdowntimer.Start();
                    }
                    return true;
                } else {
                    this.m_enabled = false;
                    return false;
                }
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show (""+e);
                return false;
            } 
        }
        
        /// <summary>
        /// Gets this alarm's timer information.
        /// </summary>
        /// <returns>the number of seconds to trigger event.</returns>
        public int getInterval() {
            // Interval is in milliseconds despite the summary. This throws if the timer is null,
            // so check timerExists first.
            return this.m_timer.Interval;
        }
        
        /// <summary>
        /// Sets this alarm's timer information.
        /// </summary>
        public void setTimer() {
            try {
                int interval = SetTimerInfo();
                this.m_timer = new System.Windows.Forms.Timer();
                if (this.m_timer != null) {
                    // A -1 interval leaves m_timer null. timerExists and startTimer rely on this
                    // to report that the alarm will not run.
                    if (interval != -1) {
                        this.m_timer.Interval = interval;
                        this.m_timer.Tick += new EventHandler(this.TimerEvent);
                        // Only countdown alarms get the second 1-second timer that drives the
                        // remaining-time display.
                        if (this.m_type == 2) {
                            this.m_countdowntimer = new System.Windows.Forms.Timer();
                            if (this.m_countdowntimer != null) {
                                this.m_countdowntimer.Interval = 1000;
                                this.m_countdowntimer.Tick += new EventHandler(this.CountdownEvent);
                            } else 
                                this.m_countdowntimer = null;
                        }
                    } else
                       this.m_timer = null;
                }
            } catch (System.Exception e) {
                System.Windows.Forms.MessageBox.Show (""+e);
            } 
        }
        
        /// <summary>
        /// Gets countdown timer's hour value.
        /// </summary>
        /// <returns>The value of the countdown alarm timer's hour</returns>
        public int getCountHours() {
            lock (this) {
                return this.m_counthrs;
            }
        }
        
        /// <summary>
        /// Gets countdown timer's minute value.
        /// </summary>
        /// <returns>The value of the countdown alarm timer's minute</returns>
        public int getCountMinutes() { 
            lock (this) {
                return this.m_countmins;
            }
        }
        
        /// <summary>
        /// Gets countdown timer's second value.
        /// </summary>
        /// <returns>The value of the countdown alarm timer's second</returns>
        public int getCountSeconds() {
            lock (this) {
                return this.m_countsecs;
            }
        }
        
        /// <summary>
        /// Set year.
        /// </summary>
        /// <param name="y">value to set year to</param>
        public void setYear(int y) {
            this.m_year = y;
        }
        
        /// <summary>
        /// Get year.
        /// </summary>
        /// <returns>year the current year value</returns>
        public int getYear() {
            return this.m_year;
        }
        
        /// <summary>
        /// Get day of month.
        /// </summary>
        /// <returns>the day of month value</returns>
        public int getDayofmonth() {
            return this.m_dayofmonth;
        }
        
        /// <summary>
        /// Set day of month.
        /// </summary>
        /// <param name="d">the string containing day of month value</param>
        public void setDayofmonth(int d) {
            this.m_dayofmonth = d;
        }
        
        /// <summary>
        /// Get month.
        /// </summary>
        /// <returns>current month value</returns>
        public int getMonth() {
            return this.m_month;
        }
        
        /// <summary>
        /// Set month.
        /// </summary>
        /// <param name="m">the string containing the month value</param>
        public void setMonth(int m) {
            this.m_month = m;
        }
        
        /// <summary>
        /// Set weekdays.
        /// </summary>
        /// <param name="days">array containing weekdays flags</param>
        public void setWeekdays(int[] days) {
            // Exactly 7 entries are copied. A shorter array throws IndexOutOfRangeException.
            System.Int32 i;
            for (i=0;i<7;i++)
                this.m_weekdays[i] = days[i];
        }
        
        /// <summary>
        /// Get weekdays.
        /// </summary>
        /// <returns> array of weekdays</returns>
        public int[] getWeekdays() {
            return this.m_weekdays;
        }
        
        /// <summary>
        /// Set second.
        /// </summary>
        /// <param name="m">the string containing the second to set to</param>
        public void setSec(int m) {
            this.m_sec = m;
        }
        
        /// <summary>
        /// Get second.
        /// </summary>
        /// <returns>current second value</returns>
        public int getSec() {
            return this.m_sec;
        }
        
        /// <summary>
        /// Set minute.
        /// </summary>
        /// <param name="m">the string containing the minute to set to</param>
        public void setMin(int m) {
            this.m_min = m;
        }
        
        /// <summary>
        /// Get minute.
        /// </summary>
        /// <returns>current minute value</returns>
        public int getMin() {
            return this.m_min;
        }
        
        /// <summary>
        /// Set hour.
        /// </summary>
        /// <param name="hr">the string containing the hour to set to</param>
        public void setHour(int hr) {
            this.m_hour = hr;
        }
        
        /// <summary>
        /// Get hour.
        /// </summary>
        /// <returns>current hour value</returns>
		public int getHour() {
            return this.m_hour;
        }
        
	/// <summary>
        /// Set days.
        /// </summary>
        /// <param name="da">the value containing the day to set to</param>
        public void setDays(int da) {
            this.m_days = da;
        }
        
        /// <summary>
        /// Get days.
        /// </summary>
        /// <returns>current day value</returns>
        public int getDays() {
            return this.m_days;
        }
        
        /// <summary>
        /// Set the song file path
        /// </summary>
        /// <param name="t">string containing the song file path</param>
        public void setSongPath(string t) {
            this.m_songPath = t;
        }
        
        /// <summary>
        /// Get this alarm object's plays song file path
        /// </summary>
        /// <returns>string containing the song file path</returns>
        public String getSongPath() {
            return this.m_songPath;
        }
        
        /// <summary>
        /// Set the task file path
        /// </summary>
        /// <param name="t">string containing the task file path</param>
        public void setTaskPath(string t) {
            this.m_taskPath = t;
        }
        
        /// <summary>
        /// Get this alarm object's task file path
        /// </summary>
        /// <returns>string containing the task file path</returns>
        public String getTaskPath() {
            return this.m_taskPath;
        }
        
        /// <summary>
        /// Set this alarm object's alert message
        /// </summary>
        /// <param name="t">string containing the message</param>
        public void setAlertText(string t) {
            this.m_alertText = t;
        }
        
        /// <summary>
        /// Get this alarm object's alert message
        /// </summary>
        /// <returns>string containing the message</returns>
        public String getAlertText() {
            return this.m_alertText;
        }
        
        /// <summary>
        /// Set title.
        /// </summary>
        /// <param name="t">string title</param>
        public void setTitle(string t) {
            this.m_title = t;
        }
        
        /// <summary>
        /// Get title.
        /// </summary>
        /// <returns>the title of this alarm object</returns>
        public String getTitle() {
            return this.m_title;
        }
        
        /// <summary>
        /// Set to play song or not.
        /// </summary>
        public void setPlaySong(bool b) {
            if (b)
                this.m_playsong = true;
            else
                this.m_playsong = false;
        }
        
        /// <summary>
        /// See if song is played for alarm.
        /// </summary>
        /// <returns> true id song is played, false otherwise</returns>
        public bool isPlaySong() {
            return this.m_playsong;
        }
        
        /// <summary>
        /// Set to run task or not.
        /// </summary>
        public void setRunTask(bool b) {
            if (b)
                this.m_runtask = true;
            else
                this.m_runtask = false;
        }
        
        /// <summary>
        /// See if task is run for alarm.
        /// </summary>
        /// <returns> true if task is run, false otherwise</returns>
        public bool isRunTask() {
            return this.m_runtask;
        }
        
        /// <summary>
        /// Set alert to show or not.
        /// </summary>
        public void setShowAlert(bool b) {
            if (b)
                this.m_showalert = true;
            else
                this.m_showalert = false;
        }
        
        /// <summary>
        /// See if alert is shown for alarm.
        /// </summary>
        /// <returns> true if alert is shown, false otherwise </returns>
        public bool isShowAlert() {
            return this.m_showalert;
        }

        /// <summary>
        /// Set alarm to be enabled or not.
        /// </summary>
        public void setEnabled(bool b) {
            if (b)
                this.m_enabled = true;
            else
                this.m_enabled = false;
        }
        
        /// <summary>
        /// Determine whether alarm is enabled.
        /// </summary>
        /// <returns> true if timer is enabled, false otherwise </returns>
        public bool isEnabled() {
            return this.m_enabled;
        }
        
        /// <summary>
        /// Get this alarm object's unique identifier.
        /// </summary>
        /// <returns>an integer representing unique ID for this alarm</returns>
        public int getId() {
            return this.m_id;
        }
        
        /// <summary>
        /// Set this alarm object's unique identifier.
        /// </summary>
        /// <param name="t">an integer representing unique ID for this alarm</param>
        public void setId(int t) {
            this.m_id = t;
        }

        /// <summary>
        /// Get this alarm object's alarm type.
        /// </summary>
        /// <returns>an integer representing alarm type</returns>
        public int getType() {
            return this.m_type;
        }
        
        /// <summary>
        /// Set this alarm object's type.
        /// </summary>
        /// <param name="t">an integer representing alarm type</param>
        public void setType(int t) {
            this.m_type = t;
        }
        
        /// <summary>
        /// Countdown timer event.
        /// </summary>
        /// <remarks>Added only for countdown timer (m_type = 2).</remarks>
        private void CountdownEvent(System.Object sender, EventArgs e) {
            // This decrements a seconds/minutes/hours display counter with borrow, one tick per
            // second. It is locked so that the getCount* readers never see a half-updated borrow.
            lock (this) {
                this.m_countsecs = this.m_countsecs - 1;
                if (this.m_countsecs < 0) {
                    this.m_countmins = this.m_countmins - 1;
                    this.m_countsecs = 59;
                }
                // Hours are allowed to go negative if ticks outlast the main timer. No lower bound
                // is enforced here.
                if (this.m_countmins < 0) {
                    this.m_counthrs = this.m_counthrs - 1;
                    this.m_countmins = 59;
                }
            }
        }
        
        /// <summary>
        /// Mp3 auto-stop event
        /// </summary>
        private void AutoStopEvent(System.Object sender, EventArgs e) {
            // Stop closes the alias and CloseMp3 then closes every MCI device this process opened,
            // not only this alarm's.
            this.StopMp3();
            this.CloseMp3();
            this.destroyAutoStopTimer();
            this.m_thePanel.setplayinginfo(false,this.m_id);
        }

        /// <summary>
        /// A timer based alarm event.
        /// </summary>
        private void TimerEvent(System.Object sender, EventArgs e) {
            try {
                // Ticks that arrive after stopTimer cleared m_enabled are ignored.
                if (this.m_enabled) {
                    if (this.m_type == 1)		// run and destroy timer
                    {    
                        this.m_thePanel.activate(); // panel will deactivate alarms in other desktops, if only to show 'this' alert
                        if (this.m_showalert) {
                            this.m_thePanel.showalertwnd(this.m_alertText);
                        }
                        if (this.m_playsong) {
                            // The auto-stop timer is armed before playback. getSilenceTime is in
                            // minutes, so 5 gives 300000 ms.
                            if (this.m_thePanel.isAutoSilence()) {
                                this.m_autostoptimer = new System.Windows.Forms.Timer();
                                this.m_autostoptimer.Interval = this.m_thePanel.getSilenceTime()*60*1000;
                                this.m_autostoptimer.Tick += new EventHandler(this.AutoStopEvent);
                                this.m_autostoptimer.Start();
                            }
                            // Only one song plays across the panel, so whatever another alarm is
                            // playing is stopped first.
                            if (this.m_thePanel.isplayingsong())
                                this.m_thePanel.stopcurrent(this.m_thePanel.getplayingid());
                            this.PlayMp3();
                            this.m_thePanel.setplayinginfo(true,this.m_id);
                        }
                        if (this.m_runtask) {
                            try {
                                System.Diagnostics.Process.Start (this.m_taskPath);
                            } catch (System.ComponentModel.Win32Exception ex) {
                                System.Windows.Forms.MessageBox.Show ("Error running the specified task.\n" + ex);
                            }
                        }	
                        // Daily alarms rebuild their timer so the next interval is computed fresh
                        // from the clock, which absorbs drift and changes to the clock.
                        this.stopTimer();
                        this.destroyTimer();
                        this.setTimer();
                        this.startTimer();
                    } else if (this.m_type == 3 && this.m_timer.Interval == int.MaxValue) {
                        // Part of a wait longer than a timer holds: arm again for the uptime left.
                        this.stopTimer();
                        this.destroyTimer();
                        this.setTimer();
                        this.startTimer();
                    } else if (this.m_type == 2 || this.m_type == 3) {
                        this.m_thePanel.activate(); // panel will deactivate alarms in other desktops, if only to show 'this' alert
                        if (this.m_showalert) {
                            this.m_thePanel.showalertwnd(this.m_alertText);
                        }
                        if (this.m_playsong) {
                            if (this.m_thePanel.isAutoSilence()) {
                                this.m_autostoptimer = new System.Windows.Forms.Timer();
                                this.m_autostoptimer.Interval = this.m_thePanel.getSilenceTime()*60*1000;
                                this.m_autostoptimer.Tick += new EventHandler(this.AutoStopEvent);
                                this.m_autostoptimer.Start();
                            }
                            if (this.m_thePanel.isplayingsong())
                                this.m_thePanel.stopcurrent(this.m_thePanel.getplayingid());
                            this.PlayMp3();
                            this.m_thePanel.setplayinginfo(true,this.m_id);
                        }
                        if (this.m_runtask) {
                            try {
                                System.Diagnostics.Process.Start (this.m_taskPath);
                            } catch (System.ComponentModel.Win32Exception ex) {
                                System.Windows.Forms.MessageBox.Show ("Error running the specified task.\n" + ex);
                            }
                        }
                        // Countdown and uptime alarms fire once. The timer is destroyed and the
                        // panel's active count is lowered, which leaves m_enabled false.
                        this.destroyTimer();
                        this.m_thePanel.decreasecount();	// inform panel that there is one less timer.
                        this.m_thePanel.updaterowtext(this.m_id);
                    } else if (this.m_type == 4) {
                        System.DateTime current_time = System.DateTime.Now;
                        int d = (int)current_time.DayOfWeek;
                        // m_weekdays is indexed by DayOfWeek, where Sunday is 0. The timer is
                        // re-armed whether or not today matches.
                        if (this.m_weekdays[d] == 1)  {
                            this.m_thePanel.activate(); // panel will deactivate alarms in other desktops, if only to show 'this' alert
                            if (this.m_showalert) {
                                this.m_thePanel.showalertwnd(this.m_alertText);
                            }
                            if (this.m_playsong) {
                                if (this.m_thePanel.isAutoSilence()) {
                                    this.m_autostoptimer = new System.Windows.Forms.Timer();
                                    this.m_autostoptimer.Interval = this.m_thePanel.getSilenceTime()*60*1000;
                                    this.m_autostoptimer.Tick += new EventHandler(this.AutoStopEvent);
                                    this.m_autostoptimer.Start();
                                }
                                if (this.m_thePanel.isplayingsong())
                                    this.m_thePanel.stopcurrent(this.m_thePanel.getplayingid());
                                this.PlayMp3();
                                this.m_thePanel.setplayinginfo(true,this.m_id);
                            }
                            if (this.m_runtask) {
                                try {
                                    System.Diagnostics.Process.Start (this.m_taskPath);
                                } catch (System.ComponentModel.Win32Exception ex) {
                                    System.Windows.Forms.MessageBox.Show ("Error running the specified task.\n" + ex);
                                }
                            }
                        }
                        this.stopTimer();
                        this.destroyTimer();
                        this.setTimer();
                        this.startTimer();
                    } else if (this.m_type == 5) {
                        System.DateTime current_time = System.DateTime.Now;
                        int curmonth = current_time.Month;
                        int curday = current_time.Day;
                        // When the date does not match, the alarm re-arms for tomorrow at the same
                        // time. When it matches, it fires once and is retired like a countdown.
                        if (this.m_month == curmonth && this.m_dayofmonth == curday) {
                            this.m_thePanel.activate(); // panel will deactivate alarms in other desktops, if only to show 'this' alert
                            if (this.m_showalert) {
                                this.m_thePanel.showalertwnd(this.m_alertText);
                            }
                            if (this.m_playsong) {
                                if (this.m_thePanel.isAutoSilence()) {
                                    this.m_autostoptimer = new System.Windows.Forms.Timer();
                                    this.m_autostoptimer.Interval = this.m_thePanel.getSilenceTime()*60*1000;
                                    this.m_autostoptimer.Tick += new EventHandler(this.AutoStopEvent);
                                    this.m_autostoptimer.Start();
                                }
                                if (this.m_thePanel.isplayingsong())
                                    this.m_thePanel.stopcurrent(this.m_thePanel.getplayingid());
                                this.PlayMp3();
                                this.m_thePanel.setplayinginfo(true,this.m_id);
                            }
                            if (this.m_runtask) {
                                try {
                                    System.Diagnostics.Process.Start (this.m_taskPath);
                                } catch (System.ComponentModel.Win32Exception ex) {
                                    System.Windows.Forms.MessageBox.Show ("Error running the specified task.\n" + ex);
                                }
                            }
                            this.stopTimer();
                            this.destroyTimer();
                            this.m_thePanel.decreasecount();	// inform panel that there is one less timer.
                            this.m_thePanel.updaterowtext(this.m_id);
                        } else {
                            this.stopTimer();
                            this.destroyTimer();
                            this.setTimer();
                            this.startTimer();
                        }
                    }
                }
            } catch (System.Exception ex) {
                System.Windows.Forms.MessageBox.Show (""+ex);
            } 
        }
        
        /// <summary>
        /// Sets this alarm's timer properties.
        /// </summary>
        /// <returns>the number of seconds this alarm's timer must be delayed before event is triggered</returns>
        private int SetTimerInfo() {
            try {
                System.DateTime current_time = System.DateTime.Now;
                int interval = 0;
                if (this.m_type == 1) {	
                    // Times before now roll over to the next day. Example: at 22:10 with a target
                    // of 07:05, 60*(24-15) - 10 + 5 - 1 = 534 minutes, then the seconds part is
                    // added on the next line.
                    if (current_time.Hour > this.m_hour)		
                        interval = 60 * (24 - (current_time.Hour - this.m_hour)) - current_time.Minute + this.m_min - 1;
                    else if (this.m_hour > current_time.Hour)
                        interval = 60 * (this.m_hour - current_time.Hour) - current_time.Minute + this.m_min - 1;
                    else if (current_time.Minute > this.m_min)
                        interval = 1440 - current_time.Minute + this.m_min - 1;
                    else if (current_time.Minute < this.m_min)
                        interval = this.m_min - current_time.Minute - 1;
                    else
						interval = 1439;
                    // Whole minutes are counted up to the minute before the target, and the rest
                    // of the current minute is added as seconds. Example: at 10:20:15 with a
                    // target of 10:30, 30 - 20 - 1 = 9 minutes, so 9*60 + (60-15) = 585 seconds,
                    // which lands exactly at 10:30:00.
                    interval = (interval * 60) + (60 - current_time.Second);
                    interval *= 1000;
                } else if (this.m_type == 2) {
                    int hours = this.m_hour;
                    int minutes = this.m_min;
                    int seconds = this.m_sec;
                    // Example: 1h 2m 5s gives ((60+2)*60+5)*1000 = 3725000 ms. The display
                    // counters are seeded from the same total as 1, 2, 5.
                    interval = ((hours * 60 + minutes) * 60 + seconds)*1000;
                    int left = interval/1000;
                    this.m_countsecs = left%60;
                    left = left/60;
                    this.m_countmins = left%60;
                    left = left/60;
                    this.m_counthrs = left;
                } else if (this.m_type == 3) {
                    // The first NextValue call on this counter returns 0, so only the second call
                    // gives the real uptime in seconds.
                    System.Diagnostics.PerformanceCounter pc = new System.Diagnostics.PerformanceCounter("System", "System Up Time");
                    pc.NextValue();
                    System.TimeSpan ts = System.TimeSpan.FromSeconds(pc.NextValue());
                    pc.Dispose();
                    // Example: 1 day, 2 hours, 30 minutes gives 60*(60*(24+2)+30) = 95400 seconds
                    // of uptime.
                    double configInSecs = 60 * ((60 * (24 * this.m_days + this.m_hour)) + this.m_min);
                    double leftInSecs = configInSecs - ts.TotalSeconds;
                    // When the configured uptime has already passed, -1 makes setTimer drop the
                    // timer, so this alarm never fires. A timer holds at most int.MaxValue ms
                    // (about 24.8 days); a longer wait is armed for that much, and TimerEvent
                    // arms it again for the rest.
                    if (leftInSecs > 0)
                        interval = (int)System.Math.Min(System.Convert.ToInt64(leftInSecs)*1000, int.MaxValue);
                    else
                        interval = -1;
                } else if (this.m_type  == 4 || this.m_type == 5) {  // 4&5
                    if (current_time.Hour > this.m_hour)		
                        interval = 60 * (24 - (current_time.Hour - this.m_hour)) - current_time.Minute + this.m_min - 1;
                    else if (this.m_hour > current_time.Hour)
                        interval = 60 * (this.m_hour - current_time.Hour) - current_time.Minute + this.m_min - 1;
                    else if (current_time.Minute > this.m_min)
                        interval = 1440 - current_time.Minute + this.m_min - 1;
                    else if (current_time.Minute < this.m_min)
                        interval = this.m_min - current_time.Minute - 1;
                    else
                        interval = 1439;
                    // This uses the same minute and second arithmetic as type 1. The result is the
                    // delay to the next occurrence of hour:min, and it always lies between 1
                    // second and 24 hours.
                    interval = (interval * 60) + (60 - current_time.Second);
                    interval *= 1000;
                    // The year moves to next year when the configured date and time are not later
                    // than now. Each later field is compared only when all earlier ones are equal.
                    if (this.m_type == 5) {
                        if (this.m_month < current_time.Month)
                            this.m_year = current_time.Year + 1;
                        else if (this.m_month == current_time.Month && this.m_dayofmonth < current_time.Day)
                            this.m_year = current_time.Year + 1;
                        else if (this.m_month == current_time.Month && this.m_dayofmonth == current_time.Day && this.m_hour < current_time.Hour)
                            this.m_year = current_time.Year + 1;
                        else if (this.m_month == current_time.Month && this.m_dayofmonth == current_time.Day && this.m_hour == current_time.Hour && this.m_min < current_time.Minute)
                            this.m_year = current_time.Year + 1;
                        else if (this.m_month == current_time.Month && this.m_dayofmonth == current_time.Day && this.m_hour == current_time.Hour && this.m_min == current_time.Minute)
                            this.m_year = current_time.Year + 1;
                    }
                }
                // The result is in milliseconds, not seconds. On any exception it returns -1,
                // which setTimer treats as "no timer".
                return interval;
            } catch (System.Exception ex) {
                System.Windows.Forms.MessageBox.Show ("" + ex);
                return -1;
            }
        }
        
        /// <summary>
        /// Trap MP3 play complete event, restart playing if the panel is set to loop
        /// </summary>
        private void m_objPlay_PlayFinishedCallback(System.Object sender, PlayFinishedEventArgs e) {
            // This is raised by cController's polling timer once MCI stops reporting "playing".
            // Looping reopens the file from the start.
            if (this.m_thePanel.isLoop()) {
                this.StopMp3();
                this.PlayMp3();
            }
        }

        /// <summary>
        /// This alarm's unique identifier.
        /// </summary>
        private int m_id = 0;
        
        /// <summary>
        /// Type of this alarm.
        /// </summary>
		/// <remarks>1: triggers once
		/// 2: triggers many times after a count has been reached (countdown)
		/// 3: triggers once after a certain uptime
		/// 4: triggers once for some days a week at some specified time
		/// 5: triggers once upon some specific day, month and time;</remarks>
        private int m_type;
        
        /// <summary>
        /// The user's alarm title.
        /// </summary>
        private string m_title;
        
        /// <summary>
        /// Whether or not the alarm is enabled.
        /// </summary>
        private bool m_enabled;
        
        /// <summary>
        /// Whether or not to show an alert window.
        /// </summary>
        private bool m_showalert;
        
        /// <summary>
        /// Whether or not to play a song.
        /// </summary>
        private bool m_playsong;
        
        /// <summary>
        /// Whether or not to run a task.
        /// </summary>
        private bool m_runtask;
        
        /// <summary>
        /// Alert window text message.
        /// </summary>
        private string m_alertText;
        
        /// <summary>
        /// Path of the song to play.
        /// </summary>
        private string m_songPath;
        
        /// <summary>
        /// Path of the task to run.
        /// </summary>
        private string m_taskPath;
        
        /// <summary>
        /// The alarm's clock.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
		
		/// <summary>
		/// The alarm's countdown timer.
		/// </summary>
		/// <remarks>Only type = 2 uses this.</remarks>
	    private System.Windows.Forms.Timer m_countdowntimer;
            
        /// <summary>
        /// The auto stop timer.
        /// </summary>
        private System.Windows.Forms.Timer m_autostoptimer;
		
		/// <summary>
		/// The countdown timer's hour value.
		/// </summary>
		/// <remarks>Only used for countdown timer (m_type = 2).</remarks>
	    private int m_counthrs;
		
		/// <summary>
		/// The countdown timer's minute value.
		/// </summary>
		/// <remarks>Only used for countdown timer (m_type = 2).</remarks>
	    private int m_countmins;
		
		/// <summary>
		/// The countdown timer's second value.
		/// </summary>
		/// <remarks>Only used for countdown timer (m_type = 2).</remarks>
	    private int m_countsecs;
		
		/// <summary>
		/// Song player for this alarm.
        /// </summary>
        private cController m_objPlay;
		
		/// <summary>
		/// Alias to play for MP3 with.
		/// </summary>
        private string m_alias;
		
		/// <summary>
		/// The parent panel containing this alarm object.
		/// </summary>
        private Panel m_thePanel;

        /// <summary>
        /// Days from the beginning of the system's uptime.
        /// </summary>
        /// <remarks>Used when alarm type = 3.</remarks>
        private int m_days;
        
        /// <summary>
        /// The configured hour for the alarm.
        /// </summary>
		/// <remarks>Used when alarm type = 1, 2, 3, 4, 5.</remarks>
        private int m_hour;
        
        /// <summary>
        /// The configured minute for the alarm.
        /// </summary>
		/// <remarks>Used when alarm type = 1, 2, 3, 4, 5.</remarks>
        private int m_min;
        
        /// <summary>
        /// The configured second for the alarm.
        /// </summary>
		/// <remarks>Used when alarm type = 2.</remarks>
        private int m_sec;
        
        /// <summary>
        /// The configured month for the alarm.
        /// </summary>
		/// <remarks>Used when alarm type = 5.</remarks>
        private int m_month;
        
        /// <summary>
        /// The configured day of the month for the alarm.
        /// </summary>
		/// <remarks>Used when alarm type = 5.</remarks>
        private int m_dayofmonth;
        
        /// <summary>
        /// The configured year for the alarm.
        /// </summary>
		/// <remarks>Used when alarm type = 5.</remarks>
        private int m_year;

        /// <summary>
        /// Flags for the days of the week the alarm triggers on.
        /// </summary>
        private int[] m_weekdays = new int[7];
    }

    /// <summary>
    /// Alarms array class to store alarm timers.
    /// </summary>
    public class AlarmArray {
        /// <summary>
        /// Constructor
        /// </summary>
	    public AlarmArray() {
            this.m_alarms = new System.Collections.Hashtable();
	    }
        
        /// <summary>
        /// Constructor
        /// </summary>
	    /// <param name="MaxAllowed">the maximum allowed timers</param>
	    public AlarmArray(int MaxAllowed) {
            this.m_alarms = new System.Collections.Hashtable(MaxAllowed);
	    }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~AlarmArray() {
            // This runs on the finalizer thread and touches Windows Forms timers and MCI from
            // there.
            this.ClearAlarms();
        }
        
        /// <summary>
        /// Gets a hastable of alarm objects.
	    /// </summary>
        /// <returns> a hashtable of all alarm objects associated with this alarm array object</returns>
        public Hashtable GetAlarms() {
            Hashtable tmp;
            lock (this.m_alarms.SyncRoot) {
                // Returns a shallow copy taken under the lock. The Alarm objects inside are the
                // live ones.
                tmp = (Hashtable) this.m_alarms.Clone();
            }
            return tmp;
        }
        
        /// <summary>
        /// Gets the number of alarms in this array.
        /// </summary>
        /// <returns>an integer indicating total number of alarms in this array</returns>
        public int GetCount() {
            int count;
            lock (this.m_alarms.SyncRoot) {
                count = this.m_alarms.Count;                
            }
            return count;
        }
        
        /// <summary>
        /// Add an alarm to this alarm array.
        /// </summary>
        /// <param name="al">The alarm to be added to this array</param>
	    public void AddAlarm(Alarm al) {
            lock (this.m_alarms.SyncRoot) {
                // Hashtable.Add throws ArgumentException if another alarm already uses this id.
                this.m_alarms.Add(al.getId(), al);
            }
	    }
        
        /// <summary>
        /// Gets a copy of alarm from alarm array by ID.
        /// </summary>
	    /// <param name="ID">The ID of the alarm to find</param>
        /// <returns>copy of desired alarm or null if not found</returns>
        public Alarm GetAlarmByID(int ID) {
            Alarm copy = null;
            lock (this.m_alarms.SyncRoot) {
                if (this.m_alarms.Contains(ID))
                    copy = (Alarm)((Alarm)this.m_alarms[ID]).Clone();
            }
            return copy;
        }
        
        /// <summary>
        /// Plays the alarm's mp3 song, if its type is mp3 alarm
        /// </summary>
        /// <param name="ID">The ID of the alarm to find</param>
        /// <returns>true for success, false otherwise</returns>
        public bool PlayMP3Alarm(int ID) {
            bool found = false;
            lock (this.m_alarms.SyncRoot) {
                if (this.m_alarms.Contains(ID)) {
                    found = true;
                    ((Alarm)this.m_alarms[ID]).PlayMp3();
                } 
            }
            return found;
        }
        
        /// <summary>
        /// Stop Playing the alarm's mp3 song, if its type is mp3 alarm
        /// </summary>
        /// <param name="ID">The ID of the alarm to find</param>
        /// <returns>true for success, false otherwise</returns>
        public bool StopMP3Alarm(int ID) {
            bool found = false;
            lock (this.m_alarms.SyncRoot) {
                if (this.m_alarms.Contains(ID)) {
                    found = true;
                    ((Alarm)this.m_alarms[ID]).StopMp3();
                } 
            }
            return found;
        }

        /// <summary>
        /// Close the alarm's mp3 resource if its type is mp3 alarm
        /// </summary>
        /// <param name="ID">The ID of the alarm to find</param>
        /// <returns>true for success, false otherwise</returns>
        public bool CloseMP3Alarm(int ID) {
            bool found = false;
            lock (this.m_alarms.SyncRoot) {
                if (this.m_alarms.Contains(ID)) {
                    found = true;
                    ((Alarm)this.m_alarms[ID]).CloseMp3();
                } 
            }
            return found;
        }
        
        /// <summary>
        /// Stop the alarm's mp3 auto-stop timer if its type is mp3 alarm
        /// </summary>
        /// <param name="ID">The ID of the alarm to find</param>
        /// <returns>true for success, false otherwise</returns>
        public bool StopAutoTimer(int ID) {
            bool found = false;
            lock (this.m_alarms.SyncRoot) {
                if (this.m_alarms.Contains(ID)) {
                    found = true;
                    ((Alarm)this.m_alarms[ID]).destroyAutoStopTimer();
                } 
            }
            return found;
        }
        
        /// <summary>
        /// Deletes a specified alarms from the array and performs cleanup
        /// </summary>
        /// <param name="ID">The ID of the alarm to find</param>
        /// <returns>true for success, false otherwise</returns>
        public bool DeleteAlarmByID(int ID) {
            bool found = false;
            lock (this.m_alarms.SyncRoot) {
                if (this.m_alarms.Contains(ID)) {
                    found = true;
                    Alarm al = (Alarm)this.m_alarms[ID];
                    // Only enabled alarms have their timers destroyed, so a stopped alarm's timer
                    // objects stay allocated until collection.
                    if (al.isEnabled())
                        al.destroyTimer();
                    al.destroyAutoStopTimer();
                    // CloseMp3 sends "Close All", which stops every song this process is playing.
                    al.CloseMp3();
                    this.m_alarms.Remove(ID);
                }
            }
            return found;
        }
        
        /// <summary>
        /// Deletes all alarms in the array, stops alarms and destroys timers
        /// </summary>
	    public void ClearAlarms() {
            lock (this.m_alarms.SyncRoot) {
                ArrayList al = new ArrayList();
                // The snapshot is iterated so that the table itself is only modified by the Clear
                // below. The lock is reentrant, so GetAlarms can take it again here.
                al.AddRange(this.GetAlarms().Values);
                int i;
                for (i=0;i<al.Count;i++) {
                    Alarm alobj = (Alarm)al[i];
                    if (alobj.isEnabled())
                        alobj.destroyTimer();
                    alobj.destroyAutoStopTimer();
                    alobj.CloseMp3();
                }
                this.m_alarms.Clear();
            }
	    }

	    /// <summary>
	    /// The table holding all alarms.
	    /// </summary>
	    private System.Collections.Hashtable m_alarms;	
    }
}

public class PlayFinishedEventArgs : System.EventArgs {
    public PlayFinishedEventArgs() {
    }
}

/// <summary>
/// class taken from MSDN on how to use winmm.dll to play audios.
/// we can use this by-default on all Win32s (windows95&up)
/// </summary>
public class cController {
	/// <summary>
	/// Play finished event
	/// </summary>
    public event PlayFinishedHandler PlayFinishedCallback;
    
	/// <summary>
	/// private timer checking for event.
	/// </summary>
    private System.Windows.Forms.Timer m_Timer;
	
	/// <summary>
	/// alias private member.
	/// </summary>
    private string m_strAlias;
    
	[DllImport("winmm.dll", EntryPoint="mciSendStringA")]
    protected static extern int mciSendString(string lpstrCommand, System.Text.StringBuilder lpstrReturnString, int uReturnLength,
        int hwndCallback);
    [DllImport("winmm.dll", EntryPoint="mciGetErrorStringA")]
    protected static extern int mciGetErrorString(int dwError, System.Text.StringBuilder lpstrBuffer, int uLength);
    [DllImport("kernel32.dll", EntryPoint="GetShortPathNameA")]
    protected static extern int GetShortPathName(string lpszLongPath, System.Text.StringBuilder lpszShortPath, int cchBuffer);

    protected virtual void OnPlayFinished(PlayFinishedEventArgs e) {
        if (this.PlayFinishedCallback != null) {
            // Invokes the delegates
            this.PlayFinishedCallback(this, e);
        }
    }
    public cController() {
        this.m_Timer = new System.Windows.Forms.Timer();
        this.m_Timer.Tick += new EventHandler(this.m_Timer_Tick);
        this.m_Timer.Interval = 1000;
        this.m_Timer.Enabled = false;
    }
    ~cController() {
        if (this.m_Timer != null) {
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
            this.m_Timer = null;
        }
    }
    public string OpenMultimedia(int hWnd,string alias,string filename,string typeDevice) {
        string command;
        int error;
        string result = "Success";
        this.m_strAlias = alias;
        string shortPath;
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(filename.Length + 1);
        // MCI command strings break on spaces and some characters, so the 8.3 short path is used
        // inside the quoted name. The buffer is sized to the long path, which any short form fits.
        int length = GetShortPathName(filename,buffer,buffer.Capacity);
        // The return value is the number of characters written. On failure it is 0, which leaves
        // an empty file name.
        shortPath = buffer.ToString().Substring(0,length);
        command = "OPEN \"" + shortPath + "\" TYPE MPEGVideo ALIAS " + alias;
        try {
            // The call is synchronous with no notify window. Completion is detected by polling in
            // m_Timer_Tick.
            error = mciSendString(command,null,0,0);
            if (error != 0) {
                buffer = new System.Text.StringBuilder(0xff);
                mciGetErrorString(error,buffer,buffer.Capacity);
                result = buffer.ToString();
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return result;
    }
    public string PlayMultimedia(string alias) {
        string command;
        int error;
        string result = "Success";
        // 0xff is the buffer size passed to mciGetErrorString for error text.
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(0xff);
        command = "play " + alias;
        try {
            error = mciSendString(command,null,0,0);
            if (error != 0) {
                mciGetErrorString(error,buffer,buffer.Capacity);
                result = buffer.ToString();
            } else {
                // Polling for the end of playback starts only once play succeeds. Every close or
                // stop turns it off.
                this.m_Timer.Enabled = true;
                this.m_Timer.Start();
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return result;
    }
    public string CloseMultimedia(string alias) {
        int error;
        string result = "Success";
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(0xff);
        try {
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
            error = mciSendString("Close " + alias,null,0,0);
            if (error != 0) {
                mciGetErrorString(error,buffer,buffer.Capacity);
                result = buffer.ToString();
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return result;
    }
    public string StopMultimedia(string alias) {
        int error;
        string result = "Success";
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(0xff);
        try {
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
            error = mciSendString("Stop " + alias,null,0,0);
            if (error != 0) {
                mciGetErrorString(error,buffer,buffer.Capacity);
                result = buffer.ToString();
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return result;
    }
    public bool IsPlaying(string alias) {
        int error;
        bool playing = false;
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(30);
        try {
            string command = "status " + alias + " mode";
            // The mode is read into a 30-character buffer. An error leaves it empty, so an alias
            // that is not open counts as not playing.
            error = mciSendString(command,buffer,buffer.Capacity,0);
            string result = "Success";
            if (error != 0) {
                System.Text.StringBuilder errorBuffer = new System.Text.StringBuilder(0xff);
                mciGetErrorString(error,errorBuffer,errorBuffer.Capacity);
                result = errorBuffer.ToString();
            }
            string mode = buffer.ToString();
            if (mode.IndexOf("playing",0) >= 0) {
                playing = true;
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return playing;
    }
    public string ChannelsControl(string AliasName,string Channel,string OnOrOFF) {
        string command;
        int error;
        string result = "Success";
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(0xff);
        try {
            command = "set " + AliasName + " audio " + Channel + " " + OnOrOFF;
            error = mciSendString(command,null,0,0);
            if (error != 0) {
                mciGetErrorString(error,buffer,buffer.Capacity);
                result = buffer.ToString();
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return result;
    }
    public string SetVolume(string AliasName,string Channel,int VolumeValue) {
        string command;
        int error;
        int volume;
        string result = "Success";
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(0xff);
        volume = VolumeValue;
        // Volume must be 0 to 100. Out-of-range values are reported and not sent.
        if ((volume < 0) || (volume > 100)) {
            result = "out of volume";
        } else {
            // MCI setaudio volume runs 0 to 1000, so the percent is scaled by 10.
            volume = volume * 10;
            if ((Channel.ToLower() == "left") || (Channel.ToLower() == "right")) {
                command = "setaudio " + AliasName + " " + Channel + " Volume to " + volume;
            } else {
                command = "setaudio " + AliasName + " Volume to " + volume;
            }
            try {
                error = mciSendString(command,null,0,0);
                if (error != 0) {
                    mciGetErrorString(error,buffer,buffer.Capacity);
                    result = buffer.ToString();
                }
            } catch (System.Exception ex) {
                throw ex;
            }
        }
        return result;
    }
    public string CloseAll() {
        int error;
        string result = "Success";
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(0xff);
        try {
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
            // This closes every MCI device opened by the process, not only this controller's
            // alias.
            error = mciSendString("Close All",null,0,0);
            if (error != 0) {
                mciGetErrorString(error,buffer,buffer.Capacity);
                result = buffer.ToString();
            }
        } catch (System.Exception ex) {
            throw ex;
        }
        return result;
    }
    private void m_Timer_Tick(object sender,System.EventArgs e) {
        // This polls once a second. The finished event fires once, then polling stops until the
        // next successful play.
        if (!this.IsPlaying(this.m_strAlias)) {
            this.m_Timer.Stop();
            this.m_Timer.Enabled = false;
            this.OnPlayFinished(null);
        }
    }
}
