/*
 * A Windows Forms window that sends queued files over Bluetooth with OBEX, switches the radio
 * mode, starts or stops the service named OBX0:, keeps per-extension save rules in an XML file and
 * shows its texts in a chosen language. MainForm_Load fills the language list and the interface
 * texts, and can queue a path given on the command line and start sending it. Sending runs as a
 * chain: DoNextFile opens the current row's file, connects and begins an asynchronous PutFrom, and
 * PutComplete returns to the UI thread. There EndSendTimer marks the row and either calls
 * DoNextFile again or resets the queue. CurrentIndex, ProcessedJobs, TotalJobs, RemoteBlue and
 * MyProgressStream are shared by these steps and by the one-second timer.
 */
namespace PersianBlue {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Diagnostics;
	using System.Net.Sockets;
	using System.Data;
	using InTheHand.Net;
	using InTheHand.Net.Bluetooth;
	using InTheHand.Net.Sockets;
	using Brecham.Obex;
	using InTheHand.ServiceProcess;
	using Brecham.Obex.Net.Forms;
	using Brecham.Obex.Net;	
	
	/// <summary>
	/// The form is also the owner of every send: only one file is in flight at a time, tracked
	/// through the counters below.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form {
		
		private System.Windows.Forms.TabControl MainTabControl;
		private System.Windows.Forms.TabPage MainTab;
		private System.Windows.Forms.TabPage AboutTab;
		private System.Windows.Forms.Label BlueToothStatus;
		private System.Windows.Forms.Panel LogoAndStatusPanel;
		private System.Windows.Forms.Label BlueToothName;
		private System.Windows.Forms.PictureBox BlueToothLogo;
		private System.Windows.Forms.MenuItem MainBlueMenu;
		private System.Windows.Forms.MenuItem ExitMenu;
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Images 0 to 2 show the radio as connectable, discoverable or off, and images 3 and 4
		/// show the OBEX service as running or stopped.
		/// </summary>
		private System.Windows.Forms.ImageList LogoImageList;
		/// <summary>
		/// The designer sets the interval to 1000 ms, so each tick counts as one second of elapsed
		/// time and the byte delta per tick is shown as a speed.
		/// </summary>
		private System.Windows.Forms.Timer SendFileTimer;
		private System.Windows.Forms.PictureBox AboutLogo;
		private System.Windows.Forms.Label LogoLabel;
		private System.Windows.Forms.Label ContactLabel;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.TabPage SendFileTab;
		/// <summary>
		/// Each row holds four subitems: name, size in KB, status text and the full path. Only the
		/// first three have columns; DoNextFile opens the file named in the fourth.
		/// </summary>
		private System.Windows.Forms.ListView SelectedFilesList;
		private System.Windows.Forms.ColumnHeader FileNameCol;
		private System.Windows.Forms.ColumnHeader FileSizeCol;
		private System.Windows.Forms.ColumnHeader FileStatusCol;
		private System.Windows.Forms.Panel ToolBarPanel;
		private System.Windows.Forms.Button RemoveSelectedFileItem;
		private System.Windows.Forms.Button AddNewFileItems;
		private System.Windows.Forms.Button RemoveAllFileItems;
		private System.Windows.Forms.ProgressBar TotalFileProgressBar;
		private System.Windows.Forms.ProgressBar SendProgressBar;
		private System.Windows.Forms.Label SearchStatusMessage;
		private System.Windows.Forms.Label SendDetail;
		private System.Windows.Forms.Label SendPercentageLabel;
		private System.Windows.Forms.Button CancelSendProcess;
		private System.Windows.Forms.Panel BlueToothStatusPanel;
		private System.Windows.Forms.Button ChangeBluetoothStatusButton;
		private System.Windows.Forms.RadioButton DisableStatus;
		private System.Windows.Forms.RadioButton VisibleStatus;
		private System.Windows.Forms.RadioButton EnableStatus;
		private System.Windows.Forms.TabPage SettingTab;
		private System.Windows.Forms.Panel LanguagePanel;
		private System.Windows.Forms.ComboBox LanguageCombo;
		private System.Windows.Forms.Label LanguageLabel;
		private System.Windows.Forms.Button ApplySetting;
		private System.Windows.Forms.CheckBox ConfirmToSaveFiles;
		private System.Windows.Forms.TabPage ReciTab;
		private System.Windows.Forms.PictureBox WMObexServiceState;
		private System.Windows.Forms.Label ObexServiceLabel;
		private System.Windows.Forms.RadioButton WMObexStop;
		private System.Windows.Forms.RadioButton WMObexStart;
		private System.Windows.Forms.Button ApplyObexService;
		private System.Windows.Forms.LinkLabel DevEmail;
		private System.Windows.Forms.TabPage SaveRulesTab;
		private System.Windows.Forms.ListView RulesHolder;
		private System.Windows.Forms.ColumnHeader ExtenstionCol;
		private System.Windows.Forms.ColumnHeader PathCol;
		private System.Windows.Forms.Panel RulesPanel;
		private System.Windows.Forms.Button RemoveRule;
		private System.Windows.Forms.Button AddRule;
		private System.Windows.Forms.Panel UpdateRulePanel;
		private System.Windows.Forms.Label ExtenstionLabel;
		private System.Windows.Forms.TextBox PathBox;
		private System.Windows.Forms.Label PathLabel;
		private System.Windows.Forms.TextBox ExtenstionBox;
		private System.Windows.Forms.Button BrowseRule;
		/// <summary>
		/// Table 0 has the columns Id, Extension and Path, so rule code reads ItemArray[1] and
		/// ItemArray[2].
		/// </summary>
		private DataSet RulesSet = null;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Empty when started without an argument; otherwise a file or folder path that
		/// MainForm_Load queues and sends at once.
		/// </summary>
		private string MyCommandLineARGS = string.Empty;
		/// <summary>
		/// Never shown; DoNextFile passes its SelectedProtocol to each new connection.
		/// </summary>
		private ProtocolComboBox ProtocolCombo = new ProtocolComboBox();
		
		/// <summary>
		/// Set only when a command-line send starts, so that closing restores the radio mode saved
		/// in CurrentState.
		/// </summary>
		private bool IsInArgumentMode = false;
		private string SelectedFilePathString = string.Empty;
		private string SelectedFileNameString = string.Empty;
		private string SelectedDeviceAddressString = string.Empty;
		private string SendFileMessageString = string.Empty;
		/// <summary>
		/// The radio mode before a command-line send switched a powered-off radio on.
		/// </summary>
		private RadioMode CurrentState;
		/// <summary>
		/// Row in SelectedFilesList being sent now, advanced by EndSendTimer after each put.
		/// </summary>
		private int CurrentIndex = 0;
		/// <summary>
		/// A snapshot of the row count when sending starts, so rows added meanwhile are not sent.
		/// </summary>
		private int TotalJobs = 0;
		/// <summary>
		/// Puts finished so far in this run, whether they succeeded or failed.
		/// </summary>
		private int ProcessedJobs = 0;
	
		private bool IsConnectedToRemote = false;
		/// <summary>
		/// Device address reported by the first file's connection, handed to the connections for
		/// the following files.
		/// </summary>
		private string RemoteBlue = string.Empty;
		
		/// <summary>
		/// Set by StartSendTimer and cleared by EndSendTimer; the timer reads progress from it.
		/// </summary>
		private ReadProgressStream MyProgressStream = null;
		/// <summary>
		/// KB read at the previous tick, used to turn the running total into KB per tick.
		/// </summary>
		private long PreviousReadLength = 0;
		private int ElapsedSeconds = 0;
		
		/// <summary>
		/// The argument may be empty; it is only stored here and acted on in MainForm_Load.
		/// </summary>
		public MainForm(string CMLARGS)
		{
			InitializeComponent();
			MyCommandLineARGS = CMLARGS;
			// The window must exist before MainForm_Load starts a command-line send, so that
			// InvokeRequired sends PutComplete from the put's thread back to this one.
			CreateHandle();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.MainTabControl = new System.Windows.Forms.TabControl();
			this.MainTab = new System.Windows.Forms.TabPage();
			this.BlueToothStatusPanel = new System.Windows.Forms.Panel();
			this.ChangeBluetoothStatusButton = new System.Windows.Forms.Button();
			this.DisableStatus = new System.Windows.Forms.RadioButton();
			this.VisibleStatus = new System.Windows.Forms.RadioButton();
			this.EnableStatus = new System.Windows.Forms.RadioButton();
			this.LogoAndStatusPanel = new System.Windows.Forms.Panel();
			this.BlueToothName = new System.Windows.Forms.Label();
			this.BlueToothStatus = new System.Windows.Forms.Label();
			this.BlueToothLogo = new System.Windows.Forms.PictureBox();
			this.SendFileTab = new System.Windows.Forms.TabPage();
			this.CancelSendProcess = new System.Windows.Forms.Button();
			this.SendPercentageLabel = new System.Windows.Forms.Label();
			this.SendDetail = new System.Windows.Forms.Label();
			this.SearchStatusMessage = new System.Windows.Forms.Label();
			this.SendProgressBar = new System.Windows.Forms.ProgressBar();
			this.ToolBarPanel = new System.Windows.Forms.Panel();
			this.RemoveAllFileItems = new System.Windows.Forms.Button();
			this.RemoveSelectedFileItem = new System.Windows.Forms.Button();
			this.AddNewFileItems = new System.Windows.Forms.Button();
			this.SelectedFilesList = new System.Windows.Forms.ListView();
			this.FileNameCol = new System.Windows.Forms.ColumnHeader();
			this.FileSizeCol = new System.Windows.Forms.ColumnHeader();
			this.FileStatusCol = new System.Windows.Forms.ColumnHeader();
			this.TotalFileProgressBar = new System.Windows.Forms.ProgressBar();
			this.ReciTab = new System.Windows.Forms.TabPage();
			this.ApplyObexService = new System.Windows.Forms.Button();
			this.WMObexStop = new System.Windows.Forms.RadioButton();
			this.WMObexStart = new System.Windows.Forms.RadioButton();
			this.ObexServiceLabel = new System.Windows.Forms.Label();
			this.WMObexServiceState = new System.Windows.Forms.PictureBox();
			this.SettingTab = new System.Windows.Forms.TabPage();
			this.LanguagePanel = new System.Windows.Forms.Panel();
			this.ConfirmToSaveFiles = new System.Windows.Forms.CheckBox();
			this.ApplySetting = new System.Windows.Forms.Button();
			this.LanguageCombo = new System.Windows.Forms.ComboBox();
			this.LanguageLabel = new System.Windows.Forms.Label();
			this.AboutTab = new System.Windows.Forms.TabPage();
			this.DevEmail = new System.Windows.Forms.LinkLabel();
			this.VersionLabel = new System.Windows.Forms.Label();
			this.ContactLabel = new System.Windows.Forms.Label();
			this.LogoLabel = new System.Windows.Forms.Label();
			this.AboutLogo = new System.Windows.Forms.PictureBox();
			this.MainBlueMenu = new System.Windows.Forms.MenuItem();
			this.ExitMenu = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.LogoImageList = new System.Windows.Forms.ImageList();
			this.SendFileTimer = new System.Windows.Forms.Timer();
			this.SaveRulesTab = new System.Windows.Forms.TabPage();
			this.RulesHolder = new System.Windows.Forms.ListView();
			this.ExtenstionCol = new System.Windows.Forms.ColumnHeader();
			this.PathCol = new System.Windows.Forms.ColumnHeader();
			this.RulesPanel = new System.Windows.Forms.Panel();
			this.AddRule = new System.Windows.Forms.Button();
			this.RemoveRule = new System.Windows.Forms.Button();
			this.UpdateRulePanel = new System.Windows.Forms.Panel();
			this.ExtenstionLabel = new System.Windows.Forms.Label();
			this.BrowseRule = new System.Windows.Forms.Button();
			this.ExtenstionBox = new System.Windows.Forms.TextBox();
			this.PathLabel = new System.Windows.Forms.Label();
			this.PathBox = new System.Windows.Forms.TextBox();
			this.MainTabControl.SuspendLayout();
			this.MainTab.SuspendLayout();
			this.BlueToothStatusPanel.SuspendLayout();
			this.LogoAndStatusPanel.SuspendLayout();
			this.SendFileTab.SuspendLayout();
			this.ToolBarPanel.SuspendLayout();
			this.ReciTab.SuspendLayout();
			this.SettingTab.SuspendLayout();
			this.LanguagePanel.SuspendLayout();
			this.AboutTab.SuspendLayout();
			this.SaveRulesTab.SuspendLayout();
			this.RulesPanel.SuspendLayout();
			this.UpdateRulePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainTabControl
			// 
			this.MainTabControl.Controls.Add(this.MainTab);
			this.MainTabControl.Controls.Add(this.SendFileTab);
			this.MainTabControl.Controls.Add(this.ReciTab);
			this.MainTabControl.Controls.Add(this.SettingTab);
			this.MainTabControl.Controls.Add(this.SaveRulesTab);
			this.MainTabControl.Controls.Add(this.AboutTab);
			this.MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainTabControl.Location = new System.Drawing.Point(0, 0);
			this.MainTabControl.Name = "MainTabControl";
			this.MainTabControl.SelectedIndex = 0;
			this.MainTabControl.Size = new System.Drawing.Size(240, 268);
			this.MainTabControl.TabIndex = 9;
			// 
			// MainTab
			// 
			this.MainTab.Controls.Add(this.BlueToothStatusPanel);
			this.MainTab.Controls.Add(this.LogoAndStatusPanel);
			this.MainTab.Location = new System.Drawing.Point(0, 0);
			this.MainTab.Name = "MainTab";
			this.MainTab.Size = new System.Drawing.Size(240, 245);
			this.MainTab.Text = "بلوتوث";
			// 
			// BlueToothStatusPanel
			// 
			this.BlueToothStatusPanel.Controls.Add(this.ChangeBluetoothStatusButton);
			this.BlueToothStatusPanel.Controls.Add(this.DisableStatus);
			this.BlueToothStatusPanel.Controls.Add(this.VisibleStatus);
			this.BlueToothStatusPanel.Controls.Add(this.EnableStatus);
			this.BlueToothStatusPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.BlueToothStatusPanel.Location = new System.Drawing.Point(0, 128);
			this.BlueToothStatusPanel.Name = "BlueToothStatusPanel";
			this.BlueToothStatusPanel.Size = new System.Drawing.Size(240, 91);
			// 
			// ChangeBluetoothStatusButton
			// 
			this.ChangeBluetoothStatusButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.ChangeBluetoothStatusButton.Location = new System.Drawing.Point(3, 66);
			this.ChangeBluetoothStatusButton.Name = "ChangeBluetoothStatusButton";
			this.ChangeBluetoothStatusButton.Size = new System.Drawing.Size(72, 20);
			this.ChangeBluetoothStatusButton.TabIndex = 3;
			this.ChangeBluetoothStatusButton.Text = "اعمال";
			this.ChangeBluetoothStatusButton.Click += new System.EventHandler(this.ChangeBluetoothStatusButton_Click);
			// 
			// DisableStatus
			// 
			this.DisableStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.DisableStatus.Location = new System.Drawing.Point(0, 40);
			this.DisableStatus.Name = "DisableStatus";
			this.DisableStatus.Size = new System.Drawing.Size(240, 20);
			this.DisableStatus.TabIndex = 2;
			this.DisableStatus.Text = "غیر فعال";
			// 
			// VisibleStatus
			// 
			this.VisibleStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.VisibleStatus.Location = new System.Drawing.Point(0, 20);
			this.VisibleStatus.Name = "VisibleStatus";
			this.VisibleStatus.Size = new System.Drawing.Size(240, 20);
			this.VisibleStatus.TabIndex = 1;
			this.VisibleStatus.Text = "نمایان";
			// 
			// EnableStatus
			// 
			this.EnableStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.EnableStatus.Location = new System.Drawing.Point(0, 0);
			this.EnableStatus.Name = "EnableStatus";
			this.EnableStatus.Size = new System.Drawing.Size(240, 20);
			this.EnableStatus.TabIndex = 0;
			this.EnableStatus.Text = "فعال";
			// 
			// LogoAndStatusPanel
			// 
			this.LogoAndStatusPanel.Controls.Add(this.BlueToothName);
			this.LogoAndStatusPanel.Controls.Add(this.BlueToothStatus);
			this.LogoAndStatusPanel.Controls.Add(this.BlueToothLogo);
			this.LogoAndStatusPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.LogoAndStatusPanel.Location = new System.Drawing.Point(0, 0);
			this.LogoAndStatusPanel.Name = "LogoAndStatusPanel";
			this.LogoAndStatusPanel.Size = new System.Drawing.Size(240, 128);
			// 
			// BlueToothName
			// 
			this.BlueToothName.Dock = System.Windows.Forms.DockStyle.Top;
			this.BlueToothName.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
			this.BlueToothName.Location = new System.Drawing.Point(0, 95);
			this.BlueToothName.Name = "BlueToothName";
			this.BlueToothName.Size = new System.Drawing.Size(240, 15);
			this.BlueToothName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// BlueToothStatus
			// 
			this.BlueToothStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.BlueToothStatus.ForeColor = System.Drawing.Color.Olive;
			this.BlueToothStatus.Location = new System.Drawing.Point(0, 80);
			this.BlueToothStatus.Name = "BlueToothStatus";
			this.BlueToothStatus.Size = new System.Drawing.Size(240, 15);
			this.BlueToothStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// BlueToothLogo
			// 
			this.BlueToothLogo.Dock = System.Windows.Forms.DockStyle.Top;
			this.BlueToothLogo.Location = new System.Drawing.Point(0, 0);
			this.BlueToothLogo.Name = "BlueToothLogo";
			this.BlueToothLogo.Size = new System.Drawing.Size(240, 80);
			this.BlueToothLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// SendFileTab
			// 
			this.SendFileTab.Controls.Add(this.CancelSendProcess);
			this.SendFileTab.Controls.Add(this.SendPercentageLabel);
			this.SendFileTab.Controls.Add(this.SendDetail);
			this.SendFileTab.Controls.Add(this.SearchStatusMessage);
			this.SendFileTab.Controls.Add(this.SendProgressBar);
			this.SendFileTab.Controls.Add(this.ToolBarPanel);
			this.SendFileTab.Controls.Add(this.SelectedFilesList);
			this.SendFileTab.Controls.Add(this.TotalFileProgressBar);
			this.SendFileTab.Location = new System.Drawing.Point(0, 0);
			this.SendFileTab.Name = "SendFileTab";
			this.SendFileTab.Size = new System.Drawing.Size(240, 245);
			this.SendFileTab.Text = "ارسال فایل";
			// 
			// CancelSendProcess
			// 
			this.CancelSendProcess.Dock = System.Windows.Forms.DockStyle.Top;
			this.CancelSendProcess.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.CancelSendProcess.Location = new System.Drawing.Point(0, 207);
			this.CancelSendProcess.Name = "CancelSendProcess";
			this.CancelSendProcess.Size = new System.Drawing.Size(240, 20);
			this.CancelSendProcess.TabIndex = 10;
			this.CancelSendProcess.Text = "لغو عملیات ارسال";
			this.CancelSendProcess.Visible = false;
			this.CancelSendProcess.Click += new System.EventHandler(this.CancelSendProcess_Click);
			// 
			// SendPercentageLabel
			// 
			this.SendPercentageLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SendPercentageLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(192)));
			this.SendPercentageLabel.Location = new System.Drawing.Point(0, 187);
			this.SendPercentageLabel.Name = "SendPercentageLabel";
			this.SendPercentageLabel.Size = new System.Drawing.Size(240, 20);
			this.SendPercentageLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// SendDetail
			// 
			this.SendDetail.Dock = System.Windows.Forms.DockStyle.Top;
			this.SendDetail.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
			this.SendDetail.Location = new System.Drawing.Point(0, 167);
			this.SendDetail.Name = "SendDetail";
			this.SendDetail.Size = new System.Drawing.Size(240, 20);
			this.SendDetail.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// SearchStatusMessage
			// 
			this.SearchStatusMessage.Dock = System.Windows.Forms.DockStyle.Top;
			this.SearchStatusMessage.ForeColor = System.Drawing.Color.Red;
			this.SearchStatusMessage.Location = new System.Drawing.Point(0, 145);
			this.SearchStatusMessage.Name = "SearchStatusMessage";
			this.SearchStatusMessage.Size = new System.Drawing.Size(240, 22);
			this.SearchStatusMessage.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// SendProgressBar
			// 
			this.SendProgressBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.SendProgressBar.Location = new System.Drawing.Point(0, 121);
			this.SendProgressBar.Name = "SendProgressBar";
			this.SendProgressBar.Size = new System.Drawing.Size(240, 24);
			// 
			// ToolBarPanel
			// 
			this.ToolBarPanel.Controls.Add(this.RemoveAllFileItems);
			this.ToolBarPanel.Controls.Add(this.RemoveSelectedFileItem);
			this.ToolBarPanel.Controls.Add(this.AddNewFileItems);
			this.ToolBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ToolBarPanel.Location = new System.Drawing.Point(0, 95);
			this.ToolBarPanel.Name = "ToolBarPanel";
			this.ToolBarPanel.Size = new System.Drawing.Size(240, 26);
			// 
			// RemoveAllFileItems
			// 
			this.RemoveAllFileItems.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.RemoveAllFileItems.Location = new System.Drawing.Point(159, 3);
			this.RemoveAllFileItems.Name = "RemoveAllFileItems";
			this.RemoveAllFileItems.Size = new System.Drawing.Size(72, 20);
			this.RemoveAllFileItems.TabIndex = 2;
			this.RemoveAllFileItems.Text = "حذف همه";
			this.RemoveAllFileItems.Click += new System.EventHandler(this.RemoveAllFileItems_Click);
			// 
			// RemoveSelectedFileItem
			// 
			this.RemoveSelectedFileItem.Enabled = false;
			this.RemoveSelectedFileItem.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.RemoveSelectedFileItem.Location = new System.Drawing.Point(81, 3);
			this.RemoveSelectedFileItem.Name = "RemoveSelectedFileItem";
			this.RemoveSelectedFileItem.Size = new System.Drawing.Size(72, 20);
			this.RemoveSelectedFileItem.TabIndex = 1;
			this.RemoveSelectedFileItem.Text = "حذف";
			this.RemoveSelectedFileItem.Click += new System.EventHandler(this.RemoveSelectedFileItem_Click);
			// 
			// AddNewFileItems
			// 
			this.AddNewFileItems.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.AddNewFileItems.Location = new System.Drawing.Point(3, 3);
			this.AddNewFileItems.Name = "AddNewFileItems";
			this.AddNewFileItems.Size = new System.Drawing.Size(72, 20);
			this.AddNewFileItems.TabIndex = 0;
			this.AddNewFileItems.Text = "افزودن...";
			this.AddNewFileItems.Click += new System.EventHandler(this.AddNewFileItems_Click);
			// 
			// SelectedFilesList
			// 
			this.SelectedFilesList.Columns.Add(this.FileNameCol);
			this.SelectedFilesList.Columns.Add(this.FileSizeCol);
			this.SelectedFilesList.Columns.Add(this.FileStatusCol);
			this.SelectedFilesList.Dock = System.Windows.Forms.DockStyle.Top;
			this.SelectedFilesList.FullRowSelect = true;
			this.SelectedFilesList.Location = new System.Drawing.Point(0, 20);
			this.SelectedFilesList.Name = "SelectedFilesList";
			this.SelectedFilesList.Size = new System.Drawing.Size(240, 75);
			this.SelectedFilesList.TabIndex = 0;
			this.SelectedFilesList.View = System.Windows.Forms.View.Details;
			this.SelectedFilesList.SelectedIndexChanged += new System.EventHandler(this.SelectedFilesList_SelectedIndexChanged);
			// 
			// FileNameCol
			// 
			this.FileNameCol.Text = "نام";
			this.FileNameCol.Width = 100;
			// 
			// FileSizeCol
			// 
			this.FileSizeCol.Text = "حجم";
			this.FileSizeCol.Width = 60;
			// 
			// FileStatusCol
			// 
			this.FileStatusCol.Text = "وضعیت";
			this.FileStatusCol.Width = 60;
			// 
			// TotalFileProgressBar
			// 
			this.TotalFileProgressBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TotalFileProgressBar.Location = new System.Drawing.Point(0, 0);
			this.TotalFileProgressBar.Name = "TotalFileProgressBar";
			this.TotalFileProgressBar.Size = new System.Drawing.Size(240, 20);
			// 
			// ReciTab
			// 
			this.ReciTab.Controls.Add(this.ApplyObexService);
			this.ReciTab.Controls.Add(this.WMObexStop);
			this.ReciTab.Controls.Add(this.WMObexStart);
			this.ReciTab.Controls.Add(this.ObexServiceLabel);
			this.ReciTab.Controls.Add(this.WMObexServiceState);
			this.ReciTab.Location = new System.Drawing.Point(0, 0);
			this.ReciTab.Name = "ReciTab";
			this.ReciTab.Size = new System.Drawing.Size(240, 245);
			this.ReciTab.Text = "دریافت";
			// 
			// ApplyObexService
			// 
			this.ApplyObexService.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.ApplyObexService.Location = new System.Drawing.Point(7, 158);
			this.ApplyObexService.Name = "ApplyObexService";
			this.ApplyObexService.Size = new System.Drawing.Size(72, 20);
			this.ApplyObexService.TabIndex = 4;
			this.ApplyObexService.Text = "اعمال";
			this.ApplyObexService.Click += new System.EventHandler(this.ApplyObexService_Click);
			// 
			// WMObexStop
			// 
			this.WMObexStop.Checked = true;
			this.WMObexStop.Dock = System.Windows.Forms.DockStyle.Top;
			this.WMObexStop.Location = new System.Drawing.Point(0, 132);
			this.WMObexStop.Name = "WMObexStop";
			this.WMObexStop.Size = new System.Drawing.Size(240, 20);
			this.WMObexStop.TabIndex = 3;
			this.WMObexStop.Text = "پرشین بلو دریافت می کند";
			// 
			// WMObexStart
			// 
			this.WMObexStart.Dock = System.Windows.Forms.DockStyle.Top;
			this.WMObexStart.Location = new System.Drawing.Point(0, 112);
			this.WMObexStart.Name = "WMObexStart";
			this.WMObexStart.Size = new System.Drawing.Size(240, 20);
			this.WMObexStart.TabIndex = 2;
			this.WMObexStart.TabStop = false;
			this.WMObexStart.Text = "ویندوز دریافت می کند";
			// 
			// ObexServiceLabel
			// 
			this.ObexServiceLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ObexServiceLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
			this.ObexServiceLabel.Location = new System.Drawing.Point(0, 92);
			this.ObexServiceLabel.Name = "ObexServiceLabel";
			this.ObexServiceLabel.Size = new System.Drawing.Size(240, 20);
			this.ObexServiceLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// WMObexServiceState
			// 
			this.WMObexServiceState.Dock = System.Windows.Forms.DockStyle.Top;
			this.WMObexServiceState.Location = new System.Drawing.Point(0, 0);
			this.WMObexServiceState.Name = "WMObexServiceState";
			this.WMObexServiceState.Size = new System.Drawing.Size(240, 92);
			this.WMObexServiceState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// SettingTab
			// 
			this.SettingTab.Controls.Add(this.LanguagePanel);
			this.SettingTab.Location = new System.Drawing.Point(0, 0);
			this.SettingTab.Name = "SettingTab";
			this.SettingTab.Size = new System.Drawing.Size(240, 245);
			this.SettingTab.Text = "تنظیمات";
			// 
			// LanguagePanel
			// 
			this.LanguagePanel.Controls.Add(this.ConfirmToSaveFiles);
			this.LanguagePanel.Controls.Add(this.ApplySetting);
			this.LanguagePanel.Controls.Add(this.LanguageCombo);
			this.LanguagePanel.Controls.Add(this.LanguageLabel);
			this.LanguagePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.LanguagePanel.Location = new System.Drawing.Point(0, 0);
			this.LanguagePanel.Name = "LanguagePanel";
			this.LanguagePanel.Size = new System.Drawing.Size(240, 98);
			// 
			// ConfirmToSaveFiles
			// 
			this.ConfirmToSaveFiles.Dock = System.Windows.Forms.DockStyle.Top;
			this.ConfirmToSaveFiles.Location = new System.Drawing.Point(0, 42);
			this.ConfirmToSaveFiles.Name = "ConfirmToSaveFiles";
			this.ConfirmToSaveFiles.Size = new System.Drawing.Size(240, 20);
			this.ConfirmToSaveFiles.TabIndex = 7;
			this.ConfirmToSaveFiles.Text = "تایید فایل ها برای ذخیره";
			// 
			// ApplySetting
			// 
			this.ApplySetting.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.ApplySetting.Location = new System.Drawing.Point(7, 68);
			this.ApplySetting.Name = "ApplySetting";
			this.ApplySetting.Size = new System.Drawing.Size(72, 20);
			this.ApplySetting.TabIndex = 2;
			this.ApplySetting.Text = "اعمال";
			this.ApplySetting.Click += new System.EventHandler(this.ApplySetting_Click);
			// 
			// LanguageCombo
			// 
			this.LanguageCombo.Dock = System.Windows.Forms.DockStyle.Top;
			this.LanguageCombo.Location = new System.Drawing.Point(0, 20);
			this.LanguageCombo.Name = "LanguageCombo";
			this.LanguageCombo.Size = new System.Drawing.Size(240, 22);
			this.LanguageCombo.TabIndex = 1;
			// 
			// LanguageLabel
			// 
			this.LanguageLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.LanguageLabel.Location = new System.Drawing.Point(0, 0);
			this.LanguageLabel.Name = "LanguageLabel";
			this.LanguageLabel.Size = new System.Drawing.Size(240, 20);
			this.LanguageLabel.Text = "زبان";
			this.LanguageLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// AboutTab
			// 
			this.AboutTab.Controls.Add(this.DevEmail);
			this.AboutTab.Controls.Add(this.VersionLabel);
			this.AboutTab.Controls.Add(this.ContactLabel);
			this.AboutTab.Controls.Add(this.LogoLabel);
			this.AboutTab.Controls.Add(this.AboutLogo);
			this.AboutTab.Location = new System.Drawing.Point(0, 0);
			this.AboutTab.Name = "AboutTab";
			this.AboutTab.Size = new System.Drawing.Size(240, 245);
			this.AboutTab.Text = "درباره";
			// 
			// DevEmail
			// 
			this.DevEmail.Dock = System.Windows.Forms.DockStyle.Top;
			this.DevEmail.Location = new System.Drawing.Point(0, 160);
			this.DevEmail.Name = "DevEmail";
			this.DevEmail.Size = new System.Drawing.Size(240, 20);
			this.DevEmail.TabIndex = 4;
			this.DevEmail.Text = "developer@mail.example";
			this.DevEmail.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// VersionLabel
			// 
			this.VersionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.VersionLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(192)), ((System.Byte)(0)));
			this.VersionLabel.Location = new System.Drawing.Point(0, 140);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(240, 20);
			this.VersionLabel.Text = "نسخه : 2.1";
			this.VersionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// ContactLabel
			// 
			this.ContactLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ContactLabel.ForeColor = System.Drawing.Color.Blue;
			this.ContactLabel.Location = new System.Drawing.Point(0, 120);
			this.ContactLabel.Name = "ContactLabel";
			this.ContactLabel.Size = new System.Drawing.Size(240, 20);
			this.ContactLabel.Text = "تماس : 15550100000";
			this.ContactLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LogoLabel
			// 
			this.LogoLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.LogoLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255)));
			this.LogoLabel.Location = new System.Drawing.Point(0, 100);
			this.LogoLabel.Name = "LogoLabel";
			this.LogoLabel.Size = new System.Drawing.Size(240, 20);
			this.LogoLabel.Text = "Developer : Sample Developer ©";
			this.LogoLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// AboutLogo
			// 
			this.AboutLogo.Dock = System.Windows.Forms.DockStyle.Top;
			this.AboutLogo.Image = ((System.Drawing.Image)(resources.GetObject("AboutLogo.Image")));
			this.AboutLogo.Location = new System.Drawing.Point(0, 0);
			this.AboutLogo.Name = "AboutLogo";
			this.AboutLogo.Size = new System.Drawing.Size(240, 100);
			this.AboutLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// MainBlueMenu
			// 
			this.MainBlueMenu.Text = "ارسال";
			this.MainBlueMenu.Click += new System.EventHandler(this.SendFileMenu_Click);
			// 
			// ExitMenu
			// 
			this.ExitMenu.Text = "خروج";
			this.ExitMenu.Click += new System.EventHandler(this.ExitMenu_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.MainBlueMenu);
			this.mainMenu1.MenuItems.Add(this.ExitMenu);
			// 
			// LogoImageList
			// 
			this.LogoImageList.ImageSize = new System.Drawing.Size(80, 80);
			this.LogoImageList.Images.Clear();
			this.LogoImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.LogoImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.LogoImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
			this.LogoImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
			this.LogoImageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
			// 
			// SendFileTimer
			// 
			this.SendFileTimer.Interval = 1000;
			this.SendFileTimer.Tick += new System.EventHandler(this.SendFileTimer_Tick);
			// 
			// SaveRulesTab
			// 
			this.SaveRulesTab.Controls.Add(this.UpdateRulePanel);
			this.SaveRulesTab.Controls.Add(this.RulesPanel);
			this.SaveRulesTab.Location = new System.Drawing.Point(0, 0);
			this.SaveRulesTab.Name = "SaveRulesTab";
			this.SaveRulesTab.Size = new System.Drawing.Size(240, 245);
			this.SaveRulesTab.Text = "قوانین ذخیره";
			// 
			// RulesHolder
			// 
			this.RulesHolder.Columns.Add(this.ExtenstionCol);
			this.RulesHolder.Columns.Add(this.PathCol);
			this.RulesHolder.Dock = System.Windows.Forms.DockStyle.Top;
			this.RulesHolder.FullRowSelect = true;
			this.RulesHolder.Location = new System.Drawing.Point(0, 0);
			this.RulesHolder.Name = "RulesHolder";
			this.RulesHolder.Size = new System.Drawing.Size(240, 70);
			this.RulesHolder.TabIndex = 0;
			this.RulesHolder.View = System.Windows.Forms.View.Details;
			this.RulesHolder.SelectedIndexChanged += new System.EventHandler(this.RulesHolder_SelectedIndexChanged);
			// 
			// ExtenstionCol
			// 
			this.ExtenstionCol.Text = "پسوند";
			this.ExtenstionCol.Width = 60;
			// 
			// PathCol
			// 
			this.PathCol.Text = "مسیر";
			this.PathCol.Width = 138;
			// 
			// RulesPanel
			// 
			this.RulesPanel.BackColor = System.Drawing.Color.SeaShell;
			this.RulesPanel.Controls.Add(this.RemoveRule);
			this.RulesPanel.Controls.Add(this.RulesHolder);
			this.RulesPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.RulesPanel.Location = new System.Drawing.Point(0, 0);
			this.RulesPanel.Name = "RulesPanel";
			this.RulesPanel.Size = new System.Drawing.Size(240, 106);
			// 
			// AddRule
			// 
			this.AddRule.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.AddRule.Location = new System.Drawing.Point(3, 87);
			this.AddRule.Name = "AddRule";
			this.AddRule.Size = new System.Drawing.Size(72, 20);
			this.AddRule.TabIndex = 1;
			this.AddRule.Text = "افزودن";
			this.AddRule.Click += new System.EventHandler(this.AddRule_Click);
			// 
			// RemoveRule
			// 
			this.RemoveRule.Enabled = false;
			this.RemoveRule.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.RemoveRule.Location = new System.Drawing.Point(3, 76);
			this.RemoveRule.Name = "RemoveRule";
			this.RemoveRule.Size = new System.Drawing.Size(72, 20);
			this.RemoveRule.TabIndex = 2;
			this.RemoveRule.Text = "حذف";
			this.RemoveRule.Click += new System.EventHandler(this.RemoveRule_Click);
			// 
			// UpdateRulePanel
			// 
			this.UpdateRulePanel.Controls.Add(this.PathBox);
			this.UpdateRulePanel.Controls.Add(this.PathLabel);
			this.UpdateRulePanel.Controls.Add(this.ExtenstionBox);
			this.UpdateRulePanel.Controls.Add(this.BrowseRule);
			this.UpdateRulePanel.Controls.Add(this.ExtenstionLabel);
			this.UpdateRulePanel.Controls.Add(this.AddRule);
			this.UpdateRulePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.UpdateRulePanel.Location = new System.Drawing.Point(0, 106);
			this.UpdateRulePanel.Name = "UpdateRulePanel";
			this.UpdateRulePanel.Size = new System.Drawing.Size(240, 113);
			// 
			// ExtenstionLabel
			// 
			this.ExtenstionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ExtenstionLabel.Location = new System.Drawing.Point(0, 0);
			this.ExtenstionLabel.Name = "ExtenstionLabel";
			this.ExtenstionLabel.Size = new System.Drawing.Size(240, 21);
			this.ExtenstionLabel.Text = "پسوند:";
			this.ExtenstionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// BrowseRule
			// 
			this.BrowseRule.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.BrowseRule.Location = new System.Drawing.Point(81, 87);
			this.BrowseRule.Name = "BrowseRule";
			this.BrowseRule.Size = new System.Drawing.Size(72, 20);
			this.BrowseRule.TabIndex = 3;
			this.BrowseRule.Text = "یافتن...";
			this.BrowseRule.Click += new System.EventHandler(this.BrowseRule_Click);
			// 
			// ExtenstionBox
			// 
			this.ExtenstionBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.ExtenstionBox.Location = new System.Drawing.Point(0, 21);
			this.ExtenstionBox.Name = "ExtenstionBox";
			this.ExtenstionBox.Size = new System.Drawing.Size(240, 21);
			this.ExtenstionBox.TabIndex = 4;
			// 
			// PathLabel
			// 
			this.PathLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.PathLabel.Location = new System.Drawing.Point(0, 42);
			this.PathLabel.Name = "PathLabel";
			this.PathLabel.Size = new System.Drawing.Size(240, 21);
			this.PathLabel.Text = "مسیر:";
			this.PathLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// PathBox
			// 
			this.PathBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.PathBox.Location = new System.Drawing.Point(0, 63);
			this.PathBox.Name = "PathBox";
			this.PathBox.Size = new System.Drawing.Size(240, 21);
			this.PathBox.TabIndex = 7;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.MainTabControl);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "بلوتوث";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.MainTabControl.ResumeLayout(false);
			this.MainTab.ResumeLayout(false);
			this.BlueToothStatusPanel.ResumeLayout(false);
			this.LogoAndStatusPanel.ResumeLayout(false);
			this.SendFileTab.ResumeLayout(false);
			this.ToolBarPanel.ResumeLayout(false);
			this.ReciTab.ResumeLayout(false);
			this.SettingTab.ResumeLayout(false);
			this.LanguagePanel.ResumeLayout(false);
			this.AboutTab.ResumeLayout(false);
			this.SaveRulesTab.ResumeLayout(false);
			this.RulesPanel.ResumeLayout(false);
			this.UpdateRulePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	
		

		/// <summary>
		/// Replaces the designer texts with strings looked up by index, so it must run after
		/// LanguageEngine.LoadCurrentLanguage. Some indexes are shared: 4 labels all three apply
		/// buttons, 9 both add buttons, 11 both remove buttons, and 59 and 60 both the rule column
		/// headers and the rule labels.
		/// </summary>
		private void LoadInterFace() {
			this.Text						= LanguageEngine.GetLanguageKeyByIndex(	0);
			this.EnableStatus.Text			= LanguageEngine.GetLanguageKeyByIndex( 1);
			this.VisibleStatus.Text			= LanguageEngine.GetLanguageKeyByIndex( 2);
			this.DisableStatus.Text			= LanguageEngine.GetLanguageKeyByIndex( 3);
			this.ChangeBluetoothStatusButton.Text = LanguageEngine.GetLanguageKeyByIndex(4);
			this.ApplySetting.Text = LanguageEngine.GetLanguageKeyByIndex(4);
			this.MainTab.Text = LanguageEngine.GetLanguageKeyByIndex(0);
			this.SendFileTab.Text = LanguageEngine.GetLanguageKeyByIndex(5);
			this.FileNameCol.Text = LanguageEngine.GetLanguageKeyByIndex(6);
			this.FileSizeCol.Text = LanguageEngine.GetLanguageKeyByIndex(7);
			this.FileStatusCol.Text = LanguageEngine.GetLanguageKeyByIndex(8);
			this.AddNewFileItems.Text = LanguageEngine.GetLanguageKeyByIndex(9);
			this.RemoveAllFileItems.Text = LanguageEngine.GetLanguageKeyByIndex(10);
			this.RemoveSelectedFileItem.Text = LanguageEngine.GetLanguageKeyByIndex(11);
			this.CancelSendProcess.Text = LanguageEngine.GetLanguageKeyByIndex(12);
			this.SettingTab.Text = LanguageEngine.GetLanguageKeyByIndex(13);
			this.LanguageLabel.Text = LanguageEngine.GetLanguageKeyByIndex(14);
			// Only the caption before the colon is localized; the text after it is fixed.
			this.ContactLabel.Text = String.Format("{0}:+15550100000",LanguageEngine.GetLanguageKeyByIndex(17));
			this.VersionLabel.Text = String.Format("{0}: 2.1",LanguageEngine.GetLanguageKeyByIndex(18));
			this.AboutTab.Text = LanguageEngine.GetLanguageKeyByIndex(19);
			this.MainBlueMenu.Text = LanguageEngine.GetLanguageKeyByIndex(20);
			this.ExitMenu.Text = LanguageEngine.GetLanguageKeyByIndex(21);
			this.ReciTab.Text = LanguageEngine.GetLanguageKeyByIndex(41);
			this.ApplyObexService.Text = LanguageEngine.GetLanguageKeyByIndex(4);
			this.WMObexStart.Text = LanguageEngine.GetLanguageKeyByIndex(42);
			this.WMObexStop.Text = LanguageEngine.GetLanguageKeyByIndex(43);
			this.ConfirmToSaveFiles.Text = LanguageEngine.GetLanguageKeyByIndex(46);
			this.SaveRulesTab.Text = LanguageEngine.GetLanguageKeyByIndex(58);
			this.ExtenstionCol.Text = LanguageEngine.GetLanguageKeyByIndex(59);
			this.PathCol.Text = LanguageEngine.GetLanguageKeyByIndex(60);
			this.RemoveRule.Text = LanguageEngine.GetLanguageKeyByIndex(11);
			this.ExtenstionLabel.Text = LanguageEngine.GetLanguageKeyByIndex(59);
			this.PathLabel.Text = LanguageEngine.GetLanguageKeyByIndex(60);
			this.AddRule.Text = LanguageEngine.GetLanguageKeyByIndex(9);
			this.BrowseRule.Text = LanguageEngine.GetLanguageKeyByIndex(45);
		}



		/// <summary>
		/// Lists every .lng file in the folder from RegistryEngine.GetLanguageFilePath and adds its
		/// name without the extension, so a file such as English.lng appears as English. The entry
		/// equal to the saved language setting is selected, and the first entry is selected when
		/// none matches.
		/// </summary>
		private void LanguageFiles() {
			string LastSavedLanguage = RegistryEngine.GetSetting("language");
			string MyLanguageName = string.Empty;
			string FilePath = RegistryEngine.GetLanguageFilePath();
			string[] Files = Directory.GetFiles(FilePath, "*.lng");
			int Id = 0;
			int SelectedId= 0;
			foreach (string OneFile in Files) {
				MyLanguageName = Path.GetFileName(OneFile).Replace(".lng", "");
				// The comparison is exact and case-sensitive.
				if (MyLanguageName == LastSavedLanguage) SelectedId = Id;
				LanguageCombo.Items.Add(MyLanguageName);
				Id++;
			}
			LanguageCombo.SelectedIndex = SelectedId;
		}

		/// <summary>
		/// Stops the service, blocks for up to ten seconds until it reports Stopped, then releases
		/// the controller.
		/// </summary>
		private void StopDefaultOBEXService() {
			ServiceController OBEXService = new ServiceController("OBX0:");
			OBEXService.Stop();
			WaitForOBEXService(OBEXService, ServiceControllerStatus.Stopped);
			OBEXService.Close();
		}

		/// <summary>
		/// This blocks the UI thread, polling once a second until the service reports Wanted, for
		/// ten seconds at most; the caller then reads whatever state the service reports.
		/// </summary>
		private void WaitForOBEXService(ServiceController OBEXService, ServiceControllerStatus Wanted) {
			int Waited = 0;
			// Because & evaluates both sides, Waited is incremented on every check, so there are
			// at most ten sleeps.
			while ((OBEXService.Status != Wanted) & (Waited++ < 10)) {
				System.Threading.Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// The language list, the loaded language and the interface texts come first, so that every
		/// later message uses the chosen language.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e) {
			// A rules file that does not exist yet is created by CreateDefaultRulesFile, which
			// adds its table to this DataSet, so the set must exist before LoadRules runs.
			RulesSet = new DataSet();
			LanguageFiles();
			LanguageEngine.LoadCurrentLanguage();
			LoadInterFace();
			if (RegistryEngine.GetSetting("confirmtosave") == "1")
				this.ConfirmToSaveFiles.Checked = true;
			else
				this.ConfirmToSaveFiles.Checked = false;
				
				
			this.ProtocolCombo.Visible = false;
			this.Controls.Add(this.ProtocolCombo);
			// A folder queues its top-level files, a single file becomes one row, and any other
			// path only shows status text 22.
			if (this.MyCommandLineARGS.Length > 0) {
				if(Directory.Exists(MyCommandLineARGS)) {
					LoadFilesInFileList(MyCommandLineARGS);
					TotalJobs = SelectedFilesList.Items.Count;
					CurrentIndex = 0;
					ProcessedJobs = 0;
					// The current mode is saved before a powered-off radio is made connectable, so
					// MainForm_Closing can put it back.
					CurrentState = InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode;
					if (CurrentState == RadioMode.PowerOff)
						InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = RadioMode.Connectable;
					IsInArgumentMode = true;
					// This only starts the first put. The rest of Load, including the status and
					// rule refresh below, runs while the transfer continues on another thread.
					DoNextFile();
				}
				else if(File.Exists(MyCommandLineARGS)) {
					ListViewItem FileItem = new ListViewItem();
					FileInfo temp = new FileInfo(MyCommandLineARGS);
					FileItem.Text = temp.Name;
					// Integer division rounds down: 1536 bytes shows as "1 Kb", and anything under
					// 1024 bytes shows as "0 Kb".
					long Length = temp.Length / 1024;
					FileItem.SubItems.Add(Length.ToString() + " Kb");
					FileItem.SubItems.Add(LanguageEngine.GetLanguageKeyByIndex(22));
					FileItem.SubItems.Add(temp.FullName);
					SelectedFilesList.Items.Add(FileItem);
					
					TotalJobs = SelectedFilesList.Items.Count;
					CurrentIndex = 0;
					ProcessedJobs = 0;
					CurrentState = InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode;
					if (CurrentState == RadioMode.PowerOff)
						InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = RadioMode.Connectable;
					IsInArgumentMode = true;
					DoNextFile();
				}
				else {
					SearchStatusMessage.Text =  LanguageEngine.GetLanguageKeyByIndex(22);
				}
			}
			GetBlueToothStatus();
			GetOBEXServiceState();
			LoadRules();
		}

		/// <summary>
		/// Only the Running and Stopped states update the picture, the label and the radio buttons;
		/// any other reported state leaves them as they were.
		/// </summary>
		private void GetOBEXServiceState() {
			ServiceController OBEXService = new ServiceController("OBX0:");
			switch (OBEXService.Status) {
				case ServiceControllerStatus.Running:
					WMObexServiceState.Image = LogoImageList.Images[3];
					ObexServiceLabel.Text = String.Format("{0}:{1}",LanguageEngine.GetLanguageKeyByIndex(8),LanguageEngine.GetLanguageKeyByIndex(3));
					WMObexStart.Checked = true;
				break;
				case ServiceControllerStatus.Stopped:
					WMObexServiceState.Image = LogoImageList.Images[4];
					ObexServiceLabel.Text = String.Format("{0}:{1}",LanguageEngine.GetLanguageKeyByIndex(8),LanguageEngine.GetLanguageKeyByIndex(1));
					WMObexStop.Checked = true;
				break;
			}
			OBEXService.Close();
		}

		/// <summary>
		/// Shows the radio mode as text, image and checked option, and enables the send menu only
		/// when the radio is not powered off. A mode outside the three cases leaves these
		/// unchanged, but the device name line is always refreshed.
		/// </summary>
		private void GetBlueToothStatus() {
			switch (InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode) {
				case RadioMode.Connectable:
					BlueToothStatus.Text = String.Format("{0}:{1}",LanguageEngine.GetLanguageKeyByIndex(8),LanguageEngine.GetLanguageKeyByIndex(1));
					BlueToothLogo.Image = LogoImageList.Images[0];
					this.EnableStatus.Checked = true;
					this.MainBlueMenu.Enabled = true; 
					break;
				case RadioMode.Discoverable:
					BlueToothStatus.Text = String.Format("{0}:{1}",LanguageEngine.GetLanguageKeyByIndex(8),LanguageEngine.GetLanguageKeyByIndex(2));
					BlueToothLogo.Image = LogoImageList.Images[1];
					this.VisibleStatus.Checked = true;
					this.MainBlueMenu.Enabled = true;
					break;
				case RadioMode.PowerOff:
					BlueToothStatus.Text = String.Format("{0}:{1}",LanguageEngine.GetLanguageKeyByIndex(8),LanguageEngine.GetLanguageKeyByIndex(3));
					BlueToothLogo.Image = LogoImageList.Images[2];
					this.MainBlueMenu.Enabled = false;
					this.DisableStatus.Checked = true;
					break;
			}
			BlueToothName.Text = LanguageEngine.GetLanguageKeyByIndex(24) + ": " + InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Name;
		}

		private void SelectedFileToSend_TextChanged(object sender, System.EventArgs e) {
		
		}

		/// <summary>
		/// Always switches to the send tab, and only starts a put while ProcessedJobs &lt;
		/// TotalJobs. It disables list editing and shows the cancel button until EndSendTimer or
		/// the catch block restores them.
		/// </summary>
		private void DoNextFile() {
			MainTabControl.SelectedIndex = 1;
			if (ProcessedJobs < TotalJobs) {
				AddNewFileItems.Enabled = false;
				RemoveAllFileItems.Enabled = false;
				RemoveSelectedFileItem.Enabled = false;
				CancelSendProcess.Visible = true;
				ObexRequestState state = new ObexRequestState();
				string MyFileName = SelectedFilesList.Items[CurrentIndex].Text;			
				try {
				state.m_FileStream = new FileStream(SelectedFilesList.Items[CurrentIndex].SubItems[3].Text, FileMode.Open, FileAccess.Read);
				state.m_ProgressStream = new ReadProgressStream(state.m_FileStream);
				state.m_ProgressStream.SetTotalReadLength(state.m_FileStream.Length);
				state.m_Connection = new GuiObexSessionConnection(this.ProtocolCombo.SelectedProtocol, false, this.SearchStatusMessage);
				state.m_Connection.ObexBufferSize = 2028;
				state.m_Connection.MaxSendSize = 2028;
				// For a queue of three files, index 0 connects and records the address, and
				// indices 1 and 2 are handed that address and told a connection was made before.
				if (CurrentIndex > 0) {
					state.m_Connection.IsConnectedBefore = true;
					state.m_Connection.RemoteBlueAddress = RemoteBlue;
				}
				else {
					state.m_Connection.IsConnectedBefore = false;
				}
					state.m_Connection.Connect();
					// Saved after each connect, so the following files go to whatever device this
					// connection reports.
					RemoteBlue = state.m_Connection.RemoteBlueAddress;
					ObexClientSession Session = state.m_Connection.ObexClientSession;
					// The timer must hold the progress stream before the put begins, since each
					// tick reads MyProgressStream.
					StartSendTimer(state);
					// PutFrom runs through the delegate's BeginInvoke on a pool thread, with the
					// list text as the object name and the file length. The state object comes
					// back to PutComplete as AsyncState.
					state.m_PutCaller = new PutFromNtiCaller(new delegatePutFromNtiCaller(Session.PutFrom));
					AsyncCallback PutCompleteCallback = new AsyncCallback(PutComplete);
					state.m_PutCaller.BeginInvoke(state.m_ProgressStream, MyFileName, null, state.m_FileStream.Length, PutCompleteCallback, state);
				}
				catch {
					// On a file that cannot be opened or a failed connect the whole run is abandoned
					// and the counters are reset.
					// The remove button stays disabled until the selection changes again.
					SearchStatusMessage.Text =  LanguageEngine.GetLanguageKeyByIndex(25);
					state.Dispose();
					ProcessedJobs = 0;
					CurrentIndex = 0;
					TotalJobs = 0;
					AddNewFileItems.Enabled = true;
					RemoveAllFileItems.Enabled = true;
					TotalFileProgressBar.Value = 0;
					CancelSendProcess.Visible = false;
				}

			}
		}

		/// <summary>
		/// Sends the whole list from the first row. With an empty list TotalJobs is 0, so
		/// DoNextFile only switches tabs.
		/// </summary>
		private void SendFileMenu_Click(object sender, System.EventArgs e) {
			TotalJobs = SelectedFilesList.Items.Count;
			CurrentIndex = 0;
			ProcessedJobs = 0;
			DoNextFile();
		}
		
		/// <summary>
		/// Radio controls and the send menu stay disabled during a transfer; EndSendTimer
		/// re-enables the panel, and its call to GetBlueToothStatus re-enables the menu.
		/// </summary>
		private void StartSendTimer(ObexRequestState state) {
			BlueToothStatusPanel.Enabled = false;
			MainBlueMenu.Enabled = false;
			MyProgressStream = state.m_ProgressStream;
			SendFileTimer.Enabled = true;
			// The elapsed time and the speed restart for every file, not for the whole queue.
			ElapsedSeconds = 0;
			PreviousReadLength = 0;
		}
		
		/// <summary>
		/// The order matters here. The current row must be marked with key 27, or key 25 when its
		/// put failed, before CurrentIndex is incremented, otherwise the status lands on the next row.
		/// </summary>
		private void EndSendTimer(bool Sent) {
			// The timer is stopped before MyProgressStream is cleared, so no tick runs against a
			// null stream.
			SendFileTimer.Enabled = false;
			GetBlueToothStatus();
			BlueToothStatusPanel.Enabled = true;
			SendDetail.Text = string.Empty;
			SendProgressBar.Value = 0;
			SearchStatusMessage.Text =  LanguageEngine.GetLanguageKeyByIndex(26);
			SendPercentageLabel.Text = string.Empty;
			MyProgressStream = null;
			SelectedFilesList.Items[CurrentIndex].SubItems[2].Text = LanguageEngine.GetLanguageKeyByIndex(Sent ? 27 : 25);
			ProcessedJobs++;
			CurrentIndex++;
			// Example: with three files, after the first EndSendTimer ProcessedJobs is 1 and
			// CurrentIndex is 1, so the next file starts. After a cancel both counters are 0, so 1
			// < 0 fails and the queue resets after the current file.
			if (ProcessedJobs < TotalJobs) {
				DoNextFile();
			}
			else {
				ProcessedJobs = 0;
				CurrentIndex = 0;
				TotalJobs = 0;
				AddNewFileItems.Enabled = true;
				RemoveAllFileItems.Enabled = true;
				TotalFileProgressBar.Value = 0;
				CancelSendProcess.Visible = false;
			}
		}
		
		/// <summary>
		/// Called on the thread that finished the put. Invoke runs this same method again on the UI
		/// thread with the same result and blocks until it returns, so the else branch, with its
		/// control updates, runs only on the UI thread.
		/// </summary>
		private void PutComplete(IAsyncResult ar) {			
			ObexRequestState state = (ObexRequestState)ar.AsyncState;	
			if (this.InvokeRequired)
			{
				Debug.WriteLine("InvokeRequired.");
				AsyncCallback PutCompleteCallback = new AsyncCallback(PutComplete);
				this.Invoke(PutCompleteCallback, new object[] { ar });
			}
			else
			{
				bool Sent = true;
				try {
					try {
						// A failed put is not marked as sent. The finally block still disposes
						// the state and calls EndSendTimer, which marks the item and moves on to
						// the next queued file.
						state.m_PutCaller.EndInvoke(ar);
					}
					catch {
						Sent = false;
					}

				}
				finally {
					state.Dispose();			
					EndSendTimer(Sent);	
				}
			}
		}

		/// <summary>
		/// Split always returns at least one element. The result is the text after the last
		/// backslash, for example "a.jpg" from "\Docs\a.jpg", or the whole string when there is no
		/// backslash.
		/// </summary>
		private string GetFileName(string FullPath) {
			string[] Parts = FullPath.Split('\\');
			if (Parts.Length > 0)
				return Parts[Parts.Length - 1];
			else
				return FullPath;
		}

		private void ExitMenu_Click(object sender, System.EventArgs e) {
			Application.Exit();
		}
		
		/// <summary>
		/// The parts are not zero-padded. For example, 3725 seconds gives 1 hour, 125 seconds left
		/// over → "1:2:5".
		/// </summary>
		private string CreateTimeStap(int Seconds) {
			int hours = Seconds / 3600;
			int remainder = Seconds % 3600;
			int minutes = remainder / 60;
			int sec = remainder % 60;
			return String.Format("{0}:{1}:{2}",hours.ToString(),minutes.ToString(),sec.ToString());
		}

		/// <summary>
		/// Sizes are whole KB. Example: read 300 now and 200 at the last tick, total 1000, so the
		/// speed is 100 and (1000-300)/100 gives 7 seconds left. A speed of 0 shows text 31
		/// instead. The overall bar counts only finished files, so 1 of 4 done gives 25.
		/// </summary>
		private void SendFileTimer_Tick(object sender, System.EventArgs e) {
			
			long MyReadLength = MyProgressStream.ReadLength / 1024;
			long MyTotalLength = MyProgressStream.Length / 1024;
			// Placeholder order {0} {2} {3} {1} {2} puts text 28 after both numbers and text 29
			// between them.
			SendDetail.Text = String.Format("{0} {2} {3} {1} {2}",MyReadLength.ToString(),MyTotalLength.ToString(),LanguageEngine.GetLanguageKeyByIndex(28),LanguageEngine.GetLanguageKeyByIndex(29));
			long CurrentSpeed = MyReadLength - PreviousReadLength;
			
			SendPercentageLabel.Text = String.Format("{2}: {0}% - {3}: {1} {4}",((int)MyProgressStream.ReadPercentage).ToString(),CurrentSpeed.ToString(),LanguageEngine.GetLanguageKeyByIndex(27),LanguageEngine.GetLanguageKeyByIndex(30),LanguageEngine.GetLanguageKeyByIndex(28));
			SelectedFilesList.Items[CurrentIndex].SubItems[2].Text = ((int)MyProgressStream.ReadPercentage).ToString() + "%";
			if (TotalJobs > 0) {
				int TotalPercentage = (ProcessedJobs*100)/TotalJobs;
				if (TotalPercentage > 100) TotalPercentage = 100;
				TotalFileProgressBar.Value = TotalPercentage;
			}
			SendProgressBar.Value = (int)MyProgressStream.ReadPercentage;
			PreviousReadLength = MyReadLength;
			string TimeStamp = string.Empty;
			int RemainedSeconds = 0;
			if (CurrentSpeed > 0) {
				RemainedSeconds = (int)((MyTotalLength-MyReadLength)/CurrentSpeed);
				TimeStamp = CreateTimeStap(RemainedSeconds);
			}
			else {
				TimeStamp = LanguageEngine.GetLanguageKeyByIndex(31);
			}
			SearchStatusMessage.Text = String.Format("{2}: {0} - {3}: {1}",CreateTimeStap(ElapsedSeconds),TimeStamp,LanguageEngine.GetLanguageKeyByIndex(32),LanguageEngine.GetLanguageKeyByIndex(33));
			// Counted per tick, so it equals seconds only while the interval stays 1000 ms.
			ElapsedSeconds++;
		}

		/// <summary>
		/// Starts the picker in the saved last folder, or in the root when that folder no longer
		/// exists. A picked file adds one row; a picked folder adds its top-level files, and an
		/// empty selection adds nothing.
		/// </summary>
		private void AddNewFileItems_Click(object sender, System.EventArgs e) {
			string InitalPath = RegistryEngine.GetSetting("lastvisitedfolder");
			if (!Directory.Exists(InitalPath)) InitalPath = "\\";
			FileExplorer MyFileExplorer = new FileExplorer();
			MyFileExplorer.CurrentPath = InitalPath;
			if (MyFileExplorer.ShowDialog() == DialogResult.OK) {
				if (MyFileExplorer.SelectedFilePath.Length > 0) {
					if (!MyFileExplorer.SelectedIsFolder) {
						ListViewItem FileItem = new ListViewItem();
						FileInfo temp = new FileInfo(MyFileExplorer.SelectedFilePath);
						FileItem.Text = temp.Name;
						long Length = temp.Length / 1024;
						FileItem.SubItems.Add(Length.ToString() + " Kb");
						FileItem.SubItems.Add(LanguageEngine.GetLanguageKeyByIndex(22));
						FileItem.SubItems.Add(temp.FullName);
						SelectedFilesList.Items.Add(FileItem);
					}
					else {
						LoadFilesInFileList(MyFileExplorer.SelectedFilePath);
					}
				}
			}
			MyFileExplorer.Dispose();
		}

		/// <summary>
		/// Directory.GetFiles does not recurse into subfolders. On an exception the message is
		/// shown and any rows already added stay in the list.
		/// </summary>
		private void LoadFilesInFileList(string FolderPath) {
			try {
				string[] AllFiles= Directory.GetFiles(FolderPath);
				foreach (string FilePath in AllFiles) {
					ListViewItem FileItem = new ListViewItem();
					FileInfo temp = new FileInfo(FilePath);
					FileItem.Text = temp.Name;
					long Length = temp.Length / 1024;
					FileItem.SubItems.Add(Length.ToString() + " Kb");
					FileItem.SubItems.Add( LanguageEngine.GetLanguageKeyByIndex(22));
					FileItem.SubItems.Add(temp.FullName);
					SelectedFilesList.Items.Add(FileItem);
				}
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message);
			}
		}

		private void SelectedFilesList_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Rows stay while a queue is sent, which disables Add... until it ends.
			if ((SelectedFilesList.SelectedIndices.Count > 0) & AddNewFileItems.Enabled) {
				RemoveSelectedFileItem.Enabled = true;
			}
			else {
				RemoveSelectedFileItem.Enabled = false;
			}
		}

		private void RemoveSelectedFileItem_Click(object sender, System.EventArgs e) {
			// Removes only the first selected row; the button is enabled only while a row is
			// selected and no send is running.
			SelectedFilesList.Items.Remove(SelectedFilesList.Items[SelectedFilesList.SelectedIndices[0]]);
		}

		private void RemoveAllFileItems_Click(object sender, System.EventArgs e) {
			// The list is cleared only when the user answers Yes.
			if (MessageBox.Show(LanguageEngine.GetLanguageKeyByIndex(34),LanguageEngine.GetLanguageKeyByIndex(35) , MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) ==
				System.Windows.Forms.DialogResult.Yes)
				SelectedFilesList.Items.Clear();
		}

		/// <summary>
		/// The running put is not interrupted. Zeroing both counters makes EndSendTimer finish the
		/// queue after the current file, and it also makes the tick skip the overall bar.
		/// </summary>
		private void CancelSendProcess_Click(object sender, System.EventArgs e) {
			ProcessedJobs = 0;
			TotalJobs = 0;
		}

		/// <summary>
		/// The three options are exclusive, so at most one assignment runs; the refresh then shows
		/// the mode the radio actually reports.
		/// </summary>
		private void ChangeBluetoothStatusButton_Click(object sender, System.EventArgs e) {
			if (this.EnableStatus.Checked) InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = RadioMode.Connectable;
			if (this.VisibleStatus.Checked) InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = RadioMode.Discoverable;
			if (this.DisableStatus.Checked) InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = RadioMode.PowerOff;
			GetBlueToothStatus();
		}

		/// <summary>
		/// The radio mode is restored only after a command-line run; interactive changes are kept.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (IsInArgumentMode) {
				InTheHand.Net.Bluetooth.BluetoothRadio.PrimaryRadio.Mode = CurrentState;
			}
		}

		/// <summary>
		/// The language is saved by its file name. The confirm option is stored as "1" or "0",
		/// which MainForm_Load compares with "1".
		/// </summary>
		private void ApplySetting_Click(object sender, System.EventArgs e) {
			if (this.LanguageCombo.SelectedIndex > -1) {
				 RegistryEngine.SaveSetting("language",this.LanguageCombo.SelectedItem.ToString());
				MessageBox.Show(LanguageEngine.GetLanguageKeyByIndex(40),"",MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			if (this.ConfirmToSaveFiles.Checked)
				RegistryEngine.SaveSetting("confirmtosave","1");
			else
				RegistryEngine.SaveSetting("confirmtosave","0");
		}

		/// <summary>
		/// Starts or stops the service as chosen, waits up to ten seconds, then re-reads its state.
		/// A state still pending after that leaves the tab showing what it showed before.
		/// </summary>
		private void ApplyObexService_Click(object sender, System.EventArgs e) {
			ServiceController OBEXService = new ServiceController("OBX0:");
			if (WMObexStart.Checked) {
				OBEXService.Start();
				WaitForOBEXService(OBEXService, ServiceControllerStatus.Running);
			}
			else {
				OBEXService.Stop();
				WaitForOBEXService(OBEXService, ServiceControllerStatus.Stopped);
			}
			OBEXService.Close();
			GetOBEXServiceState();
		}

		/// <summary>
		/// The rules file sits in the language folder and is created with one default rule when
		/// missing. Any exception is ignored, leaving the list as it was.
		/// </summary>
		private void LoadRules() {
			try {
				 // CreateDefaultRulesFile adds its table to the current RulesSet and writes it;
				 // the next line replaces that set with one read back from disk.
				 if (!File.Exists(RegistryEngine.GetLanguageFilePath() + "\\SaveRules.xml")) CreateDefaultRulesFile();
				 RulesSet = new DataSet();
				 RulesSet.ReadXml(RegistryEngine.GetLanguageFilePath() + "\\SaveRules.xml",XmlReadMode.ReadSchema);
				 RulesHolder.Items.Clear();
				 for (int i = 0; i < RulesSet.Tables[0].Rows.Count; i++) {
					ListViewItem Rule = new ListViewItem();
					Rule.Text = RulesSet.Tables[0].Rows[i].ItemArray[1].ToString();
					Rule.SubItems.Add(RulesSet.Tables[0].Rows[i].ItemArray[2].ToString());
					RulesHolder.Items.Add(Rule);
				 }
			}
			catch {
				
			}
		}

		/// <summary>
		/// Writing the schema lets ReadXml with ReadSchema restore the column types and the Id
		/// auto-increment.
		/// </summary>
		private void SaveRulesOnDisk() {
			RulesSet.WriteXml(RegistryEngine.GetLanguageFilePath() + "\\SaveRules.xml",XmlWriteMode.WriteSchema);
		}
		
		/// <summary>
		/// The default rule maps ".*" to the root folder. Id is left null in the array, so the
		/// AutoIncrement column supplies its value.
		/// </summary>
		private void CreateDefaultRulesFile() {
			 DataTable MyDataTable = new DataTable("Rules");
			 DataColumn Id = new DataColumn("Id", typeof(int));
			 Id.AutoIncrement = true;
			 MyDataTable.Columns.Add(Id);
			 MyDataTable.Columns.Add("Extension", typeof(string));
			 MyDataTable.Columns.Add("Path", typeof(string));
			 object[] Datas = new object[3];
			 Datas[1] = ".*";
			 Datas[2] = "\\";
			 MyDataTable.Rows.Add(Datas);
			 RulesSet.Tables.Add(MyDataTable);
			 SaveRulesOnDisk();
		}

		private void RulesHolder_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (RulesHolder.SelectedIndices.Count > 0) {
				RemoveRule.Enabled = true;
			}
			else {
				RemoveRule.Enabled = false;
			}
		}

		/// <summary>
		/// Both boxes must be non-empty, and the extension is stored in lower case. The file is
		/// saved and the list rebuilt from disk even when no row was added.
		/// </summary>
		private void AddRule_Click(object sender, System.EventArgs e) {
			if ((ExtenstionBox.Text.Length > 0) & (PathBox.Text.Length > 0)) {
				object[] Datas = new object[3];
				Datas[1] = ExtenstionBox.Text.ToLower();
				Datas[2] = PathBox.Text;
				RulesSet.Tables[0].Rows.Add(Datas);
			}
			SaveRulesOnDisk();
			LoadRules();
		}

		/// <summary>
		/// Opens a folder-only picker and copies the chosen folder into the path box; the rule is
		/// stored only by AddRule.
		/// </summary>
		private void BrowseRule_Click(object sender, System.EventArgs e) {
			FileExplorer MyFileExplorer = new FileExplorer();
			MyFileExplorer.ShowFolderOnly = true;
			string InitalPath = RegistryEngine.GetSetting("lastvisitedfolder");
			if (!Directory.Exists(InitalPath)) InitalPath = "\\";
			MyFileExplorer.CurrentPath = InitalPath;
			if (MyFileExplorer.ShowDialog() == DialogResult.OK) {
				PathBox.Text =  MyFileExplorer.SelectedFilePath;
			}
			MyFileExplorer.Dispose();
		}

		private void RemoveRule_Click(object sender, System.EventArgs e) {
			// Deletes every row whose extension and path both equal the selected item, so
			// duplicate rules are removed together, then saves and reloads the list.
			for (int i = 0; i< RulesSet.Tables[0].Rows.Count; i++) {
				if ((RulesSet.Tables[0].Rows[i].ItemArray[1].ToString() == RulesHolder.Items[RulesHolder.SelectedIndices[0]].Text) & (RulesSet.Tables[0].Rows[i].ItemArray[2].ToString() == RulesHolder.Items[RulesHolder.SelectedIndices[0]].SubItems[1].Text))
					RulesSet.Tables[0].Rows[i].Delete();
			}
			SaveRulesOnDisk();
			LoadRules();
		}
		
	}
}
