/*
 * Provides the main window of a serial-port manager. It lists COM ports from PortList, shows
 * details and an advanced-settings control for the selected port, and applies renames or removals
 * through PortList's static calls. Window messages for device arrival, removal, node changes and
 * setting changes all restart a short one-shot timer, and that timer re-enumerates the ports. An
 * arrival whose interface name matches a fixed device string can also start programming such
 * devices from a file next to the executable. Progress is written to a capped text-box log, while
 * the static Log method writes only to trace output.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norrotec.Interop;
using Norrotec.IO.Ports;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Ftdi;
using System.Threading;
using static Ftdi.Ftd2xx;
using Norrotec.Manufacturing;
using Norrotec.RalriBex.Properties;

namespace Norrotec.RalriBex
{
    public partial class FormMain : Form 
    {
        #region Local variables

        /// <summary>
        /// Holds the most recent enumeration; UpdateListView refills it through Enumerate and reads
        /// it back by index up to Length.
        /// </summary>
        private PortList m_ports = new PortList();

        /// <summary>
        /// Shared with the list view as its item sorter, so the column and order changed on header
        /// clicks drive every later Sort call; it starts on column 0, ascending.
        /// </summary>
        private ListViewColumnSorter m_columnSort = new ListViewColumnSorter(0, SortOrder.Ascending);

        /// <summary>
        /// Standard Windows message and device-broadcast codes matched in WndProc; ABOUT_MENU_ID is
        /// compared with the WParam of WM_SYSCOMMAND to recognise the added system-menu entry.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int WM_SETTINGCHANGE = 0x001A;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVNODES_CHANGED = 0x0007;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int ABOUT_MENU_ID = 1;
        #endregion

        #region Event handling

        /// <summary>
        /// Main form constructor.
        /// </summary>
        public FormMain(string[] args)
        {
            // Must run first so the controls exist before the window state and sorter are set on
            // them.
            InitializeComponent();

            // The switch is matched case-insensitively ("/HIDE" also works), and only the first
            // argument is looked at.
            if (args.Length >= 1 && args[0].ToLower() == "/hide")
            {
                this.WindowState = FormWindowState.Minimized;
            }

            // Attaching the sorter here means items are ordered by m_columnSort whenever Sort is
            // called.
            ListViewPorts.ListViewItemSorter = m_columnSort;
        }

        /// <summary>
        /// Handles the properties menu addition.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The window handle only exists from this point, and both the system-menu entry and
            // the device-notification registration need it.
            base.OnHandleCreated(e);

            // The menu entry added here is answered in WndProc under WM_SYSCOMMAND.
            AdvancedForms.AddToSystemMenu(this, "About...");

            // Subscribes this window to device arrivals and removals; FormClosed unregisters it.
            DeviceNotification.Register(this.Handle);
        }

        /// <summary>
        /// Handles initial form load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_Load(object sender, EventArgs e)
        {
            // Appends the product version to the designer title, and the startup log line then
            // repeats the full title.
            this.Text = this.Text + " v" + Application.ProductVersion;
            this.AddToLog("Application Startup (" + this.Text + ")!");

            // Remove and Apply change system port configuration, and ButtonRemove_Click refuses to
            // act without administrator rights, so both buttons get the shield marker for
            // non-admin users.
            if (!SystemInfo.IsAdministrator())
            {
                AdvancedForms.AddShieldToButton(this.ButtonRemove);
                AdvancedForms.AddShieldToButton(this.ButtonUpdate);
            }

            // Clears the sample text set in the designer so the details panel starts empty.
            this.LabelPortName.Text = "";

            // Fills the list on startup; column auto-sizing and sorting are skipped when no ports
            // were found.
            this.UpdateListView();
            if (ListViewPorts.Items.Count > 0)
            {
                this.ListViewPorts.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
                this.ListViewPorts.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
                this.ListViewPorts.Sort();
            }

            // hide
            TabControlDisplay.TabPages.RemoveAt(2);
            // Removes the Log tab (index 2) before Configuration (index 1), so index 1 still
            // points at Configuration when it is removed. The log text box keeps receiving
            // AddToLog output even though its tab is no longer shown.
            TabControlDisplay.TabPages.RemoveAt(1);
            // With the tray icon hidden and the minimize handler detached, minimizing no longer
            // hides the window to the tray.
            NotifyIconPortMan.Visible = false;
            SizeChanged -= FormMain_SizeChanged;
        }

        /// <summary>
        /// Called when the form is completely closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unregister our device notifications
            DeviceNotification.Unregister();
        }

        /// <summary>
        /// Handle notification icon being double clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NotifyIconPortMan_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Show alone would leave a minimized window minimized, so the state is reset to Normal
            // and the window focused.
            Show();
            
            WindowState = FormWindowState.Normal;
            Focus();
        }

        /// <summary>
        /// Handle window being minimized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_SizeChanged(object sender, EventArgs e)
        {
            // Hides a minimized window so that only the tray icon remains; this runs only while
            // the handler is still attached, since FormMain_Load removes it.
            if (this.WindowState == FormWindowState.Minimized)
                this.Hide();
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Timer used to show itself from an external thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerWindowUnhide_Tick(object sender, EventArgs e)
        {
            // Polls, with a 10 ms wait, a handle that another thread signals to bring the window
            // forward; the designer runs this tick every 250 ms.
            if (Program.ShowThyself.WaitOne(10))
            {
                // The handle is cleared before the window is shown, so one signal shows the window
                // only once instead of on every later tick.
                Program.ShowThyself.Reset();

                Show();
                WindowState = FormWindowState.Normal;
                Focus();
            }
        }

        /// <summary>
        /// Handle refresh timer timeout.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Stops the one-shot timer before refreshing, so a burst of device messages leads to a
            // single UpdateListView.
            Log("Stop");
            timerUpdate.Stop();
            UpdateListView();
        }

        /// <summary>
        /// Override window message processing.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // For device changes, WParam selects the event, and for the two events read here
            // LParam points to a broadcast structure.
            if (m.Msg == WM_DEVICECHANGE)
            {
                // WParam is message type (add/remove)
                // LParam is pointer to structure
                switch ((int)m.WParam)
                {
                    // Marshals the broadcast structure into DevBroadcastDeviceinterface before
                    // UsbDeviceAdd reads its type and name.
                    case DBT_DEVICEARRIVAL:
                        UsbDeviceAdd(m.GetLParam(typeof(DeviceNotification.DevBroadcastDeviceinterface)));
                        Log("Arrival");
                        // Stop then Start restarts the 500 ms countdown. Example: an arrival at 0
                        // ms and a node change at 300 ms give one refresh at about 800 ms, not
                        // two.
                        timerUpdate.Stop();
                        timerUpdate.Start();
                        break;

                    case DBT_DEVICEREMOVECOMPLETE:
                        UsbDeviceRemove(m.GetLParam(typeof(DeviceNotification.DevBroadcastDeviceinterface)));
                        Log("Remove complete");
                        timerUpdate.Stop();
                        timerUpdate.Start();
                        break;

                    // This event carries no structure, so nothing is read from LParam and only the
                    // refresh timer is restarted.
                    case DBT_DEVNODES_CHANGED:
                        Log("Devnodes changed");
                        timerUpdate.Stop();
                        timerUpdate.Start();
                        break;
                }
            }
            else if (m.Msg == WM_SETTINGCHANGE)
            {
                // A system setting change also re-enumerates, using the same delayed refresh.
                Log("Setting changed");
                timerUpdate.Stop();
                timerUpdate.Start();
            }
            else if (m.Msg == WM_SYSCOMMAND)
            {
                // Opens the About dialog modally; the using block disposes the dialog after it
                // closes.
                if ((int)m.WParam == ABOUT_MENU_ID)
                {
                    using (FormAboutBox f = new FormAboutBox())
                        f.ShowDialog();
                }
            }

            // Every message, including those handled above, still reaches the default processing.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Handle device add callback.
        /// </summary>
        /// <param name="lparam"></param>
        private void UsbDeviceAdd(object lparam)
        {
            // The structure arrives boxed as an object from GetLParam and is unboxed here.
            DeviceNotification.DevBroadcastDeviceinterface devInterface = (DeviceNotification.DevBroadcastDeviceinterface)lparam;

            // Only device-interface broadcasts are examined; other broadcast types are ignored.
            if (devInterface.DeviceType == DBT_DEVTYP_DEVICEINTERFACE)
            {
                // The interface name is split on '#', and the second token is logged as the device
                // identifier.
                string[] tokens = devInterface.Name.Split('#');
                if (tokens.Length >= 3)
                    AddToLog("USB Device Attached!  (device=" + tokens[1] + ")");

                // Programming starts only when auto-programming is ticked and the identifier,
                // compared in upper case, contains the given interface string.
                if (CheckBoxAutoProg.Checked == true && tokens[1].ToUpper().Contains("VID_0C52&PID_A03E&MI_01"))
                {
                    AddToLog("Attempting automatic device programming...");
                    // Blocks the UI thread for one second before programming starts.
                    Thread.Sleep(1000);
                    Program9212();
                }
            }
        }

        /// <summary>
        /// Handle device remove callback.
        /// </summary>
        /// <param name="lparam"></param>
        private void UsbDeviceRemove(object lparam)
        {
            // Mirrors UsbDeviceAdd, but only logs the removal.
            DeviceNotification.DevBroadcastDeviceinterface devInterface = (DeviceNotification.DevBroadcastDeviceinterface)lparam;

            if (devInterface.DeviceType == DBT_DEVTYP_DEVICEINTERFACE)
            {
                string[] tokens = devInterface.Name.Split('#');
                if (tokens.Length >= 3)
                    AddToLog("USB Device Removed!  (device=" + tokens[1] + ")");
            }
        }

        /// <summary>
        /// Handle list view selection changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewPorts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The handler runs for both selection and deselection; the else branch clears the
            // details panel.
            if (e.IsSelected)
            {
                ButtonRemove.Enabled = true;

                try
                {
                    // Filling the combo box checks 256 names against the COM database, so a wait
                    // cursor is shown, and the finally block always restores the default cursor.
                    Cursor.Current = Cursors.WaitCursor;

                    // Each list item's Tag holds the Port it was built from in UpdateListView.
                    Port p = (Port)e.Item.Tag;

                    PictureBoxComType.Image = GetImageType(p);

                    LabelPortName.Text = p.Name;
                    LabelDriver.Text = p.Driver;
                    LabelProvider.Text = p.Provider;
                    LabelID.Text = p.InstanceId;

                    // set COM port selection
                    string current_port = p.PortName;

                    // now populate it
                    ComboBoxCOM.Items.Clear();
                    // Lists COM1 to COM256. A name claimed by another device gets " (in use)". The
                    // port's own name never does, so for a port on COM3 with COM1 claimed the
                    // entries read "COM1 (in use)", "COM2", "COM3".
                    for (int i = 1; i <= 256; i++)
                    {
                        bool in_use, us;
                        string name;

                        in_use = ComDatabase.IsClaimed("COM" + i.ToString());

                        us = (current_port == "COM" + i.ToString());

                        name = "COM" + i.ToString();

                        if (in_use && !us) name += " (in use)";

                        ComboBoxCOM.Items.Add(name);
                    }

                    // In this drop-down list, setting Text selects the entry with the same text,
                    // so the port's own unmarked name becomes the selection.
                    ComboBoxCOM.Text = current_port;


                    // Drops the previous port's advanced control from row 0 before a matching one
                    // may be added; row 1 holds the Apply button.
                    TableLayoutPanelAdvanced.Controls.Remove(TableLayoutPanelAdvanced.GetControlFromPosition(0, 0));

                    // The lower-cased driver name picks the advanced-settings control. Drivers not
                    // listed here get none, so row 0 stays empty.
                    switch (p.Driver.ToLower())
                    {
                        case "ralribex":
                            TableLayoutPanelAdvanced.Controls.Add(new ControlRalriBex8250(p) { TabIndex = 0 }, 0, 0);
                            break;

                        case "ftser2k":
                        case "seamaxser2k":
                        case "seacomser":
                            TableLayoutPanelAdvanced.Controls.Add(new ControlRalriBexUsb(p) { TabIndex = 0 }, 0, 0);
                            break;

                        case "ralribex_xr_port":
                            TableLayoutPanelAdvanced.Controls.Add(new ControlRalriBexExar(p) { TabIndex = 0 }, 0, 0);
                            break;
                    }
                }

                catch (Exception ex)
                {
                    // On any failure reading the port, the message is shown and the list is
                    // rebuilt, since the selected port may have changed or gone.
                    MessageBox.Show("Cannot get settings: " + ex.Message, "Error getting settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    UpdateListView();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            else
            {
                // Empties every detail field so no stale data remains once nothing is selected.
                ButtonRemove.Enabled = false;

                PictureBoxComType.Image = null;

                LabelPortName.Text = "";
                LabelDriver.Text = "";
                LabelProvider.Text = "";
                LabelID.Text = "";

                ComboBoxCOM.Items.Clear();

                TableLayoutPanelAdvanced.Controls.Remove(TableLayoutPanelAdvanced.GetControlFromPosition(0, 0));
            }
        }

        /// <summary>
        /// Handle list view column click.  This performs column sorting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewPorts_ColumnClick(object sender, ColumnClickEventArgs e)
        {
			// Clicking the sorted column flips its order; clicking another column switches to it
			// in ascending order. Example: column 0 ascending, click 0 gives descending; then
			// click 2 gives column 2 ascending.
			if (e.Column == m_columnSort.Column) 
			{
				if (m_columnSort.Order == SortOrder.Ascending) 
				{
					m_columnSort.Order = SortOrder.Descending;
				} 
				else 
				{
					m_columnSort.Order = SortOrder.Ascending;
				}
			} 
			else 
			{
				m_columnSort.Column = e.Column;
				m_columnSort.Order = System.Windows.Forms.SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.ListViewPorts.Sort();
        }

        /// <summary>
        /// Handle enumerate button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonEnumeratePorts_Click(object sender, EventArgs e)
        {
            this.UpdateListView();
        }

        /// <summary>
        /// Handle remove button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            // Checked before anything else, so non-administrators get an error and no removal is
            // attempted.
            if (!SystemInfo.IsAdministrator())
            {
                MessageBox.Show("Cannot remove port: Admin Access Required!", "Error removing port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (this.ListViewPorts.SelectedIndices.Count == 1)
            {
                // The index is kept so that, after the refresh, a neighbour of the removed row can
                // be selected.
                int idx = this.ListViewPorts.SelectedIndices[0];
                try
                {
                    Port p = (Port)this.ListViewPorts.SelectedItems[0].Tag;
                    // Removes by instance ID and port name, then re-enumerates so the list
                    // reflects the change.
                    PortList.Remove(p.InstanceId, p.PortName);
                    UpdateListView();

                    // select another list view item
                    if (ListViewPorts.Items.Count > 0)
                    {
                        // Clamps to the new last index. Example: removing row 4 of 5 leaves 4
                        // rows, so row 3 is selected.
                        int select = Math.Min(idx, ListViewPorts.Items.Count - 1);
                        ListViewPorts.Items[select].Selected = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Cannot remove port: " + ex.Message, "Error removing port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handle key down event on list view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewPorts_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete goes through PerformClick, so it runs the same admin check and removal as the
            // button.
            if (e.KeyCode == Keys.Delete)
            {
                if (this.ListViewPorts.SelectedItems.Count == 1)
                    this.ButtonRemove.PerformClick();
            }
        }

        /// <summary>
        /// Handle form key down event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 is caught at form level because KeyPreview is on, so it refreshes whichever
            // control has focus.
            if (e.KeyCode == Keys.F5)
            {
                UpdateListView();
            }
        }

        /// <summary>
        /// Handle update button click.  This applies settings to port.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonUpdate_Click(object sender, EventArgs e)
        {
            // Apply works only with exactly one selected port.
            if (this.ListViewPorts.SelectedIndices.Count == 1)
            {
                Cursor.Current = Cursors.WaitCursor;

                Port p = (Port)this.ListViewPorts.SelectedItems[0].Tag;

                // Loops for as long as the port is open, asking the user to retry. Cancel
                // re-enumerates and leaves without applying anything.
                while (PortList.IsOpen(p) == true)
                {
                    if (MessageBox.Show("This device is currently unavailable. Please close any applications that are using the device and retry.",
                                        "Port Unavailable",
                                        MessageBoxButtons.RetryCancel,
                                        MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        UpdateListView();
                        return;
                    }
                }

                // Strips the in-use marker so only the bare COM name is passed on.
                string com = ComboBoxCOM.Text.Replace(" (in use)", "");
                string old_name = p.PortName;

                // If the user declines the duplicate-name warning, the old name is kept. The
                // advanced settings below are still saved and Update still runs with the old name.
                if (ComboBoxCOM.Text.Contains("in use") && DialogResult.No == MessageBox.Show("This COM name is being used by another device (such as another COM port or modem). Using duplicate names can lead to inaccessible devices and changed settings. Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    com = old_name;
                }

                try
                {
                    // Allow advanced control to perform any required actions
                    if (TableLayoutPanelAdvanced.Controls.Count > 1)
                        ((IAdvancedSettings)TableLayoutPanelAdvanced.Controls[1]).SaveControl();

                    // The advanced control is saved first, then the port is renamed from old_name
                    // to com through its instance ID.
                    PortList.Update(p.InstanceId, old_name, com);
                }

                catch (Exception ex)
                {
                    // Any failure while saving or renaming is reported, and the list is refreshed
                    // afterwards either way.
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Cannot apply settings: " + ex.Message, "Error applying settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                // Always re-enumerates so the list and details show the applied state.
                this.UpdateListView();
            }
        }

        /// <summary>
        /// Program button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonProgram_Click(object sender, EventArgs e)
        {
            // Runs the same programming routine as an automatic arrival, but without the
            // auto-program check or the one-second delay.
            AddToLog("DEBUG!! Forcing reprogram of all attached devices.");
            this.Program9212();
        }

        /// <summary>
        /// Log clear button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClear_Click(object sender, EventArgs e)
        {
            // Clears only the visible log; trace output from Log is not affected.
            this.TextBoxLog.Clear();
        }

        /// <summary>
        /// Tray menu show.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemShow_Click(object sender, EventArgs e)
        {
            // Same restore sequence as the tray double-click.
            Show();
            WindowState = FormWindowState.Normal;
            Focus();
        }

        /// <summary>
        /// Tray menu exit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing and FormClosed, and FormClosed unregisters the device
            // notifications.
            this.Close();
        }

        #endregion

        /// <summary>
        /// Picks a detail-panel image from the lower-cased provider string by substring. A null or
        /// unmatched provider gives the unknown image.
        /// </summary>
        private Image GetImageType(Port port)
        {
            string provider = port.Provider != null ? port.Provider.ToLower() : null;

            if (provider != null)
            {
                if (provider.Contains("microsoft"))
                {
                    return Resources.ms;
                }
                else if (provider.Contains("norrotec"))
                {
                    return Resources.sl;
                }
            }

            return Resources.unknown;
        }

        #region 9212 programming

        /// <summary>
        /// Finds devices by a fixed description, checks that the programming file exists, then
        /// programs each device with retries. Any exception, including an unstable device list,
        /// ends the run with two log lines.
        /// </summary>
        private void Program9212()
        {
            string desc = "9212 USB to 950 UART B";

            try
            {
                // An empty result is logged and the method returns before the file is checked.
                List<DeviceInfo> d = MorphProgram.GetDevices(desc);

                // couldn't locate any devices
                if (d.Count < 1)
                {
                    AddToLog("Zero programmable devices detected.");
                    return;
                }

                // locate the bin or sslp file

                // get assembly directory name
                string adir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // The file name from the configuration box is looked for in a blob folder next to
                // the executable.
                string filename = this.TextBoxMorphFile.Text;
                string fname = adir + "\\blob\\" + filename;

                // make sure we have a valid file
                if (filename.Length < 4 || !File.Exists(fname))
                {
                    AddToLog("ERROR: Unable to find programming file!  Please check configuration!");
                    return;
                }

                // Program each device!

                for (int i = 0, tries = 1; i < d.Count; i++)
                {
                    // Rechecks each entry's description and throws if it differs. The catch below
                    // logs that and stops the remaining devices.
                    if (d[i].Description.Equals(desc, StringComparison.InvariantCultureIgnoreCase) == false)
                    {
                        throw new Exception("Device list unstable.");
                    }

                    using (MorphProgram m = new MorphProgram(d[i]))
                    {
                        // A device that cannot be opened ends the whole run, not just this device.
                        if (m.IsOpen == false)
                        {
                            this.AddToLog("ERROR: Unable to program, cannot open device!");
                            return;
                        }

                        // program device
                        this.AddToLog("Programming device [" + d[i].SerialNumber + "] with " + filename);

                        // A ".sslp" file is parsed and its data is programmed. Any other extension
                        // is handed to Program as a path.
                        if (filename.ToLower().EndsWith(".sslp"))
                        {
                            Sslp sslp = new Sslp();
                            sslp.LoadFromFile(fname);
                            m.Program(sslp.Data);
                        }
                        else
                        {
                            m.Program(fname);
                        }

                        // Trace of the retry counter: failures with tries 1 and 2 step i back. A
                        // failure with tries 3 resets it to 1 and moves to the next device.
                        if (m.IsProgrammed == false)
                        {
                            // Cycles and closes the port before the retry. Continue skips the
                            // later Close, because it has already been called here.
                            this.AddToLog("FAILED!  Attempting to cycle port...");
                            m.Cycle();
                            m.Close();
                            // On failure the port is cycled, and decrementing i retries the same
                            // device on the next pass, up to three tries in all.
                            if (tries++ < 3)
                                i--;
                            else
                                tries = 1;
                            continue;
                        }
                        else
                        {
                            // Resetting tries gives the next device its own full set of attempts.
                            this.AddToLog("SUCCESS!  Device programmed properly.");
                            tries = 1;
                        }

                        m.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                AddToLog("CRITICAL FAULT: " + ex.Message);
                AddToLog("Please reconnect hardware to try again.");
            }
        }

        #endregion


        #region UI Helpers

        /// <summary>
        /// Update list view.
        /// </summary>
        private void UpdateListView()
        {
            // Remembers the selected port before re-enumeration so that the same port can be
            // selected again by instance ID.
            Log("Update");

            Port p = null;
            if (ListViewPorts.SelectedItems.Count == 1)
            {
                p = (Port)ListViewPorts.SelectedItems[0].Tag;
            }

            // Refresh list
            m_ports.Enumerate();

            // p holds the original selection (or null).

            this.ListViewPorts.Items.Clear();

            // Populate list
            for (int i = 0; i < m_ports.Length; i++)
            {
                Port pp = m_ports[i];

                // The columns hold port name, description and instance ID. Tag keeps the Port for
                // the selection and remove handlers.
                ListViewItem item = new ListViewItem(new string[] {pp.PortName, pp.Description, pp.InstanceId});
                item.Tag = pp;
                // A present, enabled port gets port.png, a present but disabled port gets
                // port-disabled.png, and a port that is not present gets port-nonpresent.png;
                // these keys match the image list names.
                item.ImageKey = (pp.Present && pp.Enabled) ? "port.png" : ((pp.Present == true && pp.Enabled == false) ? "port-disabled.png" : "port-nonpresent.png");

                ListViewPorts.Items.Add(item);
            }

            // Handle list selection changed & updating

            if (ListViewPorts.Items.Count > 0)
            {
                // With no earlier selection, nothing is selected. If the earlier port is gone, the
                // first row is selected instead.
                if (p != null)
                {
                    if (this.ListViewContainsPort(p) == true)
                    {
                        // Reselects without raising ItemSelectionChanged, then gives the list
                        // keyboard focus.
                        this.SelectListViewPort(p);
                        this.ListViewPorts.Select();
                    }
                    else
                    {
                        // Setting Selected here raises ItemSelectionChanged, which fills the
                        // details for the first row.
                        this.ListViewPorts.Items[0].Selected = true;
                        this.ListViewPorts.Select();
                    }
                }
            }
            else
            {
                // Clear selected
                ListViewPorts_ItemSelectionChanged(this.ListViewPorts, new ListViewItemSelectionChangedEventArgs(null, -1, false));
            }
        }

        /// <summary>
        /// Select a port in the list view.
        /// </summary>
        /// <param name="port"></param>
        private void SelectListViewPort(Port port)
        {
            // Detaches the selection handler while selecting, so the details panel and its
            // 256-entry combo box are not rebuilt; it is reattached below.
            ListViewPorts.ItemSelectionChanged -= ListViewPorts_ItemSelectionChanged;

            if (port == null)
                return;

            foreach (ListViewItem item in this.ListViewPorts.Items)
            {
                if (item != null)
                {
                    Port temp = (Port)(item.Tag);
                    // Ports are matched by instance ID and not by reference, because each refresh
                    // creates new Port objects.
                    if (temp.InstanceId == port.InstanceId)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }

            this.ListViewPorts.ItemSelectionChanged += this.ListViewPorts_ItemSelectionChanged;
        }

        /// <summary>
        /// Returns true if port is in the list view.
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        private bool ListViewContainsPort(Port port)
        {
            if (port == null)
                return false;

            foreach (ListViewItem item in this.ListViewPorts.Items)
            {
                // Also compares by instance ID, for the same reason as SelectListViewPort.
                if (((Port)(item.Tag)).InstanceId == port.InstanceId)
                    return true;
            }


            return false;
        }

        /// <summary>
        /// Add a timestamped log entry.
        /// </summary>
        /// <param name="fmt"></param>
        private void AddToLog(string fmt)
        {
            // Each line is prefixed with the local date and time in the current culture's format.
            TextBoxLog.AppendText(DateTime.Now.ToString() + ": " + fmt + Environment.NewLine);

            // Drops the oldest line until the text is under 10240 characters. Example: at 10300
            // characters, removing a 70-character first line leaves 10230, and the loop stops.
            while (TextBoxLog.TextLength >= 10240)
            {
                int index = TextBoxLog.Text.IndexOf(Environment.NewLine);

                TextBoxLog.Text = TextBoxLog.Text.Substring(index + Environment.NewLine.Length);
            }

            // Moves the caret to the end and scrolls there so the newest entry is visible, and
            // repaints right away.
            TextBoxLog.SelectionStart = TextBoxLog.TextLength;
            TextBoxLog.ScrollToCaret();
            TextBoxLog.Refresh();
        }

        /// <summary>
        /// RalriBex tray app log message.
        /// </summary>
        /// <param name="message"></param>
        public static void Log(string message)
        {
            // Goes only to trace listeners, not to the on-screen log; the refresh and device
            // messages use this path.
            System.Diagnostics.Trace.WriteLine(message);
        }

        #endregion
    }
}
