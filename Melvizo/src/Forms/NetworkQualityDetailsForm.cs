/*
 * Shows live quality figures for one Buddy's call in a small window: packet, byte, bitrate and
 * loss grids, jitter, RTT, call time, total CPU load and a signal icon. The constructor builds the
 * controls, applies the audio-only layout when needed, places the window and registers it in
 * OpenFormsList. The Load handler writes the grid captions, sets m_initialized, picks the first
 * icon, pulls the first statistics and starts the one-second timer. Other code then pushes updates
 * through the public methods, and m_initialized is the shared gate that drops statistics and FPS
 * updates until the grid rows exist. ChangeStatBuddy swaps the buddy and runs Load again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melvizo.Core;
using System.Threading;
using Melvizo.UserControls;
using System.Diagnostics;

namespace Melvizo.Forms
{
	/// <summary>
	/// This form shows live call statistics for one buddy: audio and video grids, jitter, RTT, call
	/// time, CPU load and a loss-based signal icon. It refreshes through
	/// OnNetworkStatisticsChanged, SetFps, SetRTT and the one-second callTimer.
	/// </summary>
	public class NetworkQualityDetailsForm : Form
	{
		/// <summary>
		/// Assigned in the constructor and replaced only by ChangeStatBuddy. Every statistic, RTT,
		/// call-time and icon path reads from it.
		/// </summary>
		private Buddy m_statBuddy;

		/// <summary>
		/// Owned by this form. It is created in the constructor and disposed in Dispose(bool) only
		/// when disposing is true.
		/// </summary>
		private readonly PerformanceCounter m_cpu;

		/// <summary>
		/// False until Load has written the caption rows, and cleared again by ChangeStatBuddy
		/// during a reload. GetNetworkStatistics and SetFps return early while it is false.
		/// </summary>
		private bool m_initialized;

		/// <summary>
		/// Holds callTimer, so disposing this container in Dispose(bool) also disposes the timer
		/// and stops its ticks.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Its BackgroundImage is the signal icon, set by SetChannelState and RedrawNetWorkStatus.
		/// </summary>
		private PictureBox networkStatus;

		private Label lblAudio;

		private Label lblVideo;

		private Panel pnlAudio;

		private Panel pnlVideo;

		/// <summary>
		/// Each statistics grid has two read-only columns with headers hidden. One column holds
		/// captions and the other holds values, and the culture check decides which is which.
		/// </summary>
		private DataGridView dgvAudioSent;

		private DataGridView dgvAudioRecieved;

		private Label lblRecievedAudio;

		private Label lblSentAudio;

		private DataGridView dgvVideoReceived;

		private DataGridView dgvVideoSent;

		private Label lblReceivedVideo;

		private Label lblSentVideo;

		/// <summary>
		/// Only its location is changed in code, beside lblRTT. Its text comes from the designer
		/// resources.
		/// </summary>
		private Label RTT;

		/// <summary>
		/// Holds the RTT value text. Load, SetRTT and SetBlankRtt write it.
		/// </summary>
		private Label lblRTT;

		/// <summary>
		/// Its normal, click, hover and leave images are loaded from the ResourceManager in
		/// SetControlsAccordingToLanguage, replacing the designer values, which leave the last
		/// three null.
		/// </summary>
		private PicBox picCloseBtn;

		/// <summary>
		/// Receives the formatted audio jitter. The neighbouring jitterAudio label only gets
		/// designer text.
		/// </summary>
		private Label lblJitterAudio;

		private Label jitterAudio;

		private Label lblJitterVideo;

		private Label jitterVideo;

		private Label lblCallTime;

		/// <summary>
		/// Forms timer with a 1000 ms interval. It ticks on the UI thread, so its handler sets
		/// label text directly.
		/// </summary>
		private System.Windows.Forms.Timer callTimer;

		private Label lblTitle;

		/// <summary>
		/// Only moved in the audio-only layout. No code shown sets its text.
		/// </summary>
		private Label lblUpdateNotification;
        /// <summary>
        /// Groups the CPU caption, the bar picture that RedrawCpuUsageBar fills and the percent
        /// label that callTimer_Tick fills.
        /// </summary>
        private Panel pnlCPUUsage;
        private Label CpuUsage;
        private PictureBox picCPUUsage;
        private Label lblCPUUsage;
        /// <summary>
        /// Column3/Column4 belong to the audio received grid, Column1/Column2 to audio sent,
        /// Column5/Column6 to video received and Column7/Column8 to video sent.
        /// </summary>
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        /// <summary>
        /// statBuddy must be non-null. It is dereferenced here and in
        /// SetControlsAccordingToLanguage without a check.
        /// </summary>
        public NetworkQualityDetailsForm( Buddy statBuddy )
		{
			// Every control must exist before the lines below set images, locations or text on
			// them.
			InitializeComponent();
			// Must be assigned before SetControlsAccordingToLanguage, which reads IsAudioCall from
			// it.
			m_statBuddy = statBuddy;
			Icon = Melvizo.Properties.Resources.melvizo_logo;
			// The form is listed in OpenFormsList here and removed again when it is closed.
			MainApp.m_mainApp.OpenFormsList.Add( this );
		    // The counter is read-only and sampled once per callTimer tick. It measures total CPU
		    // across all processors, not just this process.
		    m_cpu = new PerformanceCounter("Processor","% Processor Time","_Total", true);
			m_initialized = false;
			SetControlsAccordingToLanguage();
			// A null result skips the SIP server placement, leaving only the chat-form and corner
			// cases.
			Jid address = MainApp.m_mainApp.GetSIPServer();
			// The window is placed in one of three ways. For the SIP server buddy, it is centred
			// on the container form, shifted 16 px right. If a visible, non-minimised chat form
			// exists, it is centred on that form. Otherwise it sits in the bottom-right corner of
			// the working area. For example, a container at X=100 with width 800 and this form 374
			// wide gives X = 100 + 16 + 213 = 329.
			if( address != null && m_statBuddy.GetBuddyId().BareEquals( address ) )
			{
				Location = new System.Drawing.Point( MainApp.m_mainApp.ContainerForm.Location.X + 16 + ( MainApp.m_mainApp.ContainerForm.Width - Width ) / 2, MainApp.m_mainApp.ContainerForm.Location.Y + ( MainApp.m_mainApp.ContainerForm.Height - Height ) / 2 );
			}
			else if( m_statBuddy.m_audioVideoChatForm != null && !m_statBuddy.m_audioVideoChatForm.IsDisposed && m_statBuddy.m_audioVideoChatForm.WindowState != FormWindowState.Minimized && m_statBuddy.m_audioVideoChatForm.Visible )
			{
				Location = new System.Drawing.Point( m_statBuddy.m_audioVideoChatForm.Location.X + 16 + ( m_statBuddy.m_audioVideoChatForm.Width - Width ) / 2, m_statBuddy.m_audioVideoChatForm.Location.Y + ( m_statBuddy.m_audioVideoChatForm.Height - Height ) / 2 );
			}
			else
			{
				// Right minus Width puts the right edge flush with the working area. For example,
				// a working area ending at X 1920 with this form 374 wide gives X = 1546. Bottom
				// minus Height does the same vertically.
				Location = new System.Drawing.Point( Screen.FromControl( MainApp.m_mainApp.ContainerForm ).WorkingArea.Right - Width, Screen.FromControl( MainApp.m_mainApp.ContainerForm ).WorkingArea.Bottom - Height );
			}
		}

		/// <summary>
		/// Loads the close-button images for every call. Only for audio calls does it also apply
		/// the compact layout. Other calls keep the designer layout and the visible video panel.
		/// </summary>
		private void SetControlsAccordingToLanguage()
		{
			// The cast gives null if the resource key is missing, and throws InvalidCastException
			// if the object is not a Bitmap.
			picCloseBtn.Image = (System.Drawing.Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE");
			picCloseBtn.ImageClick = (System.Drawing.Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE_MOUSE_CLICK");
			picCloseBtn.ImageHover = (System.Drawing.Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE_MOUSEOVER");
			picCloseBtn.ImageLeave = (System.Drawing.Bitmap)MainApp.m_mainApp.ResourceManager.GetObject("PIC_CLOSE");
			// Audio-only calls shrink the form to 374×368, move the remaining controls up and hide
			// the video panel. Layout is suspended so the moves apply in one pass.
			if( m_statBuddy.IsAudioCall )
			{
				SuspendLayout();
				Size = new System.Drawing.Size( 374, 368 );
				picCloseBtn.Location = new System.Drawing.Point( 171, 340 );
				networkStatus.Location = new System.Drawing.Point( 174, 63 );
				lblCallTime.Location = new System.Drawing.Point( 174, 7 );
				lblUpdateNotification.Location = new System.Drawing.Point( 65, 40 );
				lblTitle.Location = new System.Drawing.Point( 15, 7 );
				pnlCPUUsage.Location = new System.Drawing.Point( 230, 65 );
				// 70×60 is narrower and taller than the designer's 140×30, so longer RTT text
				// wraps in the tighter audio-only layout.
				lblRTT.MaximumSize = new System.Drawing.Size( 70, 60 );
				// For "Arabic (Jordan)" the RTT caption and value swap sides.
				if( System.Threading.Thread.CurrentThread.CurrentUICulture.EnglishName.Equals( "Arabic (Jordan)" ) )
				{
					RTT.Location = new System.Drawing.Point( 170, 94 );
					lblRTT.Location = new System.Drawing.Point( 105, 94 );
				}
				else
				{
					RTT.Location = new System.Drawing.Point( 60, 94 );
					lblRTT.Location = new System.Drawing.Point( 165, 94 );
				}
				pnlVideo.Visible = false;
				ResumeLayout();
			}
		}

		/// <summary>
		/// Shared close path for the close button and the Escape key. Disposing the form also
		/// disposes callTimer and m_cpu through Dispose(bool).
		/// </summary>
		private void picClose_Click( object sender, EventArgs e )
		{
			// The form is disposed first and then removed from OpenFormsList. Both steps are
			// needed, or the list keeps a disposed form.
			Dispose();
			MainApp.m_mainApp.OpenFormsList.Remove( this );
		}

		private void SetBackground()
		{
			int backgroundNumber = MainApp.m_mainApp.GetBackGround();
		}

		/// <summary>
		/// The base repaint runs first, then SetBackground.
		/// </summary>
		public override void Refresh()
		{
			base.Refresh();
			SetBackground();
		}

		/// <summary>
		/// Runs when the form first loads and again from ChangeStatBuddy. It rebuilds the grids for
		/// the current buddy, then pulls the first values so the window is not empty until the next
		/// change notification arrives.
		/// </summary>
		private void NetworkQualityDetailsForm_Load( object sender, EventArgs e )
		{
			uint rtt;
			if( m_statBuddy != null && !m_statBuddy.IsCallInactive )
			{
				// RTT is read once here. Later values arrive through SetRTT or SetBlankRtt.
				rtt = m_statBuddy.RTT;
				// An RTT of 0 is treated as not yet measured, not as 0 ms.
				if( rtt == 0 )
				{
					lblRTT.Text = MainApp.m_mainApp.ResourceManager.GetString( "IDS_RETRIEVING_VALUE" );
				}
				else
				{
					lblRTT.Text = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_MS" ), rtt );
				}
			}
			else
			{
				// An inactive call shows a blank RTT.
				lblRTT.Text = string.Empty;
			}
			// Captions go in column 0, or column 1 for the "Arabic (Jordan)" culture, to mirror
			// the layout. Values are written to the other column.
			int stringColumnIndex = 0;
			if( System.Threading.Thread.CurrentThread.CurrentUICulture.EnglishName.Equals( "Arabic (Jordan)" ) )
			{
				stringColumnIndex = 1;
			}
			// Each grid is cleared before rows are added, so a rerun from ChangeStatBuddy does not
			// stack new rows on the old ones.
			dgvAudioRecieved.Rows.Clear();
			dgvAudioRecieved.Rows.Add();
			dgvAudioRecieved.Rows.Add();
			dgvAudioRecieved.Rows.Add();
			// Row order is packets, bytes, bitrate, loss. GetNetworkStatistics writes values at
			// the same row indexes, so the two lists must change together.
			dgvAudioRecieved.Rows[ 0 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_PACKETS" );
			dgvAudioRecieved.Rows[ 1 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BYTES" );
			dgvAudioRecieved.Rows[ 2 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BITRATE" );
			dgvAudioRecieved.Rows[ 3 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_LOSS" );
			dgvAudioSent.Rows.Clear();
			dgvAudioSent.Rows.Add();
			dgvAudioSent.Rows.Add();
			dgvAudioSent.Rows.Add();
			dgvAudioSent.Rows[ 0 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_PACKETS" );
			dgvAudioSent.Rows[ 1 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BYTES" );
			dgvAudioSent.Rows[ 2 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BITRATE" );
			dgvAudioSent.Rows[ 3 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_LOSS" );
			// Video rows are built only for video calls. SetFps checks the row count because of
			// this.
			if( m_statBuddy.IsVideoCall )
			{
				dgvVideoReceived.Rows.Clear();
				dgvVideoReceived.Rows.Add();
				dgvVideoReceived.Rows.Add();
				dgvVideoReceived.Rows.Add();
				dgvVideoReceived.Rows.Add();
				dgvVideoReceived.Rows[ 0 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_PACKETS" );
				dgvVideoReceived.Rows[ 1 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BYTES" );
				dgvVideoReceived.Rows[ 2 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BITRATE" );
				dgvVideoReceived.Rows[ 3 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_LOSS" );
				// Only the video grids get a fifth row, for FPS. SetFps and GetNetworkStatistics
				// both write to index 4.
				dgvVideoReceived.Rows[ 4 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_FPS" );
				dgvVideoSent.Rows.Clear();
				dgvVideoSent.Rows.Add();
				dgvVideoSent.Rows.Add();
				dgvVideoSent.Rows.Add();
				dgvVideoSent.Rows.Add();
				dgvVideoSent.Rows[ 0 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_PACKETS" );
				dgvVideoSent.Rows[ 1 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BYTES" );
				dgvVideoSent.Rows[ 2 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_BITRATE" );
				dgvVideoSent.Rows[ 3 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_LOSS" );
				dgvVideoSent.Rows[ 4 ].Cells[ stringColumnIndex ].Value = MainApp.m_mainApp.ResourceManager.GetString( "IDS_FPS" );
			}
			// The flag must be set before GetNetworkStatistics runs, because that method returns
			// early while the flag is false.
			m_initialized = true;
			// The state icon is set first. When the state is 1, RedrawNetWorkStatus below can
			// replace it with a loss-based icon.
			SetChannelState( m_statBuddy.ChannelState );
			Jid address = MainApp.m_mainApp.GetSIPServer();
			// Here the SIP server check comes before the chat form. GetNetworkStatistics checks
			// the chat form first, so for a SIP server buddy that also has an open chat form the
			// two can read different sources.
			if( address != null && m_statBuddy.GetBuddyId().BareEquals( address ) )
			{
				if( MainApp.m_mainApp.ContainerForm.MainForm != null && MainApp.m_mainApp.ContainerForm.MainForm.DialerTab != null )
				{
					RedrawNetWorkStatus( MainApp.m_mainApp.ContainerForm.MainForm.DialerTab.GetFractionLost() );
				}
			}
			else if( m_statBuddy.m_audioVideoChatForm != null && !m_statBuddy.m_audioVideoChatForm.IsDisposed )
			{
				RedrawNetWorkStatus( m_statBuddy.m_audioVideoChatForm.AudioVideoControl.GetFractionLost() );
			}
			// Must follow the flag assignment above, or this first pull is dropped.
			GetNetworkStatistics();
			StartCallTimer();
		}

		/// <summary>
		/// Timer ticks only refresh call time and CPU usage. Network figures still arrive through
		/// OnNetworkStatisticsChanged.
		/// </summary>
		public void StartCallTimer()
		{
			// The timer runs only if the call is active when the form loads. Otherwise call time
			// and CPU usage never update.
			if( m_statBuddy.IsCallActive )
			{
				callTimer.Start();
			}
		}

		private void picCloseBtn_Click( object sender, EventArgs e )
		{
			picClose_Click( sender, e );
		}

		/// <summary>
		/// State 1 starts at the mid-level signal_3 icon until a loss value arrives. For example,
		/// SetChannelState(1) followed by RedrawNetWorkStatus(12.5) ends on signal_1.
		/// </summary>
		public void SetChannelState( int channelState )
		{
			// States other than 0 and 1 leave the icon unchanged.
			if( channelState == 1 )
			{
				networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal_3;
			}
			else if( channelState == 0 )
			{
				networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal;
			}
		}

		/// <summary>
		/// Called from Load with the fraction lost from the dialer tab or the chat form's
		/// audio/video control. It may also be called directly with new loss values.
		/// </summary>
		public void RedrawNetWorkStatus( double packetLoss )
		{
			// -1 means loss is not available yet, so the current icon stays.
			if( m_statBuddy == null || packetLoss == -1 )
			{
				return;
			}
			// Bands: 20 or more shows signal, 10 to under 20 shows signal_1, 7 to under 10 shows
			// signal_2, 4 to under 7 shows signal_3, 2 to under 4 shows signal_4, and 0 to under 2
			// shows signal_5. Other negative values leave the icon unchanged.
			if( m_statBuddy.ChannelState == 1 )
			{
				if( packetLoss >= 20 )
				{
					networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal;
				}
				else if( packetLoss >= 10 )
				{
					networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal_1;
				}
				else if( packetLoss < 10 && packetLoss >= 7 )
				{
					networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal_2;
				}
				else if( packetLoss < 7 && packetLoss >= 4 )
				{
					networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal_3;
				}
				else if( packetLoss < 4 && packetLoss >= 2 )
				{
					networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal_4;
				}
				else if( packetLoss < 2 && packetLoss >= 0 )
				{
					networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal_5;
				}
			}
			else
			{
				// Any channel state other than 1 shows the same icon as state 0 in
				// SetChannelState.
				networkStatus.BackgroundImage = Melvizo.Properties.Resources.signal;
			}
		}

		/// <summary>
		/// Public entry for change notifications. It does nothing until Load has set m_initialized.
		/// </summary>
		public void OnNetworkStatisticsChanged()
		{
			GetNetworkStatistics();
		}

		/// <summary>
		/// The packet and byte counters come from the buddy. Bitrate, loss and jitter come from the
		/// channel info of whichever source applies.
		/// </summary>
		private void GetNetworkStatistics()
		{
			// Rows exist only after Load has built them. Until then, updates are dropped rather
			// than indexing missing rows.
			if( !m_initialized )
			{
				return;
			}
			// Filled by whichever source is chosen below. DownChannelInfo feeds the audio grids
			// and the audio jitter.
			ChannelInfo DownChannelInfo, UpChannelInfo;
			// Values go in the opposite column to the captions written in Load. For "Arabic
			// (Jordan)" both indexes swap. Load, this method and SetFps must stay in step, or
			// values will overwrite captions.
			int stringColumnIndex = 1;
			if( System.Threading.Thread.CurrentThread.CurrentUICulture.EnglishName.Equals( "Arabic (Jordan)" ) )
			{
				stringColumnIndex = 0;
			}
			// Looked up once and reused for every field that has no data yet.
			string retrieveMsg = MainApp.m_mainApp.ResourceManager.GetString( "IDS_RETRIEVING_VALUE" );
			// The packet and byte counters are read from the buddy before the source is chosen.
			// They are written to the grids even while the rate cells show the retrieving message.
			long receivedPacketCountAudio = m_statBuddy.ReceivedPacketCountAudio;
			long receivedBytesAudio = m_statBuddy.ReceivedBytesAudio;
			long sentPacketCountAudio = m_statBuddy.SentPacketCountAudio;
			long sentBytesAudio = m_statBuddy.SentBytesAudio;
			long receivedPacketCountVideo = m_statBuddy.ReceivedPacketCountVideo;
			long receivedBytesVideo = m_statBuddy.ReceivedBytesVideo;
			long sentPacketCountVideo = m_statBuddy.SentPacketCountVideo;
			long sentBytesVideo = m_statBuddy.SentBytesVideo;
			Jid address = MainApp.m_mainApp.GetSIPServer();
			string audioRec_Rec_Rate, audioRec_Rec_FL, audioRec_Send_Rate, audioRec_Send_FL, audioRec_Jitter, audioSen_Rec_Rate, audioSen_Rec_FL, audioSen_Send_Rate, audioSen_Send_FL, audioSen_Jitter;
			// The audio/video chat form is preferred as the source. The dialer tab is used only
			// for the SIP server buddy, and only for audio. If neither applies, nothing is
			// updated.
			if( m_statBuddy.m_audioVideoChatForm != null && !m_statBuddy.m_audioVideoChatForm.IsDisposed )
			{
				m_statBuddy.m_audioVideoChatForm.AudioVideoControl.GetNetworkStatistics( out DownChannelInfo, out UpChannelInfo );
				// Bitrates are formatted with "#0.00" and passed into the IDS_KBPS template. For
				// example, 31.456 becomes "31.46".
				audioRec_Rec_Rate = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), DownChannelInfo.rxBitrate.ToString( "#0.00" ) );
				// Loss arrives as a fraction of 256, so dividing by 2.56 gives a percent. For
				// example, 64 becomes "25.00%" and 256 becomes "100.00%". The same scaling is used
				// for every loss cell in both branches.
				audioRec_Rec_FL = ( DownChannelInfo.myFractionLost / 2.56 ).ToString( "#0.00" ) + "%";
				audioRec_Send_Rate = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), DownChannelInfo.txBitrate.ToString( "#0.00" ) );
				audioRec_Send_FL = ( DownChannelInfo.recieverfractionLost / 2.56 ).ToString( "#0.00" ) + "%";
				// Audio jitter is divided by 8, but the video jitter below is divided by 90. Keep
				// each divisor with its own stream.
				audioRec_Jitter = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_MS" ), ( DownChannelInfo.jitter ) / 8 );
				audioSen_Rec_Rate = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), UpChannelInfo.rxBitrate.ToString( "#0.00" ) );
				audioSen_Rec_FL = ( UpChannelInfo.myFractionLost / 2.56 ).ToString( "#0.00" ) + "%";
				audioSen_Send_Rate = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), UpChannelInfo.txBitrate.ToString( "#0.00" ) );
				audioSen_Send_FL = ( UpChannelInfo.recieverfractionLost / 2.56 ).ToString( "#0.00" ) + "%";
				audioSen_Jitter = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_MS" ), ( UpChannelInfo.jitter / 90 ) );
				// Stats count as unavailable only when both the rx and tx bitrates format to
				// "-1.00". The check compares the formatted text, so it depends on the "#0.00"
				// format used above. While the call is active or still calling, every audio field
				// shows the retrieving message. Otherwise the fields show zeros.
				if( audioRec_Rec_Rate.Equals( string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "-1.00" ) ) && audioRec_Send_Rate.Equals( string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "-1.00" ) ) )
				{
					if( m_statBuddy.IsCallActive || m_statBuddy.IsCallCalling )
					{
						audioRec_Jitter = audioRec_Send_FL = audioRec_Send_Rate = audioRec_Rec_FL = audioRec_Rec_Rate = retrieveMsg;
					}
					else
					{
						audioRec_Rec_Rate = audioRec_Send_Rate = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "0.00" );
						// This jitter is a bare "0", not passed through the IDS_MS template like a
						// measured jitter.
						audioRec_Jitter = "0";
						audioRec_Send_FL = audioRec_Rec_FL = "0.00%";
					}
				}
				// With the chat-form source, the audio grids and jitter are written on every call
				// to this method, whatever the call type.
				dgvAudioRecieved.Rows[ 0 ].Cells[ stringColumnIndex ].Value = receivedPacketCountAudio;
				dgvAudioRecieved.Rows[ 1 ].Cells[ stringColumnIndex ].Value = receivedBytesAudio;
				dgvAudioRecieved.Rows[ 2 ].Cells[ stringColumnIndex ].Value = audioRec_Rec_Rate;
				dgvAudioRecieved.Rows[ 3 ].Cells[ stringColumnIndex ].Value = audioRec_Rec_FL;
				dgvAudioSent.Rows[ 0 ].Cells[ stringColumnIndex ].Value = sentPacketCountAudio;
				dgvAudioSent.Rows[ 1 ].Cells[ stringColumnIndex ].Value = sentBytesAudio;
				dgvAudioSent.Rows[ 2 ].Cells[ stringColumnIndex ].Value = audioRec_Send_Rate;
				dgvAudioSent.Rows[ 3 ].Cells[ stringColumnIndex ].Value = audioRec_Send_FL;
				lblJitterAudio.Text = audioRec_Jitter;
				// UpChannelInfo values fill the video grids. The "-1.00" check below repeats the
				// audio rule for those fields.
				if( m_statBuddy.IsVideoCall )
				{
					if( audioSen_Rec_Rate.Equals( string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "-1.00" ) ) && audioSen_Send_Rate.Equals( string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "-1.00" ) ) )
					{
						if( m_statBuddy.IsCallActive || m_statBuddy.IsCallCalling )
						{
							audioSen_Jitter = audioSen_Send_FL = audioSen_Send_Rate = audioSen_Rec_FL = audioSen_Rec_Rate = retrieveMsg;
						}
						else
						{
							audioSen_Rec_Rate = audioSen_Send_Rate = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "0.00" );
							audioSen_Jitter = "0";
							audioSen_Send_FL = audioSen_Rec_FL = "0.00%";
						}
					}
					// FPS is read fresh from the buddy here. SetFps may later overwrite the same
					// cells with string values.
					uint sendFps = 0;
					uint recvFps = 0;
					m_statBuddy.GetFps( ref sendFps, ref recvFps );
					dgvVideoReceived.Rows[ 0 ].Cells[ stringColumnIndex ].Value = receivedPacketCountVideo;
					dgvVideoReceived.Rows[ 1 ].Cells[ stringColumnIndex ].Value = receivedBytesVideo;
					dgvVideoReceived.Rows[ 2 ].Cells[ stringColumnIndex ].Value = audioSen_Rec_Rate;
					dgvVideoReceived.Rows[ 3 ].Cells[ stringColumnIndex ].Value = audioSen_Rec_FL;
					dgvVideoReceived.Rows[ 4 ].Cells[ stringColumnIndex ].Value = recvFps;
					dgvVideoSent.Rows[ 0 ].Cells[ stringColumnIndex ].Value = sentPacketCountVideo;
					dgvVideoSent.Rows[ 1 ].Cells[ stringColumnIndex ].Value = sentBytesVideo;
					dgvVideoSent.Rows[ 2 ].Cells[ stringColumnIndex ].Value = audioSen_Send_Rate;
					dgvVideoSent.Rows[ 3 ].Cells[ stringColumnIndex ].Value = audioSen_Send_FL;
					dgvVideoSent.Rows[ 4 ].Cells[ stringColumnIndex ].Value = sendFps;
					lblJitterVideo.Text = audioSen_Jitter;
				}
			}
			else if( address != null && m_statBuddy.GetBuddyId().BareEquals( address ) && MainApp.m_mainApp.ContainerForm.MainForm != null && MainApp.m_mainApp.ContainerForm.MainForm.DialerTab != null )
			{
				MainApp.m_mainApp.ContainerForm.MainForm.DialerTab.GetNetworkStatistics( out DownChannelInfo, out UpChannelInfo );
				// The same audio formatting and "-1.00" rule as the chat-form branch, kept in
				// separate locals.
				string audioRec_Rec_Rate_1, audioRec_Rec_FL_1, audioRec_Send_Rate_1, audioRec_Send_FL_1, audioRec_Jitter_1;
				audioRec_Rec_Rate_1 = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), DownChannelInfo.rxBitrate.ToString( "#0.00" ) );
				audioRec_Rec_FL_1 = ( DownChannelInfo.myFractionLost / 2.56 ).ToString( "#0.00" ) + "%";
				audioRec_Send_Rate_1 = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), DownChannelInfo.txBitrate.ToString( "#0.00" ) );
				audioRec_Send_FL_1 = ( DownChannelInfo.recieverfractionLost / 2.56 ).ToString( "#0.00" ) + "%";
				audioRec_Jitter_1 = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_MS" ), ( DownChannelInfo.jitter ) / 8 );
				if( audioRec_Rec_Rate_1.Equals( string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "-1.00" ) ) && audioRec_Send_Rate_1.Equals( string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "-1.00" ) ) )
				{
					if( m_statBuddy.IsCallActive || m_statBuddy.IsCallCalling )
					{
						audioRec_Jitter_1 = audioRec_Send_FL_1 = audioRec_Send_Rate_1 = audioRec_Rec_FL_1 = audioRec_Rec_Rate_1 = retrieveMsg;
					}
					else
					{
						audioRec_Rec_Rate_1 = audioRec_Send_Rate_1 = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_KBPS" ), "0.00" );
						audioRec_Jitter_1 = "0";
						audioRec_Send_FL_1 = audioRec_Rec_FL_1 = "0.00%";
					}
				}
				dgvAudioRecieved.Rows[ 0 ].Cells[ stringColumnIndex ].Value = receivedPacketCountAudio;
				dgvAudioRecieved.Rows[ 1 ].Cells[ stringColumnIndex ].Value = receivedBytesAudio;
				dgvAudioRecieved.Rows[ 2 ].Cells[ stringColumnIndex ].Value = audioRec_Rec_Rate_1;
				dgvAudioRecieved.Rows[ 3 ].Cells[ stringColumnIndex ].Value = audioRec_Rec_FL_1;
				dgvAudioSent.Rows[ 0 ].Cells[ stringColumnIndex ].Value = sentPacketCountAudio;
				dgvAudioSent.Rows[ 1 ].Cells[ stringColumnIndex ].Value = sentBytesAudio;
				dgvAudioSent.Rows[ 2 ].Cells[ stringColumnIndex ].Value = audioRec_Send_Rate_1;
				dgvAudioSent.Rows[ 3 ].Cells[ stringColumnIndex ].Value = audioRec_Send_FL_1;
				lblJitterAudio.Text = audioRec_Jitter_1;
			}
		}

		/// <summary>
		/// Unlike Load, a value of 0 here is formatted as a number, not shown as the retrieving
		/// message. It is written even before m_initialized is set.
		/// </summary>
		public void SetRTT( uint rtt )
		{
			lblRTT.Text = string.Format( MainApp.m_mainApp.ResourceManager.GetString( "IDS_MS" ), rtt );
		}

		/// <summary>
		/// Gives the same blank RTT that Load shows for an inactive call.
		/// </summary>
		public void SetBlankRtt()
		{
			lblRTT.Text = string.Empty;
		}

		private void NetworkQualityDetailsForm_KeyDown( object sender, KeyEventArgs e )
		{
			// Escape closes the form just like the close button.
			if( e.KeyCode == Keys.Escape )
			{
				picClose_Click( sender, e );
			}
		}

        /// <summary>
        /// Refreshes the call duration and samples the CPU counter once per second while the timer
        /// runs.
        /// </summary>
        private void callTimer_Tick(object sender, EventArgs e)
        {
            lblCallTime.Text = GetTime();
            if (m_cpu != null)
            {
                // The cast truncates, so 14.9 becomes 14, which shows CPUBar1. A rate counter's
                // first NextValue returns 0, so the first tick shows 0%.
                int percent = (int) m_cpu.NextValue();
                // For example, a sample of 37.8 shows "37%" and selects CPUBar4.
                lblCPUUsage.Text = percent + "%";
                RedrawCpuUsageBar(percent);
            }
        }

        private void RedrawCpuUsageBar(int percent)
        {
            // 0 shows CPUBar0, 1 to 14 shows CPUBar1, and each following 10-point band steps up
            // one bar. 95 and above shows CPUBar10. For example, 47 falls in 45 to 54 and shows
            // CPUBar5.
            if (percent == 0)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar0;
            }
            else if (percent > 0 && percent < 15)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar1;
            }
            else if (percent < 25)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar2;
            }
            else if (percent < 35)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar3;
            }
            else if (percent < 45)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar4;
            }
            else if (percent < 55)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar5;
            }
            else if (percent < 65)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar6;
            }
            else if (percent < 75)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar7;
            }
            else if (percent < 85)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar8;
            }
            else if (percent < 95)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar9;
            }
            else if (percent >= 95)
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar10;
            }
            else
            {
                this.picCPUUsage.Image = Melvizo.Properties.Resources.CPUBar0;
            }
        }

		private string GetTime()
		{
			// Only the Hours component is shown, so whole days are dropped. For example, 1 h 5 m 9
			// s shows "01:05:09", and 25 h 0 m 0 s shows "01:00:00". A call that is not active
			// shows an empty string.
			if( m_statBuddy != null && m_statBuddy.IsCallActive )
			{
				// The elapsed time since CallStartTime is measured against the local clock.
				// GetTime then zero-pads each component by hand.
				TimeSpan callDuration = DateTime.Now - m_statBuddy.CallStartTime;
				string callTime = ( callDuration.Hours < 10 ) ? Convert.ToString( "0" + callDuration.Hours ) : Convert.ToString( callDuration.Hours );
				callTime += ":" + ( ( callDuration.Minutes < 10 ) ? Convert.ToString( "0" + callDuration.Minutes ) : Convert.ToString( callDuration.Minutes ) );
				callTime += ":" + ( ( callDuration.Seconds < 10 ) ? Convert.ToString( "0" + callDuration.Seconds ) : Convert.ToString( callDuration.Seconds ) );
				return callTime;
			}
			return string.Empty;
		}

		/// <summary>
		/// Passing the buddy already shown does nothing. Otherwise the flag is cleared before the
		/// swap, so statistics and FPS updates arriving during the reload are ignored. The grids
		/// are then rebuilt for the new buddy.
		/// </summary>
		public void ChangeStatBuddy( Buddy statBuddy )
		{
			// statBuddy must be non-null, because Equals is called on it. Equality follows
			// Buddy.Equals.
			if( m_statBuddy != null && statBuddy.Equals( m_statBuddy ) )
			{
				return;
			}
			m_initialized = false;
			m_statBuddy = statBuddy;
			// The Load handler does not read sender or e, so passing nulls is fine.
			NetworkQualityDetailsForm_Load( null, null );
		}

		/// <summary>
		/// Writes the FPS row as strings in the value column. For example, under an English culture
		/// sendFps 15 puts "15" in column 1 of row 4 of dgvVideoSent.
		/// </summary>
		public void SetFps( uint sendFps, uint recvFps )
		{
			if( !m_initialized )
			{
				return;
			}
			// Video grids get their FPS row (index 4) only when Load ran for a video call.
			if( dgvVideoReceived.Rows.Count < 5 || dgvVideoSent.Rows.Count < 5 )
			{
				return;
			}
			int stringColumnIndex = 1;
			if( System.Threading.Thread.CurrentThread.CurrentUICulture.EnglishName.Equals( "Arabic (Jordan)" ) )
			{
				stringColumnIndex = 0;
			}
			dgvVideoReceived.Rows[ 4 ].Cells[ stringColumnIndex ].Value = recvFps.ToString();
			dgvVideoSent.Rows[ 4 ].Cells[ stringColumnIndex ].Value = sendFps.ToString();
		}

		/// <summary>
		/// components is disposed first, which stops and releases callTimer. m_cpu is then
		/// released, and base disposal comes last. When disposing is false, only the base class
		/// runs.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			if( disposing )
			{
				m_cpu.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. ApplyResources sets each control's culture-specific text, size and
		/// position from the form's resources. The grids are read-only, two-column, with hidden
		/// headers and 25-pixel rows. The timer interval is 1000 ms. The Load, KeyDown and
		/// close-click handlers are attached here, so removing them stops loading, Escape handling
		/// or closing.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkQualityDetailsForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            this.networkStatus = new System.Windows.Forms.PictureBox();
            this.lblAudio = new System.Windows.Forms.Label();
            this.lblVideo = new System.Windows.Forms.Label();
            this.pnlAudio = new System.Windows.Forms.Panel();
            this.lblJitterAudio = new System.Windows.Forms.Label();
            this.jitterAudio = new System.Windows.Forms.Label();
            this.lblRecievedAudio = new System.Windows.Forms.Label();
            this.lblSentAudio = new System.Windows.Forms.Label();
            this.dgvAudioRecieved = new System.Windows.Forms.DataGridView();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvAudioSent = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlVideo = new System.Windows.Forms.Panel();
            this.lblJitterVideo = new System.Windows.Forms.Label();
            this.jitterVideo = new System.Windows.Forms.Label();
            this.dgvVideoReceived = new System.Windows.Forms.DataGridView();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvVideoSent = new System.Windows.Forms.DataGridView();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblReceivedVideo = new System.Windows.Forms.Label();
            this.lblSentVideo = new System.Windows.Forms.Label();
            this.RTT = new System.Windows.Forms.Label();
            this.lblRTT = new System.Windows.Forms.Label();
            this.picCloseBtn = new Melvizo.UserControls.PicBox();
            this.lblCallTime = new System.Windows.Forms.Label();
            this.callTimer = new System.Windows.Forms.Timer(this.components);
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblUpdateNotification = new System.Windows.Forms.Label();
            this.pnlCPUUsage = new System.Windows.Forms.Panel();
            this.lblCPUUsage = new System.Windows.Forms.Label();
            this.picCPUUsage = new System.Windows.Forms.PictureBox();
            this.CpuUsage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.networkStatus)).BeginInit();
            this.pnlAudio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAudioRecieved)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAudioSent)).BeginInit();
            this.pnlVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVideoReceived)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVideoSent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCloseBtn)).BeginInit();
            this.pnlCPUUsage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCPUUsage)).BeginInit();
            this.SuspendLayout();
            // 
            // networkStatus
            // 
            resources.ApplyResources(this.networkStatus, "networkStatus");
            this.networkStatus.BackColor = System.Drawing.Color.Transparent;
            this.networkStatus.Name = "networkStatus";
            this.networkStatus.TabStop = false;
            // 
            // lblAudio
            // 
            resources.ApplyResources(this.lblAudio, "lblAudio");
            this.lblAudio.BackColor = System.Drawing.Color.Transparent;
            this.lblAudio.Name = "lblAudio";
            // 
            // lblVideo
            // 
            resources.ApplyResources(this.lblVideo, "lblVideo");
            this.lblVideo.BackColor = System.Drawing.Color.Transparent;
            this.lblVideo.Name = "lblVideo";
            // 
            // pnlAudio
            // 
            this.pnlAudio.BackColor = System.Drawing.Color.Transparent;
            this.pnlAudio.Controls.Add(this.lblJitterAudio);
            this.pnlAudio.Controls.Add(this.jitterAudio);
            this.pnlAudio.Controls.Add(this.lblRecievedAudio);
            this.pnlAudio.Controls.Add(this.lblSentAudio);
            this.pnlAudio.Controls.Add(this.dgvAudioRecieved);
            this.pnlAudio.Controls.Add(this.dgvAudioSent);
            this.pnlAudio.Controls.Add(this.lblAudio);
            resources.ApplyResources(this.pnlAudio, "pnlAudio");
            this.pnlAudio.Name = "pnlAudio";
            // 
            // lblJitterAudio
            // 
            resources.ApplyResources(this.lblJitterAudio, "lblJitterAudio");
            this.lblJitterAudio.Name = "lblJitterAudio";
            // 
            // jitterAudio
            // 
            resources.ApplyResources(this.jitterAudio, "jitterAudio");
            this.jitterAudio.Name = "jitterAudio";
            // 
            // lblRecievedAudio
            // 
            resources.ApplyResources(this.lblRecievedAudio, "lblRecievedAudio");
            this.lblRecievedAudio.Name = "lblRecievedAudio";
            // 
            // lblSentAudio
            // 
            resources.ApplyResources(this.lblSentAudio, "lblSentAudio");
            this.lblSentAudio.Name = "lblSentAudio";
            // 
            // dgvAudioRecieved
            // 
            this.dgvAudioRecieved.AllowUserToResizeColumns = false;
            this.dgvAudioRecieved.AllowUserToResizeRows = false;
            this.dgvAudioRecieved.BackgroundColor = System.Drawing.Color.White;
            this.dgvAudioRecieved.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAudioRecieved.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvAudioRecieved.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAudioRecieved.ColumnHeadersVisible = false;
            this.dgvAudioRecieved.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column3,
            this.Column4});
            resources.ApplyResources(this.dgvAudioRecieved, "dgvAudioRecieved");
            this.dgvAudioRecieved.MultiSelect = false;
            this.dgvAudioRecieved.Name = "dgvAudioRecieved";
            this.dgvAudioRecieved.ReadOnly = true;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAudioRecieved.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.dgvAudioRecieved.RowHeadersVisible = false;
            this.dgvAudioRecieved.RowTemplate.Height = 25;
            // 
            // Column3
            // 
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column3, "Column3");
            // 
            // Column4
            // 
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column4, "Column4");
            // 
            // dgvAudioSent
            // 
            this.dgvAudioSent.AllowUserToResizeColumns = false;
            this.dgvAudioSent.AllowUserToResizeRows = false;
            this.dgvAudioSent.BackgroundColor = System.Drawing.Color.White;
            this.dgvAudioSent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAudioSent.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgvAudioSent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAudioSent.ColumnHeadersVisible = false;
            this.dgvAudioSent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            resources.ApplyResources(this.dgvAudioSent, "dgvAudioSent");
            this.dgvAudioSent.MultiSelect = false;
            this.dgvAudioSent.Name = "dgvAudioSent";
            this.dgvAudioSent.ReadOnly = true;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAudioSent.RowHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.dgvAudioSent.RowHeadersVisible = false;
            this.dgvAudioSent.RowTemplate.Height = 25;
            // 
            // Column1
            // 
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column1, "Column1");
            // 
            // Column2
            // 
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column2, "Column2");
            // 
            // pnlVideo
            // 
            this.pnlVideo.BackColor = System.Drawing.Color.Transparent;
            this.pnlVideo.Controls.Add(this.lblJitterVideo);
            this.pnlVideo.Controls.Add(this.jitterVideo);
            this.pnlVideo.Controls.Add(this.dgvVideoReceived);
            this.pnlVideo.Controls.Add(this.dgvVideoSent);
            this.pnlVideo.Controls.Add(this.lblReceivedVideo);
            this.pnlVideo.Controls.Add(this.lblSentVideo);
            this.pnlVideo.Controls.Add(this.lblVideo);
            resources.ApplyResources(this.pnlVideo, "pnlVideo");
            this.pnlVideo.Name = "pnlVideo";
            // 
            // lblJitterVideo
            // 
            resources.ApplyResources(this.lblJitterVideo, "lblJitterVideo");
            this.lblJitterVideo.Name = "lblJitterVideo";
            // 
            // jitterVideo
            // 
            resources.ApplyResources(this.jitterVideo, "jitterVideo");
            this.jitterVideo.Name = "jitterVideo";
            // 
            // dgvVideoReceived
            // 
            this.dgvVideoReceived.AllowUserToResizeColumns = false;
            this.dgvVideoReceived.AllowUserToResizeRows = false;
            this.dgvVideoReceived.BackgroundColor = System.Drawing.Color.White;
            this.dgvVideoReceived.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvVideoReceived.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgvVideoReceived.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvVideoReceived.ColumnHeadersVisible = false;
            this.dgvVideoReceived.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column5,
            this.Column6});
            resources.ApplyResources(this.dgvVideoReceived, "dgvVideoReceived");
            this.dgvVideoReceived.MultiSelect = false;
            this.dgvVideoReceived.Name = "dgvVideoReceived";
            this.dgvVideoReceived.ReadOnly = true;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvVideoReceived.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.dgvVideoReceived.RowHeadersVisible = false;
            this.dgvVideoReceived.RowTemplate.Height = 25;
            // 
            // Column5
            // 
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            this.Column5.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column5, "Column5");
            // 
            // Column6
            // 
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            this.Column6.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column6, "Column6");
            // 
            // dgvVideoSent
            // 
            this.dgvVideoSent.AllowUserToResizeColumns = false;
            this.dgvVideoSent.AllowUserToResizeRows = false;
            this.dgvVideoSent.BackgroundColor = System.Drawing.Color.White;
            this.dgvVideoSent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvVideoSent.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.dgvVideoSent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvVideoSent.ColumnHeadersVisible = false;
            this.dgvVideoSent.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column7,
            this.Column8});
            resources.ApplyResources(this.dgvVideoSent, "dgvVideoSent");
            this.dgvVideoSent.MultiSelect = false;
            this.dgvVideoSent.Name = "dgvVideoSent";
            this.dgvVideoSent.ReadOnly = true;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvVideoSent.RowHeadersDefaultCellStyle = dataGridViewCellStyle14;
            this.dgvVideoSent.RowHeadersVisible = false;
            this.dgvVideoSent.RowTemplate.Height = 25;
            // 
            // Column7
            // 
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            this.Column7.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column7, "Column7");
            // 
            // Column8
            // 
            this.Column8.Name = "Column8";
            this.Column8.ReadOnly = true;
            this.Column8.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            resources.ApplyResources(this.Column8, "Column8");
            // 
            // lblReceivedVideo
            // 
            resources.ApplyResources(this.lblReceivedVideo, "lblReceivedVideo");
            this.lblReceivedVideo.Name = "lblReceivedVideo";
            // 
            // lblSentVideo
            // 
            resources.ApplyResources(this.lblSentVideo, "lblSentVideo");
            this.lblSentVideo.Name = "lblSentVideo";
            // 
            // RTT
            // 
            resources.ApplyResources(this.RTT, "RTT");
            this.RTT.BackColor = System.Drawing.Color.Transparent;
            this.RTT.Name = "RTT";
            // 
            // lblRTT
            // 
            resources.ApplyResources(this.lblRTT, "lblRTT");
            this.lblRTT.BackColor = System.Drawing.Color.Transparent;
            this.lblRTT.MaximumSize = new System.Drawing.Size(140, 30);
            this.lblRTT.Name = "lblRTT";
            // 
            // picCloseBtn
            // 
            this.picCloseBtn.BackColor = System.Drawing.Color.Transparent;
            this.picCloseBtn.Image = global::Melvizo.Strings.PIC_CLOSE;
            this.picCloseBtn.ImageClick = null;
            this.picCloseBtn.ImageHover = null;
            this.picCloseBtn.ImageLeave = null;
            resources.ApplyResources(this.picCloseBtn, "picCloseBtn");
            this.picCloseBtn.Name = "picCloseBtn";
            this.picCloseBtn.TabStop = false;
            this.picCloseBtn.Click += new System.EventHandler(this.picCloseBtn_Click);
            // 
            // lblCallTime
            // 
            resources.ApplyResources(this.lblCallTime, "lblCallTime");
            this.lblCallTime.BackColor = System.Drawing.Color.Transparent;
            this.lblCallTime.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblCallTime.Name = "lblCallTime";
            // 
            // callTimer
            // 
            this.callTimer.Interval = 1000;
            this.callTimer.Tick += new System.EventHandler(this.callTimer_Tick);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lblTitle.Name = "lblTitle";
            // 
            // lblUpdateNotification
            // 
            resources.ApplyResources(this.lblUpdateNotification, "lblUpdateNotification");
            this.lblUpdateNotification.BackColor = System.Drawing.Color.Transparent;
            this.lblUpdateNotification.Name = "lblUpdateNotification";
            // 
            // pnlCPUUsage
            // 
            this.pnlCPUUsage.BackColor = System.Drawing.Color.Transparent;
            this.pnlCPUUsage.Controls.Add(this.lblCPUUsage);
            this.pnlCPUUsage.Controls.Add(this.picCPUUsage);
            this.pnlCPUUsage.Controls.Add(this.CpuUsage);
            resources.ApplyResources(this.pnlCPUUsage, "pnlCPUUsage");
            this.pnlCPUUsage.Name = "pnlCPUUsage";
            // 
            // lblCPUUsage
            // 
            resources.ApplyResources(this.lblCPUUsage, "lblCPUUsage");
            this.lblCPUUsage.Name = "lblCPUUsage";
            // 
            // picCPUUsage
            // 
            this.picCPUUsage.Image = global::Melvizo.Properties.Resources.CPUBar0;
            resources.ApplyResources(this.picCPUUsage, "picCPUUsage");
            this.picCPUUsage.Name = "picCPUUsage";
            this.picCPUUsage.TabStop = false;
            // 
            // CpuUsage
            // 
            resources.ApplyResources(this.CpuUsage, "CpuUsage");
            this.CpuUsage.MaximumSize = new System.Drawing.Size(69, 30);
            this.CpuUsage.Name = "CpuUsage";
            // 
            // NetworkQualityDetailsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlCPUUsage);
            this.Controls.Add(this.lblUpdateNotification);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblCallTime);
            this.Controls.Add(this.picCloseBtn);
            this.Controls.Add(this.lblRTT);
            this.Controls.Add(this.RTT);
            this.Controls.Add(this.pnlVideo);
            this.Controls.Add(this.pnlAudio);
            this.Controls.Add(this.networkStatus);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "NetworkQualityDetailsForm";
            this.Load += new System.EventHandler(this.NetworkQualityDetailsForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NetworkQualityDetailsForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.networkStatus)).EndInit();
            this.pnlAudio.ResumeLayout(false);
            this.pnlAudio.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAudioRecieved)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAudioSent)).EndInit();
            this.pnlVideo.ResumeLayout(false);
            this.pnlVideo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVideoReceived)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVideoSent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCloseBtn)).EndInit();
            this.pnlCPUUsage.ResumeLayout(false);
            this.pnlCPUUsage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCPUUsage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
