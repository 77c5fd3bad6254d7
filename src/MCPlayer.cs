/*
 * Shows the frames of a shared MCEvents list one at a time in a zoomed picture box, with each
 * frame's time stamp beneath it. The player keeps no position of its own. SetFrame seeks the list,
 * every redraw reads the list's current frame, and GetCurrentFrame reports where the list stands,
 * so the caller seeks before showing the form and can read the position back afterwards. Next and
 * Previous step once. Play and Play Backward enable a timer that repeats the same step every
 * playInterval milliseconds until Stop or closing disables it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalnoRio.MemoCamCE
{
	/// <summary>
	/// Player dialog: shows the current frame of the events list, steps to the next or previous
	/// frame, and plays forward or backward.
	/// </summary>
	public class MCPlayer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Milliseconds between two frames while playing.
		/// </summary>
		const int playInterval = 500;

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemPlayer;
		private System.Windows.Forms.MenuItem menuItemNext;
		private System.Windows.Forms.MenuItem menuItemPrevious;
		private System.Windows.Forms.MenuItem menuItemSep1;
		private System.Windows.Forms.MenuItem menuItemPlay;
		private System.Windows.Forms.MenuItem menuItemPlayBackward;
		private System.Windows.Forms.MenuItem menuItemStop;
		private System.Windows.Forms.PictureBox framePicture;
		private System.Windows.Forms.Label frameTimeStamp;
		/// <summary>
		/// Enabled only between StartPlay and Stop or Closed; each tick makes one Step in
		/// playDirection.
		/// </summary>
		private System.Windows.Forms.Timer playTimer;

		private System.ComponentModel.IContainer components;
		private MCEvents mcEvents;
		/// <summary>
		/// Only timer ticks read this, so changing it while playing changes the direction of the
		/// next step.
		/// </summary>
		private PlayDirection playDirection = PlayDirection.Forward;

		public MCPlayer(MCEvents _mcEvents)
		{
			InitializeComponent();

			this.mcEvents = _mcEvents;
		}

		#region Public Methods

		/// <summary>
		/// Only moves the list; the picture changes when the form next becomes visible or steps.
		/// </summary>
		public bool SetFrame(FrameData frameData)
		{
			return mcEvents.Seek(frameData);
		}

		public FrameData GetCurrentFrame()
		{
			return mcEvents.GetCurrentFrame();
		}

		#endregion

		#region Private Methods

		private void DisplayFrame()
		{
			// The old image is disposed only after the box holds the new one, so the box never
			// paints a disposed image.
			Image shownImage = framePicture.Image;
			framePicture.Image = mcEvents.ReadFrameImage();
			if (shownImage != null)
				shownImage.Dispose();

			DateTime timeStamp = mcEvents.CurrentFrameTimeStamp;
			frameTimeStamp.Text = timeStamp.ToShortDateString() + " " + timeStamp.ToLongTimeString();
		}

		private void Step(PlayDirection direction)
		{
			if (direction == PlayDirection.Forward)
				mcEvents.SeekNext();
			else
				mcEvents.SeekPrev();

			DisplayFrame();
		}

		private void StartPlay(PlayDirection direction)
		{
			playDirection = direction;
			// The first step comes one interval after this call, not at once.
			playTimer.Enabled = true;
		}

		private void MCPlayer_VisibleChanged(object sender, System.EventArgs e)
		{
			// Each time the player is shown it displays the frame set by SetFrame
			if (Visible)
				DisplayFrame();
		}

		private void MCPlayer_Closed(object sender, System.EventArgs e)
		{
			// Stops ticks that would otherwise keep stepping the shared list after the form has
			// closed.
			playTimer.Enabled = false;
		}

		private void menuItemNext_Click(object sender, System.EventArgs e)
		{
			Step(PlayDirection.Forward);
		}

		private void menuItemPrevious_Click(object sender, System.EventArgs e)
		{
			Step(PlayDirection.Backword);
		}

		private void menuItemPlay_Click(object sender, System.EventArgs e)
		{
			StartPlay(PlayDirection.Forward);
		}

		private void menuItemPlayBackward_Click(object sender, System.EventArgs e)
		{
			StartPlay(PlayDirection.Backword);
		}

		private void menuItemStop_Click(object sender, System.EventArgs e)
		{
			playTimer.Enabled = false;
		}

		private void playTimer_Tick(object sender, System.EventArgs e)
		{
			Step(playDirection);
		}

		#endregion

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemPlayer = new System.Windows.Forms.MenuItem();
			this.menuItemNext = new System.Windows.Forms.MenuItem();
			this.menuItemPrevious = new System.Windows.Forms.MenuItem();
			this.menuItemSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemPlay = new System.Windows.Forms.MenuItem();
			this.menuItemPlayBackward = new System.Windows.Forms.MenuItem();
			this.menuItemStop = new System.Windows.Forms.MenuItem();
			this.framePicture = new System.Windows.Forms.PictureBox();
			this.frameTimeStamp = new System.Windows.Forms.Label();
			this.playTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemPlayer);
			// 
			// menuItemPlayer
			// 
			this.menuItemPlayer.MenuItems.Add(this.menuItemNext);
			this.menuItemPlayer.MenuItems.Add(this.menuItemPrevious);
			this.menuItemPlayer.MenuItems.Add(this.menuItemSep1);
			this.menuItemPlayer.MenuItems.Add(this.menuItemPlay);
			this.menuItemPlayer.MenuItems.Add(this.menuItemPlayBackward);
			this.menuItemPlayer.MenuItems.Add(this.menuItemStop);
			this.menuItemPlayer.Text = "Player";
			// 
			// menuItemNext
			// 
			this.menuItemNext.Text = "Next";
			this.menuItemNext.Click += new System.EventHandler(this.menuItemNext_Click);
			// 
			// menuItemPrevious
			// 
			this.menuItemPrevious.Text = "Previous";
			this.menuItemPrevious.Click += new System.EventHandler(this.menuItemPrevious_Click);
			// 
			// menuItemSep1
			// 
			this.menuItemSep1.Text = "-";
			// 
			// menuItemPlay
			// 
			this.menuItemPlay.Text = "Play";
			this.menuItemPlay.Click += new System.EventHandler(this.menuItemPlay_Click);
			// 
			// menuItemPlayBackward
			// 
			this.menuItemPlayBackward.Text = "Play Backward";
			this.menuItemPlayBackward.Click += new System.EventHandler(this.menuItemPlayBackward_Click);
			// 
			// menuItemStop
			// 
			this.menuItemStop.Text = "Stop";
			this.menuItemStop.Click += new System.EventHandler(this.menuItemStop_Click);
			// 
			// framePicture
			// 
			this.framePicture.Dock = System.Windows.Forms.DockStyle.Fill;
			this.framePicture.Location = new System.Drawing.Point(0, 0);
			this.framePicture.Name = "framePicture";
			this.framePicture.Size = new System.Drawing.Size(240, 248);
			this.framePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			// 
			// frameTimeStamp
			// 
			this.frameTimeStamp.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.frameTimeStamp.Location = new System.Drawing.Point(0, 248);
			this.frameTimeStamp.Name = "frameTimeStamp";
			this.frameTimeStamp.Size = new System.Drawing.Size(240, 20);
			this.frameTimeStamp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// playTimer
			// 
			this.playTimer.Interval = playInterval;
			this.playTimer.Tick += new System.EventHandler(this.playTimer_Tick);
			// 
			// MCPlayer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.framePicture);
			this.Controls.Add(this.frameTimeStamp);
			this.Menu = this.mainMenu;
			this.Name = "MCPlayer";
			this.Text = "Player";
			this.Closed += new System.EventHandler(this.MCPlayer_Closed);
			this.VisibleChanged += new System.EventHandler(this.MCPlayer_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
