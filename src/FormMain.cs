/*
 * Main window that signs a user in, loads that user's follow relationships through TwCore, and
 * lists each account in a grouped, sortable list view. Control moves through WinForms timers.
 * Shown starts a launch timer that runs the login dialogs, then a verify timer polls isFinish,
 * which TwCore's events set. StartLoad then begins the fetch, and a polling timer calls EndLoad to
 * build the rows. EndLoad compares the fresh account table with saved follow info to fill the
 * Removed and New Followed groups, then starts a 10 ms timer that downloads small icons one at a
 * time from the shared lvis queue and caches them as PNG files. Selecting a row fills the bottom
 * panel and fetches a large icon on a thread-pool delegate, serialised by a mutex and a cancel
 * counter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Text;
using System.Windows.Forms;

namespace TORVETRO.Pochitter {
	public class FormMain : System.Windows.Forms.Form {
		/// <summary>
		/// Folder for cached icons, stored as "&lt;Id&gt;.png". EndLoad creates it under the
		/// executable's directory, and the clear-cache menu deletes it relative to the current
		/// directory, which EndLoad sets to that same directory.
		/// </summary>
		private const string ConstStringIconCacheFolder = "iconCache";
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Comparer attached to the list view in the constructor. Its per-column compare modes must
		/// stay in step with the 13 columns, and listViewShow_ColumnClick sets which column it
		/// compares.
		/// </summary>
		private ListViewItemSorter sorter = new ListViewItemSorter();
		private FormMain.ListViewEx listViewShow;
		private System.Windows.Forms.ColumnHeader columnHeaderScreenName;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderFollowers;
		private System.Windows.Forms.ColumnHeader columnHeaderFollowing;
		private System.Windows.Forms.ColumnHeader columnHeaderTweets;
		private System.Windows.Forms.ColumnHeader columnHeaderTweetsDay;
		private System.Windows.Forms.ColumnHeader columnHeaderCreate;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		/// <summary>
		/// Incremented on each pass through the launch loop and passed to every FormLogin created
		/// there.
		/// </summary>
		private int launchCount = 0;
		/// <summary>
		/// Groups created once with localized headers and added to the list view in the
		/// constructor; UpdateFollowInfo later rewrites each header with a count.
		/// </summary>
		private System.Windows.Forms.ListViewGroup listViewGroupLoginUser =
			new System.Windows.Forms.ListViewGroup(Properties.Resources.StringLoginUser, HorizontalAlignment.Left);
		private System.Windows.Forms.ListViewGroup listViewGroupRemoved =
			new System.Windows.Forms.ListViewGroup(Properties.Resources.StringRemoved, HorizontalAlignment.Left);
		private System.Windows.Forms.ListViewGroup listViewGroupNewFollowed =
			new System.Windows.Forms.ListViewGroup(Properties.Resources.StringNewFollowed, HorizontalAlignment.Left);
		private System.Windows.Forms.ListViewGroup listViewGroupEachFollow =
			new System.Windows.Forms.ListViewGroup(Properties.Resources.StringEachFollow, HorizontalAlignment.Left);
		private System.Windows.Forms.ListViewGroup listViewGroupFollowedOnly =
			new System.Windows.Forms.ListViewGroup(Properties.Resources.StringFollowingOnly, HorizontalAlignment.Left);
		private System.Windows.Forms.ListViewGroup listViewGroupFollowingOnly =
			new System.Windows.Forms.ListViewGroup(Properties.Resources.StringFollowedOnly, HorizontalAlignment.Left);
		private System.Windows.Forms.ListViewGroup listViewGroupUnknown =
			new System.Windows.Forms.ListViewGroup(Properties.Resources.StringUnknown, HorizontalAlignment.Left);
		private TwCore twCore;
		private System.Windows.Forms.ToolStrip toolStripMain;
		private System.Windows.Forms.ToolStripComboBox toolStripComboBoxSearchName;
		private System.Windows.Forms.ToolStripButton toolStripButtonRePochi;
		/// <summary>
		/// Shared by the launch, verify and load phases. Each phase disposes the previous timer
		/// before creating its own, so only one of them runs at a time.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelCurrentUser;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelNumFriends;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelNumFollowed;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelNumFollowing;
		/// <summary>
		/// Completion flag set by TwCore's VerifyEnd and LoadEnd handlers and polled by the 300 ms
		/// timers. Each phase clears it before starting its asynchronous work.
		/// </summary>
		private bool isFinish;
		/// <summary>
		/// Number of successful loads. While it is zero, cancelling the login dialog closes the
		/// whole form.
		/// </summary>
		private int numLogin = 0;
		/// <summary>
		/// Counts column-header clicks; every third click shows the groups instead of sorting.
		/// </summary>
		private int sortCount;
		private System.Windows.Forms.ColumnHeader columnHeaderLatestDateTime;
		private System.Windows.Forms.ColumnHeader columnHeaderLatestTweets;
		private System.Windows.Forms.ImageList imageListIcons;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.LinkLabel linkLabelFavotter;
		private System.Windows.Forms.PictureBox pictureBoxIcon;
		private System.Windows.Forms.LinkLabel linkLabelTwitter;
		private System.Windows.Forms.LinkLabel linkLabelTwitpic;
		private System.Windows.Forms.PictureBox pictureBoxTwitpic;
		private System.Windows.Forms.PictureBox pictureBoxFavotter;
		private System.Windows.Forms.PictureBox pictureBoxTwitter;
		private TORVETRO.Controls.ImageContainer imageContainer;
		private System.Windows.Forms.PictureBox pictureBoxTwilog;
		private System.Windows.Forms.LinkLabel linkLabelTwilog;
		private FormMain.LabelEx labelSelName;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFollow;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemove;
		private System.Windows.Forms.ToolStripButton toolStripButtonTweet;
		private FormMain.LinkLabelEx linkLabelUrl;
		private System.Windows.Forms.PictureBox pictureBoxUrl;
		private System.Windows.Forms.PictureBox pictureBoxFollowStateIcon;
		private System.Windows.Forms.Panel panelUnderListView;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.SaveFileDialog saveFileDialogCsv;
		private System.Windows.Forms.ColumnHeader columnHeaderFFP;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelUserInfo;
		private System.Windows.Forms.PictureBox pictureBoxProtect;
		private FormMain.LabelEx labelLanguage;
		private FormMain.LabelEx labelSelName2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelExtUrl;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelUrl;
		private System.Windows.Forms.ColumnHeader columnHeaderElapsedDate;
		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelLoginUser2;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonMenu;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLogin;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAutoLogin;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMyTwitter;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMyFavotter;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMyTwitPic;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMyFavStar;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAbout;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelIconLoading;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveCsvFile;
		private System.Windows.Forms.Timer timerIconLoad;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearIconCache;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		/// <summary>
		/// WebClient for the small-icon download in progress. timerIconLoad_Tick creates it and
		/// StopLoadIcons cancels it.
		/// </summary>
		private System.Net.WebClient wc;
		/// <summary>
		/// Response stream handed from wc_OpenReadCompleted to the next icon timer tick, which
		/// decodes the image and closes the stream.
		/// </summary>
		private System.IO.Stream stream;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.ProgressBar progressBar1;
		private TORVETRO.Controls.ImageContainer panelMessage;
		/// <summary>
		/// State of the small-icon loader: Ready to start a download, Loading while waiting, and
		/// LoadEnd once the completion handler has stored its result.
		/// </summary>
		private EnumIconLoadStat loadStat;
		/// <summary>
		/// Rows built by EndLoad. After they are added to the list, the same list serves as the
		/// queue of rows still waiting for an icon, and its head is removed after each attempt.
		/// </summary>
		private List<System.Windows.Forms.ListViewItem> lvis = new List<System.Windows.Forms.ListViewItem>();
		private System.Windows.Forms.PictureBox pictureBoxFavStar;
		private System.Windows.Forms.LinkLabel linkLabelFavStar;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMyTwilog;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowLimits;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.SaveFileDialog saveFileDialogTsv;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveTsvFile;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		/// <summary>
		/// Settings object; FormMain_Shown creates a default one if none was assigned before the
		/// form appeared.
		/// </summary>
		public PochitterConfig PochitterConfig;
		/// <summary>
		/// Number of large-icon results to discard. It rises when a new selection starts while a
		/// load is running, and falls as each stale result arrives.
		/// </summary>
		private int cancelReq;

		/// <summary>
		/// Values are cast to indexes into imageList, so their order must match the image order
		/// there. Free (index 3) is the image EndLoad copies into slot 0 of imageListIcons as the
		/// default icon.
		/// </summary>
		public enum EnumIconType {
			FollowingOnly,
			FollowedOnly,
			EachFollow,
			Free,
			NewFollow,
			Removed,
		};
		
		private enum EnumIconLoadStat {
			Ready,
			Loading,
			LoadEnd,
		};
		
		/// <summary>
		/// Serialises LoadImageSub, so only one large-icon download runs at a time across
		/// thread-pool threads.
		/// </summary>
		private Mutex mutex = new Mutex();

		/// <summary>
		/// Disposes the designer container, which holds the context menu, tooltip and image lists,
		/// before the base form's own cleanup.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form デザイナで生成されたコード 
		/// <summary>
		/// Builds every control, applies localized resources and wires events. Nearly all buttons,
		/// menu items and link labels share toolStrip_Click, and the three count labels share
		/// toolStripStatusLabelNum_Click.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.listViewShow = new TORVETRO.Pochitter.FormMain.ListViewEx();
			this.columnHeaderScreenName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderFollowers = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderFollowing = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderFFP = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTweets = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTweetsDay = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLatestDateTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderElapsedDate = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLatestTweets = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderCreate = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemFollow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
			this.toolStripMain = new System.Windows.Forms.ToolStrip();
			this.toolStripDropDownButtonMenu = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemLogin = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAutoLogin = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemMyTwitter = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemMyFavotter = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemMyTwitPic = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemMyTwilog = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemMyFavStar = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSaveCsvFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemSaveTsvFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemClearIconCache = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemShowLimits = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripStatusLabelLoginUser2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripButtonTweet = new System.Windows.Forms.ToolStripButton();
			this.toolStripComboBoxSearchName = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripButtonRePochi = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabelIconLoading = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelCurrentUser = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelNumFriends = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelNumFollowed = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelNumFollowing = new System.Windows.Forms.ToolStripStatusLabel();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.imageContainer = new TORVETRO.Controls.ImageContainer();
			this.flowLayoutPanelUrl = new System.Windows.Forms.FlowLayoutPanel();
			this.pictureBoxUrl = new System.Windows.Forms.PictureBox();
			this.linkLabelUrl = new TORVETRO.Pochitter.FormMain.LinkLabelEx();
			this.flowLayoutPanelExtUrl = new System.Windows.Forms.FlowLayoutPanel();
			this.pictureBoxTwitter = new System.Windows.Forms.PictureBox();
			this.linkLabelTwitter = new System.Windows.Forms.LinkLabel();
			this.pictureBoxTwitpic = new System.Windows.Forms.PictureBox();
			this.linkLabelTwitpic = new System.Windows.Forms.LinkLabel();
			this.pictureBoxFavotter = new System.Windows.Forms.PictureBox();
			this.linkLabelFavotter = new System.Windows.Forms.LinkLabel();
			this.pictureBoxTwilog = new System.Windows.Forms.PictureBox();
			this.linkLabelTwilog = new System.Windows.Forms.LinkLabel();
			this.pictureBoxFavStar = new System.Windows.Forms.PictureBox();
			this.linkLabelFavStar = new System.Windows.Forms.LinkLabel();
			this.flowLayoutPanelUserInfo = new System.Windows.Forms.FlowLayoutPanel();
			this.pictureBoxFollowStateIcon = new System.Windows.Forms.PictureBox();
			this.labelSelName = new TORVETRO.Pochitter.FormMain.LabelEx();
			this.labelSelName2 = new TORVETRO.Pochitter.FormMain.LabelEx();
			this.labelLanguage = new TORVETRO.Pochitter.FormMain.LabelEx();
			this.pictureBoxProtect = new System.Windows.Forms.PictureBox();
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.panelUnderListView = new System.Windows.Forms.Panel();
			this.panelMessage = new TORVETRO.Controls.ImageContainer();
			this.labelMessage = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialogCsv = new System.Windows.Forms.SaveFileDialog();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialogTsv = new System.Windows.Forms.SaveFileDialog();
			this.contextMenuStrip.SuspendLayout();
			this.toolStripMain.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.imageContainer.SuspendLayout();
			this.flowLayoutPanelUrl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrl)).BeginInit();
			this.flowLayoutPanelExtUrl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTwitter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTwitpic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFavotter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTwilog)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFavStar)).BeginInit();
			this.flowLayoutPanelUserInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFollowStateIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProtect)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
			this.panelUnderListView.SuspendLayout();
			this.panelMessage.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewShow
			// 
			resources.ApplyResources(this.listViewShow, "listViewShow");
			this.listViewShow.BackColor = System.Drawing.Color.White;
			this.listViewShow.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderScreenName,
            this.columnHeaderName,
            this.columnHeaderFollowers,
            this.columnHeaderFollowing,
            this.columnHeaderFFP,
            this.columnHeaderTweets,
            this.columnHeaderTweetsDay,
            this.columnHeaderLatestDateTime,
            this.columnHeaderElapsedDate,
            this.columnHeaderLatestTweets,
            this.columnHeaderLocation,
            this.columnHeaderCreate,
            this.columnHeaderDescription});
			this.listViewShow.ContextMenuStrip = this.contextMenuStrip;
			this.listViewShow.FullRowSelect = true;
			this.listViewShow.GridLines = true;
			this.listViewShow.HideSelection = false;
			this.listViewShow.Name = "listViewShow";
			this.listViewShow.SmallImageList = this.imageListIcons;
			this.toolTip.SetToolTip(this.listViewShow, resources.GetString("listViewShow.ToolTip"));
			this.listViewShow.UseCompatibleStateImageBehavior = false;
			this.listViewShow.View = System.Windows.Forms.View.Details;
			this.listViewShow.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewShow_ColumnClick);
			this.listViewShow.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listViewShow_DrawItem);
			this.listViewShow.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listViewShow_DrawSubItem);
			this.listViewShow.SelectedIndexChanged += new System.EventHandler(this.listViewShow_SelectedIndexChanged);
			this.listViewShow.DoubleClick += new System.EventHandler(this.listViewShow_DoubleClick);
			// 
			// columnHeaderScreenName
			// 
			resources.ApplyResources(this.columnHeaderScreenName, "columnHeaderScreenName");
			// 
			// columnHeaderName
			// 
			resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
			// 
			// columnHeaderFollowers
			// 
			resources.ApplyResources(this.columnHeaderFollowers, "columnHeaderFollowers");
			// 
			// columnHeaderFollowing
			// 
			resources.ApplyResources(this.columnHeaderFollowing, "columnHeaderFollowing");
			// 
			// columnHeaderFFP
			// 
			resources.ApplyResources(this.columnHeaderFFP, "columnHeaderFFP");
			// 
			// columnHeaderTweets
			// 
			resources.ApplyResources(this.columnHeaderTweets, "columnHeaderTweets");
			// 
			// columnHeaderTweetsDay
			// 
			resources.ApplyResources(this.columnHeaderTweetsDay, "columnHeaderTweetsDay");
			// 
			// columnHeaderLatestDateTime
			// 
			resources.ApplyResources(this.columnHeaderLatestDateTime, "columnHeaderLatestDateTime");
			// 
			// columnHeaderElapsedDate
			// 
			resources.ApplyResources(this.columnHeaderElapsedDate, "columnHeaderElapsedDate");
			// 
			// columnHeaderLatestTweets
			// 
			resources.ApplyResources(this.columnHeaderLatestTweets, "columnHeaderLatestTweets");
			// 
			// columnHeaderLocation
			// 
			resources.ApplyResources(this.columnHeaderLocation, "columnHeaderLocation");
			// 
			// columnHeaderCreate
			// 
			resources.ApplyResources(this.columnHeaderCreate, "columnHeaderCreate");
			// 
			// columnHeaderDescription
			// 
			resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
			// 
			// contextMenuStrip
			// 
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFollow,
            this.toolStripMenuItemRemove});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.toolTip.SetToolTip(this.contextMenuStrip, resources.GetString("contextMenuStrip.ToolTip"));
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// toolStripMenuItemFollow
			// 
			resources.ApplyResources(this.toolStripMenuItemFollow, "toolStripMenuItemFollow");
			this.toolStripMenuItemFollow.Name = "toolStripMenuItemFollow";
			this.toolStripMenuItemFollow.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripMenuItemRemove
			// 
			resources.ApplyResources(this.toolStripMenuItemRemove, "toolStripMenuItemRemove");
			this.toolStripMenuItemRemove.Name = "toolStripMenuItemRemove";
			this.toolStripMenuItemRemove.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// imageListIcons
			// 
			this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
			this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcons.Images.SetKeyName(0, "newfollow.png");
			// 
			// toolStripMain
			// 
			resources.ApplyResources(this.toolStripMain, "toolStripMain");
			this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonMenu,
            this.toolStripStatusLabelLoginUser2,
            this.toolStripButtonTweet,
            this.toolStripComboBoxSearchName,
            this.toolStripButtonRePochi,
            this.toolStripButton1});
			this.toolStripMain.Name = "toolStripMain";
			this.toolTip.SetToolTip(this.toolStripMain, resources.GetString("toolStripMain.ToolTip"));
			// 
			// toolStripDropDownButtonMenu
			// 
			resources.ApplyResources(this.toolStripDropDownButtonMenu, "toolStripDropDownButtonMenu");
			this.toolStripDropDownButtonMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemLogin,
            this.toolStripMenuItemAutoLogin,
            this.toolStripSeparator2,
            this.toolStripMenuItemMyTwitter,
            this.toolStripMenuItemMyFavotter,
            this.toolStripMenuItemMyTwitPic,
            this.toolStripMenuItemMyTwilog,
            this.toolStripMenuItemMyFavStar,
            this.toolStripSeparator3,
            this.toolStripMenuItem_,
            this.toolStripSeparator7,
            this.toolStripMenuItemAbout});
			this.toolStripDropDownButtonMenu.Name = "toolStripDropDownButtonMenu";
			// 
			// toolStripMenuItemLogin
			// 
			resources.ApplyResources(this.toolStripMenuItemLogin, "toolStripMenuItemLogin");
			this.toolStripMenuItemLogin.Name = "toolStripMenuItemLogin";
			this.toolStripMenuItemLogin.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripMenuItemAutoLogin
			// 
			resources.ApplyResources(this.toolStripMenuItemAutoLogin, "toolStripMenuItemAutoLogin");
			this.toolStripMenuItemAutoLogin.CheckOnClick = true;
			this.toolStripMenuItemAutoLogin.Name = "toolStripMenuItemAutoLogin";
			this.toolStripMenuItemAutoLogin.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripSeparator2
			// 
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			// 
			// toolStripMenuItemMyTwitter
			// 
			resources.ApplyResources(this.toolStripMenuItemMyTwitter, "toolStripMenuItemMyTwitter");
			this.toolStripMenuItemMyTwitter.Name = "toolStripMenuItemMyTwitter";
			this.toolStripMenuItemMyTwitter.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripMenuItemMyFavotter
			// 
			resources.ApplyResources(this.toolStripMenuItemMyFavotter, "toolStripMenuItemMyFavotter");
			this.toolStripMenuItemMyFavotter.Name = "toolStripMenuItemMyFavotter";
			this.toolStripMenuItemMyFavotter.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripMenuItemMyTwitPic
			// 
			resources.ApplyResources(this.toolStripMenuItemMyTwitPic, "toolStripMenuItemMyTwitPic");
			this.toolStripMenuItemMyTwitPic.Name = "toolStripMenuItemMyTwitPic";
			this.toolStripMenuItemMyTwitPic.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripMenuItemMyTwilog
			// 
			resources.ApplyResources(this.toolStripMenuItemMyTwilog, "toolStripMenuItemMyTwilog");
			this.toolStripMenuItemMyTwilog.Name = "toolStripMenuItemMyTwilog";
			this.toolStripMenuItemMyTwilog.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripMenuItemMyFavStar
			// 
			resources.ApplyResources(this.toolStripMenuItemMyFavStar, "toolStripMenuItemMyFavStar");
			this.toolStripMenuItemMyFavStar.Name = "toolStripMenuItemMyFavStar";
			this.toolStripMenuItemMyFavStar.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripSeparator3
			// 
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			// 
			// toolStripMenuItem_
			// 
			resources.ApplyResources(this.toolStripMenuItem_, "toolStripMenuItem_");
			this.toolStripMenuItem_.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSaveCsvFile,
            this.toolStripMenuItemSaveTsvFile,
            this.toolStripSeparator4,
            this.toolStripMenuItemClearIconCache,
            this.toolStripSeparator1,
            this.toolStripMenuItemShowLimits});
			this.toolStripMenuItem_.Name = "toolStripMenuItem_";
			// 
			// toolStripMenuItemSaveCsvFile
			// 
			resources.ApplyResources(this.toolStripMenuItemSaveCsvFile, "toolStripMenuItemSaveCsvFile");
			this.toolStripMenuItemSaveCsvFile.Name = "toolStripMenuItemSaveCsvFile";
			this.toolStripMenuItemSaveCsvFile.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripMenuItemSaveTsvFile
			// 
			resources.ApplyResources(this.toolStripMenuItemSaveTsvFile, "toolStripMenuItemSaveTsvFile");
			this.toolStripMenuItemSaveTsvFile.Name = "toolStripMenuItemSaveTsvFile";
			this.toolStripMenuItemSaveTsvFile.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripSeparator4
			// 
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			// 
			// toolStripMenuItemClearIconCache
			// 
			resources.ApplyResources(this.toolStripMenuItemClearIconCache, "toolStripMenuItemClearIconCache");
			this.toolStripMenuItemClearIconCache.Name = "toolStripMenuItemClearIconCache";
			this.toolStripMenuItemClearIconCache.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripSeparator1
			// 
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// toolStripMenuItemShowLimits
			// 
			resources.ApplyResources(this.toolStripMenuItemShowLimits, "toolStripMenuItemShowLimits");
			this.toolStripMenuItemShowLimits.Name = "toolStripMenuItemShowLimits";
			this.toolStripMenuItemShowLimits.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripSeparator7
			// 
			resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			// 
			// toolStripMenuItemAbout
			// 
			resources.ApplyResources(this.toolStripMenuItemAbout, "toolStripMenuItemAbout");
			this.toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
			this.toolStripMenuItemAbout.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripStatusLabelLoginUser2
			// 
			resources.ApplyResources(this.toolStripStatusLabelLoginUser2, "toolStripStatusLabelLoginUser2");
			this.toolStripStatusLabelLoginUser2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.toolStripStatusLabelLoginUser2.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.toolStripStatusLabelLoginUser2.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.toolStripStatusLabelLoginUser2.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
			this.toolStripStatusLabelLoginUser2.Name = "toolStripStatusLabelLoginUser2";
			// 
			// toolStripButtonTweet
			// 
			resources.ApplyResources(this.toolStripButtonTweet, "toolStripButtonTweet");
			this.toolStripButtonTweet.Margin = new System.Windows.Forms.Padding(6, 1, 0, 2);
			this.toolStripButtonTweet.Name = "toolStripButtonTweet";
			this.toolStripButtonTweet.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripComboBoxSearchName
			// 
			resources.ApplyResources(this.toolStripComboBoxSearchName, "toolStripComboBoxSearchName");
			this.toolStripComboBoxSearchName.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripComboBoxSearchName.Name = "toolStripComboBoxSearchName";
			this.toolStripComboBoxSearchName.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.toolStripComboBoxSearchName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toolStripComboBoxSearchName_KeyDown);
			// 
			// toolStripButtonRePochi
			// 
			resources.ApplyResources(this.toolStripButtonRePochi, "toolStripButtonRePochi");
			this.toolStripButtonRePochi.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonRePochi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRePochi.Name = "toolStripButtonRePochi";
			this.toolStripButtonRePochi.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// toolStripButton1
			// 
			resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// statusStrip
			// 
			resources.ApplyResources(this.statusStrip, "statusStrip");
			this.statusStrip.BackColor = System.Drawing.Color.White;
			this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelIconLoading,
            this.toolStripStatusLabelCurrentUser,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabelNumFriends,
            this.toolStripStatusLabelNumFollowed,
            this.toolStripStatusLabelNumFollowing});
			this.statusStrip.Name = "statusStrip";
			this.toolTip.SetToolTip(this.statusStrip, resources.GetString("statusStrip.ToolTip"));
			// 
			// toolStripStatusLabelIconLoading
			// 
			resources.ApplyResources(this.toolStripStatusLabelIconLoading, "toolStripStatusLabelIconLoading");
			this.toolStripStatusLabelIconLoading.Name = "toolStripStatusLabelIconLoading";
			// 
			// toolStripStatusLabelCurrentUser
			// 
			resources.ApplyResources(this.toolStripStatusLabelCurrentUser, "toolStripStatusLabelCurrentUser");
			this.toolStripStatusLabelCurrentUser.Name = "toolStripStatusLabelCurrentUser";
			this.toolStripStatusLabelCurrentUser.Spring = true;
			// 
			// toolStripStatusLabel2
			// 
			resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			// 
			// toolStripStatusLabelNumFriends
			// 
			resources.ApplyResources(this.toolStripStatusLabelNumFriends, "toolStripStatusLabelNumFriends");
			this.toolStripStatusLabelNumFriends.IsLink = true;
			this.toolStripStatusLabelNumFriends.Name = "toolStripStatusLabelNumFriends";
			this.toolStripStatusLabelNumFriends.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
			this.toolStripStatusLabelNumFriends.Click += new System.EventHandler(this.toolStripStatusLabelNum_Click);
			// 
			// toolStripStatusLabelNumFollowed
			// 
			resources.ApplyResources(this.toolStripStatusLabelNumFollowed, "toolStripStatusLabelNumFollowed");
			this.toolStripStatusLabelNumFollowed.IsLink = true;
			this.toolStripStatusLabelNumFollowed.Name = "toolStripStatusLabelNumFollowed";
			this.toolStripStatusLabelNumFollowed.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.toolStripStatusLabelNumFollowed.Click += new System.EventHandler(this.toolStripStatusLabelNum_Click);
			// 
			// toolStripStatusLabelNumFollowing
			// 
			resources.ApplyResources(this.toolStripStatusLabelNumFollowing, "toolStripStatusLabelNumFollowing");
			this.toolStripStatusLabelNumFollowing.IsLink = true;
			this.toolStripStatusLabelNumFollowing.Name = "toolStripStatusLabelNumFollowing";
			this.toolStripStatusLabelNumFollowing.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.toolStripStatusLabelNumFollowing.Click += new System.EventHandler(this.toolStripStatusLabelNum_Click);
			// 
			// panelBottom
			// 
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Controls.Add(this.imageContainer);
			this.panelBottom.Name = "panelBottom";
			this.toolTip.SetToolTip(this.panelBottom, resources.GetString("panelBottom.ToolTip"));
			// 
			// imageContainer
			// 
			resources.ApplyResources(this.imageContainer, "imageContainer");
			this.imageContainer.BackColor = System.Drawing.Color.Transparent;
			this.imageContainer.Controls.Add(this.flowLayoutPanelUrl);
			this.imageContainer.Controls.Add(this.flowLayoutPanelExtUrl);
			this.imageContainer.Controls.Add(this.flowLayoutPanelUserInfo);
			this.imageContainer.Controls.Add(this.pictureBoxIcon);
			this.imageContainer.CornerR = 7;
			this.imageContainer.CurrentImage = ((System.Drawing.Bitmap)(resources.GetObject("imageContainer.CurrentImage")));
			this.imageContainer.Name = "imageContainer";
			this.toolTip.SetToolTip(this.imageContainer, resources.GetString("imageContainer.ToolTip"));
			// 
			// flowLayoutPanelUrl
			// 
			resources.ApplyResources(this.flowLayoutPanelUrl, "flowLayoutPanelUrl");
			this.flowLayoutPanelUrl.Controls.Add(this.pictureBoxUrl);
			this.flowLayoutPanelUrl.Controls.Add(this.linkLabelUrl);
			this.flowLayoutPanelUrl.Name = "flowLayoutPanelUrl";
			this.toolTip.SetToolTip(this.flowLayoutPanelUrl, resources.GetString("flowLayoutPanelUrl.ToolTip"));
			// 
			// pictureBoxUrl
			// 
			resources.ApplyResources(this.pictureBoxUrl, "pictureBoxUrl");
			this.pictureBoxUrl.Name = "pictureBoxUrl";
			this.pictureBoxUrl.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxUrl, resources.GetString("pictureBoxUrl.ToolTip"));
			// 
			// linkLabelUrl
			// 
			resources.ApplyResources(this.linkLabelUrl, "linkLabelUrl");
			this.linkLabelUrl.BaseColor = System.Drawing.Color.LightGray;
			this.linkLabelUrl.Name = "linkLabelUrl";
			this.linkLabelUrl.TabStop = true;
			this.toolTip.SetToolTip(this.linkLabelUrl, resources.GetString("linkLabelUrl.ToolTip"));
			this.linkLabelUrl.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// flowLayoutPanelExtUrl
			// 
			resources.ApplyResources(this.flowLayoutPanelExtUrl, "flowLayoutPanelExtUrl");
			this.flowLayoutPanelExtUrl.Controls.Add(this.pictureBoxTwitter);
			this.flowLayoutPanelExtUrl.Controls.Add(this.linkLabelTwitter);
			this.flowLayoutPanelExtUrl.Controls.Add(this.pictureBoxTwitpic);
			this.flowLayoutPanelExtUrl.Controls.Add(this.linkLabelTwitpic);
			this.flowLayoutPanelExtUrl.Controls.Add(this.pictureBoxFavotter);
			this.flowLayoutPanelExtUrl.Controls.Add(this.linkLabelFavotter);
			this.flowLayoutPanelExtUrl.Controls.Add(this.pictureBoxTwilog);
			this.flowLayoutPanelExtUrl.Controls.Add(this.linkLabelTwilog);
			this.flowLayoutPanelExtUrl.Controls.Add(this.pictureBoxFavStar);
			this.flowLayoutPanelExtUrl.Controls.Add(this.linkLabelFavStar);
			this.flowLayoutPanelExtUrl.Name = "flowLayoutPanelExtUrl";
			this.toolTip.SetToolTip(this.flowLayoutPanelExtUrl, resources.GetString("flowLayoutPanelExtUrl.ToolTip"));
			// 
			// pictureBoxTwitter
			// 
			resources.ApplyResources(this.pictureBoxTwitter, "pictureBoxTwitter");
			this.pictureBoxTwitter.Name = "pictureBoxTwitter";
			this.pictureBoxTwitter.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxTwitter, resources.GetString("pictureBoxTwitter.ToolTip"));
			// 
			// linkLabelTwitter
			// 
			resources.ApplyResources(this.linkLabelTwitter, "linkLabelTwitter");
			this.linkLabelTwitter.Name = "linkLabelTwitter";
			this.linkLabelTwitter.TabStop = true;
			this.toolTip.SetToolTip(this.linkLabelTwitter, resources.GetString("linkLabelTwitter.ToolTip"));
			this.linkLabelTwitter.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// pictureBoxTwitpic
			// 
			resources.ApplyResources(this.pictureBoxTwitpic, "pictureBoxTwitpic");
			this.pictureBoxTwitpic.Name = "pictureBoxTwitpic";
			this.pictureBoxTwitpic.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxTwitpic, resources.GetString("pictureBoxTwitpic.ToolTip"));
			// 
			// linkLabelTwitpic
			// 
			resources.ApplyResources(this.linkLabelTwitpic, "linkLabelTwitpic");
			this.linkLabelTwitpic.Name = "linkLabelTwitpic";
			this.linkLabelTwitpic.TabStop = true;
			this.toolTip.SetToolTip(this.linkLabelTwitpic, resources.GetString("linkLabelTwitpic.ToolTip"));
			this.linkLabelTwitpic.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// pictureBoxFavotter
			// 
			resources.ApplyResources(this.pictureBoxFavotter, "pictureBoxFavotter");
			this.pictureBoxFavotter.Name = "pictureBoxFavotter";
			this.pictureBoxFavotter.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxFavotter, resources.GetString("pictureBoxFavotter.ToolTip"));
			// 
			// linkLabelFavotter
			// 
			resources.ApplyResources(this.linkLabelFavotter, "linkLabelFavotter");
			this.linkLabelFavotter.Name = "linkLabelFavotter";
			this.linkLabelFavotter.TabStop = true;
			this.toolTip.SetToolTip(this.linkLabelFavotter, resources.GetString("linkLabelFavotter.ToolTip"));
			this.linkLabelFavotter.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// pictureBoxTwilog
			// 
			resources.ApplyResources(this.pictureBoxTwilog, "pictureBoxTwilog");
			this.pictureBoxTwilog.Name = "pictureBoxTwilog";
			this.pictureBoxTwilog.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxTwilog, resources.GetString("pictureBoxTwilog.ToolTip"));
			// 
			// linkLabelTwilog
			// 
			resources.ApplyResources(this.linkLabelTwilog, "linkLabelTwilog");
			this.linkLabelTwilog.Name = "linkLabelTwilog";
			this.linkLabelTwilog.TabStop = true;
			this.toolTip.SetToolTip(this.linkLabelTwilog, resources.GetString("linkLabelTwilog.ToolTip"));
			this.linkLabelTwilog.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// pictureBoxFavStar
			// 
			resources.ApplyResources(this.pictureBoxFavStar, "pictureBoxFavStar");
			this.pictureBoxFavStar.Name = "pictureBoxFavStar";
			this.pictureBoxFavStar.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxFavStar, resources.GetString("pictureBoxFavStar.ToolTip"));
			// 
			// linkLabelFavStar
			// 
			resources.ApplyResources(this.linkLabelFavStar, "linkLabelFavStar");
			this.linkLabelFavStar.Name = "linkLabelFavStar";
			this.linkLabelFavStar.TabStop = true;
			this.toolTip.SetToolTip(this.linkLabelFavStar, resources.GetString("linkLabelFavStar.ToolTip"));
			this.linkLabelFavStar.Click += new System.EventHandler(this.toolStrip_Click);
			// 
			// flowLayoutPanelUserInfo
			// 
			resources.ApplyResources(this.flowLayoutPanelUserInfo, "flowLayoutPanelUserInfo");
			this.flowLayoutPanelUserInfo.Controls.Add(this.pictureBoxFollowStateIcon);
			this.flowLayoutPanelUserInfo.Controls.Add(this.labelSelName);
			this.flowLayoutPanelUserInfo.Controls.Add(this.labelSelName2);
			this.flowLayoutPanelUserInfo.Controls.Add(this.labelLanguage);
			this.flowLayoutPanelUserInfo.Controls.Add(this.pictureBoxProtect);
			this.flowLayoutPanelUserInfo.Name = "flowLayoutPanelUserInfo";
			this.toolTip.SetToolTip(this.flowLayoutPanelUserInfo, resources.GetString("flowLayoutPanelUserInfo.ToolTip"));
			// 
			// pictureBoxFollowStateIcon
			// 
			resources.ApplyResources(this.pictureBoxFollowStateIcon, "pictureBoxFollowStateIcon");
			this.pictureBoxFollowStateIcon.Name = "pictureBoxFollowStateIcon";
			this.pictureBoxFollowStateIcon.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxFollowStateIcon, resources.GetString("pictureBoxFollowStateIcon.ToolTip"));
			// 
			// labelSelName
			// 
			resources.ApplyResources(this.labelSelName, "labelSelName");
			this.labelSelName.BaseColor = System.Drawing.Color.LightGray;
			this.labelSelName.ForeColor = System.Drawing.Color.DimGray;
			this.labelSelName.Name = "labelSelName";
			this.toolTip.SetToolTip(this.labelSelName, resources.GetString("labelSelName.ToolTip"));
			// 
			// labelSelName2
			// 
			resources.ApplyResources(this.labelSelName2, "labelSelName2");
			this.labelSelName2.BaseColor = System.Drawing.Color.LightGray;
			this.labelSelName2.ForeColor = System.Drawing.Color.DimGray;
			this.labelSelName2.Name = "labelSelName2";
			this.toolTip.SetToolTip(this.labelSelName2, resources.GetString("labelSelName2.ToolTip"));
			// 
			// labelLanguage
			// 
			resources.ApplyResources(this.labelLanguage, "labelLanguage");
			this.labelLanguage.BaseColor = System.Drawing.Color.DarkGray;
			this.labelLanguage.ForeColor = System.Drawing.Color.LightGray;
			this.labelLanguage.Name = "labelLanguage";
			this.toolTip.SetToolTip(this.labelLanguage, resources.GetString("labelLanguage.ToolTip"));
			// 
			// pictureBoxProtect
			// 
			resources.ApplyResources(this.pictureBoxProtect, "pictureBoxProtect");
			this.pictureBoxProtect.Name = "pictureBoxProtect";
			this.pictureBoxProtect.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxProtect, resources.GetString("pictureBoxProtect.ToolTip"));
			// 
			// pictureBoxIcon
			// 
			resources.ApplyResources(this.pictureBoxIcon, "pictureBoxIcon");
			this.pictureBoxIcon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.pictureBoxIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBoxIcon, resources.GetString("pictureBoxIcon.ToolTip"));
			// 
			// panelUnderListView
			// 
			resources.ApplyResources(this.panelUnderListView, "panelUnderListView");
			this.panelUnderListView.Controls.Add(this.panelMessage);
			this.panelUnderListView.Controls.Add(this.listViewShow);
			this.panelUnderListView.Name = "panelUnderListView";
			this.toolTip.SetToolTip(this.panelUnderListView, resources.GetString("panelUnderListView.ToolTip"));
			// 
			// panelMessage
			// 
			resources.ApplyResources(this.panelMessage, "panelMessage");
			this.panelMessage.BackColor = System.Drawing.Color.Transparent;
			this.panelMessage.Controls.Add(this.labelMessage);
			this.panelMessage.Controls.Add(this.progressBar1);
			this.panelMessage.CornerR = 7;
			this.panelMessage.CurrentImage = ((System.Drawing.Bitmap)(resources.GetObject("panelMessage.CurrentImage")));
			this.panelMessage.Name = "panelMessage";
			this.toolTip.SetToolTip(this.panelMessage, resources.GetString("panelMessage.ToolTip"));
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.ForeColor = System.Drawing.Color.Black;
			this.labelMessage.Name = "labelMessage";
			this.toolTip.SetToolTip(this.labelMessage, resources.GetString("labelMessage.ToolTip"));
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.toolTip.SetToolTip(this.progressBar1, resources.GetString("progressBar1.ToolTip"));
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "following.png");
			this.imageList.Images.SetKeyName(1, "followers.png");
			this.imageList.Images.SetKeyName(2, "friends.png");
			this.imageList.Images.SetKeyName(3, "liahand24_2.png");
			this.imageList.Images.SetKeyName(4, "newfollow.png");
			this.imageList.Images.SetKeyName(5, "unfollowed.png");
			this.imageList.Images.SetKeyName(6, "liahand24_2.png");
			// 
			// saveFileDialogCsv
			// 
			this.saveFileDialogCsv.DefaultExt = "csv";
			resources.ApplyResources(this.saveFileDialogCsv, "saveFileDialogCsv");
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "following24.png");
			this.imageList1.Images.SetKeyName(1, "followers24.png");
			this.imageList1.Images.SetKeyName(2, "friends24.png");
			this.imageList1.Images.SetKeyName(3, "liahand24_2.png");
			this.imageList1.Images.SetKeyName(4, "newfollow.png");
			this.imageList1.Images.SetKeyName(5, "unfollowed.png");
			this.imageList1.Images.SetKeyName(6, "liahand24_2.png");
			// 
			// saveFileDialogTsv
			// 
			this.saveFileDialogTsv.DefaultExt = "tsv";
			resources.ApplyResources(this.saveFileDialogTsv, "saveFileDialogTsv");
			// 
			// FormMain
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.Controls.Add(this.panelUnderListView);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.toolStripMain);
			this.DoubleBuffered = true;
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "FormMain";
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Shown += new System.EventHandler(this.FormMain_Shown);
			this.SizeChanged += new System.EventHandler(this.FormMain_SizeChanged);
			this.contextMenuStrip.ResumeLayout(false);
			this.toolStripMain.ResumeLayout(false);
			this.toolStripMain.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.imageContainer.ResumeLayout(false);
			this.flowLayoutPanelUrl.ResumeLayout(false);
			this.flowLayoutPanelUrl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrl)).EndInit();
			this.flowLayoutPanelExtUrl.ResumeLayout(false);
			this.flowLayoutPanelExtUrl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTwitter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTwitpic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFavotter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxTwilog)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFavStar)).EndInit();
			this.flowLayoutPanelUserInfo.ResumeLayout(false);
			this.flowLayoutPanelUserInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxFollowStateIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProtect)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
			this.panelUnderListView.ResumeLayout(false);
			this.panelMessage.ResumeLayout(false);
			this.panelMessage.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion

		/// <summary>
		/// Link label that paints its background in BaseColor as a rectangle with its corner pixels
		/// left unfilled.
		/// </summary>
		internal class LinkLabelEx : System.Windows.Forms.LinkLabel {
			private System.Drawing.Color baseColor = Color.FromArgb(240, 240, 245);
			
			public System.Drawing.Color BaseColor {
				get { return baseColor; }
				set { baseColor = value; }
			}

			/// <summary>
			/// Two overlapping fills, one inset horizontally and one vertically, skip the four
			/// corner pixels. For a 100x20 clip at (0,0), the fills are 97x19 at (1,0) and 99x17 at
			/// (0,1).
			/// </summary>
			protected override void OnPaintBackground(PaintEventArgs e) {
				base.OnPaintBackground(e);
				
				System.Drawing.Graphics g = e.Graphics;

				System.Drawing.Rectangle rect = e.ClipRectangle;
				using (System.Drawing.SolidBrush brush = new	 SolidBrush(baseColor)) {
					g.FillRectangle(brush, rect.X + 1, rect.Y,	 rect.Width - 3, rect.Height - 1);
					g.FillRectangle(brush, rect.X, rect.Y + 1, rect.Width - 1, rect.Height - 3);
				}
			}
		}

		/// <summary>
		/// Label that draws the same cut-corner background as LinkLabelEx, in BaseColor.
		/// </summary>
		internal class LabelEx : System.Windows.Forms.Label {
			private System.Drawing.Color baseColor = Color.FromArgb(240, 240, 245);
			
			public System.Drawing.Color BaseColor {
				get { return baseColor; }
				set { baseColor = value; }
			}

			protected override void OnPaintBackground(PaintEventArgs e) {
				base.OnPaintBackground(e);
				
				System.Drawing.Graphics g = e.Graphics;

				System.Drawing.Rectangle rect = e.ClipRectangle;
				using (System.Drawing.SolidBrush brush = new	 SolidBrush(baseColor)) {
					g.FillRectangle(brush, rect.X + 1, rect.Y,	 rect.Width - 3, rect.Height - 1);
					g.FillRectangle(brush, rect.X, rect.Y + 1, rect.Width - 1, rect.Height - 3);
				}
			}
		}

		/// <summary>
		/// List view whose DoubleBuffered property always reports true and ignores assignments, so
		/// painting stays buffered whatever is set.
		/// </summary>
		public class ListViewEx : ListView {
			protected override bool DoubleBuffered { 
				get {
					return true;
				}
				set {
					
				}
			}
		}

		public FormMain() {
			InitializeComponent();
			// One compare mode per column, in display order: screen name, name, followers,
			// following, follow ratio, tweets, tweets per day, latest tweet date, elapsed days,
			// latest tweet, location, created date and description. Numeric modes cover the count
			// and ratio columns.
			sorter.ColumnModes = new ListViewItemSorter.EnumComparerMode[13] {
				ListViewItemSorter.EnumComparerMode.String,
				ListViewItemSorter.EnumComparerMode.String,
				ListViewItemSorter.EnumComparerMode.Integer64,
				ListViewItemSorter.EnumComparerMode.Integer64,
				ListViewItemSorter.EnumComparerMode.Float,
				ListViewItemSorter.EnumComparerMode.Integer64,
				ListViewItemSorter.EnumComparerMode.Float,
				ListViewItemSorter.EnumComparerMode.String,
				ListViewItemSorter.EnumComparerMode.Integer64,
				ListViewItemSorter.EnumComparerMode.String,
				ListViewItemSorter.EnumComparerMode.String,
				ListViewItemSorter.EnumComparerMode.String,
				ListViewItemSorter.EnumComparerMode.String
			};
			// Fixes the search box at 160 pixels wide and keeps its height.
			toolStripComboBoxSearchName.Size = 
				new System.Drawing.Size(160, toolStripComboBoxSearchName.Height);

			// imageList1 supplies the per-row state image, whose index UpdateListViewItem sets
			// from the user type.
			this.listViewShow.StateImageList = this.imageList1;
				
			this.listViewShow.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
				this.listViewGroupLoginUser,
				this.listViewGroupRemoved,
				this.listViewGroupNewFollowed,
				this.listViewGroupEachFollow,
				this.listViewGroupFollowedOnly,
				this.listViewGroupFollowingOnly,
				this.listViewGroupUnknown });
			// The window title comes from the executable's version information.
			this.Text = FileUtility.GetMyFileVersionWithProductString();
			this.listViewShow.ListViewItemSorter = sorter;
			// Runs before any data exists, so the group headers and status labels start with zero
			// counts.
			UpdateFollowInfo();

			// Three grey levels, from lighter to darker, for the toolbar renderer's colour table.
			int c1 = 200;
			int c2 = 190;
			int c3 = 180;
			System.Windows.Forms.ToolStripProfessionalRenderer renderer;
			renderer = new ToolStripProfessionalRenderer(
				new ToolStripRenderer(Color.FromArgb(c1,c1,c1),
				Color.FromArgb(c2,c2,c2),
				Color.FromArgb(c3,c3,c3)));

			renderer.RoundedEdges = false;
			this.toolStripMain.Renderer = renderer;

			// The loading indicator and the message panel stay hidden until a load starts.
			toolStripStatusLabelIconLoading.Visible = false;
			panelMessage.Visible = false;
		}

		private void FormMain_Shown(object sender, EventArgs e) {
			// A caller may assign PochitterConfig before showing the form; otherwise a default is
			// created here.
			if (this.PochitterConfig == null) {
				this.PochitterConfig = new PochitterConfig();
			}
			this.Launch();
		}

		/// <summary>
		/// Defers the login flow to a 300 ms one-shot timer, so the dialogs open from a tick after
		/// the form is shown. It is also re-entered after failed verification, a failed user-file
		/// load and the Login menu.
		/// </summary>
		private void Launch() {
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 300;
			timer.Tick += new EventHandler(timer_TickLaunch);
			timer.Enabled = true;
		}
		
		/// <summary>
		/// Shows msg followed by a fixed English note about rate limits. Before display, the
		/// Japanese wording for the remote server in msg is replaced with wording that names the
		/// Twitter server.
		/// </summary>
		private void ShowErrorDialog(string msg) {
			string message = "\r\n\r\n" +
				"Attention\r\n" +
				"An error will occur if the total number of your friends and followers exceed about 4,800 (per 15 minutes). This is specifications of Twitter.\r\n\r\n" +
				"https://dev.twitter.com/docs/rate-limiting/1.1/limits\r\n" +
				"https://dev.twitter.com/status";
			msg = msg.Replace("リモート サーバー", "Twitter サーバー");
			MessageBox.Show(this, msg + message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}
		
		private void timer_TickLaunch(object sender, EventArgs e) {
			// One-shot: the launch timer is stopped and disposed on its first tick.
			timer.Enabled = false;
			timer.Dispose();

			DialogResult result;
			FormLogin form1;
			// The outer loop repeats the login dialog after each new authorisation; only a
			// SelectUser result leaves it with a chosen user.
			while (true) {
				launchCount++;
				// A Retry result rebuilds the dialog with a freshly read user list.
				do {
					string[] users = TwPochitterInfo.CheckUsersInfo();
					form1 = new FormLogin(this.PochitterConfig, launchCount);
					form1.SetUsers(users);
					result = form1.ShowDialog();
					// Cancel closes the form only if nothing has been loaded yet; otherwise the
					// current list stays on screen.
					if (result == DialogResult.Cancel) {
						if (numLogin == 0) {
							Close();
						}
						return;
					}
				} while(result == DialogResult.Retry);

				toolStripMenuItemAutoLogin.Checked = form1.AutoLogin;
				// After the authorisation dialog, whatever its result, the outer loop reopens the
				// login dialog with a re-read user list.
				if (form1.ModeResult == FormLogin.EnumModeResult.NewAuth) {
					FormAuthorize formaz = new FormAuthorize();
					result = formaz.ShowDialog();
				} else if (form1.ModeResult == FormLogin.EnumModeResult.SelectUser) {
					break;
				}
			}

			// A new TwCore replaces the previous one on every login, and its two completion events
			// feed isFinish.
			twCore = new TwCore();
			twCore.VerifyEnd += new TwCore.VerifyEndEventHandler(this.twCore_EndVerify);
			twCore.LoadEnd += new TwCore.LoadEndEventHandler(this.twCore_LoadEnd);

			TwPochitterInfo pochitterInfo;
			pochitterInfo = TwPochitterInfo.LoadUserInfoFile(form1.SelectUser);
			// If the chosen user's file does not load, control goes back through Launch and the
			// login dialogs appear again.
			if (pochitterInfo == null) {
				ShowErrorDialog(Properties.Resources.StringFailedLoadUserFile);
				this.Launch();
				return;
			}
			twCore.SetToken(pochitterInfo.Token1, pochitterInfo.Token2);

			// Verification runs asynchronously; timer_TickVerify polls the isFinish flag that
			// twCore_EndVerify sets.
			isFinish = false;
			timer = new System.Windows.Forms.Timer();
			timer.Interval = 300;
			timer.Tick += new EventHandler(this.timer_TickVerify);
			timer.Enabled = true;
			twCore.AsyncVerify();

			// Shows the centred progress panel until verification and loading finish.
			labelMessage.Text = Properties.Resources.StringVerifying;
			panelMessage.Visible = true;
			UpdatePanelPosition();
		}

		/// <summary>
		/// Shows the current API limits in a dialog. Nothing happens when GetLimits returns null.
		/// </summary>
		private void ShowLimitInfo() {
			TwCore.TwLimit limit = twCore.GetLimits();
			if (limit != null) {
				FormShowInfo form1 = new FormShowInfo();
				form1.Text = "Limits";
				form1.Message = limit.Display;
				form1.ShowDialog();
			}
		}

		/// <summary>
		/// On success, puts the verified login user's name in the search box and loads that user's
		/// list. On failure, hides the panel, shows the error and restarts the login flow.
		/// </summary>
		private void timer_TickVerify(object sender, EventArgs e) {
			if (isFinish) {
				timer.Enabled = false;
				timer.Dispose();
				
				if (twCore.RaisedError == TwCore.EnumRaisedError.None) {
					toolStripComboBoxSearchName.Text = twCore.LoginUser.ScreenName;
					StartLoad(toolStripComboBoxSearchName.Text);
				} else {
					panelMessage.Visible = false;
					FormMessageBox.Show(this, twCore.ErrorMessage, "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					Launch();
				}
			}
		}

		/// <summary>
		/// Only sets the flag; all UI work waits for the next timer tick.
		/// </summary>
		private void twCore_EndVerify(object sender, EventArgs e) {
			isFinish = true;
		}

		/// <summary>
		/// Ends the load when TwCore reports either completion or an error, so an error also stops
		/// the polling.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e) {
			if (isFinish || twCore.RaisedError == TwCore.EnumRaisedError.Error) {
				EndLoad();
			}
		}

		/// <summary>
		/// Stops icon loading first, so downloads for the old rows end before the list is rebuilt.
		/// The toolbar and list stay disabled until EndLoad. The "@"-prefixed label set here is
		/// what IsLoginUserLogin compares against.
		/// </summary>
		private void StartLoad(string userName) {
			StopLoadIcons();
			toolStripMain.Enabled = false;
			toolStripStatusLabelCurrentUser.Text = "@" + userName;

			isFinish = false;
			twCore.AsyncGetUserStatus(userName);

			timer = new System.Windows.Forms.Timer();
			timer.Interval = 300;
			timer.Tick += new EventHandler(this.timer_Tick);
			timer.Enabled = true;

			labelMessage.Text = Properties.Resources.StringLoadingUserInfo;
			panelMessage.Visible = true;
			listViewShow.Enabled = false;
		}
		
		private void EndLoad() {
			bool loginUserLoad = false;
			timer.Enabled = false;
			// The load timer is disposed and cleared here, so the next phase must create its own.
			timer.Dispose(); timer = null;
			
			labelMessage.Text = Properties.Resources.StringArrangeUserInfo;
			if (twCore.RaisedError == TwCore.EnumRaisedError.None && !loginUserLoad) {
				numLogin++;
				// Sets the current directory, so the relative cache folder, which the clear-cache
				// menu also uses, resolves beside the executable.
				Directory.SetCurrentDirectory(FileUtility.GetApplicationExecutingPath());
				if (!Directory.Exists(ConstStringIconCacheFolder)) {
					Directory.CreateDirectory(ConstStringIconCacheFolder);
				}
				
				// Slot 0 always holds the default icon, and cached or downloaded icons are
				// appended after it. Clearing here invalidates every earlier row's icon index,
				// which is why the list is cleared too.
				imageListIcons.Images.Clear();
				this.imageListIcons.Images.Add(imageList.Images[(int)EnumIconType.Free]);
					
				Hashtable tableFollowInfo = null;
				// Saved follow info is read only when the list is the login user's own, so the
				// Removed and New Followed groups apply only there.
				if (IsLoginUserLogin()) {
					tableFollowInfo = twCore.LoadFollowInfo();
					toolStripMain.Enabled = true;
				}

				this.listViewShow.Items.Clear();
				// Lets the cleared list repaint before the long item-building loop.
				Application.DoEvents();
				this.listViewShow.SuspendLayout();
				this.lvis.Clear();
				this.lvis.Capacity = twCore.TwInfoTable.Count;
				int i=0;
				// CreateListViewItem first places each row by its user type; the comparison with
				// the saved table below can then move it.
				foreach (DictionaryEntry pair in twCore.TwInfoTable) {
					TwUserInfo inf = (TwUserInfo)pair.Value;
					ListViewItem lvi = CreateListViewItem(inf);
					lvis.Add(lvi);

					// フォロー解除した人をリストに乗せる
					if (tableFollowInfo != null) {
						if (tableFollowInfo.ContainsKey(inf.Id)) {
							TwUserInfo infRemoved = (TwUserInfo)tableFollowInfo[inf.Id];
							if (infRemoved.フォローされている && !inf.フォローされている) {
								lvi.Group = listViewGroupRemoved;
							}
							if (!infRemoved.フォローされている && inf.フォローされている) {
								lvi.Group = listViewGroupNewFollowed;
							}
						} else {
							if (inf.フォローされている) {
								lvi.ImageIndex = 0;
								lvi.Group = listViewGroupNewFollowed;
							}
						}
					}
					i++;
				}
				Application.DoEvents();

				// Accounts in the saved table but missing from the fresh one are rebuilt from
				// their saved data and placed in Removed with the default icon.
				if (tableFollowInfo != null) {
					foreach (DictionaryEntry pair in tableFollowInfo) {
						TwUserInfo inf = (TwUserInfo)pair.Value;
						if (!twCore.TwInfoTable.ContainsKey(inf.Id)) {
							ListViewItem lvi = CreateListViewItem(inf);
							lvi.ImageIndex = 0;
							lvi.Group = listViewGroupRemoved;
							lvis.Add(lvi);
						}
					}
				}
				// The login user's own row is appended last, so every view includes it.
				ListViewItem lviLogin = CreateListViewItem(twCore.LoginUser);
				lvis.Add(lviLogin);

				// All rows are added in one call, which avoids adding them one by one.
				this.listViewShow.Items.AddRange(lvis.ToArray());
				// For the own list, saves the current follow info as the baseline for the next
				// comparison and stores the each-follow group size on the login user.
				if (IsLoginUserLogin()) {
					toolStripStatusLabelLoginUser2.Text = toolStripComboBoxSearchName.Text;
					twCore.SaveFollowInfo();
					twCore.LoginUser.NumEachFollwing = listViewGroupEachFollow.Items.Count;
				}
				this.listViewShow.ResumeLayout();
				UpdateFollowInfo();

				// コンボボックスに追加
				if (!toolStripComboBoxSearchName.Items.Contains(toolStripStatusLabelCurrentUser.Text)) {
					toolStripComboBoxSearchName.Items.Add(toolStripStatusLabelCurrentUser.Text);
				}
				if (!String.IsNullOrEmpty(PochitterConfig.AutoLogin)) {
					toolStripMenuItemAutoLogin.Checked = true;
				}

				// とりあえず先頭のユーザを指定しておく
				if (twCore.LoginUser.ListViewItem != null)
					twCore.LoginUser.ListViewItem.Selected = true;

				// Small-icon downloading starts only when the settings enable it.
				if (PochitterConfig.EnableIconLoad) {
					StartLoadIcons();
				}
				
			} else {
				// On a load error, the message is shown and the previous rows stay as they were.
				ShowErrorDialog(twCore.ErrorMessage);
				if (loginUserLoad && IsLoginUserLogin()) {
					toolStripStatusLabelLoginUser2.Text = 
						toolStripComboBoxSearchName.Text;
				}
			}

			listViewShow.Enabled = true;
			panelMessage.Visible = false;
			// If the shown login name equals this fixed name, a message is shown and the form
			// closes.
			if (toolStripStatusLabelLoginUser2.Text == "sample_blocked_user") {
				FormMessageBox.Show(this, "This is bad user.", "Limitation",
					MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Close();
			}
			UpdateFollowInfo();
		}

		/// <summary>
		/// Replaces any earlier icon timer with a new 10 ms one. Each tick advances at most one
		/// step for the row at the head of lvis.
		/// </summary>
		private void StartLoadIcons() {
			if (this.timerIconLoad != null) {
				this.timerIconLoad.Dispose();
			}
			this.timerIconLoad = new System.Windows.Forms.Timer();
			this.timerIconLoad.Interval = 10;
			this.timerIconLoad.Tick += new System.EventHandler(this.timerIconLoad_Tick);
			this.timerIconLoad.Enabled = true;
			toolStripStatusLabelIconLoading.Visible = true;
		}

		/// <summary>
		/// Stops the timer and cancels any download in flight. The cancelled completion handler
		/// then resets loadStat to Ready.
		/// </summary>
		private void StopLoadIcons() {
			if (this.timerIconLoad != null) {
				this.timerIconLoad.Enabled = false;
				this.timerIconLoad.Dispose();
				this.timerIconLoad = null;
				if (this.wc != null) {
					this.wc.CancelAsync();
				}
			}
			toolStripStatusLabelIconLoading.Visible = false;
		}

		/// <summary>ログインユーザ情報を読み込んでいるか</summary>
		private bool IsLoginUserLogin() {
			// True when the status label shows the login user's name with the "@" prefix, which
			// means the list on screen is the login user's own.
			if (twCore != null && twCore.LoginUser != null &&
				toolStripStatusLabelCurrentUser.Text == "@" + twCore.LoginUser.ScreenName) {
				return true;
			}
			return false;
		}
	
		/// <summary>フォローステータス情報を更新する（ログインユーザのみ）</summary>
		private void UpdateFollowInfo() {
			// Default counts are the plain group sizes; they are used as they are for another
			// user's list.
			int numFollowing = listViewGroupFollowingOnly.Items.Count;
			int numFollowed  = listViewGroupFollowedOnly.Items.Count;
			int numEachFollow = listViewGroupEachFollow.Items.Count;

			// For the own list, the counts also include rows moved into New Followed or Removed,
			// which the plain group sizes miss.
			if (IsLoginUserLogin()) {
				UpdateRealFollower(out numFollowing, out numFollowed, out numEachFollow);
			}

			// Each header reads "<localized name> (<count>)", and the three status labels then
			// copy these headers.
			listViewGroupRemoved.Header	  = String.Format("{0} ({1})", Properties.Resources.StringRemoved, listViewGroupRemoved.Items.Count);
			listViewGroupNewFollowed.Header =
				String.Format("{0} ({1})", Properties.Resources.StringNewFollowed,
				listViewGroupNewFollowed.Items.Count);
			listViewGroupEachFollow.Header  =
				String.Format("{0} ({1})", Properties.Resources.StringEachFollow,
				numEachFollow);
			listViewGroupFollowedOnly.Header	=
				String.Format("{0} ({1})", Properties.Resources.StringFollowedOnly, numFollowed);
			listViewGroupFollowingOnly.Header   =
				String.Format("{0} ({1})", Properties.Resources.StringFollowingOnly, numFollowing);
			listViewGroupUnknown.Header  = String.Format("{0} ({1})", Properties.Resources.StringUnknown, listViewGroupUnknown.Items.Count);

			toolStripStatusLabelNumFriends.Text 	= listViewGroupEachFollow.Header;
			toolStripStatusLabelNumFollowing.Text   = listViewGroupFollowingOnly.Header;
			toolStripStatusLabelNumFollowed.Text	= listViewGroupFollowedOnly.Header;
			// The toolbar is re-enabled only when no progress panel is showing.
			if (!panelMessage.Visible) {
				toolStripMain.Enabled = true;
			}
		}
		
		/// <summary>
		/// Only a finished update sets the flag; intermediate progress events are ignored.
		/// </summary>
		private void twCore_LoadEnd(object sender, TwCore.LoadUpdateEventArgs e) {
			if (e.IsFinish) {
				isFinish = true;
			}
		}

		/// <summary>相互フォロー数を調べる（ログインユーザ用）</summary>
		private void UpdateRealFollower(
				out int following, out int follower, out int eachfollow) {
			// Starts from the plain group sizes, then counts moved rows back into their user
			// type's category. Example: 10 each-follow rows plus 2 New Followed rows of type
			// EachFollow give 12. Removed rows count only toward following.
			following	= listViewGroupFollowingOnly.Items.Count;
			follower	= listViewGroupFollowedOnly.Items.Count;
			eachfollow	= listViewGroupEachFollow.Items.Count;
			
			foreach (System.Windows.Forms.ListViewItem lviR in listViewGroupNewFollowed.Items) {
				TwUserInfo infR = (TwUserInfo)lviR.Tag;
				if (infR.UserType == TwUserInfo.EnumUserType.EachFollow) {
					eachfollow++;
				}
				else if (infR.UserType == TwUserInfo.EnumUserType.FollowedOnly) {
					follower++;
				}
				else if (infR.UserType == TwUserInfo.EnumUserType.FollowingOnly) {
					following++;
				}
			}

			foreach (System.Windows.Forms.ListViewItem lviR in listViewGroupRemoved.Items) {
				TwUserInfo infR = (TwUserInfo)lviR.Tag;
				if (infR.UserType == TwUserInfo.EnumUserType.FollowingOnly) {
					following++;
				}
			}
		}

		/// <summary>
		/// Builds a 13-column row in the order sorter.ColumnModes expects. It styles the row, links
		/// it and its TwUserInfo both ways through Tag and ListViewItem, loads any cached icon, and
		/// sets group and state image.
		/// </summary>
		private ListViewItem CreateListViewItem(TwUserInfo inf) {
			// Removes literal backslash-r and backslash-n character pairs from the description,
			// changing the TwUserInfo itself.
			if (!String.IsNullOrEmpty(inf.Description)) {
				inf.Description = inf.Description.Replace("\\r", "")
					.Replace(@"\n", "");
			}
			string[] items = {
				inf.ScreenName, inf.Username, inf.NumFollowers.ToString("N0"),
				inf.NumFollwing.ToString("N0"), inf.FFPercentageString,
				inf.StatusCount.ToString("N0"),
				inf.GetTweetPerDate(inf.StatusCount).ToString("0.00"),
				inf.LatestTweetDate, inf.ElapsedDayString, inf.LatestTweet, 
				inf.Location,
				inf.DateString,
				inf.Description
			};
			System.Drawing.Font fontBold = new Font(listViewShow.Font, FontStyle.Bold);
			ListViewItem item = new ListViewItem(items);
			// Rows for accounts marked Favorite get a pink background.
			if (inf.Favorite) {
				item.BackColor = Color.Pink;
			}
			// Must be false, or the per-column colours and fonts below would be ignored.
			item.UseItemStyleForSubItems = false;
			// This back reference lets EndLoad select the login user's row later.
			inf.ListViewItem = item;

			Color c1 = Color.FromArgb(250, 250, 255);

			item.SubItems[0].Font = fontBold;

			item.SubItems[2].BackColor = c1;
			item.SubItems[2].ForeColor = Color.DarkBlue;
			item.SubItems[2].Font = fontBold;
			item.SubItems[3].BackColor = c1;
			item.SubItems[3].ForeColor = Color.DarkGreen;
			item.SubItems[3].Font = fontBold;
			item.SubItems[4].BackColor = c1;
			item.SubItems[4].ForeColor = inf.FFPercentageColor;
			item.SubItems[5].Font = fontBold;

			item.SubItems[7].BackColor = c1;
			item.SubItems[8].BackColor = c1;
			item.SubItems[9].BackColor = c1;
			
			item.Tag = inf;

			string appPath = FileUtility.GetApplicationExecutingPath();
			string fileName =
				Path.Combine(appPath, Path.Combine(ConstStringIconCacheFolder, inf.Id + ".png"));
			// A cached icon that fails to load is deleted so a later icon pass can download it
			// again; errors during the delete are ignored.
			if (File.Exists(fileName)) {
				try {
					Bitmap bitmap = new Bitmap(fileName);
					item.ImageIndex = AddIconToIconList(bitmap);
					bitmap.Dispose();
				} catch (Exception) {
					try {
						File.Delete(fileName);
					} catch (Exception) {}
				}
			}
			UpdateListViewItem(item);
			return item;
		}
		
		/// <summary>
		/// Sets group and state image from the user type. It runs for new rows and after follow or
		/// remove changes a TwUserInfo flag. A row without an icon falls back to slot 0, the
		/// default icon.
		/// </summary>
		private void UpdateListViewItem(ListViewItem lvi) {
			TwUserInfo inf = (TwUserInfo)lvi.Tag;
			if (lvi.ImageIndex == -1) {
				lvi.ImageIndex = 0;
			}
			// The user type's numeric value is used directly as the state image index.
			lvi.StateImageIndex = (int)inf.UserType;
			switch (inf.UserType) {
				case TwUserInfo.EnumUserType.EachFollow: {
					lvi.Group = listViewGroupEachFollow;
					break;
				}
				case TwUserInfo.EnumUserType.FollowedOnly: {
					lvi.Group = listViewGroupFollowedOnly;
					break;
				}
				case TwUserInfo.EnumUserType.FollowingOnly: {
					lvi.Group = listViewGroupFollowingOnly;
					break;
				}
				case TwUserInfo.EnumUserType.LoginUser: {
					lvi.Group = listViewGroupLoginUser;
					break;
				}
				default: {
					// 不明な場合は断念。
					lvi.Group = listViewGroupUnknown;
					break;
				}
			}
		}

		/// <summary>
		/// Single handler for toolbar buttons, menu items and link labels. Each block compares
		/// sender, and the final block handles the links for the first selected row.
		/// </summary>
		private void toolStrip_Click(object sender, System.EventArgs e) {
			// Writes the login user's latest timeline text to tl.xml, UTF-8 encoded, in the
			// current directory.
			if (sender == toolStripButton1) {
				string xml = twCore.GetUserTimelineLatest200(twCore.LoginUser.ScreenName);
				using (System.IO.StreamWriter	sw = new System.IO.StreamWriter("tl.xml", false, System.Text.Encoding.UTF8)) {
					sw.WriteLine(xml);
					sw.Close();
				}
				
			}
			// Reloads the list for whatever name is typed or selected in the combo box.
			if (sender == toolStripButtonRePochi) {
				string userName = this.toolStripComboBoxSearchName.Text;
				this.StartLoad(userName);
			}

			// The item toggles its check on click. Checked stores the login user's name for auto
			// login; unchecked stores an empty string.
			if (sender == this.toolStripMenuItemAutoLogin) {
				ToolStripMenuItem item = (ToolStripMenuItem)sender;
				if (item.Checked) {
					PochitterConfig.AutoLogin = this.twCore.LoginUser.ScreenName;
				} else {
					PochitterConfig.AutoLogin = "";
				}
			}
			if (sender == this.toolStripMenuItemLogin) {
				Launch();
			}
			if (sender == this.toolStripMenuItemShowLimits) {
				ShowLimitInfo();
			}
			
			// Follows each selected account not yet followed. The first failure shows an error and
			// stops the loop, and earlier successes remain.
			if (sender == this.toolStripMenuItemFollow) {
				foreach (ListViewItem lvi in listViewShow.SelectedItems) {
					TwUserInfo inf = (TwUserInfo)lvi.Tag;
					if (!inf.フォローしている) {
						if (twCore.ToFollow(inf.Id, false)) {
							inf.フォローしている = true;
							UpdateListViewItem(lvi);
						} else {
							ShowErrorDialog(Properties.Resources.StringErrorFailedToProcess);
							break;
						}
					}
				}
				UpdateFollowInfo();
			}
			
			// Unfollows each selected account that is followed, stopping at the first failure in
			// the same way.
			if (sender == this.toolStripMenuItemRemove) {
				foreach (ListViewItem lvi in listViewShow.SelectedItems) {
					TwUserInfo inf = (TwUserInfo)lvi.Tag;
					if (inf.フォローしている) {
						if (twCore.ToRemove(inf.Id)) {
							inf.フォローしている = false;
							UpdateListViewItem(lvi);
						} else {
							ShowErrorDialog(Properties.Resources.StringErrorFailedToProcess);
							break;
						}
					}
				}
				UpdateFollowInfo();
			}
			
			// The default tweet fills a localized format string with the login user's name,
			// following and follower counts, and the each-follow group size.
			if (sender == this.toolStripButtonTweet) {
				int numFollowing = twCore.LoginUser.NumFollwing;
				int numFollowed  = twCore.LoginUser.NumFollowers;
				int numEach = listViewGroupEachFollow.Items.Count;

				string message = String.Format(
					Properties.Resources.StringDefaultTweet,
					twCore.LoginUser.ScreenName,
					numFollowing.ToString("N0"),
					numFollowed.ToString("N0"),
					numEach.ToString("N0"));
				
				FormTweet form = new FormTweet();
				form.TextMessage = message;

				// result starts true, so cancelling the dialog or leaving the text empty shows no
				// error. An exception from PostMessage counts as a failure.
				bool result = true;
				DialogResult dialogResult = form.ShowDialog();
				try {
					this.Cursor = Cursors.WaitCursor;
					if (dialogResult == DialogResult.OK && !String.IsNullOrEmpty(form.TextMessage)) {
						result = twCore.PostMessage(form.TextMessage);
					}
				} catch (Exception) {
					result = false;
				} finally {
					this.Cursor = Cursors.Default;
					if (!result) {
						ShowErrorDialog(Properties.Resources.StringErrorFailedToProcess);
					}
				}
			}

			if (sender == this.toolStripMenuItemAbout) {
				FormAbout about = new FormAbout();
				about.ShowDialog();
			}

			// SaveCsvFile's second argument is false for CSV and true for TSV output.
			if (sender == this.toolStripMenuItemSaveCsvFile) {
				if (this.saveFileDialogCsv.ShowDialog() == DialogResult.OK) {
					try {
						twCore.SaveCsvFile(this.saveFileDialogCsv.FileName, false);
					} catch (System.Exception ex) {
						FormMessageBox.Show(this, ex.Message, "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
			if (sender == this.toolStripMenuItemSaveTsvFile) {
				if (this.saveFileDialogTsv.ShowDialog() == DialogResult.OK) {
					try {
						twCore.SaveCsvFile(this.saveFileDialogTsv.FileName, true);
					} catch (System.Exception ex) {
						FormMessageBox.Show(this, ex.Message, "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}

			// Deletes the cache folder and everything in it. A failure shows the error; success
			// shows "done".
			if (sender == this.toolStripMenuItemClearIconCache) {
				if (Directory.Exists(ConstStringIconCacheFolder)) {
					try {
						Directory.Delete(ConstStringIconCacheFolder, true);
					} catch (System.Exception ex) {
						FormMessageBox.Show(this, ex.Message, "Error",
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}
					FormMessageBox.Show(this, "done", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
				
			if (sender == this.toolStripMenuItemMyFavotter) {
				OpenBrowser(twCore.LoginUser.UrlFavotter);
			}
			if (sender == this.toolStripMenuItemMyTwitPic) {
				OpenBrowser(twCore.LoginUser.UrlTwitpic);
			}
			if (sender == this.toolStripMenuItemMyTwitter) {
				OpenBrowser(twCore.LoginUser.UrlTwitter);
			}
			if (sender == this.toolStripMenuItemMyTwilog) {
				OpenBrowser(twCore.LoginUser.UrlTwilog);
			}
			if (sender == this.toolStripMenuItemMyFavStar) {
				OpenBrowser(twCore.LoginUser.UrlFavStar);
			}

			// The per-user links act on the first selected row's TwUserInfo.
			if (listViewShow.SelectedItems.Count != 0) {
				ListViewItem lvi = listViewShow.SelectedItems[0];
				TwUserInfo inf = (TwUserInfo)lvi.Tag;
			
				if (sender == this.linkLabelTwitter) {
					OpenBrowser(inf.UrlTwitter);
				}
				if (sender == this.linkLabelFavotter) {
					OpenBrowser(inf.UrlFavotter);
				}
				if (sender == this.linkLabelTwitpic) {
					OpenBrowser(inf.UrlTwitpic);
				}
				if (sender == this.linkLabelTwilog) {
					OpenBrowser(inf.UrlTwilog);
				}
				if (sender == this.linkLabelFavStar) {
					OpenBrowser(inf.UrlFavStar);
				}
				if (sender == this.linkLabelUrl) {
					OpenBrowser(inf.Url);
				}
			}
		}

		/// <summary>
		/// Opens the Twitter page only when exactly one row is selected.
		/// </summary>
		private void listViewShow_DoubleClick(object sender, System.EventArgs e) {
			if (listViewShow.SelectedItems.Count == 1) {
				ListViewItem lvi = listViewShow.SelectedItems[0];
				TwUserInfo inf = (TwUserInfo)lvi.Tag;
				OpenBrowser(inf.UrlTwitter);
			}
		}

		/// <summary>
		/// Ignores empty text, the text "null" and anything not an absolute http or https address.
		/// Otherwise it opens the browser through a thread-pool delegate, so the UI does not wait.
		/// </summary>
		public void OpenBrowser(string url) {
			if (String.IsNullOrEmpty(url) || url == "null") {
				return;
			}
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) ||
				(uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) {
				return;
			}
			sendStringDelegate = new SendStringDelegate(this.OpenBrowserSub);
			sendStringDelegate.BeginInvoke(url, new AsyncCallback(CallbackEnd), sendStringDelegate);
		}

		public void OpenBrowserSub(string url) {
			FileUtility.OpenByDefaultBrowser(url);
		}

		private delegate void SendStringDelegate(string msg);
		
		/// <summary>
		/// Completes the asynchronous delegate call; EndInvoke rethrows any exception from the
		/// delegate on this callback thread.
		/// </summary>
		internal void CallbackEnd(IAsyncResult ar) {
			SendStringDelegate stringDelegate = (SendStringDelegate)ar.AsyncState;
			stringDelegate.EndInvoke(ar);
		}

		private SendStringDelegate sendStringDelegate;
		private SendStringDelegate sendLoadImageDelegate;
		
		/// <summary>
		/// If a load is already running, cancelReq is raised so that load's image is dropped when
		/// it arrives.
		/// </summary>
		public void StartLoadLargeIcon(string url) {
			if (this.iconLoading) {
				this.cancelReq++;
			}
			sendLoadImageDelegate = new SendStringDelegate(this.LoadImageSub);
			sendLoadImageDelegate.BeginInvoke(
				url, new AsyncCallback(CallbackEnd), sendLoadImageDelegate);
		}

		private bool iconLoading = false;

		/// <summary>
		/// Runs on a thread-pool thread, and the mutex queues later requests behind the current
		/// one. Example: select A, then B quickly. B raises cancelReq to 1, A's result lowers it to
		/// 0 without being shown, and then B's image is shown.
		/// </summary>
		public void LoadImageSub(string url) {
			mutex.WaitOne();
			try {
				this.iconLoading = true;
				using (WebClient wc2 = new	 WebClient())
				using (System.IO.Stream sm2 = wc2.OpenRead(url)) {
					System.Drawing.Bitmap bitmap2 = new	 System.Drawing.Bitmap(sm2);
					sm2.Close();
					
					// 表示する直前にチェックしてユーザリストを表示しない（判定と表示はUIスレッドで）
					this.Invoke(new MethodInvoker(delegate() {
						if (this.cancelReq == 0)
							pictureBoxIcon.Image = bitmap2;
						else
							cancelReq--;
						this.iconLoading = false;
					}));
				}
			} catch (Exception) {
				// 接続中断
			} finally {
				this.iconLoading = false;
				mutex.ReleaseMutex();
			}
		}
		
		/// <summary>
		/// Each tick runs one step of a state machine. In Ready it starts an async download for the
		/// head row; in Loading it only waits; in LoadEnd it decodes, appends and caches the icon,
		/// then drops the row. The timer is disabled during the tick and re-enabled at its end.
		/// </summary>
		private void timerIconLoad_Tick(object sender, System.EventArgs e) {
			timerIconLoad.Enabled = false;
			// An empty queue ends the loading and hides the status indicator.
			if (lvis == null || lvis.Count <= 0) {
				timerIconLoad.Enabled = false;
				timerIconLoad.Dispose();
				timerIconLoad = null;
				toolStripStatusLabelIconLoading.Visible = false;
				return;
			}
			ListViewItem lvi = lvis[0];
			TwUserInfo inf = ((TwUserInfo)lvi.Tag);
			try {
				if (loadStat == EnumIconLoadStat.Ready) {
					// 読み込み
					if (lvi.Tag is TwUserInfo) {
						string fileName = inf.ImageUrl;
					    if (!String.IsNullOrEmpty(fileName)) {
							wc = new System.Net.WebClient();
							this.loadStat = EnumIconLoadStat.Loading;
							wc.OpenReadCompleted +=
								new System.Net.OpenReadCompletedEventHandler(wc_OpenReadCompleted);
							wc.OpenReadAsync(new Uri(fileName));
						} else {
							// Rows without an image address leave the queue without a download.
							lvis.Remove(lvi);
						}
					} else {
						throw new Exception("Tag error");
					}
				}
				if (loadStat == EnumIconLoadStat.LoadEnd) {
					// A null stream means the download failed; the row is still removed so the
					// queue moves on.
					if (stream != null) {
						Bitmap bitmap = new Bitmap(stream);
						stream.Close();
						stream = null;
						lvi.ImageIndex = AddIconToIconList(bitmap);
						try {
							string path = FileUtility.GetApplicationExecutingPath();
							path = Path.Combine(path, Path.Combine(
								ConstStringIconCacheFolder, inf.Id + ".png"));
							// Saved under the user's Id, where CreateListViewItem looks for it on
							// the next load.
							bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
							bitmap.Dispose();
						} catch (System.Exception) {
							// ファイルの破壊などが考えられるので
						}
					}
					wc.Dispose();
					wc = null;
					lvis.Remove(lvi);
					this.loadStat = EnumIconLoadStat.Ready;
				}
			} catch (System.Exception) {
				if (stream != null) {
					stream.Dispose();
					stream = null;
				}
				if (wc != null) {
					wc.Dispose();
					wc = null;
				}
				lvis.Remove(lvi);
				this.loadStat = EnumIconLoadStat.Ready;
			}
			timerIconLoad.Enabled = true;
		}

		/// <summary>
		/// Returns the new image's index. Images are only appended, so existing rows keep valid
		/// indexes until EndLoad clears the list.
		/// </summary>
		private int AddIconToIconList(Bitmap bitmap) {
			this.imageListIcons.Images.Add(bitmap);
			return imageListIcons.Images.Count - 1;
		}
		
		private void wc_OpenReadCompleted(
				object sender, System.Net.OpenReadCompletedEventArgs e) {
			// A cancelled download returns to Ready without touching the stream.
			if (e.Cancelled) {
				this.loadStat = EnumIconLoadStat.Ready;
				return;
			}
			if (e.Error == null) {
				stream = e.Result;
				this.loadStat = EnumIconLoadStat.LoadEnd;
			} else {
				this.loadStat = EnumIconLoadStat.LoadEnd;
				stream = null;
			}
		}
		
		/// <summary>
		/// Clicks run in a cycle: the first two sort by the clicked column with groups hidden, and
		/// the third shows the groups again. For example, sortCount 1 and 2 sort, 3 shows groups,
		/// and 4 sorts.
		/// </summary>
		private void listViewShow_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
			sortCount++;
			if ((sortCount % 3) == 0) {
				listViewShow.ShowGroups = true;
			} else {
				listViewShow.ShowGroups = false;
				sorter.Column = e.Column;
				this.listViewShow.Sort();
				listViewShow.Invalidate();
			}
		}

		/// <summary>
		/// With exactly one row selected, fills the bottom panel and starts the large-icon load;
		/// otherwise the panel's sections are disabled.
		/// </summary>
		private void listViewShow_SelectedIndexChanged(object sender, System.EventArgs e) {
			bool select = false;
			if (listViewShow.SelectedItems.Count == 1) {
				ListViewItem lvi = listViewShow.SelectedItems[0];
				TwUserInfo inf = (TwUserInfo)lvi.Tag;
				labelSelName.Text = "@" + inf.ScreenName;
				labelSelName2.Text = inf.Username;
				linkLabelUrl.Text = inf.Url;
				pictureBoxFollowStateIcon.Image = imageList.Images[(int)inf.UserType];
				// Copies the screen name into the search box, so the reload button loads this
				// account.
				toolStripComboBoxSearchName.Text = inf.ScreenName;
				pictureBoxProtect.Visible = inf.Protected;
				labelLanguage.Text = inf.Lang;
				StartLoadLargeIcon(inf.ImageUrl);
				lvi.EnsureVisible();
				select = true;
			}

			flowLayoutPanelExtUrl.Enabled = 
			flowLayoutPanelUrl.Enabled =
			flowLayoutPanelUserInfo.Enabled = select;

			// With no URL, the link shows "(none)" and both it and its picture are disabled.
			if (String.IsNullOrEmpty(linkLabelUrl.Text)) {
				linkLabelUrl.Text = "(none)";
				linkLabelUrl.Enabled = false;
				pictureBoxUrl.Enabled = false;
			} else if (select) {
				linkLabelUrl.Enabled = true;
				pictureBoxUrl.Enabled = true;
			}
		}

		/// <summary>
		/// The menu is suppressed while the progress panel shows, when nothing is selected, or when
		/// the first selected row is the login user.
		/// </summary>
		private void contextMenuStrip_Opening(object sender, CancelEventArgs e) {
			if (panelMessage.Visible) {
				e.Cancel = true;
				return;
			}
			if (listViewShow.SelectedItems == null || listViewShow.SelectedItems.Count <= 0) {
				e.Cancel = true;
				return;
			}
			
			TwUserInfo inf = (TwUserInfo)this.listViewShow.SelectedItems[0].Tag;
			if (inf.ScreenName == this.twCore.LoginUser.ScreenName) {
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Each count label selects and scrolls to the first row of its group, but only when the
		/// group has rows.
		/// </summary>
		private void toolStripStatusLabelNum_Click(object sender, System.EventArgs e) {
			if (sender == toolStripStatusLabelNumFriends) {
				if (listViewGroupEachFollow.Items.Count > 0) {
					this.listViewShow.SelectedItems.Clear();
					this.EnsureVisible(listViewGroupEachFollow.Items);
				}
			}
			if (sender == toolStripStatusLabelNumFollowed) {
				if (listViewGroupFollowedOnly.Items.Count > 0) {
					this.listViewShow.SelectedItems.Clear();
					this.EnsureVisible(listViewGroupFollowedOnly.Items);
				}
			}
			if (sender == toolStripStatusLabelNumFollowing) {
				if (listViewGroupFollowingOnly.Items.Count > 0) {
					this.listViewShow.SelectedItems.Clear();
					this.EnsureVisible(listViewGroupFollowingOnly.Items);
				}
			}
		}

		/// <summary>
		/// Returns the smallest list index among the group's rows, or -1 when the group is empty.
		/// </summary>
		private int GetFirstIndx(ListView.ListViewItemCollection lvic) {
			int ret = int.MaxValue;
			foreach (ListViewItem lvi in lvic) {
				if (lvi.Index < ret) ret = lvi.Index;
			}
			if (ret != int.MaxValue)
				return ret;
			return -1;
		}

		/// <summary>
		/// Does nothing unless groups are shown; otherwise it selects the group's first row and
		/// scrolls to it.
		/// </summary>
		private void EnsureVisible(ListView.ListViewItemCollection lvic) {
			if (lvic == null || !listViewShow.ShowGroups) {
				return;
			}
			int indx = GetFirstIndx(lvic);
			if (indx >= 0) {
				ListViewItem lvi = listViewShow.Items[indx];
				lvi.Selected = true;
				lvi.EnsureVisible();
			}
		}

		/// <summary>
		/// Enter in the search box acts like the reload button.
		/// </summary>
		private void toolStripComboBoxSearchName_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				toolStripButtonRePochi.PerformClick();
			}
		}

		private void listViewShow_DrawItem(object sender, DrawListViewItemEventArgs e) {
			e.DrawDefault = false;
		}

		/// <summary>
		/// Column 0 is painted by hand: a fill in the form's back colour, then the state image at
		/// the row's left edge and the user icon 16 pixels to its right. Other columns use default
		/// drawing.
		/// </summary>
		private void listViewShow_DrawSubItem(object sender, DrawListViewSubItemEventArgs e) {
			if (e.ColumnIndex == 0) {
				e.DrawDefault = false;
				// アイコンを描く前にボーダーを描かないと行が消える。
				Graphics g = e.Graphics;
				using (System.Drawing.Brush brush = new SolidBrush(this.BackColor)) {
					g.FillRectangle(brush, e.SubItem.Bounds);
				}
				Rectangle r = e.Item.Bounds;
				Point imagePointF = new Point(r.Left, e.Item.Bounds.Top);
				Point iconPointF  = new Point(imagePointF.X + 16, imagePointF.Y);
				
				g.DrawImage(this.imageList.Images[e.Item.StateImageIndex], imagePointF);
				g.DrawImage(this.imageListIcons.Images[e.Item.ImageIndex], iconPointF);
			} else {
				e.DrawDefault = true;
			}
		}

		private void DrawItem(System.Drawing.Graphics g) {

		}

		/// <summary>
		/// Returns the column widths in column order; SetColumnWidth applies such an array in the
		/// same order.
		/// </summary>
		public int[] GetColumnWidth() {
			List<int> widths = new List<int>();
			foreach (ColumnHeader ch in listViewShow.Columns)
				widths.Add(ch.Width);
			return widths.ToArray();
		}

		/// <summary>
		/// If the array is shorter than the column list, the index error is caught and the
		/// remaining columns keep their widths.
		/// </summary>
		public void SetColumnWidth(int[] cols) {
			try {
				int i = 0;
				foreach (ColumnHeader ch in listViewShow.Columns)
					ch.Width = cols[i++];
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Centres the message panel over the list view; it runs when verification starts and
		/// whenever the form is resized.
		/// </summary>
		private void UpdatePanelPosition() {
			int x = (listViewShow.Width - panelMessage.Width) / 2;
			int y = (listViewShow.Height - panelMessage.Height) / 2;
			this.panelMessage.Location = new System.Drawing.Point(x,y);
		}
		
		private void FormMain_SizeChanged(object sender, System.EventArgs e) {
			UpdatePanelPosition();
		}
	}
}
