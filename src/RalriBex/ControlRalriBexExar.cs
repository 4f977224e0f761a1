/*
 * A settings panel for one serial port's advanced UART options. It reads the values from the
 * port's hardware registry key, shows them in combo boxes and check boxes, and writes the user's
 * choices back. The constructor first takes a snapshot with GetSettings, then LoadControl fills
 * the controls from it. One shared handler enables or clears the interface options whenever the
 * override box or the mode changes. SaveControl rebuilds a settings struct from the controls, and
 * SetSettings writes it for this port and pushes the override flag to sibling devices. The order
 * of the mode list built in GetSettings fixes what each combo index means in both LoadControl and
 * SaveControl.
 */
using System;
using System.Windows.Forms;
using Norrotec.Interop;
using Norrotec.IO.Ports;
using Microsoft.Win32;

namespace Norrotec.RalriBex
{
    /// <summary>
    /// Port settings control for Exar UARTs that support advanced features such
    /// as configurable FIFO trigger levels and electrical interfacing.
    /// </summary>
    public partial class ControlRalriBexExar : UserControl, IAdvancedSettings
    {
        /// <summary> Serial settings captured in a struct for easy tracking </summary>
        private struct SerialSettings
        {
            /// <summary>
            /// The port's InstanceId is used to find its device index in SetupDi, and the port is
            /// passed to PortList.Cycle.
            /// </summary>
            public Port port;
            /// <summary>
            /// The entries shown in ComboBoxElectricalMode, in this order. LoadControl picks a
            /// SelectedIndex by position in this array, and SaveControl turns the selected position
            /// back into flags.
            /// </summary>
            public string[] electricalModes;
            /// <summary>
            /// The mod* flags describe the hardware variant. They are only read from the registry,
            /// and the copy constructor carries them over unchanged.
            /// </summary>
            public bool mod9312MapType;
            public bool mod9312Allow422;
            public bool modEchoIsBiasing;
            public bool modNoTermination;
            public bool modNoSlewRateLimiting;
            public bool modNoSwitches;
            public bool modNoSWSelect;
            public bool modHybrid;
            public bool mod232Only;
            public bool mod422Only;
            public bool mod485Only;
            public bool mod422485Only;
            // Functional settings
            public uint txFifoTriggerLevel;
            /// <summary>
            /// The FIFO trigger levels are chosen from 1 to 255 and the RS-485 turnaround time from
            /// 0 to 15, because those are the only entries LoadControl adds to the combo boxes.
            /// </summary>
            public uint rxFifoTriggerLevel;
            public uint rs485TurnaroundTime;
            public bool isSWSelect;
            /// <summary>
            /// SaveControl leaves at most one of is232, is422, is485 and is485NoEcho true. All four
            /// false is what a Tri-State selection saves.
            /// </summary>
            public bool is232;
            public bool is422;
            public bool is485;
            public bool is485NoEcho;
            public bool isTerminated;
            public bool isBiased;
            public bool isSlewRateLimiter;
            /// <summary>
            /// Create a copy of a given settings structure. This is useful for
            /// safely making any configuration changes without affecting the
            /// original settings. It also allows configuration settings to be
            /// cleared if blankConfig is true.
            /// </summary>
            public SerialSettings(SerialSettings template, bool blankConfig)
            {
                port = template.port;
                // The mode list is copied into a new array rather than shared, so a later change
                // to the copy's array does not touch the template's.
                electricalModes = new string[template.electricalModes.Length];
                for (int i = 0; i < template.electricalModes.Length; i++)
                {
                    electricalModes[i] = template.electricalModes[i];
                }
                mod9312MapType = template.mod9312MapType;
                mod9312Allow422 = template.mod9312Allow422;
                modEchoIsBiasing = template.modEchoIsBiasing;
                modNoTermination = template.modNoTermination;
                modNoSlewRateLimiting = template.modNoSlewRateLimiting;
                modNoSwitches = template.modNoSwitches;
                modNoSWSelect = template.modNoSWSelect;
                modHybrid = template.modHybrid;
                mod232Only = template.mod232Only;
                mod422Only = template.mod422Only;
                mod485Only = template.mod485Only;
                mod422485Only = template.mod422485Only;
                // A blank copy keeps only the port, the mode list and the mod flags. SaveControl
                // relies on this, so any functional field it does not set from a control is
                // written as 0 or false.
                if (blankConfig)
                {
                    txFifoTriggerLevel = 0;
                    rxFifoTriggerLevel = 0;
                    rs485TurnaroundTime = 0;
                    isSWSelect = false;
                    is232 = false;
                    is422 = false;
                    is485 = false;
                    is485NoEcho = false;
                    isTerminated = false;
                    isBiased = false;
                    isSlewRateLimiter = false;
                }
                else
                {
                    txFifoTriggerLevel = template.txFifoTriggerLevel;
                    rxFifoTriggerLevel = template.rxFifoTriggerLevel;
                    rs485TurnaroundTime = template.rs485TurnaroundTime;
                    isSWSelect = template.isSWSelect;
                    is232 = template.is232;
                    is422 = template.is422;
                    is485 = template.is485;
                    is485NoEcho = template.is485NoEcho;
                    isTerminated = template.isTerminated;
                    isBiased = template.isBiased;
                    isSlewRateLimiter = template.isSlewRateLimiter;
                }
            }
        }
        #region Private Constants
        /// <summary>
        /// These are the value names under the device's hardware registry key. GetSettings reads
        /// them, and SetSettings and ConfigureSiblings write them. The MOD_* and map keys are only
        /// ever read.
        /// </summary>
        private const string MAP_TYPE_9312_KEY = "MapType9312";
        private const string MOD_9312_422_KEY = "Mod9312Allow422";
        private const string MOD_RS232_ONLY_KEY = "Mod232Only";
        private const string MOD_RS422_ONLY_KEY = "Mod422Only";
        private const string MOD_RS485_ONLY_KEY = "Mod485Only";
        private const string MOD_RS422485_ONLY_KEY = "Mod422485Only";
        private const string MOD_NOSWITCHES_KEY = "ModNoSwitches";
        private const string MOD_NOSOFTWARE_KEY = "ModNoSWSelect";
        private const string MOD_HYBRID_KEY = "ModHybrid";
        private const string MOD_BIASING_KEY = "ModBiasing";
        private const string MOD_NOTERM_KEY = "ModNoTermination";
        private const string MOD_NOSLEW_KEY = "ModNoSlewRateLimiting";
        /// <summary>
        /// DoApply is only written. SetSettings and ConfigureSiblings both set it to true or 1 on
        /// every save.
        /// </summary>
        private const string DO_APPLY_KEY = "DoApply";
        private const string SW_SELECT_KEY = "SWSelect";
        private const string RS232_KEY = "RS232";
        private const string RS422_KEY = "RS422";
        private const string RS485_KEY = "RS485";
        private const string RS485_NO_ECHO_KEY = "RS485NoEcho";
        /// <summary>
        /// SetSettings writes this value as true on every save, whatever the settings are.
        /// </summary>
        private const string RS485_ACTIVE_LOW = "RS485ActiveLow";
        private const string RS485_TURNAROUND_KEY = "RS485TurnaroundTime";
        /// <summary>
        /// This key also serves as the caption of CheckBoxTermination.
        /// </summary>
        private const string TERMINATION_KEY = "Termination";
        private const string BIASING_KEY = "Biasing";
        private const string SLEW_RATE_LIMIT_KEY = "SlewRateLimiter";
        private const string RX_FIFO_LEVEL_KEY = "RxFifoTrigger";
        private const string TX_FIFO_LEVEL_KEY = "TxFifoTrigger";
        #endregion
        #region Private Variables
        /// <summary>
        /// A snapshot taken once, in the constructor. LoadControl reads it, and SaveControl copies
        /// its port and mod flags into the settings it writes.
        /// </summary>
        private SerialSettings m_settings;
        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="port">Serial port associated with the UART being controlled</param>
        public ControlRalriBexExar(Port port)
        {
            // The controls and their event wiring must exist before LoadControl fills them.
            // Assigning Checked or SelectedIndex there already raises the shared handler.
            InitializeComponent();
            m_settings = GetSettings(port);
            // LoadControl depends on m_settings having been set on the line above.
            LoadControl();
        }
        #endregion
        #region Control Events
        /// <summary>
        /// This handler is wired to both CheckBoxSoftwareSelect.CheckedChanged and
        /// ComboBoxElectricalMode.SelectedIndexChanged, and LoadControl also calls it directly. It
        /// uses neither argument and works only from the mode combo's visible text and m_settings.
        /// </summary>
        private void CheckBoxSoftwareSelect_CheckedChanged(object sender, EventArgs e)
        {
            // The mode can be chosen when the DIP-switch override is checked, or always on hybrid
            // hardware.
            ComboBoxElectricalMode.Enabled =
                CheckBoxSoftwareSelect.Checked || m_settings.modHybrid;
            // This test decides whether the interface options apply at all. On a 9312 map every
            // mode except Tri-State qualifies, including RS-232. On other lists only texts
            // containing RS-422 or RS-485 qualify. For example, a standard list with RS-232
            // selected takes the else branch and clears every option.
            if ((m_settings.mod9312MapType && !ComboBoxElectricalMode.Text.Contains("Tri-State")) ||
                (ComboBoxElectricalMode.Text.Contains("RS-422") || ComboBoxElectricalMode.Text.Contains("RS-485")))
            {
                // On a 9312 map with RS-232 selected, the outer test passes but termination stays
                // disabled because of the RS-232 check here.
                CheckBoxTermination.Enabled = !m_settings.modNoTermination && CheckBoxSoftwareSelect.Checked && !ComboBoxElectricalMode.Text.Contains("RS-232");
                CheckBoxSlewRateLimit.Enabled = !m_settings.modNoSlewRateLimiting && CheckBoxSoftwareSelect.Checked;
                if (ComboBoxElectricalMode.Text.Contains("RS-485"))
                {
                    CheckBoxEchoOff.Enabled = CheckBoxSoftwareSelect.Checked;
                    // Unlike the other options, the turnaround combo's state does not depend on
                    // the override box, only on mod232Only.
                    ComboBox485TurnaroundTime.Enabled = !m_settings.mod232Only;
                }
                else
                {
                    // When the mode is not RS-485, the echo box is unchecked and the turnaround is
                    // reset to the entry for 0. SaveControl reads these controls, so RS-485 values
                    // do not carry into other modes. Termination and slew keep their checks here.
                    CheckBoxEchoOff.Checked = false;
                    // The turnaround list is still empty when LoadControl assigns the mode,
                    // because its entries are added later. Without this guard, Items[idx] would
                    // throw.
                    if (ComboBox485TurnaroundTime.Items.Count != 0)
                    {
                        int idx = GetIndexOf(ComboBox485TurnaroundTime, 0);
                        ComboBox485TurnaroundTime.Text =
                            ComboBox485TurnaroundTime.Items[idx].ToString();
                    }
                    CheckBoxEchoOff.Enabled = false;
                    ComboBox485TurnaroundTime.Enabled = false;
                }
            }
            else
            {
                // Tri-State, or RS-232 outside a 9312 map, clears every option and disables it. As
                // a result, SaveControl later reads them all as unchecked.
                CheckBoxEchoOff.Checked = false;
                CheckBoxTermination.Checked = false;
                CheckBoxSlewRateLimit.Checked = false;
                if (ComboBox485TurnaroundTime.Items.Count != 0)
                {
                    int idx = GetIndexOf(ComboBox485TurnaroundTime, 0);
                    ComboBox485TurnaroundTime.Text =
                        ComboBox485TurnaroundTime.Items[idx].ToString();
                }
                CheckBoxSlewRateLimit.Enabled = false;
                CheckBoxEchoOff.Enabled = false;
                CheckBoxTermination.Enabled = false;
                ComboBox485TurnaroundTime.Enabled = false;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Load the current internal configuration of the control instance
        /// </summary>
        public void LoadControl()
        {
            // UART Type
            LabelUARTType.Text = "XR17V35x";
            // UART FIFO Size
            LabelFIFOSize.Text = "256";
            // Oscillator Frequency
            LabelOscillatorFrequency.Text = "125000000";
            // Trigger Levels
            for (int x = 1; x <= 255; ++x)
            {
                // The items are boxed ints. GetIndexOf compares them numerically, and SaveControl
                // parses their text back.
                ComboBoxRXTriggerLevel.Items.Add(x);
                ComboBoxTXTriggerLevel.Items.Add(x);
            }
            if (ComboBoxRXTriggerLevel.Items.Count != 0)
            {
                ComboBoxRXTriggerLevel.Enabled = true;
                // The stored level, or 192 if absent, selects the matching entry. A value with no
                // entry, such as 0 or 300, falls back to index 255/2 = 127, which is the value
                // 128.
                int idx = GetIndexOf(ComboBoxRXTriggerLevel, m_settings.rxFifoTriggerLevel);
                ComboBoxRXTriggerLevel.Text = ComboBoxRXTriggerLevel.Items[idx].ToString();
            }
            if (ComboBoxTXTriggerLevel.Items.Count != 0)
            {
                ComboBoxTXTriggerLevel.Enabled = true;
                int idx = GetIndexOf(ComboBoxTXTriggerLevel, m_settings.txFifoTriggerLevel);
                ComboBoxTXTriggerLevel.Text = ComboBoxTXTriggerLevel.Items[idx].ToString();
            }
            // ---------------------------------------------------- MOD Settings

            if (m_settings.modNoSwitches && m_settings.modNoSWSelect)
            {
                // Without DIP switches or software selection there is nothing to override, so the
                // box stays off and cannot be changed.
                CheckBoxSoftwareSelect.Checked = false;
                CheckBoxSoftwareSelect.Enabled = false;
            }
            else
            {
                // Without DIP switches, software selection is the only source of the mode, so the
                // box is forced on and locked. Otherwise it shows the stored SWSelect value and
                // the user can change it.
                CheckBoxSoftwareSelect.Checked = (m_settings.modNoSwitches || m_settings.isSWSelect);
                CheckBoxSoftwareSelect.Enabled = !m_settings.modNoSwitches;
            }

            // The items go in the order GetSettings chose. The SelectedIndex values below assume
            // that order.
            foreach (string mode in m_settings.electricalModes)
            {
                ComboBoxElectricalMode.Items.Add(mode);
            }

            // Set the electrical mode
            if (m_settings.mod232Only || m_settings.mod422Only || m_settings.mod485Only)
            {
                // The single-mode lists hold one entry, so index 0 is the only choice.
                ComboBoxElectricalMode.SelectedIndex = 0;
            }
            else if (m_settings.mod9312MapType && !m_settings.mod9312Allow422)
            {
                // Map-9312
                if (m_settings.is232)
                {
                    // The list here is Tri-State, RS-232, RS-485. RS-485 maps only from
                    // is485NoEcho, so a stored plain is485 shows as Tri-State.
                    ComboBoxElectricalMode.SelectedIndex = 1;
                }
                else if (m_settings.is485NoEcho)
                {
                    ComboBoxElectricalMode.SelectedIndex = 2;
                }
                else
                {
                    ComboBoxElectricalMode.SelectedIndex = 0;
                }
            }
            else if (m_settings.mod9312MapType && m_settings.mod9312Allow422)
            {
                // Map-9312 with RS-422
                if (m_settings.is232)
                {
                    // The list here is Tri-State, RS-232, RS-422, RS-485.
                    ComboBoxElectricalMode.SelectedIndex = 1;
                }
                else if (m_settings.is485NoEcho)
                {
                    ComboBoxElectricalMode.SelectedIndex = 3;
                }
                else if (m_settings.is422)
                {
                    ComboBoxElectricalMode.SelectedIndex = 2;
                }
                else
                {
                    ComboBoxElectricalMode.SelectedIndex = 0;
                }
            }
            else if (m_settings.mod422485Only && m_settings.modHybrid)
            {
                // Hybrid RS-422/485
                if (m_settings.is485 || m_settings.is485NoEcho)
                {
                    // The hybrid list is RS-422, RS-485. If neither flag is stored, no index is
                    // assigned and the combo keeps no selection.
                    ComboBoxElectricalMode.SelectedIndex = 1;
                }
                else if (m_settings.is422)
                {
                    ComboBoxElectricalMode.SelectedIndex = 0;
                }
            }
            else if (m_settings.is485 || m_settings.is485NoEcho)
            {
                // Both the standard list (RS-232, RS-422, RS-485) and the RS-422/485-only list
                // (Tri-State, RS-422, RS-485) hold RS-422 at index 1 and RS-485 at index 2. Index
                // 0 is RS-232 in the first and Tri-State in the second.
                ComboBoxElectricalMode.SelectedIndex = 2;
            }
            else if (m_settings.is422)
            {
                ComboBoxElectricalMode.SelectedIndex = 1;
            }
            else
            {
                ComboBoxElectricalMode.SelectedIndex = 0;
            }

            // Checkboxes
            if (m_settings.modEchoIsBiasing)
            {
                // On this hardware the echo box is repurposed as the biasing option. SaveControl
                // then stores its state as isBiased rather than as echo suppression.
                CheckBoxEchoOff.Text = "Receiver Biasing";
                CheckBoxEchoOff.Checked = m_settings.isBiased;
            }
            else
            {
                CheckBoxEchoOff.Checked = m_settings.is485NoEcho;
            }

            CheckBoxTermination.Checked = m_settings.isTerminated;
            CheckBoxSlewRateLimit.Checked = m_settings.isSlewRateLimiter;

            // Turnaround times
            for (int x = 0; x < 16; ++x)
            {
                // The turnaround choices run from 0 to 15. A stored value outside that range falls
                // back to 16/2 = 8.
                ComboBox485TurnaroundTime.Items.Add(x);
            }

            if (ComboBox485TurnaroundTime.Items.Count != 0)
            {
                int idx = GetIndexOf(ComboBox485TurnaroundTime,
                    m_settings.rs485TurnaroundTime);
                ComboBox485TurnaroundTime.Text =
                    ComboBox485TurnaroundTime.Items[idx].ToString();
            }

            // Run once after every list is filled, so the enabled state matches the final mode.
            // This may uncheck options and reset the turnaround to 0 when the mode does not use
            // them.
            CheckBoxSoftwareSelect_CheckedChanged(this, null);
        }

        /// <summary>
        /// Save the current internal configuration of the control instance
        /// </summary>
        public void SaveControl()
        {
            // The copy starts blank, so every mode and option flag is false unless a branch below
            // sets it.
            SerialSettings newSettings = new SerialSettings(m_settings, true);

            // Each combo's text is the string of an int that LoadControl added, so Parse reads it
            // back. Empty text would throw FormatException.
            newSettings.rxFifoTriggerLevel = uint.Parse(ComboBoxRXTriggerLevel.Text);
            newSettings.txFifoTriggerLevel = uint.Parse(ComboBoxTXTriggerLevel.Text);
            newSettings.rs485TurnaroundTime = uint.Parse(ComboBox485TurnaroundTime.Text);

            newSettings.isSWSelect = CheckBoxSoftwareSelect.Checked;

            // Without the override or hybrid hardware, only the FIFO levels, the turnaround and
            // SWSelect are taken from the controls. Every mode, termination, biasing and slew flag
            // stays false from the blank copy and is written that way.
            if (newSettings.isSWSelect || newSettings.modHybrid)
            {
                // If not SWSelect, then old values are valid
                if (newSettings.mod232Only)
                {
                    newSettings.is232 = true;
                }
                else if (newSettings.mod422Only)
                {
                    newSettings.is422 = true;
                }
                else if (newSettings.mod485Only)
                {
                    newSettings.is485 = true;
                }
                else if (newSettings.mod422485Only && newSettings.modHybrid)
                {
                    // Index 1 is RS-485. Index 0, and the no-selection index -1, both give RS-422.
                    switch (ComboBoxElectricalMode.SelectedIndex)
                    {
                        case 1:
                            newSettings.is485 = true;
                            break;
                        default:
                            newSettings.is422 = true;
                            break;
                    }
                }
                else if (newSettings.mod9312MapType && !newSettings.mod9312Allow422)
                {
                    // Map-9312
                    switch (ComboBoxElectricalMode.SelectedIndex)
                    {
                        // Tri-State leaves all four mode flags false.
                        case 0: // Tri-State
                            break;
                        case 1:
                            newSettings.is232 = true;
                            break;
                        case 2:
                            // On a 9312 map, RS-485 is always saved as the no-echo variant.
                            newSettings.is485NoEcho = true;
                            break;
                    }
                }
                else if (newSettings.mod9312MapType && newSettings.mod9312Allow422)
                {
                    // Map-9312 with RS-422 override
                    switch (ComboBoxElectricalMode.SelectedIndex)
                    {
                        case 0: // Tri-State
                            break;
                        case 1:
                            newSettings.is232 = true;
                            break;
                        case 2:
                            newSettings.is422 = true;
                            break;
                        case 3:
                            newSettings.is485NoEcho = true;
                            break;
                    }
                }
                else
                {
                    // Standard UART, or RS-422/485 only, whose list starts with Tri-State
                    switch (ComboBoxElectricalMode.SelectedIndex)
                    {
                        // On the RS-422/485-only list, index 0 is Tri-State and sets nothing. On
                        // the standard list, index 0 falls to default and becomes RS-232, as does
                        // no selection (-1).
                        case 0 when newSettings.mod422485Only: // Tri-State
                            break;
                        case 1:
                            newSettings.is422 = true;
                            break;
                        case 2:
                            newSettings.is485 = true;
                            break;
                        default:
                            newSettings.is232 = true;
                            break;
                    }
                }

                // Checking for RS485
                if (newSettings.is485 && !newSettings.modEchoIsBiasing &&
                    CheckBoxEchoOff.Checked)
                {
                    // Echo suppression turns plain RS-485 into the no-echo flag. This is skipped
                    // when the checkbox means biasing.
                    newSettings.is485 = false;
                    newSettings.is485NoEcho = true;
                }

                // Termination is taken only for the RS-422 and RS-485 modes, so RS-232 and
                // Tri-State always save it as false.
                if (newSettings.is485 || newSettings.is485NoEcho)
                {
                    // This will be RS-422 and RS-485 states
                    newSettings.isTerminated = CheckBoxTermination.Checked;
                    if (newSettings.modEchoIsBiasing)
                    {
                        newSettings.isBiased = CheckBoxEchoOff.Checked;
                    }
                }
                else if (newSettings.is422)
                {
                    // This will be RS-422 state
                    newSettings.isTerminated = CheckBoxTermination.Checked;
                }

                // Slew limiting is taken on any 9312 map, whatever the mode, and otherwise for
                // every mode except RS-232.
                if (newSettings.mod9312MapType || !newSettings.is232)
                {
                    // Map-9312 cannot control this in RS-232 mode
                    newSettings.isSlewRateLimiter = CheckBoxSlewRateLimit.Checked;
                }
            }

            // The settings are written here. m_settings is not reassigned, so it still holds the
            // values read at construction.
            SetSettings(newSettings);
        }
        #endregion
        #region Static Functions
        /// <summary>
        /// Look up the current configuration of a port.
        /// </summary>
        /// <param name="p">The Port in question</param>
        private static SerialSettings GetSettings(Port p)
        {
            // The port's device index is looked up among COM port devices by InstanceId. The same
            // index addresses every registry read below.
            SetupDi setup = new SetupDi(SetupDi.ComPortGuid, false);
            int idx = setup.GetIndexFromInstanceId(p.InstanceId);
            SerialSettings s = new SerialSettings();
            s.port = p;
            // PortList.Cycle is called on the port before its values are read, and SetSettings
            // calls it again after writing.
            PortList.Cycle(s.port);
            // Missing values fall back to these defaults: RX 192, TX 64, turnaround 0, and false
            // for every flag.
            s.rxFifoTriggerLevel = setup.GetDwordHWRegistry(idx, RX_FIFO_LEVEL_KEY, 192u);
            s.txFifoTriggerLevel = setup.GetDwordHWRegistry(idx, TX_FIFO_LEVEL_KEY, 64u);
            s.rs485TurnaroundTime = setup.GetDwordHWRegistry(idx, RS485_TURNAROUND_KEY, 0u);
            s.isSWSelect = setup.GetBoolHWRegistry(idx, SW_SELECT_KEY, false);
            s.is232 = setup.GetBoolHWRegistry(idx, RS232_KEY, false);
            s.is422 = setup.GetBoolHWRegistry(idx, RS422_KEY, false);
            s.is485 = setup.GetBoolHWRegistry(idx, RS485_KEY, false);
            s.is485NoEcho = setup.GetBoolHWRegistry(idx, RS485_NO_ECHO_KEY, false);
            s.isTerminated = setup.GetBoolHWRegistry(idx, TERMINATION_KEY, false);
            s.isBiased = setup.GetBoolHWRegistry(idx, BIASING_KEY, false);
            s.isSlewRateLimiter = setup.GetBoolHWRegistry(idx, SLEW_RATE_LIMIT_KEY, false);
            s.mod9312MapType = setup.GetBoolHWRegistry(idx, MAP_TYPE_9312_KEY, false);
            s.mod9312Allow422 = setup.GetBoolHWRegistry(idx, MOD_9312_422_KEY, false);
            s.mod232Only = setup.GetBoolHWRegistry(idx, MOD_RS232_ONLY_KEY, false);
            s.mod422Only = setup.GetBoolHWRegistry(idx, MOD_RS422_ONLY_KEY, false);
            s.mod422485Only = setup.GetBoolHWRegistry(idx, MOD_RS422485_ONLY_KEY, false);
            s.mod485Only = setup.GetBoolHWRegistry(idx, MOD_RS485_ONLY_KEY, false);
            s.modNoSwitches = setup.GetBoolHWRegistry(idx, MOD_NOSWITCHES_KEY, false);
            s.modNoSWSelect = setup.GetBoolHWRegistry(idx, MOD_NOSOFTWARE_KEY, false);
            s.modHybrid = setup.GetBoolHWRegistry(idx, MOD_HYBRID_KEY, false);
            s.modEchoIsBiasing = setup.GetBoolHWRegistry(idx, MOD_BIASING_KEY, false);
            s.modNoTermination = setup.GetBoolHWRegistry(idx, MOD_NOTERM_KEY, false);
            s.modNoSlewRateLimiting = setup.GetBoolHWRegistry(idx, MOD_NOSLEW_KEY, false);

            // Set up the electrial modes list
            if (s.mod232Only)
            {
                s.electricalModes = new string[1] { "RS-232" };
            }
            else if (s.mod422Only)
            {
                s.electricalModes = new string[1] { "RS-422" };
            }
            else if (s.mod485Only)
            {
                s.electricalModes = new string[1] { "RS-485" };
            }
            else if (s.mod422485Only && s.modHybrid)
            {
                s.electricalModes = new string[2] { "RS-422", "RS-485" };
            }
            else if (s.mod422485Only)
            {
                s.electricalModes = new string[3] { "Tri-State", "RS-422", "RS-485" };
            }
            else if (s.mod9312MapType && !s.mod9312Allow422)
            {
                s.electricalModes = new string[3] { "Tri-State", "RS-232", "RS-485" };
            }
            else if (s.mod9312MapType && s.mod9312Allow422)
            {
                s.electricalModes = new string[4] { "Tri-State", "RS-232", "RS-422", "RS-485" };
            }
            else
            {
                s.electricalModes = new string[3] { "RS-232", "RS-422", "RS-485" };
            }

            return s;
        }

        /// <summary>
        /// Set the current configuration of a port. This will modify the hardware registry
        /// under the port and will probe siblings as well. Care should be taken when using
        /// this function as it will modify the electrical settings directly. If there is not
        /// correct hardware or the electrical modes are not correctly set, the hardware could
        /// be damaged.
        /// </summary>
        private static void SetSettings(SerialSettings settings)
        {
            // The device index is looked up again from the port, the same way as in GetSettings.
            SetupDi setup = new SetupDi(SetupDi.ComPortGuid, false);
            int idx = setup.GetIndexFromInstanceId(settings.port.InstanceId);
            // Every setting is written on each save, even if it has not changed, together with
            // DoApply.
            setup.SetBoolHWRegistry(idx, DO_APPLY_KEY, true);
            setup.SetBoolHWRegistry(idx, SW_SELECT_KEY, settings.isSWSelect);
            setup.SetBoolHWRegistry(idx, RS232_KEY, settings.is232);
            setup.SetBoolHWRegistry(idx, RS422_KEY, settings.is422);
            setup.SetBoolHWRegistry(idx, RS485_KEY, settings.is485);
            setup.SetBoolHWRegistry(idx, RS485_NO_ECHO_KEY, settings.is485NoEcho);
            setup.SetBoolHWRegistry(idx, RS485_ACTIVE_LOW, true);
            setup.SetDwordHWRegistry(idx, RS485_TURNAROUND_KEY, settings.rs485TurnaroundTime);
            setup.SetBoolHWRegistry(idx, TERMINATION_KEY, settings.isTerminated);
            setup.SetBoolHWRegistry(idx, BIASING_KEY, settings.isBiased);
            setup.SetBoolHWRegistry(idx, SLEW_RATE_LIMIT_KEY, settings.isSlewRateLimiter);
            setup.SetDwordHWRegistry(idx, RX_FIFO_LEVEL_KEY, settings.rxFifoTriggerLevel);
            setup.SetDwordHWRegistry(idx, TX_FIFO_LEVEL_KEY, settings.txFifoTriggerLevel);

            // Only the override flag and DoApply spread to the sibling devices. Their mode and
            // option values are left as they are.
            ConfigureSiblings(setup.GetHWRegistry(idx),
                settings.isSWSelect);

            Norrotec.IO.Ports.PortList.Cycle(settings.port);
        }

        /// <summary>
        /// Given a hardware registry string path, search for siblings and update all of
        /// them to match this devices configuration.
        /// </summary>
        private static void ConfigureSiblings(string keyPath, bool isSWSelect)
        {
            // Two trailing path segments are removed. For example, "a\b\c\d" becomes "a\b\c" and
            // then "a\b". A path with fewer than two backslashes makes Substring throw
            // ArgumentOutOfRangeException.
            string subkey = keyPath.Substring(0, keyPath.LastIndexOf('\\'));
            subkey = subkey.Substring(0, subkey.LastIndexOf('\\'));

            // The parent key is opened read-only under HKLM. Only the child Device Parameters keys
            // are opened for writing.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(subkey);

            // The loop covers every child key, including the one for this port.
            for (int i = 0; i < key.SubKeyCount; ++i)
            {
                // GetSubKeyNames is called again on each pass and indexed by i.
                string path = key.GetSubKeyNames()[i] + "\\Device Parameters";
                RegistryKey deviceParameters = key.OpenSubKey(path, true);
                // SWSelect is stored as a DWORD of 1 or 0 to match what GetBoolHWRegistry reads
                // back.
                uint setSWSelect = isSWSelect ? 1 : (uint)0;
                deviceParameters.SetValue(SW_SELECT_KEY, setSWSelect, RegistryValueKind.DWord);
                deviceParameters.SetValue(DO_APPLY_KEY, 1, RegistryValueKind.DWord);
                deviceParameters.Close();
            }
            key.Close();
        }
        #endregion
        #region Private Functions
        /// <summary>
        /// A linear search that converts each item with Convert.ToUInt32 and returns the first
        /// entry equal to value. With no match it returns Count/2, for example 8 for the 16
        /// turnaround entries. For an empty list it returns 0, which is why callers check Count
        /// first.
        /// </summary>
        private static int GetIndexOf(ComboBox cb, uint value)
        {
            for (int i = 0; i < cb.Items.Count; ++i)
            {
                if (Convert.ToUInt32(cb.Items[i]) == value)
                {
                    return i;
                }
            }
            return cb.Items.Count / 2;
        }
        #endregion
    }
}
