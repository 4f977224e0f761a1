namespace Norrotec.RalriBex
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "COM1",
            "USB Serial Port",
            "FTDIBUS\\VID_0403+PID_6001+FT0000000\\0000"}, "port.png");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "COM2",
            "USB Serial Port",
            "FTDIBUS\\VID_0403+PID_6001+FT0000001\\0000"}, "port-disabled.png");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "COM256",
            "ULTRA 530.LPCIe: PCI Express 1 Port RS-232/422/485/530 LP (7106e) (Port 1)",
            "MF\\PCI#VEN_0000&DEV_0000&SUBSYS_00000000&REV_03\\0&00000000&0&0000#CHILD00"}, "port-nonpresent.png", System.Drawing.Color.Black, System.Drawing.Color.Empty, null);
            this.NotifyIconPortMan = new System.Windows.Forms.NotifyIcon(this.components);
            this.ContextMenuStripPortMan = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItemShow = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.TextBoxLog = new System.Windows.Forms.TextBox();
            this.ButtonClear = new System.Windows.Forms.Button();
            this.TimerWindowUnhide = new System.Windows.Forms.Timer(this.components);
            this.TabControlDisplay = new System.Windows.Forms.TabControl();
            this.TabPagePorts = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ButtonRemove = new System.Windows.Forms.Button();
            this.ButtonEnumeratePorts = new System.Windows.Forms.Button();
            this.ListViewPorts = new System.Windows.Forms.ListView();
            this.ColumnHeaderPort = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDesc = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderInstanceID = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.PanelPortInfo = new System.Windows.Forms.Panel();
            this.LabelProviderStatic = new System.Windows.Forms.Label();
            this.LabelProvider = new System.Windows.Forms.Label();
            this.TableLayoutPanelAdvanced = new System.Windows.Forms.TableLayoutPanel();
            this.ButtonUpdate = new System.Windows.Forms.Button();
            this.PictureBoxComType = new System.Windows.Forms.PictureBox();
            this.LabelPortName = new System.Windows.Forms.Label();
            this.LabelDriverStatic = new System.Windows.Forms.Label();
            this.ComboBoxCOM = new System.Windows.Forms.ComboBox();
            this.LabelDriver = new System.Windows.Forms.Label();
            this.LabelCOMStatic = new System.Windows.Forms.Label();
            this.LabelIdentifierStatic = new System.Windows.Forms.Label();
            this.LabelID = new System.Windows.Forms.Label();
            this.TabPageConfiguration = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TextBoxMorphFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CheckBoxAutoProg = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ButtonProgram = new System.Windows.Forms.Button();
            this.TabPageLog = new System.Windows.Forms.TabPage();
            this.PictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ContextMenuStripPortMan.SuspendLayout();
            this.TabControlDisplay.SuspendLayout();
            this.TabPagePorts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.PanelPortInfo.SuspendLayout();
            this.TableLayoutPanelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxComType)).BeginInit();
            this.TabPageConfiguration.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.TabPageLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // NotifyIconPortMan
            // 
            this.NotifyIconPortMan.ContextMenuStrip = this.ContextMenuStripPortMan;
            this.NotifyIconPortMan.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIconPortMan.Icon")));
            this.NotifyIconPortMan.Text = "RalriBex PortManager";
            this.NotifyIconPortMan.Visible = true;
            this.NotifyIconPortMan.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIconPortMan_MouseDoubleClick);
            // 
            // ContextMenuStripPortMan
            // 
            this.ContextMenuStripPortMan.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemShow,
            this.ToolStripMenuItemExit});
            this.ContextMenuStripPortMan.Name = "ContextMenuStripPortMan";
            this.ContextMenuStripPortMan.Size = new System.Drawing.Size(104, 48);
            // 
            // ToolStripMenuItemShow
            // 
            this.ToolStripMenuItemShow.Name = "ToolStripMenuItemShow";
            this.ToolStripMenuItemShow.Size = new System.Drawing.Size(103, 22);
            this.ToolStripMenuItemShow.Text = "Show";
            this.ToolStripMenuItemShow.Click += new System.EventHandler(this.ToolStripMenuItemShow_Click);
            // 
            // ToolStripMenuItemExit
            // 
            this.ToolStripMenuItemExit.Name = "ToolStripMenuItemExit";
            this.ToolStripMenuItemExit.Size = new System.Drawing.Size(103, 22);
            this.ToolStripMenuItemExit.Text = "Exit";
            this.ToolStripMenuItemExit.Click += new System.EventHandler(this.ToolStripMenuItemExit_Click);
            // 
            // TextBoxLog
            // 
            this.TextBoxLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxLog.BackColor = System.Drawing.Color.White;
            this.TextBoxLog.ForeColor = System.Drawing.Color.Black;
            this.TextBoxLog.Location = new System.Drawing.Point(3, 35);
            this.TextBoxLog.Multiline = true;
            this.TextBoxLog.Name = "TextBoxLog";
            this.TextBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TextBoxLog.Size = new System.Drawing.Size(975, 787);
            this.TextBoxLog.TabIndex = 0;
            this.TextBoxLog.WordWrap = false;
            // 
            // ButtonClear
            // 
            this.ButtonClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonClear.Location = new System.Drawing.Point(900, 6);
            this.ButtonClear.Name = "ButtonClear";
            this.ButtonClear.Size = new System.Drawing.Size(75, 23);
            this.ButtonClear.TabIndex = 2;
            this.ButtonClear.Text = "Clear";
            this.ButtonClear.UseVisualStyleBackColor = true;
            this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
            // 
            // TimerWindowUnhide
            // 
            this.TimerWindowUnhide.Enabled = true;
            this.TimerWindowUnhide.Interval = 250;
            this.TimerWindowUnhide.Tick += new System.EventHandler(this.TimerWindowUnhide_Tick);
            // 
            // TabControlDisplay
            // 
            this.TabControlDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TabControlDisplay.Controls.Add(this.TabPagePorts);
            this.TabControlDisplay.Controls.Add(this.TabPageConfiguration);
            this.TabControlDisplay.Controls.Add(this.TabPageLog);
            this.TabControlDisplay.Location = new System.Drawing.Point(0, 12);
            this.TabControlDisplay.Name = "TabControlDisplay";
            this.TabControlDisplay.SelectedIndex = 0;
            this.TabControlDisplay.Size = new System.Drawing.Size(989, 851);
            this.TabControlDisplay.TabIndex = 0;
            // 
            // TabPagePorts
            // 
            this.TabPagePorts.Controls.Add(this.splitContainer1);
            this.TabPagePorts.Location = new System.Drawing.Point(4, 22);
            this.TabPagePorts.Name = "TabPagePorts";
            this.TabPagePorts.Padding = new System.Windows.Forms.Padding(3);
            this.TabPagePorts.Size = new System.Drawing.Size(981, 825);
            this.TabPagePorts.TabIndex = 0;
            this.TabPagePorts.Text = "Ports";
            this.TabPagePorts.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ButtonRemove);
            this.splitContainer1.Panel1.Controls.Add(this.ButtonEnumeratePorts);
            this.splitContainer1.Panel1.Controls.Add(this.ListViewPorts);
            this.splitContainer1.Panel1MinSize = 210;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2MinSize = 250;
            this.splitContainer1.Size = new System.Drawing.Size(975, 819);
            this.splitContainer1.SplitterDistance = 210;
            this.splitContainer1.TabIndex = 0;
            // 
            // ButtonRemove
            // 
            this.ButtonRemove.Enabled = false;
            this.ButtonRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonRemove.Location = new System.Drawing.Point(134, 3);
            this.ButtonRemove.Name = "ButtonRemove";
            this.ButtonRemove.Size = new System.Drawing.Size(77, 23);
            this.ButtonRemove.TabIndex = 1;
            this.ButtonRemove.Text = "Remove";
            this.toolTip1.SetToolTip(this.ButtonRemove, "Remove selected port (Del)");
            this.ButtonRemove.UseVisualStyleBackColor = true;
            this.ButtonRemove.Click += new System.EventHandler(this.ButtonRemove_Click);
            // 
            // ButtonEnumeratePorts
            // 
            this.ButtonEnumeratePorts.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonEnumeratePorts.Location = new System.Drawing.Point(5, 3);
            this.ButtonEnumeratePorts.Name = "ButtonEnumeratePorts";
            this.ButtonEnumeratePorts.Size = new System.Drawing.Size(77, 23);
            this.ButtonEnumeratePorts.TabIndex = 0;
            this.ButtonEnumeratePorts.Text = "Refresh";
            this.toolTip1.SetToolTip(this.ButtonEnumeratePorts, "Refresh port list (F5)");
            this.ButtonEnumeratePorts.UseVisualStyleBackColor = true;
            this.ButtonEnumeratePorts.Click += new System.EventHandler(this.ButtonEnumeratePorts_Click);
            // 
            // ListViewPorts
            // 
            this.ListViewPorts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ListViewPorts.BackColor = System.Drawing.Color.White;
            this.ListViewPorts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderPort,
            this.ColumnHeaderDesc,
            this.ColumnHeaderInstanceID});
            this.ListViewPorts.ForeColor = System.Drawing.Color.Black;
            this.ListViewPorts.FullRowSelect = true;
            this.ListViewPorts.HideSelection = false;
            this.ListViewPorts.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.ListViewPorts.Location = new System.Drawing.Point(0, 32);
            this.ListViewPorts.MultiSelect = false;
            this.ListViewPorts.Name = "ListViewPorts";
            this.ListViewPorts.Size = new System.Drawing.Size(970, 176);
            this.ListViewPorts.SmallImageList = this.imageList1;
            this.ListViewPorts.TabIndex = 2;
            this.ListViewPorts.UseCompatibleStateImageBehavior = false;
            this.ListViewPorts.View = System.Windows.Forms.View.Details;
            this.ListViewPorts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.ListViewPorts_ColumnClick);
            this.ListViewPorts.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.ListViewPorts_ItemSelectionChanged);
            this.ListViewPorts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListViewPorts_KeyDown);
            // 
            // ColumnHeaderPort
            // 
            this.ColumnHeaderPort.Text = "COM Port";
            this.ColumnHeaderPort.Width = 70;
            // 
            // ColumnHeaderDesc
            // 
            this.ColumnHeaderDesc.Text = "Description";
            this.ColumnHeaderDesc.Width = 399;
            // 
            // ColumnHeaderInstanceID
            // 
            this.ColumnHeaderInstanceID.Text = "ID";
            this.ColumnHeaderInstanceID.Width = 486;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "port.png");
            this.imageList1.Images.SetKeyName(1, "port-disabled.png");
            this.imageList1.Images.SetKeyName(2, "port-nonpresent.png");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.PanelPortInfo);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(973, 603);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Port Information";
            // 
            // PanelPortInfo
            // 
            this.PanelPortInfo.AutoScroll = true;
            this.PanelPortInfo.Controls.Add(this.LabelProviderStatic);
            this.PanelPortInfo.Controls.Add(this.LabelProvider);
            this.PanelPortInfo.Controls.Add(this.TableLayoutPanelAdvanced);
            this.PanelPortInfo.Controls.Add(this.PictureBoxComType);
            this.PanelPortInfo.Controls.Add(this.LabelPortName);
            this.PanelPortInfo.Controls.Add(this.LabelDriverStatic);
            this.PanelPortInfo.Controls.Add(this.ComboBoxCOM);
            this.PanelPortInfo.Controls.Add(this.LabelDriver);
            this.PanelPortInfo.Controls.Add(this.LabelCOMStatic);
            this.PanelPortInfo.Controls.Add(this.LabelIdentifierStatic);
            this.PanelPortInfo.Controls.Add(this.LabelID);
            this.PanelPortInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelPortInfo.Location = new System.Drawing.Point(3, 16);
            this.PanelPortInfo.Name = "PanelPortInfo";
            this.PanelPortInfo.Size = new System.Drawing.Size(967, 584);
            this.PanelPortInfo.TabIndex = 0;
            // 
            // LabelProviderStatic
            // 
            this.LabelProviderStatic.AutoSize = true;
            this.LabelProviderStatic.Location = new System.Drawing.Point(78, 72);
            this.LabelProviderStatic.Name = "LabelProviderStatic";
            this.LabelProviderStatic.Size = new System.Drawing.Size(49, 13);
            this.LabelProviderStatic.TabIndex = 3;
            this.LabelProviderStatic.Text = "Provider:";
            // 
            // LabelProvider
            // 
            this.LabelProvider.AutoSize = true;
            this.LabelProvider.Location = new System.Drawing.Point(174, 72);
            this.LabelProvider.Name = "LabelProvider";
            this.LabelProvider.Size = new System.Drawing.Size(0, 13);
            this.LabelProvider.TabIndex = 4;
            this.LabelProvider.UseMnemonic = false;
            // 
            // TableLayoutPanelAdvanced
            // 
            this.TableLayoutPanelAdvanced.AutoSize = true;
            this.TableLayoutPanelAdvanced.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanelAdvanced.ColumnCount = 1;
            this.TableLayoutPanelAdvanced.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutPanelAdvanced.Controls.Add(this.ButtonUpdate, 0, 1);
            this.TableLayoutPanelAdvanced.Location = new System.Drawing.Point(36, 141);
            this.TableLayoutPanelAdvanced.MinimumSize = new System.Drawing.Size(424, 25);
            this.TableLayoutPanelAdvanced.Name = "TableLayoutPanelAdvanced";
            this.TableLayoutPanelAdvanced.RowCount = 2;
            this.TableLayoutPanelAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanelAdvanced.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanelAdvanced.Size = new System.Drawing.Size(424, 29);
            this.TableLayoutPanelAdvanced.TabIndex = 9;
            // 
            // ButtonUpdate
            // 
            this.ButtonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.ButtonUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonUpdate.Location = new System.Drawing.Point(173, 3);
            this.ButtonUpdate.Name = "ButtonUpdate";
            this.ButtonUpdate.Size = new System.Drawing.Size(77, 23);
            this.ButtonUpdate.TabIndex = 1;
            this.ButtonUpdate.Text = "Apply";
            this.ButtonUpdate.UseVisualStyleBackColor = true;
            this.ButtonUpdate.Click += new System.EventHandler(this.ButtonUpdate_Click);
            // 
            // PictureBoxComType
            // 
            this.PictureBoxComType.Location = new System.Drawing.Point(3, 3);
            this.PictureBoxComType.Name = "PictureBoxComType";
            this.PictureBoxComType.Size = new System.Drawing.Size(70, 70);
            this.PictureBoxComType.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PictureBoxComType.TabIndex = 8;
            this.PictureBoxComType.TabStop = false;
            // 
            // LabelPortName
            // 
            this.LabelPortName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelPortName.Location = new System.Drawing.Point(78, 3);
            this.LabelPortName.Name = "LabelPortName";
            this.LabelPortName.Size = new System.Drawing.Size(382, 46);
            this.LabelPortName.TabIndex = 0;
            this.LabelPortName.Text = "ULTRA 530.LPCIe: PCI Express 1 Port RS-232/422/485/530 LP (7106e) (Port 1)";
            // 
            // LabelDriverStatic
            // 
            this.LabelDriverStatic.AutoSize = true;
            this.LabelDriverStatic.Location = new System.Drawing.Point(78, 49);
            this.LabelDriverStatic.Name = "LabelDriverStatic";
            this.LabelDriverStatic.Size = new System.Drawing.Size(38, 13);
            this.LabelDriverStatic.TabIndex = 1;
            this.LabelDriverStatic.Text = "Driver:";
            this.LabelDriverStatic.UseMnemonic = false;
            // 
            // ComboBoxCOM
            // 
            this.ComboBoxCOM.BackColor = System.Drawing.Color.White;
            this.ComboBoxCOM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxCOM.ForeColor = System.Drawing.Color.Black;
            this.ComboBoxCOM.FormattingEnabled = true;
            this.ComboBoxCOM.Location = new System.Drawing.Point(176, 114);
            this.ComboBoxCOM.Name = "ComboBoxCOM";
            this.ComboBoxCOM.Size = new System.Drawing.Size(110, 21);
            this.ComboBoxCOM.TabIndex = 8;
            // 
            // LabelDriver
            // 
            this.LabelDriver.AutoSize = true;
            this.LabelDriver.Location = new System.Drawing.Point(174, 49);
            this.LabelDriver.Name = "LabelDriver";
            this.LabelDriver.Size = new System.Drawing.Size(0, 13);
            this.LabelDriver.TabIndex = 2;
            // 
            // LabelCOMStatic
            // 
            this.LabelCOMStatic.AutoSize = true;
            this.LabelCOMStatic.Location = new System.Drawing.Point(78, 118);
            this.LabelCOMStatic.Name = "LabelCOMStatic";
            this.LabelCOMStatic.Size = new System.Drawing.Size(56, 13);
            this.LabelCOMStatic.TabIndex = 7;
            this.LabelCOMStatic.Text = "COM Port:";
            // 
            // LabelIdentifierStatic
            // 
            this.LabelIdentifierStatic.AutoSize = true;
            this.LabelIdentifierStatic.Location = new System.Drawing.Point(78, 95);
            this.LabelIdentifierStatic.Name = "LabelIdentifierStatic";
            this.LabelIdentifierStatic.Size = new System.Drawing.Size(21, 13);
            this.LabelIdentifierStatic.TabIndex = 5;
            this.LabelIdentifierStatic.Text = "ID:";
            // 
            // LabelID
            // 
            this.LabelID.AutoSize = true;
            this.LabelID.Location = new System.Drawing.Point(174, 95);
            this.LabelID.Name = "LabelID";
            this.LabelID.Size = new System.Drawing.Size(0, 13);
            this.LabelID.TabIndex = 6;
            this.LabelID.UseMnemonic = false;
            // 
            // TabPageConfiguration
            // 
            this.TabPageConfiguration.Controls.Add(this.groupBox1);
            this.TabPageConfiguration.Controls.Add(this.label1);
            this.TabPageConfiguration.Controls.Add(this.ButtonProgram);
            this.TabPageConfiguration.Location = new System.Drawing.Point(4, 22);
            this.TabPageConfiguration.Name = "TabPageConfiguration";
            this.TabPageConfiguration.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageConfiguration.Size = new System.Drawing.Size(981, 825);
            this.TabPageConfiguration.TabIndex = 1;
            this.TabPageConfiguration.Text = "Configuration";
            this.TabPageConfiguration.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TextBoxMorphFile);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.CheckBoxAutoProg);
            this.groupBox1.Location = new System.Drawing.Point(8, 22);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(586, 66);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Programmable Hardware";
            // 
            // TextBoxMorphFile
            // 
            this.TextBoxMorphFile.BackColor = System.Drawing.Color.White;
            this.TextBoxMorphFile.ForeColor = System.Drawing.Color.Black;
            this.TextBoxMorphFile.Location = new System.Drawing.Point(390, 27);
            this.TextBoxMorphFile.Name = "TextBoxMorphFile";
            this.TextBoxMorphFile.Size = new System.Drawing.Size(146, 20);
            this.TextBoxMorphFile.TabIndex = 2;
            this.TextBoxMorphFile.Text = "sls367.sslp";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(217, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(167, 36);
            this.label2.TabIndex = 1;
            this.label2.Text = "Programming File:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // CheckBoxAutoProg
            // 
            this.CheckBoxAutoProg.AutoSize = true;
            this.CheckBoxAutoProg.Checked = true;
            this.CheckBoxAutoProg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckBoxAutoProg.Location = new System.Drawing.Point(13, 29);
            this.CheckBoxAutoProg.Name = "CheckBoxAutoProg";
            this.CheckBoxAutoProg.Size = new System.Drawing.Size(130, 17);
            this.CheckBoxAutoProg.TabIndex = 0;
            this.CheckBoxAutoProg.Text = "Program Automatically";
            this.CheckBoxAutoProg.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.DarkRed;
            this.label1.Location = new System.Drawing.Point(18, 273);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "DEBUG (HIDDEN)";
            this.label1.Visible = false;
            // 
            // ButtonProgram
            // 
            this.ButtonProgram.Location = new System.Drawing.Point(21, 296);
            this.ButtonProgram.Name = "ButtonProgram";
            this.ButtonProgram.Size = new System.Drawing.Size(134, 23);
            this.ButtonProgram.TabIndex = 5;
            this.ButtonProgram.Text = "FORCE REPROGRAM";
            this.ButtonProgram.UseVisualStyleBackColor = true;
            this.ButtonProgram.Visible = false;
            this.ButtonProgram.Click += new System.EventHandler(this.ButtonProgram_Click);
            // 
            // TabPageLog
            // 
            this.TabPageLog.Controls.Add(this.TextBoxLog);
            this.TabPageLog.Controls.Add(this.ButtonClear);
            this.TabPageLog.Location = new System.Drawing.Point(4, 22);
            this.TabPageLog.Name = "TabPageLog";
            this.TabPageLog.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageLog.Size = new System.Drawing.Size(981, 825);
            this.TabPageLog.TabIndex = 2;
            this.TabPageLog.Text = "Log";
            this.TabPageLog.UseVisualStyleBackColor = true;
            // 
            // PictureBoxLogo
            // 
            this.PictureBoxLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PictureBoxLogo.Image = global::Norrotec.RalriBex.Properties.Resources.NorrotecTwoColorLogoRGB;
            this.PictureBoxLogo.Location = new System.Drawing.Point(700, 0);
            this.PictureBoxLogo.Name = "PictureBoxLogo";
            this.PictureBoxLogo.Size = new System.Drawing.Size(283, 32);
            this.PictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PictureBoxLogo.TabIndex = 5;
            this.PictureBoxLogo.TabStop = false;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 500;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(990, 861);
            this.Controls.Add(this.PictureBoxLogo);
            this.Controls.Add(this.TabControlDisplay);
            this.ForeColor = System.Drawing.Color.Black;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(720, 445);
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RalriBex PortManager .NET";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.SizeChanged += new System.EventHandler(this.FormMain_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
            this.ContextMenuStripPortMan.ResumeLayout(false);
            this.TabControlDisplay.ResumeLayout(false);
            this.TabPagePorts.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.PanelPortInfo.ResumeLayout(false);
            this.PanelPortInfo.PerformLayout();
            this.TableLayoutPanelAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxComType)).EndInit();
            this.TabPageConfiguration.ResumeLayout(false);
            this.TabPageConfiguration.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.TabPageLog.ResumeLayout(false);
            this.TabPageLog.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon NotifyIconPortMan;
        private System.Windows.Forms.TextBox TextBoxLog;
        private System.Windows.Forms.Button ButtonClear;
        private System.Windows.Forms.Timer TimerWindowUnhide;
        private System.Windows.Forms.TabControl TabControlDisplay;
        private System.Windows.Forms.TabPage TabPagePorts;
        private System.Windows.Forms.TabPage TabPageConfiguration;
        private System.Windows.Forms.Button ButtonProgram;
        private System.Windows.Forms.TabPage TabPageLog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox TextBoxMorphFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox CheckBoxAutoProg;
        private System.Windows.Forms.PictureBox PictureBoxLogo;
        private System.Windows.Forms.ContextMenuStrip ContextMenuStripPortMan;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemShow;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemExit;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button ButtonRemove;
        private System.Windows.Forms.Button ButtonEnumeratePorts;
        private System.Windows.Forms.ListView ListViewPorts;
        private System.Windows.Forms.ColumnHeader ColumnHeaderPort;
        private System.Windows.Forms.ColumnHeader ColumnHeaderDesc;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel PanelPortInfo;
        private System.Windows.Forms.TableLayoutPanel TableLayoutPanelAdvanced;
        private System.Windows.Forms.Button ButtonUpdate;
        private System.Windows.Forms.PictureBox PictureBoxComType;
        private System.Windows.Forms.Label LabelPortName;
        private System.Windows.Forms.Label LabelDriverStatic;
        private System.Windows.Forms.ComboBox ComboBoxCOM;
        private System.Windows.Forms.Label LabelDriver;
        private System.Windows.Forms.Label LabelCOMStatic;
        private System.Windows.Forms.Label LabelIdentifierStatic;
        private System.Windows.Forms.Label LabelID;
        private System.Windows.Forms.Label LabelProviderStatic;
        private System.Windows.Forms.Label LabelProvider;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader ColumnHeaderInstanceID;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
