/*
 * Turns a pasted page address into a list of downloadable video links, lets the user pick one, and
 * streams that link to a file on disk while a progress bar and rate labels follow it.
 * ProcessVideoPage parses the page into mediaInfo and fills cmbQuality. Choosing an entry sets
 * m_index and rewrites the output path's extension. m_btnSettings_Click then starts
 * DownloadVideoThreadProc on a background thread, which sends each progress step back through
 * Invoke to UpdateProgress. m_interrupt is the stop flag shared by the UI and the worker, and the
 * UI waits for the worker by polling IsAlive while pumping messages. A browser panel can be shown
 * or hidden for finding pages, and settings are read again when the settings window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Downloader.Core.HtmlParser;
using Downloader.Core.Interface;

namespace SolriNor
{
    public class FormVideoDownloader : Form
    {
        /// <summary>
        /// Owns the twelve tooltips created in the constructor, so disposing the form releases them
        /// too.
        /// </summary>
        private IContainer components;
        private Label label3;
        /// <summary>
        /// Holds one entry per mediaInfo.VideoLink, added in the same order, so SelectedIndex can
        /// be used directly as a link index.
        /// </summary>
        public ComboBox cmbQuality;
        private Label label2;
        /// <summary>
        /// Holds the full destination file path once a video is parsed, or only the folder after a
        /// reset. The worker reads it once, when it starts.
        /// </summary>
        public TextBox txtOutputPath;
        private Label label4;
        private ColumnHeader LinkName;
        private ColumnHeader IEName;
        private ListView listView1;
        private FolderBrowserDialog folderBrowserDialog1;
        public WebBrowser browser;
        private ComboBox comboBox1;
        private PictureBox m_btnBack;
        private PictureBox m_btnForward;
        private PictureBox m_btnGo;
        private PictureBox m_btnLeft;
        private PictureBox m_btnRight;
        private PictureBox pictureBox2;
        private Label m_labelName;
        private Label m_labelTime;
        private Label m_labelSize;
        private ProgressBar m_progress;
        private PictureBox pictureBox4;
        private PictureBox m_imgfileExist;
        private PictureBox m_imgDownload;
        private Button m_videoDownload;
        private Button m_btnSettings;
        private PictureBox m_btnPlayer;
        private PictureBox pictureBox9;
        private PictureBox pictureBox10;
        private Label m_labelEta;
        private PictureBox m_btnSearchVideo;
        private Label m_labelRate;
        private Label m_labelVRate;
        /// <summary>
        /// Set by ProcessVideoPage and cleared by m_imgfileExist_Click. The worker reads
        /// VideoLink[m_index] from it.
        /// </summary>
        public Downloader.Core.Interface.SingleVideoInfo mediaInfo;
        public AccountCredentials sessionState;
        public HtmlParser htmlParser;
        public SiteConfig coreConfig;
        public string pageUrl;
        /// <summary>
        /// Tracks which state ShowWebBrowser or HideWebBrowser last applied, so m_imgDownload_Click
        /// can toggle between them.
        /// </summary>
        public bool browserVisible = false;
        private ToolTip toolTip8;
        private ToolTip toolTip1;
        private ToolTip toolTip3;
        private ToolTip toolTip4;
        private ToolTip toolTip5;
        private ToolTip toolTip6;
        private ToolTip toolTip7;
        private ToolTip toolTip2;
        private ToolTip toolTip10;
        private ToolTip toolTip9;
        private ToolTip toolTip11;
        private ToolTip toolTip12;
        /// <summary>
        /// Index into mediaInfo.VideoLink of the chosen quality. It is kept in step by
        /// m_extension_ValueChanged and read by the worker thread.
        /// </summary>
        private int m_index = 0;
        /// <summary>
        /// Null until the first download starts. It then keeps the last worker, even after that
        /// worker has finished.
        /// </summary>
        private System.Threading.Thread m_dataReceivingThread;
        /// <summary>
        /// Written on the UI thread and read by the worker after each chunk. Setting it to true
        /// ends the read loop without writing a further chunk.
        /// </summary>
        private bool m_interrupt;
        private FileStream m_fileDescriptor;
        private Stream m_stream;
        /// <summary>
        /// Path of the most recent download. pictureBox2_Click opens it, and ProcessVideoPage
        /// clears it.
        /// </summary>
        private string m_sDestinationFile = null;
        /// <summary>
        /// Bare output folder. It is put back into txtOutputPath whenever the interface is reset or
        /// a parse fails.
        /// </summary>
        private string m_outputFolder = null;
        public SettingsStore strings;
        public SettingsRepository settingsProvider;
        /// <summary>
        /// Start time of the current download. The transfer rate is measured from this point.
        /// </summary>
        private DateTime m_dateStart;
        /// <summary>
        /// Localized placeholder shown in m_labelName while no video is loaded. It is cached so
        /// ResetInterface does not need to look it up again.
        /// </summary>
        private string m_outputFileLabel;

        /// <summary>
        /// Builds the window from the saved settings: strings in the saved language, the saved
        /// output folder, the browser hidden and the interface reset.
        /// </summary>
        public FormVideoDownloader()
        {
            // The container must exist before the tooltips are constructed with it below.
            components = new Container();
            InitializeComponent();
            toolTip1 = new ToolTip(components);
            toolTip2 = new ToolTip(components);
            toolTip3 = new ToolTip(components);
            toolTip4 = new ToolTip(components);
            toolTip5 = new ToolTip(components);
            toolTip6 = new ToolTip(components);
            toolTip7 = new ToolTip(components);
            toolTip8 = new ToolTip(components);
            toolTip9 = new ToolTip(components);
            toolTip10 = new ToolTip(components);
            toolTip11 = new ToolTip(components);
            toolTip12 = new ToolTip(components);
            coreConfig = new SiteConfig();
            settingsProvider = new SettingsRepository();
            SettingsData set = settingsProvider.GetSettings();
            // With no saved settings, SettingsStore receives a null language and the output folder
            // stays empty.
            strings = new SettingsStore(set != null ? set.m_language : null);
            if (set != null)
            {
                txtOutputPath.Text = set.m_outFolder;
                m_outputFolder = set.m_outFolder;
            }
            // These four calls all read strings, so they must come after it is created.
            // HideWebBrowser also sets the tooltip for m_imgDownload.
            SetLangugeForMainWindow();
            ShowingTooltips();
            HideWebBrowser();
            ResetInterface();
        }

        /// <summary>
        /// Only the component container is released here. Child controls are disposed through
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds and places every control. Each control's Name property, not its field name, is
        /// the key that SetLangugeFor looks up in strings. For example, cmbQuality is named
        /// "m_extension" and txtOutputPath is named "m_fileLocation".
        /// </summary>
        void InitializeComponent()
        {
            ListViewItem listViewItem1 = new ListViewItem("");
            ListViewItem.ListViewSubItem[] listViewSubItem1 = new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new Font(CryptoHelper.MsSansSerif, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)))),
            new ListViewItem.ListViewSubItem(null, "", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new Font(CryptoHelper.MsSansSerif, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))))};
            ListViewItem listViewItem2 = new ListViewItem(listViewSubItem1, -1);
            ListViewItem listViewItem3 = new ListViewItem(new string[] {
            ""}, -1, System.Drawing.Color.Empty, System.Drawing.Color.Empty, new Font(CryptoHelper.MsSansSerif, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))));
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVideoDownloader));
            this.browser = new System.Windows.Forms.WebBrowser();
            this.m_imgfileExist = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbQuality = new System.Windows.Forms.ComboBox();
            this.txtOutputPath = new System.Windows.Forms.TextBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.LinkName = new System.Windows.Forms.ColumnHeader();
            this.IEName = new System.Windows.Forms.ColumnHeader();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.m_btnBack = new System.Windows.Forms.PictureBox();
            this.m_btnForward = new System.Windows.Forms.PictureBox();
            this.m_btnGo = new System.Windows.Forms.PictureBox();
            this.m_btnRight = new System.Windows.Forms.PictureBox();
            this.m_btnLeft = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.m_labelName = new System.Windows.Forms.Label();
            this.m_labelTime = new System.Windows.Forms.Label();
            this.m_labelSize = new System.Windows.Forms.Label();
            this.m_labelEta = new System.Windows.Forms.Label();
            this.m_progress = new System.Windows.Forms.ProgressBar();
            this.m_imgDownload = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.m_videoDownload = new System.Windows.Forms.Button();
            this.m_btnSettings = new System.Windows.Forms.Button();
            this.m_btnPlayer = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.m_labelRate = new System.Windows.Forms.Label();
            this.m_btnSearchVideo = new System.Windows.Forms.PictureBox();
            this.m_labelVRate = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnForward)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnGo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgDownload)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgfileExist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnPlayer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnSearchVideo)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(55, -39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "MP3 Format";
            // 
            // cmbQuality
            // 
            this.cmbQuality.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbQuality.Enabled = false;
            this.cmbQuality.FormattingEnabled = true;
            this.cmbQuality.Location = new System.Drawing.Point(529, 66);
            this.cmbQuality.Name = "m_extension";
            this.cmbQuality.Size = new System.Drawing.Size(279, 21);
            this.cmbQuality.TabIndex = 7;
            this.cmbQuality.SelectedValueChanged += new System.EventHandler(this.m_extension_ValueChanged);
            this.cmbQuality.Click += new System.EventHandler(this.m_extension_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font(CryptoHelper.MsSansSerif, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(526, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Extension";
            // 
            // txtOutputPath
            // 
            this.txtOutputPath.Location = new System.Drawing.Point(12, 116);
            this.txtOutputPath.Name = "m_fileLocation";
            this.txtOutputPath.Size = new System.Drawing.Size(509, 20);
            this.txtOutputPath.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(9, 100);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "FILENAME";
            // 
            // LinkName
            // 
            this.LinkName.Width = 430;
            // 
            // IEName
            // 
            this.IEName.Width = 70;
            // 
            // listView1
            // 
            this.listView1.CausesValidation = false;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.LinkName,
            this.IEName});
            this.listView1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.listView1.Enabled = false;
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.listView1.Location = new System.Drawing.Point(12, 12);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Scrollable = false;
            this.listView1.ShowGroups = false;
            this.listView1.Size = new System.Drawing.Size(509, 73);
            this.listView1.TabIndex = 33;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // browser
            // 
            this.browser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browser.Location = new System.Drawing.Point(12, 174);
            this.browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.browser.Name = "m_wb";
            this.browser.Size = new System.Drawing.Size(799, 409);
            this.browser.TabIndex = 42;
            this.browser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.m_wb_Navigated);
            // 
            // comboBox1
            // 
            this.comboBox1.Font = new System.Drawing.Font(CryptoHelper.Verdana, 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "http://www.google.com",
            "http://www.vkontakte.com",
            "http://www.youtube.com",
            "http://video.mail.ru",
            "http://video.google.com",
            "http://www.ifilm.com",
            "http://www.video.yahoo.com",
            "http://www.mtv.com",
            "http://www.myspace.com",
            "http://www.imeem.com",
            "http://www.rutube.ru",
            "http://www.xvideos.com",
            "http://www.vk100.ru",
            "http://www.simplycast.com",
            "http://www.brightcove.com",
            "http://www.PBS.org",
            "http://www.screenr.com",
            "http://www.kewego.co.uk",
            "http://www.mubi.com",
            "http://www.jeuxvideo.com",
            "http://www.bloggerlab.eu",
            "http://www.videosz.hu",
            "http://www.loriginaldanalyse.com",
            "http://www.vimeo.com",
            "http://www.vevo.com",
            "http://www.dailymotion.com",
            "http://www.revver.com"});
            this.comboBox1.Location = new System.Drawing.Point(84, 142);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(437, 24);
            this.comboBox1.TabIndex = 45;
            this.comboBox1.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
            this.comboBox1.Click += new System.EventHandler(this.comboBox1_Click);
            this.comboBox1.KeyPress += new KeyPressEventHandler(this.comboBox1_KeyPress);
            // 
            // m_btnBack
            // 
            this.m_btnBack.BackColor = System.Drawing.Color.Transparent;
            this.m_btnBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnBack.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBack.Image")));
            this.m_btnBack.Location = new System.Drawing.Point(12, 142);
            this.m_btnBack.Name = "m_btnBack";
            this.m_btnBack.Size = new System.Drawing.Size(26, 26);
            this.m_btnBack.TabIndex = 48;
            this.m_btnBack.TabStop = false;
            this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
            // 
            // m_btnForward
            // 
            this.m_btnForward.BackColor = System.Drawing.Color.Transparent;
            this.m_btnForward.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnForward.Image = ((System.Drawing.Image)(resources.GetObject("m_btnForward.Image")));
            this.m_btnForward.Location = new System.Drawing.Point(46, 142);
            this.m_btnForward.Name = "m_btnForward";
            this.m_btnForward.Size = new System.Drawing.Size(26, 26);
            this.m_btnForward.TabIndex = 49;
            this.m_btnForward.TabStop = false;
            this.m_btnForward.Click += new System.EventHandler(this.m_btnForward_Click);
            // 
            // m_btnGo
            // 
            this.m_btnGo.BackColor = System.Drawing.Color.Transparent;
            this.m_btnGo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnGo.Image = ((System.Drawing.Image)(resources.GetObject("m_btnGo.Image")));
            this.m_btnGo.Location = new System.Drawing.Point(529, 116);
            this.m_btnGo.Name = "m_btnGo";
            this.m_btnGo.Size = new System.Drawing.Size(26, 22);
            this.m_btnGo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_btnGo.TabIndex = 50;
            this.m_btnGo.TabStop = false;
            this.m_btnGo.Click += new System.EventHandler(this.m_btnGo_Click);
            // 
            // m_btnRight
            // 
            this.m_btnRight.BackColor = System.Drawing.Color.Transparent;
            this.m_btnRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnRight.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRight.Image")));
            this.m_btnRight.Location = new System.Drawing.Point(591, 138);
            this.m_btnRight.Name = "m_btnRight";
            this.m_btnRight.Size = new System.Drawing.Size(34, 32);
            this.m_btnRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_btnRight.TabIndex = 56;
            this.m_btnRight.TabStop = false;
            this.m_btnRight.Click += new System.EventHandler(this.m_btnRight_Click);
            // 
            // m_btnLeft
            // 
            this.m_btnLeft.BackColor = System.Drawing.Color.Transparent;
            this.m_btnLeft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnLeft.Image = ((System.Drawing.Image)(resources.GetObject("m_btnLeft.Image")));
            this.m_btnLeft.Location = new System.Drawing.Point(529, 142);
            this.m_btnLeft.Name = "m_btnLeft";
            this.m_btnLeft.Size = new System.Drawing.Size(24, 24);
            this.m_btnLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_btnLeft.TabIndex = 57;
            this.m_btnLeft.TabStop = false;
            this.m_btnLeft.Click += new System.EventHandler(this.m_btnLeft_Click);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(21, 19);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(72, 56);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 58;
            this.pictureBox4.TabStop = false;
            // 
            // m_labelName
            // 
            this.m_labelName.AutoEllipsis = true;
            this.m_labelName.Font = new System.Drawing.Font(CryptoHelper.MsSansSerif, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_labelName.Location = new System.Drawing.Point(99, 25);
            this.m_labelName.MinimumSize = new System.Drawing.Size(320, 0);
            this.m_labelName.Name = "m_labelName";
            this.m_labelName.Size = new System.Drawing.Size(353, 13);
            this.m_labelName.TabIndex = 59;
            // 
            // m_labelTime
            // 
            this.m_labelTime.AutoEllipsis = true;
            this.m_labelTime.Location = new System.Drawing.Point(458, 25);
            this.m_labelTime.Name = "m_labelTime";
            this.m_labelTime.Size = new System.Drawing.Size(54, 13);
            this.m_labelTime.TabIndex = 60;
            this.m_labelTime.Text = "label26";
            // 
            // m_labelSize
            // 
            this.m_labelSize.AutoSize = true;
            this.m_labelSize.Location = new System.Drawing.Point(99, 41);
            this.m_labelSize.Name = "label14";
            this.m_labelSize.Size = new System.Drawing.Size(16, 13);
            this.m_labelSize.TabIndex = 61;
            this.m_labelSize.Text = "FS";
            // 
            // m_progress
            // 
            this.m_progress.Location = new System.Drawing.Point(99, 58);
            this.m_progress.Name = "m_progress";
            this.m_progress.Size = new System.Drawing.Size(353, 17);
            this.m_progress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.m_progress.TabIndex = 63;
            // 
            // m_imgDownload
            // 
            this.m_imgDownload.BackColor = System.Drawing.Color.Transparent;
            this.m_imgDownload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_imgDownload.Image = ((System.Drawing.Image)(resources.GetObject("m_imgDownload.Image")));
            this.m_imgDownload.Location = new System.Drawing.Point(778, 108);
            this.m_imgDownload.Name = "m_imgDownload";
            this.m_imgDownload.Size = new System.Drawing.Size(30, 30);
            this.m_imgDownload.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_imgDownload.TabIndex = 64;
            this.m_imgDownload.TabStop = false;
            this.m_imgDownload.Click += new System.EventHandler(this.m_imgDownload_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(488, 51);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(24, 24);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 65;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // m_imgfileExist
            // 
            this.m_imgfileExist.BackColor = System.Drawing.SystemColors.Control;
            this.m_imgfileExist.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_imgfileExist.Image = ((System.Drawing.Image)(resources.GetObject("m_imgfileExist.Image")));
            this.m_imgfileExist.Location = new System.Drawing.Point(461, 51);
            this.m_imgfileExist.Name = "m_imgfileExist";
            this.m_imgfileExist.Size = new System.Drawing.Size(24, 24);
            this.m_imgfileExist.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_imgfileExist.TabIndex = 54;
            this.m_imgfileExist.TabStop = false;
            this.m_imgfileExist.Click += new System.EventHandler(this.m_imgfileExist_Click);
            // 
            // m_videoDownload
            // 
            this.m_videoDownload.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_videoDownload.Image = ((System.Drawing.Image)(resources.GetObject("m_videoDownload.Image")));
            this.m_videoDownload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_videoDownload.Location = new System.Drawing.Point(529, 12);
            this.m_videoDownload.Name = "m_videoDownload";
            this.m_videoDownload.Size = new System.Drawing.Size(145, 36);
            this.m_videoDownload.TabIndex = 66;
            this.m_videoDownload.Text = "Download";
            this.m_videoDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_videoDownload.UseVisualStyleBackColor = true;
            this.m_videoDownload.Click += new System.EventHandler(this.m_videoDownload_Click);
            // 
            // m_btnSettings
            // 
            this.m_btnSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnSettings.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSettings.Image")));
            this.m_btnSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_btnSettings.Location = new System.Drawing.Point(680, 12);
            this.m_btnSettings.Name = "m_btnSettings";
            this.m_btnSettings.Size = new System.Drawing.Size(128, 36);
            this.m_btnSettings.TabIndex = 67;
            this.m_btnSettings.Text = "Settings";
            this.m_btnSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.m_btnSettings.UseVisualStyleBackColor = true;
            this.m_btnSettings.Click += new System.EventHandler(this.m_btnSettings_Click);
            // 
            // m_btnPlayer
            // 
            this.m_btnPlayer.BackColor = System.Drawing.Color.Transparent;
            this.m_btnPlayer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnPlayer.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPlayer.Image")));
            this.m_btnPlayer.Location = new System.Drawing.Point(743, 112);
            this.m_btnPlayer.Name = "m_btnPlayer";
            this.m_btnPlayer.Size = new System.Drawing.Size(22, 22);
            this.m_btnPlayer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_btnPlayer.TabIndex = 68;
            this.m_btnPlayer.TabStop = false;
            this.m_btnPlayer.Click += new System.EventHandler(this.m_btnPlayer_Click);
            // 
            // pictureBox9
            // 
            this.pictureBox9.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point(559, 142);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(24, 24);
            this.pictureBox9.TabIndex = 69;
            this.pictureBox9.TabStop = false;
            this.pictureBox9.Click += new System.EventHandler(this.pictureBox9_Click);
            // 
            // pictureBox10
            // 
            this.pictureBox10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10.Image")));
            this.pictureBox10.Location = new System.Drawing.Point(715, 112);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(22, 22);
            this.pictureBox10.TabIndex = 70;
            this.pictureBox10.TabStop = false;
            this.pictureBox10.Click += new System.EventHandler(this.pictureBox10_Click);
            // 
            // m_labelEta
            // 
            this.m_labelEta.AutoSize = true;
            this.m_labelEta.Location = new System.Drawing.Point(252, 42);
            this.m_labelEta.Name = "m_labelSize";
            this.m_labelEta.Size = new System.Drawing.Size(10, 13);
            this.m_labelEta.TabIndex = 71;
            this.m_labelEta.Text = "-";
            // 
            // m_btnSearchVideo
            // 
            this.m_btnSearchVideo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_btnSearchVideo.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSearchVideo.Image")));
            this.m_btnSearchVideo.Location = new System.Drawing.Point(685, 112);
            this.m_btnSearchVideo.Name = "m_btnSearchVideo";
            this.m_btnSearchVideo.Size = new System.Drawing.Size(24, 24);
            this.m_btnSearchVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.m_btnSearchVideo.TabIndex = 72;
            this.m_btnSearchVideo.TabStop = false;
            this.m_btnSearchVideo.Click += new System.EventHandler(this.m_btnSearchVideo_Click);
            // 
            // m_labelRate
            // 
            this.m_labelRate.AutoSize = true;
            this.m_labelRate.Location = new System.Drawing.Point(377, 41);
            this.m_labelRate.Name = "m_labelEta";
            this.m_labelRate.Size = new System.Drawing.Size(40, 13);
            this.m_labelRate.TabIndex = 73;
            this.m_labelRate.Text = "ETA: --";
            this.m_labelRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_labelVRate
            // 
            this.m_labelVRate.AutoSize = true;
            this.m_labelVRate.Location = new System.Drawing.Point(422, 41);
            this.m_labelVRate.Name = "m_labelRate";
            this.m_labelVRate.Size = new System.Drawing.Size(30, 13);
            this.m_labelVRate.TabIndex = 74;
            this.m_labelVRate.Text = "0Kb/s";
            this.m_labelVRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FormVideoDownloader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(822, 595);
            this.Controls.Add(this.m_labelVRate);
            this.Controls.Add(this.m_labelRate);
            this.Controls.Add(this.m_btnSearchVideo);
            this.Controls.Add(this.m_labelEta);
            this.Controls.Add(this.pictureBox10);
            this.Controls.Add(this.pictureBox9);
            this.Controls.Add(this.m_btnPlayer);
            this.Controls.Add(this.m_btnSettings);
            this.Controls.Add(this.m_videoDownload);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.m_imgDownload);
            this.Controls.Add(this.m_progress);
            this.Controls.Add(this.m_labelSize);
            this.Controls.Add(this.m_labelTime);
            this.Controls.Add(this.m_labelName);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.m_btnLeft);
            this.Controls.Add(this.m_btnRight);
            this.Controls.Add(this.m_imgfileExist);
            this.Controls.Add(this.m_btnGo);
            this.Controls.Add(this.m_btnForward);
            this.Controls.Add(this.m_btnBack);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.browser);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.cmbQuality);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtOutputPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormVideoDownloader";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Youtube downloader";
            ((System.ComponentModel.ISupportInitialize)(this.m_btnBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnForward)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnGo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgDownload)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgfileExist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnPlayer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btnSearchVideo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Events

        /// <summary>
        /// Matches UpdateProgress, so the worker thread can pass it to Invoke with the bytes
        /// written, the total length and the rate.
        /// </summary>
        public delegate void UpdateProgessCallback(Int64 CurrLength, Int64 FileLength, double rate);

        #endregion

        /// <summary>
        /// Maps a link's Site code to a display name for the quality list. Codes 17 and 36 share
        /// one name. Any other code returns an empty string, and the caller then uses the link's
        /// extension in upper case instead.
        /// </summary>
        private string EnumString(int formatCode)
        {
            switch (formatCode)
            {
                case 8:
                    return CryptoHelper.FormatName8;
                case 1:
                    return CryptoHelper.FormatName1;
                case 3:
                    return CryptoHelper.FormatName3;
                case 2:
                    return CryptoHelper.FormatName2;
                case 7:
                    return CryptoHelper.FormatName7;
                case 5:
                    return CryptoHelper.FormatName5;
                case 6:
                    return CryptoHelper.FormatName6;
                case 4:
                    return CryptoHelper.FormatName4;
                case 10:
                    return CryptoHelper.FormatName10;
                case 9:
                    return CryptoHelper.FormatName9;
                case 11:
                    return CryptoHelper.FormatName11;
                case 18:
                    return CryptoHelper.FormatName18;
                case 34:
                    return CryptoHelper.FormatName34;
                case 43:
                    return CryptoHelper.FormatName43;
                case 35:
                    return CryptoHelper.FormatName35;
                case 44:
                    return CryptoHelper.FormatName44;
                case 22:
                    return CryptoHelper.FormatName22;
                case 45:
                    return CryptoHelper.FormatName45;
                case 37:
                    return CryptoHelper.FormatName37;
                case 17:
                case 36:
                    return CryptoHelper.FormatName17;
            }

            return "";
        }

        /// <summary>
        /// Relabels only the form's top-level controls, then the placeholder label. DoEvents
        /// repaints at once, which matters when this runs after the settings window closes.
        /// </summary>
        private void SetLangugeForMainWindow()
        {
            Control.ControlCollection allControls = this.Controls;

            foreach (Control control in allControls)
            {
                SetLangugeFor(control.Name);
            }
            // Stored so that ResetInterface and the parse-failure paths can restore the
            // placeholder without another lookup.
            m_outputFileLabel = strings.GetValue(CryptoHelper.OutputFilePath);
            WriteLabel_Text(m_outputFileLabel, false);

            Application.DoEvents();
        }

        /// <summary>
        /// Searches only direct children. It changes the first control with that name, and only
        /// when a string exists for that name, so any other control keeps its designer text.
        /// </summary>
        public void SetLangugeFor(string ControlName)
        {
            Control[] controlsFound = this.Controls.Find(ControlName, false);
            if (controlsFound.Length > 0)
                if (strings.KeyExists(ControlName))
                    controlsFound[0].Text = strings.GetValue(ControlName);
        }

        /// <summary>
        /// Returns the form to its no-video state. The button that starts a download stays disabled
        /// until a page has been parsed. Setting SelectedIndex to -1 raises
        /// m_extension_ValueChanged, but that handler does nothing for -1.
        /// </summary>
        private void ResetInterface()
        {
            m_labelName.Text = m_outputFileLabel;
            m_progress.Visible = false;
            pictureBox2.Visible = false;
            m_imgfileExist.Visible = false;
            WriteLabelTime_Text("", false);
            WriteLabelSize_Text("", false);
            // Also resets the label font to regular after a bold title.
            WriteLabel_Text(m_outputFileLabel, false);
            WriteLabelETA_Text("");
            cmbQuality.SelectedIndex = -1;
            m_btnSettings.Enabled = false;
            pictureBox4.Visible = false;
            Application.DoEvents();
        }

        /// <summary>
        /// Called again after a language change, so that the tooltip texts follow the new strings.
        /// </summary>
        private void ShowingTooltips()
        {
            toolTip1.SetToolTip(m_imgfileExist, strings.GetValue(CryptoHelper.TooltipFilecurrentvideo));
            toolTip3.SetToolTip(m_btnBack, strings.GetValue(CryptoHelper.TooltipButtonBack));
            toolTip4.SetToolTip(m_btnForward, strings.GetValue(CryptoHelper.TooltipButtonForward));
            toolTip5.SetToolTip(m_btnGo, strings.GetValue(CryptoHelper.TooltipButtonGo));
            toolTip6.SetToolTip(m_btnRight, strings.GetValue(CryptoHelper.TooltipSettings));
            toolTip7.SetToolTip(m_btnLeft, strings.GetValue(CryptoHelper.TooltipClear));
            toolTip2.SetToolTip(pictureBox9, strings.GetValue(CryptoHelper.TooltipRefreshPage));
            toolTip10.SetToolTip(pictureBox2, strings.GetValue(CryptoHelper.TooltipButtonRefresh));
            toolTip8.SetToolTip(m_imgDownload, strings.GetValue(CryptoHelper.TooltipBrowser));
            toolTip9.SetToolTip(m_btnPlayer, strings.GetValue(CryptoHelper.TooltipPlayer));
            toolTip11.SetToolTip(pictureBox10, strings.GetValue(CryptoHelper.TooltipInfo));
            toolTip12.SetToolTip(m_btnSearchVideo, strings.GetValue(CryptoHelper.TooltipButtonVideo));
        }

        /// <summary>
        /// Builds a new Font from the form's font on each call. Bold is used for a video title and
        /// regular for the placeholder.
        /// </summary>
        private void WriteLabel_Text(string Text, bool bBold)
        {
            m_labelName.Text = Text;

            m_labelName.Font = new Font(this.Font, bBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
        }

        private void WriteLabelTime_Text(string Text, bool bBold)
        {
            m_labelTime.Text = Text;
            m_labelTime.Font = new Font(this.Font, bBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
        }

        /// <summary>
        /// Converts bytes to megabytes of 1,048,576 bytes, rounded to two places. For example,
        /// 1,500,000 bytes gives 1.4305, which rounds to 1.43 and shows as "1.43MB".
        /// </summary>
        private void WriteLabelSize_Text(Int64 byteCount, bool bBold)
        {
            double size = byteCount / (double)(1024 * 1024);
            size = Math.Round(size, 2);
            m_labelSize.Text = size.ToString() + "MB";
            m_labelSize.Font = new Font(this.Font, bBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
        }

        /// <summary>
        /// Text overload, used to blank the size label.
        /// </summary>
        private void WriteLabelSize_Text(string Text, bool bBold)
        {
            m_labelSize.Text = Text;
            m_labelSize.Font = new Font(this.Font, bBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
        }

        private void WriteLabelETA_Text(string Text)
        {
            m_labelEta.Text = Text;
        }

        /// <summary>
        /// Replaces characters that Windows does not allow in file names. For example, "A/B: C?"
        /// becomes "A-B_ C " after the slash, colon and question mark replacements. Null or empty
        /// input is returned as it is.
        /// </summary>
        private string FileNameFormated(string strNew)
        {
            string strFilename = strNew;
            if (!string.IsNullOrEmpty(strFilename))
            {
                strFilename = strFilename.Replace(@"/", "-");
                strFilename = strFilename.Replace("\"", "");
                strFilename = strFilename.Replace("*", "_");
                strFilename = strFilename.Replace(":", "_");
                strFilename = strFilename.Replace("?", " ");
                strFilename = strFilename.Replace("|", "I");
                strFilename = strFilename.Replace("\\", " ");
                strFilename = strFilename.Replace("<", "_");
                strFilename = strFilename.Replace(">", "_");
            }

            return strFilename;
        }

        /// <summary>
        /// Runs when the quality selection changes. It records the new index, switches the path's
        /// extension to that link's extension, and shows the link's size.
        /// </summary>
        private void m_extension_ValueChanged(object sender, EventArgs e)
        {
            // Skipped when no entry is selected (-1, as set by ResetInterface) or when the text
            // has no backslash, such as a bare folder name.
            if (txtOutputPath.Text.LastIndexOf("\\") != -1 && cmbQuality.SelectedIndex != -1)
            {
                m_index = cmbQuality.SelectedIndex;
                string strLocation = txtOutputPath.Text;
                // Everything after the last dot is replaced, and a path without a dot gets the
                // extension added. For example, "C:\v\clip.mp4" with extension flv becomes "C:\v\clip.flv".
                int dot = strLocation.LastIndexOf(@".");
                txtOutputPath.Text = strLocation.Substring(0, dot < 0 ? strLocation.Length : dot) + "." + mediaInfo.VideoLink[m_index].Extension.ToString();

                try
                {
                    // A full GET is sent, but only the Content-Length header is read, and the
                    // response is closed at once. If the request fails, the message is shown but
                    // m_index and the path keep their new values.
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(mediaInfo.VideoLink[m_index].Link);
                    webRequest.Credentials = CredentialCache.DefaultCredentials;
                    HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                    Int64 webLength = webResponse.ContentLength;
                    webResponse.Close();
                    WriteLabelSize_Text(webLength, false);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, strings.GetValue(CryptoHelper.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Keeps the address box showing the page the browser actually reached, including after
        /// back, forward and redirects.
        /// </summary>
        private void m_wb_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            comboBox1.Text = browser.Url.ToString();
        }

        private void m_btnBack_Click(object sender, EventArgs e)
        {
            browser.GoBack();
        }

        private void m_btnForward_Click(object sender, EventArgs e)
        {
            browser.GoForward();
        }

        /// <summary>
        /// Enter navigates to the typed address. Moving focus to label2 takes the caret out of the
        /// address box.
        /// </summary>
        private void comboBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter && !string.IsNullOrEmpty(comboBox1.Text))
            {
                browser.Navigate(comboBox1.Text);
                label2.Focus();
            }
        }

        /// <summary>
        /// Stores the chosen folder. If a video is loaded, it also appends the cleaned title and
        /// the extension of the first link, VideoLink[0].
        /// </summary>
        private void m_btnGo_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == folderBrowserDialog1.ShowDialog())
            {
                txtOutputPath.Text = folderBrowserDialog1.SelectedPath;

                m_outputFolder = folderBrowserDialog1.SelectedPath;

                if (mediaInfo != null)
                    txtOutputPath.Text = txtOutputPath.Text + "\\" + FileNameFormated(mediaInfo.Title) + "." + mediaInfo.VideoLink[0].Extension.ToString();
            }
        }

        /// <summary>
        /// Resets the interface, then parses whatever text is on the clipboard as the page address.
        /// </summary>
        private void m_videoDownload_Click(object sender, EventArgs e)
        {
            ResetInterface();
            ProcessVideoPage(Clipboard.GetText());
        }

        /// <summary>
        /// Starts the download for the selected quality. With no parsed links, it shows an error
        /// and puts back the folder path. A background thread keeps the form responsive and does
        /// not keep the process alive on exit. m_interrupt is cleared before Start, so the new loop
        /// cannot see a stale stop request.
        /// </summary>
        private void m_btnSettings_Click(object sender, EventArgs e)
        {
            if (cmbQuality.Items.Count == 0)
            {
                MessageBox.Show(strings.GetValue(CryptoHelper.MessageNoVideoSelected), strings.GetValue(CryptoHelper.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtOutputPath.Text = m_outputFolder;
                return;
            }

            pictureBox2.Visible = false;
            m_imgfileExist.Visible = true;
            m_progress.Visible = true;

            m_dataReceivingThread = new System.Threading.Thread(new ThreadStart(DownloadVideoThreadProc));
            m_dataReceivingThread.IsBackground = true;
            m_interrupt = false;
            m_dataReceivingThread.Start();
        }
        
        /// <summary>
        /// Reloads the current page in the embedded browser.
        /// </summary>
        private void pictureBox9_Click(object sender, EventArgs e)
        {
            browser.Refresh();
        }

        /// <summary>
        /// Navigates to the typed address, if there is one.
        /// </summary>
        private void m_btnLeft_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(comboBox1.Text))
                browser.Navigate(comboBox1.Text);
        }

        /// <summary>
        /// Loads the first address in the list on every click, then toggles the browser panel
        /// between shown and hidden.
        /// </summary>
        private void m_imgDownload_Click(object sender, EventArgs e)
        {
            browser.Navigate(comboBox1.Items[0].ToString());

            if (browserVisible)
            {
                HideWebBrowser();
                return;
            }

            ShowWebBrowser();
        }

        /// <summary>
        /// Cancels the running download and clears the loaded video. This control is made visible
        /// only by m_btnSettings_Click, which also creates the thread, and ResetInterface hides it
        /// again.
        /// </summary>
        private void m_imgfileExist_Click(object sender, EventArgs e)
        {
            m_interrupt = true;
            pictureBox4.Visible = false;
            cmbQuality.SelectedIndex = -1;
            cmbQuality.Items.Clear();
            cmbQuality.Enabled = false;
            mediaInfo = null;
            m_btnSettings.Enabled = false;
            txtOutputPath.Text = m_outputFolder;
            // The worker may be blocked inside Invoke waiting for the UI thread. DoEvents lets
            // that call finish so the worker can see m_interrupt and exit. Without pumping
            // messages, this loop would wait forever.
            while (m_dataReceivingThread.IsAlive)
            {
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }
            WriteLabelETA_Text("");
            m_labelRate.Text = "";
            m_labelVRate.Text = "";
            Application.DoEvents();
            ResetInterface();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from the worker, once per chunk written.
        /// </summary>
        public void UpdateProgress(Int64 CurrLength, Int64 FileLength, double rate)
        {
            // The multiplication is done in Int64 before the division, so large files do not
            // overflow. For example, 5,000,000 of 20,000,000 bytes gives 25. A server that sends no
            // length (-1) leaves the bar and the percentage as they are.
            if (FileLength > 0)
            {
                m_progress.Value = (int)(100 * CurrLength / FileLength);

                // Gives the same percentage as the bar, computed in floating point, and is shown
                // as text, for example "25%".
                int currPos = (int)(((double)CurrLength / (double)FileLength) * 100);

                WriteLabelETA_Text(currPos.ToString() + "%");
            }
            // The rate arrives in KB/s, already rounded to one decimal place by the worker.
            m_labelRate.Text = rate.ToString();
            m_labelVRate.Text = "KB/s";

            // Completion is detected only when the bytes written equal the server's length
            // exactly. When the length is -1, this branch never runs, and the final state comes
            // from the worker.
            if (CurrLength == FileLength)
            {
                WriteLabelETA_Text(strings.GetValue(CryptoHelper.Downloaded));
                m_progress.Value = 0;
                m_labelRate.Text = "";
                m_labelVRate.Text = "";
                MessageBox.Show(strings.GetValue(CryptoHelper.MessageDownloadCompleted), strings.GetValue(CryptoHelper.Information), MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtOutputPath.Text = m_outputFolder;
                ResetInterface();
                pictureBox2.Visible = true;
            }
        }

        /// <summary>
        /// Downloads mediaInfo.VideoLink[m_index] to the path in txtOutputPath. It first makes one
        /// request to read the length and closes it. It then opens a second stream through
        /// WebClient and copies 2048-byte chunks, reporting each one to UpdateProgress. Any failure
        /// before the loop shows an error and returns.
        /// </summary>
        private void DownloadVideoThreadProc()
        {
            WebClient webClient = new WebClient();
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(mediaInfo.VideoLink[m_index].Link);
            webRequest.Credentials = CredentialCache.DefaultCredentials;

            HttpWebResponse webResponse;
            try
            {
                webResponse = (HttpWebResponse)webRequest.GetResponse();
            }
            catch (Exception)
            {
                MessageBox.Show(strings.GetValue(CryptoHelper.MessageDownloadError), strings.GetValue(CryptoHelper.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Int64 webLength = webResponse.ContentLength;

            string webType = webResponse.ContentType;
            webResponse.Close();
            int iDelay = 0;

            // A speed setting of exactly "1" removes the pause, and any other value, including one
            // that cannot be parsed, gives 10 ms per chunk. With no settings the pause stays 0. At
            // 10 ms per 2048 bytes, the speed is held under about 204,800 bytes per second, or 200
            // KB/s.
            SettingsData set = settingsProvider.GetSettings();

            if (set != null)
            {
                int.TryParse(set.m_maxSpeed, out iDelay);

                if (iDelay == 1)
                    iDelay = 0;
                else
                    iDelay = 10;
            }

            try
            {
                m_stream = webClient.OpenRead(mediaInfo.VideoLink[m_index].Link);
            }

            catch (Exception)
            {
                MessageBox.Show(strings.GetValue(CryptoHelper.MessageDownloadError), strings.GetValue(CryptoHelper.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Read once at start, so editing the box during a download does not change the target
            // file.
            m_sDestinationFile = txtOutputPath.Text;
            // FileMode.Create truncates any existing file at this path. FileShare.None keeps the
            // file locked to other processes until it is closed at the end of this method. A path
            // that cannot be written closes the web stream and shows the error.
            try
            {
                m_fileDescriptor = new FileStream(m_sDestinationFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
            }
            catch (Exception)
            {
                m_stream.Close();
                MessageBox.Show(strings.GetValue(CryptoHelper.MessageDownloadError), strings.GetValue(CryptoHelper.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int bytesRead = 0;
            byte[] buffer = new byte[2048];
            m_dateStart = System.DateTime.Now;

            try
            {
                // Read runs before the flag is checked, so after an interrupt one more chunk is
                // read but not written.
                while ((bytesRead = m_stream.Read(buffer, 0, buffer.Length)) > 0 && !m_interrupt)
                {
                    #region rate

                    // Uses the bytes already written before this chunk. For example, 1,048,576
                    // bytes after 4 seconds gives 1,048,576 / 4 / 1024 = 256.0 KB/s.
                    TimeSpan ts = System.DateTime.Now - m_dateStart;

                    double convertedRate = m_fileDescriptor.Length / ts.TotalSeconds / 1024d;
                    convertedRate = Math.Round(convertedRate, 1);
                    #endregion
                    m_fileDescriptor.Write(buffer, 0, bytesRead);
                    UpdateProgessCallback callback = new UpdateProgessCallback(UpdateProgress);
                    // Invoke blocks this thread until UpdateProgress has run on the UI thread.
                    // This is why the UI's wait loops must pump messages.
                    this.Invoke(callback, m_fileDescriptor.Length, webLength, convertedRate);
                    // The pause from the speed setting is applied after each chunk.
                    System.Threading.Thread.Sleep(iDelay);
                    System.Windows.Forms.Application.DoEvents();
                }
                // A dropped connection can also end the reads early without an error, leaving the
                // file shorter than the length the server gave.
                if (!m_interrupt && webLength > m_fileDescriptor.Length)
                    throw new IOException();
            }
            catch (Exception)
            {
                MessageBox.Show(strings.GetValue(CryptoHelper.MessageDownloadError), strings.GetValue(CryptoHelper.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The file and stream are closed on every exit from the loop: end of data, interrupt,
            // or a read or write error, which is shown. This releases the exclusive lock on the
            // output file.
            m_fileDescriptor.Close();
            m_stream.Close();
        }

        /// <summary>
        /// Opens the last downloaded file with its associated program, but only if the file exists.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(m_sDestinationFile) && File.Exists(m_sDestinationFile))
                Process.Start(m_sDestinationFile);
        }

        /// <summary>
        /// Opens a fixed web page in the default browser.
        /// </summary>
        private void m_btnPlayer_Click(object sender, EventArgs e)
        {
            Process.Start(@"http://www.videotools.example/code/webtools/ytd.aspx");
        }

        /// <summary>
        /// Choosing a listed site navigates to it at once and moves focus out of the address box.
        /// </summary>
        private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            browser.Navigate(comboBox1.SelectedItem.ToString());
            label2.Focus();
        }

        private void comboBox1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The info window receives the shared strings and this form.
        /// </summary>
        private void pictureBox10_Click(object sender, EventArgs e)
        {
            FormInfo formInfo = new FormInfo(strings, this);
            formInfo.Show();
        }

        /// <summary>
        /// A single click opens the whole quality list, instead of needing the arrow.
        /// </summary>
        private void m_extension_Click(object sender, EventArgs e)
        {
            cmbQuality.DroppedDown = true;
        }

        /// <summary>
        /// Opens the settings window without blocking this form. Changes are applied only when it
        /// closes.
        /// </summary>
        private void m_btnSearchVideo_Click(object sender, EventArgs e)
        {
            FormSettings formSettings = new FormSettings(strings);
            formSettings.FormClosed += new FormClosedEventHandler(formSettings_FormClosed);
            formSettings.Show();
        }

        /// <summary>
        /// Reloads the output folder and language, then relabels the form and tooltips. The path
        /// box goes back to the bare folder even when a video is loaded.
        /// </summary>
        void formSettings_FormClosed(object sender, FormClosedEventArgs e)
        {
            SettingsData set = settingsProvider.GetSettings();
            if (set != null)
            {
                txtOutputPath.Text = set.m_outFolder;
                m_outputFolder = set.m_outFolder;
                strings.Init(set.m_language);
                SetLangugeForMainWindow();
                ShowingTooltips();
            }
        }

        #region CustomLink
        /// <summary>
        /// Shows the browser controls and maximizes the form, then sizes the browser to the form's
        /// full width and height.
        /// </summary>
        public void ShowWebBrowser()
        {
            browser.Visible = true;
            m_btnBack.Visible = true;
            m_btnForward.Visible = true;
            comboBox1.Visible = true;
            m_btnLeft.Visible = true;
            m_btnRight.Visible = true;
            pictureBox9.Visible = true;
            browserVisible = true;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowOnly;
            this.WindowState = FormWindowState.Maximized;
            browser.Size = new Size(this.Width, this.Height);
            browser.Focus();
            toolTip8.RemoveAll();
            toolTip8.SetToolTip(m_imgDownload, strings.GetValue(CryptoHelper.TooltipButtonVideoBrowser));
        }

        /// <summary>
        /// Hides the browser controls and shrinks the browser to zero height. GrowAndShrink then
        /// lets the form fit the controls above it.
        /// </summary>
        private void HideWebBrowser()
        {
            browser.Visible = false;
            m_btnBack.Visible = false;
            m_btnForward.Visible = false;
            comboBox1.Visible = false;
            m_btnLeft.Visible = false;
            m_btnRight.Visible = false;
            pictureBox9.Visible = false;
            browserVisible = false;
            browser.Size = new Size(browser.Size.Width, 0);
            this.WindowState = FormWindowState.Normal;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.AutoSize = true;
            toolTip8.RemoveAll();
            toolTip8.SetToolTip(m_imgDownload, strings.GetValue(CryptoHelper.TooltipDefaltVideoButton));
        }

        #endregion

        #region Processing the video page

        /// <summary>
        /// Parses a page address into mediaInfo and fills the quality list, thumbnail, title,
        /// duration and size. Any running download is stopped first. Every failure ends with a
        /// message box and does not throw.
        /// </summary>
        private void ProcessVideoPage(string url)
        {
            // Asks the worker to stop, then waits with messages pumped, so the worker's pending
            // Invoke calls can finish.
            m_interrupt = true;

            while (m_dataReceivingThread != null && m_dataReceivingThread.IsAlive)
            {
                System.Threading.Thread.Sleep(1);
                Application.DoEvents();
            }

            // Cleared here so that the next download does not stop at once.
            m_interrupt = false;

            try
            {
                pictureBox4.Image = global::SolriNor.Properties.Resources.ajax_loader;
                pictureBox4.Visible = true;

                m_sDestinationFile = null;

                cmbQuality.Items.Clear();

                // The shared session is set up with coreConfig before the parser makes any
                // requests.
                HttpSession.Instance().Init(coreConfig);

                pageUrl = url;
                htmlParser = new HtmlParser(pageUrl);
                htmlParser.Open();

                // The parser works asynchronously. Pumping messages until isCompleted keeps the
                // form painting while this method waits.
                while (!htmlParser.isCompleted)
                    Application.DoEvents();

                // For this site kind, an account dialog is shown. Cancelling it clears listView1
                // and ends the parse.
                if (htmlParser.CurrentSite == SiteKind.VKONTAKTE)
                {
                    FormAccount formAccount = new FormAccount(this);
                    DialogResult result = formAccount.ShowDialog();
                    if (DialogResult.Cancel == result)
                    {
                        listView1.Items.Clear();
                        return;
                    }
                }

                // An Error value of 0 means the page was read. A null Title then means the page
                // holds no video.
                if (htmlParser.Error == 0)
                {
                    if (htmlParser.MediaInfo.Title == null)
                    {
                        MessageBox.Show(pageUrl + " " + strings.GetValue(CryptoHelper.MessageNotVideoUrl), strings.GetValue(CryptoHelper.InvalidUrl), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        txtOutputPath.Text = m_outputFolder;
                        pictureBox4.Visible = false;
                        WriteLabel_Text(m_outputFileLabel, false);
                        WriteLabelSize_Text("", false);
                        WriteLabelTime_Text("", false);
                    }
                    else
                    {
                        mediaInfo = (Downloader.Core.Interface.SingleVideoInfo)htmlParser.MediaInfo;

                        pictureBox4.Visible = true;
                        if (mediaInfo.ImageUrl != null && mediaInfo.ImageUrl != "")
                        {
                            // The thumbnail goes through a temp file, which is deleted after the
                            // bitmap is copied.
                            string thumbnailFile = Path.GetTempFileName();
                            using (WebClient webClient = new WebClient())
                                webClient.DownloadFile(mediaInfo.ImageUrl, thumbnailFile);
                            // The picture is copied so that the file is free to be deleted.
                            using (Bitmap bitmap = new Bitmap(thumbnailFile))
                                pictureBox4.Image = new Bitmap(bitmap);
                            File.Delete(thumbnailFile);
                        }
                        else
                        {
                            // Placeholder picture for a video with no thumbnail address.
                            Bitmap bitmap = new Bitmap(global::SolriNor.Properties.Resources.no_video);
                            pictureBox4.Image = bitmap;
                        }

                        WriteLabel_Text(htmlParser.MediaInfo.Title, true);

                        if (mediaInfo.Duration != 0)
                        {
                            // Duration is in seconds. For example, 3725 becomes a TimeSpan that
                            // prints as "01:02:05".
                            TimeSpan ts = new TimeSpan(mediaInfo.Duration * TimeSpan.TicksPerSecond);
                            WriteLabelTime_Text(ts.ToString(), false);
                        }

                        // The size shown first is that of the first link, matching the quality
                        // entry selected below.
                        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(mediaInfo.VideoLink[0].Link);
                        webRequest.Credentials = CredentialCache.DefaultCredentials;
                        HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                        Int64 webLength = webResponse.ContentLength;
                        webResponse.Close();
                        WriteLabelSize_Text(webLength, false);

                        m_imgfileExist.Enabled = true;

                        m_btnSettings.Enabled = true;

                        cmbQuality.Items.Clear();

                        // Entries are added in link order, so entry i stands for VideoLink[i].
                        for (int i = 0; i < mediaInfo.VideoLink.Count; ++i)
                        {
                            string szName = EnumString(mediaInfo.VideoLink[i].Site);

                            if (szName == "")
                                szName = mediaInfo.VideoLink[i].Extension.ToString().ToUpper();

                            cmbQuality.Items.Add(szName);
                        }

                        // Builds the default file name as folder, backslash, cleaned title, a dot
                        // and the first link's extension.
                        txtOutputPath.Text = m_outputFolder + "\\" + FileNameFormated(mediaInfo.Title) + "." + mediaInfo.VideoLink[0].Extension.ToString();

                        // Setting the index raises m_extension_ValueChanged, which sets m_index. That
                        // handler expects txtOutputPath to already contain a dot, so the ordering with
                        // the path assignment above matters.
                        cmbQuality.SelectedIndex = 0;

                        cmbQuality.Enabled = true;
                    }
                }

                else
                {
                    MessageBox.Show(pageUrl + " " + strings.GetValue(CryptoHelper.MessageInvalidUrl), strings.GetValue(CryptoHelper.InvalidUrl), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtOutputPath.Text = m_outputFolder;
                    pictureBox4.Visible = false;
                    WriteLabel_Text(m_outputFileLabel, false);
                    WriteLabelSize_Text("", false);
                    WriteLabelTime_Text("", false);
                }
            }
            catch (System.Exception ex)
            {
                // Network, parser and thumbnail errors all end here and show the exception
                // message.
                MessageBox.Show(ex.Message, strings.GetValue(CryptoHelper.Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Parses the address in the browser's address box instead of the clipboard.
        /// </summary>
        private void m_btnRight_Click(object sender, EventArgs e)
        {
            ProcessVideoPage(comboBox1.Text);
        }

        #endregion
    }
}
