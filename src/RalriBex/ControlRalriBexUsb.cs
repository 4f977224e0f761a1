/*
 * Shows and edits advanced settings of a USB serial port built on an FTDI chip: the chip type and
 * FIFO size, a table of thirteen baud-rate aliases, and, for some devices, the electrical
 * interface mode. The constructor reads everything once through GetSettings. GetSettings combines
 * device info from the FTDI driver, a binary registry value found through SetupDi, and a mode byte
 * from the chip's EEPROM user area, and LoadControl then copies the result into the controls.
 * SaveControl builds a fresh SerialSettings from the same port and applies the text boxes and
 * combo box to it, and SetSettings writes the registry value and the EEPROM byte back. The nested
 * SerialSettings struct converts between table divisor entries and baud rates in two encodings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norrotec.IO.Ports;
using Norrotec.Interop;
using Ftdi;

namespace Norrotec.RalriBex
{
    /// <summary>
    /// LoadControl and SaveControl are the public entry points; nothing is written to the device or
    /// registry until SaveControl is called.
    /// </summary>
    public class ControlRalriBexUsb : UserControl, IAdvancedSettings
    {
        /// <summary>
        /// Name of the binary device-registry value that holds the baud alias table; GetSettings
        /// reads this name and SetSettings writes it.
        /// </summary>
        private const string CONFIG_DATA_KEY = "ConfigData";
        /// <summary>
        /// Device interface class given to SetupDi so that the port's instance ID can be turned
        /// into a device index for the registry calls.
        /// </summary>
        private const string COM_PORT_INTERFACE_GUID = "{86E0D1E0-8089-11D0-9CE4-08003E301F73}";
        /// <summary>
        /// Flag for FT_OpenEx saying its first argument is a location ID, so the chip that holds
        /// the EEPROM is opened by SWLocation.
        /// </summary>
        private const uint FT_OPEN_BY_LOCATION = 4;
        /// <summary>
        /// The FT_OpenEx result is compared against this value; any other result skips the EEPROM
        /// read or write.
        /// </summary>
        private const int FT_OK = 0;
        /// <summary>
        /// The EEPROM user area is read and written as one 32-byte block; a channel's mode byte
        /// sits at SL_ADDRESS_PADDING plus SWOffset, so at indexes 10 to 17 for offsets 0 to 7.
        /// </summary>
        private const int SL_EEPROM_BUFFER_SIZE = 32;
        private const int SL_ADDRESS_PADDING = 10;
        /// <summary>
        /// Bits 0-1 of the mode byte pick the interface; the other masks are single flag bits used
        /// for RS-485, and in SetSettings also for RS-422.
        /// </summary>
        private const byte SL_INTERFACE_MASK = 0x03;
        private const byte SL_RS232 = 0x01;
        private const byte SL_RS422 = 0x02;
        private const byte SL_RS485 = 0x00;
        private const byte SL_AUTORTS = 0x04;
        private const byte SL_ECHO = 0x08;
        private const byte SL_TERMINATION = 0x10;
        private const byte SL_HALFDUP = 0x20;
        
        /// <summary>
        /// Each value is the zero-based index of an entry in the alias table, so this order must
        /// match the table layout; the names give the standard rate that entry stands in for.
        /// </summary>
        private enum BaudRate : int
        {
            BR_300 = 0, BR_600, BR_1200, BR_2400, BR_4800, BR_9600, BR_19200, 
            BR_38400, BR_57600, BR_115200, BR_230400, BR_460800, BR_921600
        }

        /// <summary>
        /// Every device, registry and EEPROM lookup uses this port's instance ID; it is set once in
        /// the constructor.
        /// </summary>
        Port m_port = null;
        /// <summary>
        /// The constructor replaces this initializer with the result of GetSettings; SaveControl
        /// later uses it only as the source of the original alias table.
        /// </summary>
        SerialSettings m_settings = new SerialSettings();

        /// <summary>
        /// Value type holding one read of a port's settings; copies of it share the same
        /// baudAliasTable array, because arrays are reference types.
        /// </summary>
        private struct SerialSettings
        {
            public string uart;
            public string fifo;
            /// <summary>
            /// Raw registry bytes: a four-byte header (a format byte, then 00 3F 3F) followed by
            /// little-endian divisor entries of two or four bytes, one per BaudRate index.
            /// </summary>
            public byte[] baudAliasTable;
            public bool isSoftwareSelectable;
            /// <summary>
            /// SWOffset picks the channel's mode byte in the shared EEPROM (0 to 7 after the "B"
            /// adjustment); SWLocation is the location ID of the chip whose EEPROM is opened.
            /// </summary>
            public int SWOffset;
            public uint SWLocation;
            /// <summary>
            /// GetSettings and SaveControl set at most one of these; all false means the mode was
            /// never read.
            /// </summary>
            public bool is232, is422, is485;
            public bool isHalfDuplex, isHWEchoSuppress, isTerminated;

            /// <summary>
            /// Fills chip identity and EEPROM addressing from driver device info, but not the alias
            /// table or the electrical flags, which GetSettings and SaveControl fill afterwards.
            /// </summary>
            public SerialSettings(Port p)
            {
                // Defaults are assigned before the try so that an exception from the driver still
                // leaves every field set; fields assigned before the failing call keep their new
                // values.
                uart = "UNAVAILABLE";
                fifo = "UNAVAILABLE";
                baudAliasTable = null;
                isSoftwareSelectable = false;
                SWOffset = 0;
                SWLocation = 0;
                is232 = is422 = is485 = false;
                isHalfDuplex = isHWEchoSuppress = isTerminated = false;

                try
                {
                    // Obtain UART type and FIFO size
                    Ftd2xx.DeviceInfo info = Ftd2xx.GetDeviceInfo(p.InstanceId);
                    // Device types not listed here leave uart and fifo at "UNAVAILABLE".
                    switch ((Ftd2xx.FtdiDeviceType)info.Type)
                    {
                        case Ftd2xx.FtdiDeviceType.FT232AM:
                            uart = "FT232AM";
                            fifo = "384 RX / 128 TX";
                            break;
                        case Ftd2xx.FtdiDeviceType.FT232BM:
                            uart = "FT232BM";
                            fifo = "384 RX / 128 TX";
                            break;
                        case Ftd2xx.FtdiDeviceType.FT232R:
                            uart = "FT232R";
                            fifo = "128 RX / 256 TX";
                            break;
                        case Ftd2xx.FtdiDeviceType.FT232H:
                            uart = "FT232H";
                            fifo = "1K";
                            break;
                        case Ftd2xx.FtdiDeviceType.FT2232C:
                            uart = "FT2232C";
                            fifo = "384 RX / 128 TX";
                            break;
                        case Ftd2xx.FtdiDeviceType.FT2232H:
                            uart = "FT2232H";
                            fifo = "4K";
                            break;
                        case Ftd2xx.FtdiDeviceType.FT4232H:
                            uart = "FT4232H";
                            fifo = "2K";
                            break;
                    }

                    // Obtain electrical interface (if applicable)
                    if (info.VendorID == 0x0C52)
                    {
                        // Is RalriBex device
                        switch (info.ProductID)
                        {
                            // Product IDs are grouped by the base offset of their channel in the
                            // shared EEPROM; an ID not listed falls to the default case, so later
                            // code does no EEPROM access for it.
                            case 0xA009:
                            case 0xA00B:
                            case 0xA00F:
                            case 0xA011:
                            case 0xA015:
                            case 0xA016:
                            case 0xA017:
                            case 0xA018:
                            case 0xA019:
                            case 0xA01C:
                                isSoftwareSelectable = true;
                                SWOffset = 0;
                                break;

                            case 0xA00A:
                            case 0xA00C:
                            case 0xA010:
                            case 0xA012:
                            case 0xA01A:
                                isSoftwareSelectable = true;
                                SWOffset = 2;
                                break;

                            case 0xA00D:
                            case 0xA013:
                            case 0xA01B:
                                isSoftwareSelectable = true;
                                SWOffset = 4;
                                break;

                            case 0xA00E:
                            case 0xA014:
                                isSoftwareSelectable = true;
                                SWOffset = 6;
                                break;

                            default:
                                isSoftwareSelectable = false;
                                SWOffset = 0;
                                break;
                        }

                        if (isSoftwareSelectable)
                        {
                            // Check to see if device is an "A" or "B" model
                            if (info.SerialNumber.ToUpper().EndsWith("B"))
                                SWOffset++;

                            // Example: a "B" serial with base offset 0 gives SWOffset 1 and a
                            // SWLocation one less than its own location; base offset 4 at location
                            // 0x1234 gives SWOffset 4 or 5 and SWLocation 0x1211, with the low
                            // byte replaced by 0x11.
                            if (SWOffset <= 1)
                            {
                                // There are an even number devices chained (there aren't three-chip solutions)
                                SWLocation = info.Location - (uint)SWOffset;
                            }
                            else
                            {
                                // In four-channel cases, first two channels within the same chip should not share
                                // EEPROM space, so automatically use the first location in chain
                                SWLocation = (info.Location & 0xFFFFFF00) + 0x11;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Returns the rate that the table entry for baud yields, as a decimal string: 3000000
            /// divided by the entry's integer part plus its fraction. It returns empty when the
            /// table is null, the header does not match, the index is past the entries present, the
            /// entry is zero, or the format byte is unknown.
            /// </summary>
            public string GetBaudRate(BaudRate baud)
            {
                // Verify FTDI specific setup before continuing
                if (baudAliasTable == null || baudAliasTable.Length < 4 ||
                    baudAliasTable[1] != 0x00 ||
                    baudAliasTable[2] != 0x3F ||
                    baudAliasTable[3] != 0x3F)
                {
                    return string.Empty;
                }

                // Determine what calculation to use
                double rate = 0;
                if (baudAliasTable[0] == 0x01)
                {
                    // Use exported settings

                    int elements = (baudAliasTable.Length - 4) / 2;
                    if ((int)baud >= elements)
                        return string.Empty;

                    int offset = ((int)baud) * 2 + 4;

                    // Entries are little-endian. Example: bytes 0x38, 0x81 give 0x8138; bits 13..0
                    // are 312 and bits 15..14 equal 2, which adds 0.25, so 3000000 / 312.25 =
                    // 9607.68, shown as "9607".
                    ushort divisor = (ushort)(baudAliasTable[offset + 1] << 8);
                    divisor |= (ushort)baudAliasTable[offset];

                    if (divisor == 0)
                        return string.Empty;

                    rate = (divisor & 0x3FFF); // Bit 13..0

                    switch ((divisor & 0xC000) >> 14) // Bit 15..14
                    {
                        case 0x1:
                            rate += 0.125;
                            break;
                        case 0x2:
                            rate += 0.25;
                            break;
                        case 0x3:
                            rate += 0.5;
                            break;
                    }
                }
                else if (baudAliasTable[0] == 0x11)
                {
                    // Use formulaic settings

                    int elements = (baudAliasTable.Length - 4) / 4;
                    if ((int)baud >= elements)
                        return string.Empty;

                    int offset = ((int)baud) * 4 + 4;

                    uint divisor = (uint)baudAliasTable[offset + 3] << 24;
                    divisor |= (uint)baudAliasTable[offset + 2] << 16;
                    divisor |= (uint)baudAliasTable[offset + 1] << 8;
                    divisor |= baudAliasTable[offset];

                    if (divisor == 0)
                        return string.Empty;

                    rate = divisor & 0x3FFF; // Bit 13..0

                    // The three-bit code maps to eighths out of numeric order, the same mapping
                    // SetBaudRate writes; for example, 1 means 0.5 and 3 means 0.125.
                    uint fractional = (divisor & (7 << 14)) >> 14; // Bit 16..14
                    switch (fractional)
                    {
                        case 1: rate += 0.5; break;
                        case 2: rate += 0.25; break;
                        case 3: rate += 0.125; break;
                        case 4: rate += 0.375; break;
                        case 5: rate += 0.625; break;
                        case 6: rate += 0.75; break;
                        case 7: rate += 0.875; break;
                    }
                }
                
                if (rate != 0)
                {
                    // The cast truncates; a divisor of 26 gives 115384.6, returned as "115384".
                    uint tmpRate = (uint)(3000000.0 / rate); // Truncate
                    return tmpRate.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Inverse of GetBaudRate. It parses the rate, computes 3000000 / rate, keeps the
            /// integer part, encodes the remainder as a supported fraction, and writes the entry in
            /// place into baudAliasTable. It returns false and leaves the entry unchanged for empty
            /// or non-numeric text, a bad header, an index past the table end, or an integer part
            /// outside 1 to 16383 (rates above 3000000 or below 184).
            /// </summary>
            public bool SetBaudRate(BaudRate baud, string rateString)
            {
                if (rateString == string.Empty)
                    return false;

                uint br = 0;
                if (!uint.TryParse(rateString, out br))
                    return false;

                // Verify FTDI specific setup before continuing
                if (baudAliasTable == null || baudAliasTable.Length < 4 ||
                    baudAliasTable[1] != 0x00 ||
                    baudAliasTable[2] != 0x3F ||
                    baudAliasTable[3] != 0x3F)
                {
                    return false;
                }

                // Determine what calculation to use
                if (baudAliasTable[0] == 0x01)
                {
                    // Use exported setting style (10:6 fractional)
                    int elements = (baudAliasTable.Length - 4) / 2;
                    if ((int)baud >= elements)
                        return false;

                    double divisor = 3000000.0 / br;
                    uint result = (uint)divisor; // Implicit truncation
                    if (result > 16383 || result == 0)
                        return false; // Invalid divisor

                    // Only the remainder is left. Example: 9600 gives 312.5, so result is 312 and
                    // the remainder 0.5 sets bits 15 and 14, stored as bytes 0x38, 0xC1.
                    // Remainders from 0.375 also map to the 0.5 code, and remainders from 0.725
                    // raise the integer part instead.
                    divisor -= result;
                    if (divisor >= 0.0625 && divisor < 0.1875)
                        result |= 1 << 14; // 0.125
                    else if (divisor >= 0.1875 && divisor < 0.375)
                        result |= 1 << 15; // 0.25
                    else if (divisor >= 0.375 && divisor < 0.725)
                        result |= (1 << 15) | (1 << 14); // 0.5
                    else if (divisor >= 0.725)
                        result++; // Can't do 0.875 so round up

                    // Entries start after the four-byte header, low byte first, matching how
                    // GetBaudRate reads them back.
                    int offset = ((int)baud * 2) + 4;
                    baudAliasTable[offset] = (byte)(result & 0xFF);
                    baudAliasTable[offset + 1] = (byte)(result >> 8);
                }
                else if (baudAliasTable[0] == 0x11)
                {
                    // Use formulaic style
                    int elements = (baudAliasTable.Length - 4) / 4;
                    if ((int)baud >= elements)
                        return false;

                    double divisor = 3000000.0 / br;
                    uint result = (uint)divisor; // Implicit truncation
                    if (result > 16383 || result == 0)
                        return false; // Invalid divisor

                    // The same 9600 example in this format: the remainder 0.5 gets code 1, giving
                    // 0x4138, stored as 38 41 00 00. A remainder of 0.9375 or more raises the
                    // integer part instead.
                    divisor -= result;
                    if (divisor >= 0.9375)
                        result++;
                    else if (divisor >= 0.0625 && divisor < 0.1875)
                        result |= 3 << 14; // 0.125
                    else if (divisor >= 0.1875 && divisor < 0.3125)
                        result |= 2 << 14; // 0.25
                    else if (divisor >= 0.3125 && divisor < 0.4375)
                        result |= 4 << 14; // 0.375
                    else if (divisor >= 0.4375 && divisor < 0.5625)
                        result |= 1 << 14; // 0.5
                    else if (divisor >= 0.5625 && divisor < 0.6875)
                        result |= 5 << 14; // 0.625
                    else if (divisor >= 0.6875 && divisor < 0.8125)
                        result |= 6 << 14; // 0.75
                    else if (divisor >= 0.8125 && divisor < 0.9375)
                        result |= 7 << 14; // 0.875

                    int offset = ((int)baud * 4) + 4;
                    baudAliasTable[offset] = (byte)(result & 0xFF);
                    baudAliasTable[offset + 1] = (byte)((result >> 8) & 0xFF);
                    baudAliasTable[offset + 2] = (byte)((result >> 16) & 0xFF);
                    baudAliasTable[offset + 3] = (byte)((result >> 24) & 0xFF);
                }
                else
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The controls must exist before LoadControl fills them, and m_settings must be read
        /// before that, so these steps run in this order; the device, registry and EEPROM are all
        /// read here.
        /// </summary>
        public ControlRalriBexUsb(Port port)
        {
            InitializeComponent();

            m_port = port;
            m_settings = GetSettings(m_port);
            LoadControl();
        }

        #region Control Generated Events

        private void TextBoxBaudAlias_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace are allowed. With MaxLength 9 any typed value fits a
            // uint, and SetBaudRate's TryParse rejects non-numeric pasted text.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back)
                e.Handled = true;
        }

        /// <summary>
        /// Runs on user selection and also when LoadControl assigns SelectedIndex. Both RS-485
        /// items contain "485"; echo suppression is enabled only for 2-wire, the one case in which
        /// SaveControl reads that box. Leaving RS-485 clears and disables both boxes.
        /// </summary>
        private void ComboBoxElectricalMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ComboBoxElectricalMode.Text.Contains("485"))
            {
                CheckBoxSSTermination.Enabled = true;
                CheckBoxSSEchoOff.Enabled = !ComboBoxElectricalMode.Text.Contains("4-wire");
            }
            else
            {
                CheckBoxSSTermination.Checked = false;
                CheckBoxSSEchoOff.Checked = false;
                CheckBoxSSTermination.Enabled = false;
                CheckBoxSSEchoOff.Enabled = false;
            }
        }

        #endregion

        #region Advanced Control Settings

        /// <summary>
        /// A blank alias string leaves its box empty. The four items are appended on each call, and
        /// their order must match the SelectedIndex values below and the strings that SaveControl
        /// switches on.
        /// </summary>
        public void LoadControl()
        {
            // General
            LabelUARTType.Text = m_settings.uart;
            LabelFIFOSize.Text = m_settings.fifo;

            // Alias Table
            TextBox300.Text = m_settings.GetBaudRate(BaudRate.BR_300);
            TextBox600.Text = m_settings.GetBaudRate(BaudRate.BR_600);
            TextBox1200.Text = m_settings.GetBaudRate(BaudRate.BR_1200);
            TextBox2400.Text = m_settings.GetBaudRate(BaudRate.BR_2400);
            TextBox4800.Text = m_settings.GetBaudRate(BaudRate.BR_4800);
            TextBox9600.Text = m_settings.GetBaudRate(BaudRate.BR_9600);
            TextBox19200.Text = m_settings.GetBaudRate(BaudRate.BR_19200);
            TextBox38400.Text = m_settings.GetBaudRate(BaudRate.BR_38400);
            TextBox57600.Text = m_settings.GetBaudRate(BaudRate.BR_57600);
            TextBox115200.Text = m_settings.GetBaudRate(BaudRate.BR_115200);
            TextBox230400.Text = m_settings.GetBaudRate(BaudRate.BR_230400);
            TextBox460800.Text = m_settings.GetBaudRate(BaudRate.BR_460800);
            TextBox921600.Text = m_settings.GetBaudRate(BaudRate.BR_921600);

            // Hardware Electrical Interface
            if (m_settings.isSoftwareSelectable)
            {
                ComboBoxElectricalMode.Items.Add("RS-232");
                ComboBoxElectricalMode.Items.Add("RS-422");
                ComboBoxElectricalMode.Items.Add("RS-485 2-wire");
                ComboBoxElectricalMode.Items.Add("RS-485 4-wire");
                ComboBoxElectricalMode.Enabled = true;

                // If the EEPROM could not be read, no flag is set and nothing is selected;
                // SaveControl then sees empty text and takes its RS-232 default.
                if (m_settings.is232)                                                      // RS-232
                    ComboBoxElectricalMode.SelectedIndex = 0;
                else if (m_settings.is422)                                                 // RS-422
                    ComboBoxElectricalMode.SelectedIndex = 1;
                else if (m_settings.is485 && m_settings.isHalfDuplex)                      // RS-485 2-wire
                {
                    ComboBoxElectricalMode.SelectedIndex = 2;
                    CheckBoxSSTermination.Enabled = true;
                    CheckBoxSSEchoOff.Enabled = true;
                }
                else if (m_settings.is485 && !m_settings.isHalfDuplex)                      // RS-485 4-wire
                {
                    ComboBoxElectricalMode.SelectedIndex = 3;
                    CheckBoxSSTermination.Enabled = true;
                }

                // These run after SelectedIndex is set, so the handler has already cleared the
                // boxes for non-RS-485 modes; for those modes both flags are false anyway.
                CheckBoxSSTermination.Checked = m_settings.isTerminated;
                CheckBoxSSEchoOff.Checked = m_settings.isHWEchoSuppress;
            }
        }

        /// <summary>
        /// A fresh SerialSettings re-reads chip addressing from the device and starts with all
        /// electrical flags false, so the switch below sets a single mode.
        /// </summary>
        public void SaveControl()
        {
            SerialSettings settings = new SerialSettings(m_port);

            // Alias Table
            settings.baudAliasTable = m_settings.baudAliasTable; // Start with orignal one
            settings.SetBaudRate(BaudRate.BR_300, TextBox300.Text);
            settings.SetBaudRate(BaudRate.BR_600, TextBox600.Text);
            settings.SetBaudRate(BaudRate.BR_1200, TextBox1200.Text);
            settings.SetBaudRate(BaudRate.BR_2400, TextBox2400.Text);
            settings.SetBaudRate(BaudRate.BR_4800, TextBox4800.Text);
            settings.SetBaudRate(BaudRate.BR_9600, TextBox9600.Text);
            settings.SetBaudRate(BaudRate.BR_19200, TextBox19200.Text);
            settings.SetBaudRate(BaudRate.BR_38400, TextBox38400.Text);
            settings.SetBaudRate(BaudRate.BR_57600, TextBox57600.Text);
            settings.SetBaudRate(BaudRate.BR_115200, TextBox115200.Text);
            settings.SetBaudRate(BaudRate.BR_230400, TextBox230400.Text);
            settings.SetBaudRate(BaudRate.BR_460800, TextBox460800.Text);
            settings.SetBaudRate(BaudRate.BR_921600, TextBox921600.Text);

            // Electrical Interface
            if (settings.isSoftwareSelectable)
            {
                // Text is compared against the exact item strings added in LoadControl; renaming
                // an item there would send it to the RS-232 default here.
                switch (ComboBoxElectricalMode.Text)
                {
                    case "RS-232":
                    default:
                        settings.is232 = true;
                        break;
                    case "RS-422":
                        settings.is422 = true;
                        break;
                    case "RS-485 2-wire":
                        settings.is485 = true;
                        settings.isHalfDuplex = true;
                        settings.isHWEchoSuppress = CheckBoxSSEchoOff.Checked;
                        settings.isTerminated = CheckBoxSSTermination.Checked;
                        break;
                    case "RS-485 4-wire":
                        settings.is485 = true;
                        settings.isHalfDuplex = false;
                        settings.isTerminated = CheckBoxSSTermination.Checked;
                        break;
                }
            }

            SetSettings(m_port, settings);
        }

        /// <summary>
        /// Combines chip data from the SerialSettings constructor, the alias table from the device
        /// registry through SetupDi, and, for selectable devices, the mode byte from the EEPROM
        /// user area of the chip at SWLocation. If FT_OpenEx fails, the electrical flags stay
        /// false.
        /// </summary>
        private static SerialSettings GetSettings(Port p)
        {
            // Get Settings of Interest from Registry
            SerialSettings settings = new SerialSettings(p);
            SetupDi sdi = new SetupDi(COM_PORT_INTERFACE_GUID, false);
            int devIdx = sdi.GetIndexFromInstanceId(p.InstanceId);
            settings.baudAliasTable = sdi.GetBinaryHWRegistry(devIdx, CONFIG_DATA_KEY);

            if (settings.isSoftwareSelectable)
            {
                // Read and parse settings from EEPROM
                uint handle = 0;
                if ((int)Ftd2xx.FT_OpenEx(settings.SWLocation, FT_OPEN_BY_LOCATION, ref handle) == FT_OK)
                {
                    byte[] data = new byte[SL_EEPROM_BUFFER_SIZE];
                    int bytesRead = 0;
                    Ftd2xx.FT_EE_UARead(handle, data, data.Length, out bytesRead);
                    // The handle is closed right after the read, so parsing works only on the
                    // local copy.
                    Ftd2xx.FT_Close(handle);

                    // Parse Out Electrical Mode
                    byte mode = data[settings.SWOffset + SL_ADDRESS_PADDING];
                    // A value of 3 in bits 0-1 falls to the default and reads as RS-232.
                    switch (mode & SL_INTERFACE_MASK)
                    {
                        case SL_RS232:
                        default:
                            settings.is232 = true;
                            break;
                        case SL_RS422:
                            settings.is422 = true;
                            break;
                        case SL_RS485:
                            settings.is485 = true;
                            break;
                    }

                    // Parse Out RS-485 Settings
                    if (settings.is485)
                    {
                        settings.isHWEchoSuppress = !((mode & SL_ECHO) == SL_ECHO); // Note Reverse Logic!!!
                        // Example: 0x34 decodes as RS-485 with the echo bit clear (so suppression
                        // on), half duplex and termination on; SetSettings writes this byte for
                        // 2-wire with both boxes checked.
                        settings.isHalfDuplex = ((mode & SL_HALFDUP) == SL_HALFDUP);
                        settings.isTerminated = ((mode & SL_TERMINATION) == SL_TERMINATION);
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Writes the alias table to the registry first. Then, for selectable devices, it rewrites
        /// the whole 32-byte EEPROM user area with only this channel's mode byte changed, so the
        /// read before the write keeps the other bytes. If the open fails, the registry write has
        /// still happened.
        /// </summary>
        private static void SetSettings(Port p, SerialSettings settings)
        {
            // SetSettings in Registry
            SetupDi sdi = new SetupDi(COM_PORT_INTERFACE_GUID, false);
            int devIdx = sdi.GetIndexFromInstanceId(p.InstanceId);
            sdi.SetBinaryHWRegistry(devIdx, CONFIG_DATA_KEY, settings.baudAliasTable);

            if (settings.isSoftwareSelectable)
            {
                // Read current EEPROM contents, then write back the updated control byte
                uint handle = 0;
                if ((int)Ftd2xx.FT_OpenEx(settings.SWLocation, FT_OPEN_BY_LOCATION, ref handle) == FT_OK)
                {
                    byte[] data = new byte[SL_EEPROM_BUFFER_SIZE];
                    int bytesRead = 0;
                    Ftd2xx.FT_EE_UARead(handle, data, data.Length, out bytesRead);

                    // Build Control Byte
                    byte mode = 0;
                    
                    // Bit 0-1 = Interface (0 = RS-485, 1 = RS-232, 2 = RS-422)
                    mode |= (byte)(settings.is232 ? SL_RS232 : 0);
                    // RS-422 also sets the echo and termination bits
                    mode |= (byte)(settings.is422 ? (SL_RS422 | SL_ECHO | SL_TERMINATION) : 0);
                    // SL_RS485 is zero, so RS-485 leaves bits 0-1 clear. Examples: RS-422 gives
                    // 0x02 | 0x08 | 0x10 = 0x1A, and RS-232 gives 0x01.
                    mode |= (byte)(settings.is485 ? SL_RS485 : 0);

                    // Build Bit 2-5 using RS-485 settings
                    if (settings.is485)
                    {
                        // Bit 2 = Auto RTS (always enabled for RS-485)
                        mode |= SL_AUTORTS; 
                        
                        // Bit 3 = Echo (0 = disabled 1 = enabled)
                        mode |= (byte)(settings.isHWEchoSuppress ? 0x00 : SL_ECHO);

                        // Bit 4 = Termination (0 = disabled 1 = enabled)
                        mode |= (byte)(settings.isTerminated ? SL_TERMINATION : 0x00);

                        // Bit 5 = Medium Mode (0 = Full 1 = Half)
                        mode |= (byte)(settings.isHalfDuplex ? SL_HALFDUP : 0x00);
                    }

                    // Build Control String Where the Location Needs to Go Based on Chip Location
                    data[settings.SWOffset + SL_ADDRESS_PADDING] = mode;

                    // Write EEPROM
                    Ftd2xx.FT_EE_UAWrite(handle, data, data.Length);
                    // One handle stays open from FT_OpenEx through the read and the write, so both
                    // act on the same chip.
                    Ftd2xx.FT_Close(handle);
                }
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// InitializeComponent here never assigns this, so Dispose skips it while it is null.
        /// </summary>
        private IContainer components = null;

        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private CheckBox CheckBoxSSTermination;
        private CheckBox CheckBoxSSEchoOff;
        private ComboBox ComboBoxElectricalMode;
        private Label label6;
        private GroupBox groupBox1;
        private Label LabelFIFOSize;
        private Label LabelUARTType;
        private Label label2;
        private Label label1;
        private GroupBox groupBox2;
        private TextBox TextBox115200;
        private Label label16;
        private TextBox TextBox4800;
        private Label label15;
        private TextBox TextBox921600;
        private Label label14;
        private TextBox TextBox460800;
        private Label label13;
        private TextBox TextBox230400;
        private Label label12;
        private TextBox TextBox57600;
        private Label label11;
        private TextBox TextBox38400;
        private Label label10;
        private TextBox TextBox19200;
        private Label label9;
        private TextBox TextBox9600;
        private Label label8;
        private TextBox TextBox2400;
        private Label label7;
        private TextBox TextBox1200;
        private Label label5;
        private TextBox TextBox600;
        private Label label4;
        private TextBox TextBox300;
        private Label label3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All thirteen alias boxes have MaxLength 9 and share TextBoxBaudAlias_KeyPress. The combo
        /// box is a DropDownList and starts disabled, as do both check boxes, so only LoadControl
        /// and the SelectedIndexChanged handler enable them.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.CheckBoxSSTermination = new System.Windows.Forms.CheckBox();
            this.CheckBoxSSEchoOff = new System.Windows.Forms.CheckBox();
            this.ComboBoxElectricalMode = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.TextBox115200 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.TextBox4800 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.TextBox921600 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.TextBox460800 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.TextBox230400 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.TextBox57600 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.TextBox38400 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.TextBox19200 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.TextBox9600 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.TextBox2400 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.TextBox1200 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TextBox600 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TextBox300 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.LabelFIFOSize = new System.Windows.Forms.Label();
            this.LabelUARTType = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.groupBox5);
            this.groupBox4.Controls.Add(this.ComboBoxElectricalMode);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Location = new System.Drawing.Point(3, 248);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(398, 121);
            this.groupBox4.TabIndex = 8;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Electrical Interface";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.CheckBoxSSTermination);
            this.groupBox5.Controls.Add(this.CheckBoxSSEchoOff);
            this.groupBox5.Location = new System.Drawing.Point(69, 53);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(275, 64);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "RS-485 Options";
            // 
            // CheckBoxSSTermination
            // 
            this.CheckBoxSSTermination.AutoSize = true;
            this.CheckBoxSSTermination.Enabled = false;
            this.CheckBoxSSTermination.Location = new System.Drawing.Point(81, 42);
            this.CheckBoxSSTermination.Name = "CheckBoxSSTermination";
            this.CheckBoxSSTermination.Size = new System.Drawing.Size(81, 17);
            this.CheckBoxSSTermination.TabIndex = 1;
            this.CheckBoxSSTermination.Text = "Termination";
            this.CheckBoxSSTermination.UseVisualStyleBackColor = true;
            // 
            // CheckBoxSSEchoOff
            // 
            this.CheckBoxSSEchoOff.AutoSize = true;
            this.CheckBoxSSEchoOff.Enabled = false;
            this.CheckBoxSSEchoOff.Location = new System.Drawing.Point(81, 19);
            this.CheckBoxSSEchoOff.Name = "CheckBoxSSEchoOff";
            this.CheckBoxSSEchoOff.Size = new System.Drawing.Size(112, 17);
            this.CheckBoxSSEchoOff.TabIndex = 0;
            this.CheckBoxSSEchoOff.Text = "Echo Suppression";
            this.CheckBoxSSEchoOff.UseVisualStyleBackColor = true;
            // 
            // ComboBoxElectricalMode
            // 
            this.ComboBoxElectricalMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxElectricalMode.Enabled = false;
            this.ComboBoxElectricalMode.FormattingEnabled = true;
            this.ComboBoxElectricalMode.Location = new System.Drawing.Point(185, 26);
            this.ComboBoxElectricalMode.Name = "ComboBoxElectricalMode";
            this.ComboBoxElectricalMode.Size = new System.Drawing.Size(90, 21);
            this.ComboBoxElectricalMode.TabIndex = 1;
            this.ComboBoxElectricalMode.SelectedIndexChanged += new System.EventHandler(this.ComboBoxElectricalMode_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(97, 29);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Interface Mode:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.LabelFIFOSize);
            this.groupBox1.Controls.Add(this.LabelUARTType);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(398, 239);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.TextBox115200);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.TextBox4800);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.TextBox921600);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.TextBox460800);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.TextBox230400);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.TextBox57600);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.TextBox38400);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.TextBox19200);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.TextBox9600);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.TextBox2400);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.TextBox1200);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.TextBox600);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.TextBox300);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(6, 76);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(386, 159);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Baud Rate Aliasing";
            // 
            // TextBox115200
            // 
            this.TextBox115200.Location = new System.Drawing.Point(191, 128);
            this.TextBox115200.MaxLength = 9;
            this.TextBox115200.Name = "TextBox115200";
            this.TextBox115200.Size = new System.Drawing.Size(60, 20);
            this.TextBox115200.TabIndex = 25;
            this.TextBox115200.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(135, 131);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(50, 13);
            this.label16.TabIndex = 24;
            this.label16.Text = "115200:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox4800
            // 
            this.TextBox4800.Location = new System.Drawing.Point(61, 128);
            this.TextBox4800.MaxLength = 9;
            this.TextBox4800.Name = "TextBox4800";
            this.TextBox4800.Size = new System.Drawing.Size(60, 20);
            this.TextBox4800.TabIndex = 23;
            this.TextBox4800.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 131);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(50, 13);
            this.label15.TabIndex = 22;
            this.label15.Text = "4800:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox921600
            // 
            this.TextBox921600.Location = new System.Drawing.Point(318, 76);
            this.TextBox921600.MaxLength = 9;
            this.TextBox921600.Name = "TextBox921600";
            this.TextBox921600.Size = new System.Drawing.Size(60, 20);
            this.TextBox921600.TabIndex = 21;
            this.TextBox921600.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(263, 79);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(50, 13);
            this.label14.TabIndex = 20;
            this.label14.Text = "921600:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox460800
            // 
            this.TextBox460800.Location = new System.Drawing.Point(318, 50);
            this.TextBox460800.MaxLength = 9;
            this.TextBox460800.Name = "TextBox460800";
            this.TextBox460800.Size = new System.Drawing.Size(60, 20);
            this.TextBox460800.TabIndex = 19;
            this.TextBox460800.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(263, 53);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(50, 13);
            this.label13.TabIndex = 18;
            this.label13.Text = "460800:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox230400
            // 
            this.TextBox230400.Location = new System.Drawing.Point(318, 24);
            this.TextBox230400.MaxLength = 9;
            this.TextBox230400.Name = "TextBox230400";
            this.TextBox230400.Size = new System.Drawing.Size(60, 20);
            this.TextBox230400.TabIndex = 17;
            this.TextBox230400.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(263, 27);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(50, 13);
            this.label12.TabIndex = 16;
            this.label12.Text = "230400:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox57600
            // 
            this.TextBox57600.Location = new System.Drawing.Point(191, 102);
            this.TextBox57600.MaxLength = 9;
            this.TextBox57600.Name = "TextBox57600";
            this.TextBox57600.Size = new System.Drawing.Size(60, 20);
            this.TextBox57600.TabIndex = 15;
            this.TextBox57600.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(135, 105);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(50, 13);
            this.label11.TabIndex = 14;
            this.label11.Text = "57600:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox38400
            // 
            this.TextBox38400.Location = new System.Drawing.Point(191, 76);
            this.TextBox38400.MaxLength = 9;
            this.TextBox38400.Name = "TextBox38400";
            this.TextBox38400.Size = new System.Drawing.Size(60, 20);
            this.TextBox38400.TabIndex = 13;
            this.TextBox38400.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(135, 79);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(50, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "38400:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox19200
            // 
            this.TextBox19200.Location = new System.Drawing.Point(191, 50);
            this.TextBox19200.MaxLength = 9;
            this.TextBox19200.Name = "TextBox19200";
            this.TextBox19200.Size = new System.Drawing.Size(60, 20);
            this.TextBox19200.TabIndex = 11;
            this.TextBox19200.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(135, 53);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(50, 13);
            this.label9.TabIndex = 10;
            this.label9.Text = "19200:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox9600
            // 
            this.TextBox9600.Location = new System.Drawing.Point(191, 24);
            this.TextBox9600.MaxLength = 9;
            this.TextBox9600.Name = "TextBox9600";
            this.TextBox9600.Size = new System.Drawing.Size(60, 20);
            this.TextBox9600.TabIndex = 9;
            this.TextBox9600.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(135, 27);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(50, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "9600:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox2400
            // 
            this.TextBox2400.Location = new System.Drawing.Point(61, 102);
            this.TextBox2400.MaxLength = 9;
            this.TextBox2400.Name = "TextBox2400";
            this.TextBox2400.Size = new System.Drawing.Size(60, 20);
            this.TextBox2400.TabIndex = 7;
            this.TextBox2400.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(6, 105);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(50, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "2400:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox1200
            // 
            this.TextBox1200.Location = new System.Drawing.Point(61, 76);
            this.TextBox1200.MaxLength = 9;
            this.TextBox1200.Name = "TextBox1200";
            this.TextBox1200.Size = new System.Drawing.Size(60, 20);
            this.TextBox1200.TabIndex = 5;
            this.TextBox1200.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 79);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "1200:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox600
            // 
            this.TextBox600.Location = new System.Drawing.Point(61, 50);
            this.TextBox600.MaxLength = 9;
            this.TextBox600.Name = "TextBox600";
            this.TextBox600.Size = new System.Drawing.Size(60, 20);
            this.TextBox600.TabIndex = 3;
            this.TextBox600.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(6, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "600:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // TextBox300
            // 
            this.TextBox300.Location = new System.Drawing.Point(61, 24);
            this.TextBox300.MaxLength = 9;
            this.TextBox300.Name = "TextBox300";
            this.TextBox300.Size = new System.Drawing.Size(60, 20);
            this.TextBox300.TabIndex = 1;
            this.TextBox300.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBoxBaudAlias_KeyPress);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "300:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LabelFIFOSize
            // 
            this.LabelFIFOSize.AutoSize = true;
            this.LabelFIFOSize.Location = new System.Drawing.Point(82, 48);
            this.LabelFIFOSize.Name = "LabelFIFOSize";
            this.LabelFIFOSize.Size = new System.Drawing.Size(53, 13);
            this.LabelFIFOSize.TabIndex = 5;
            this.LabelFIFOSize.Text = "Unknown";
            // 
            // LabelUARTType
            // 
            this.LabelUARTType.AutoSize = true;
            this.LabelUARTType.Location = new System.Drawing.Point(82, 26);
            this.LabelUARTType.Name = "LabelUARTType";
            this.LabelUARTType.Size = new System.Drawing.Size(53, 13);
            this.LabelUARTType.TabIndex = 4;
            this.LabelUARTType.Text = "Unknown";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "FIFO Size:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "UART Type:";
            // 
            // ControlRalriBexUsb
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ControlRalriBexUsb";
            this.Size = new System.Drawing.Size(405, 370);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
