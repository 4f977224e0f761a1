/*
 * Wraps the native FTD2XX.dll driver library for .NET: P/Invoke declarations for device listing,
 * opening, EEPROM access, data transfer and line control, plus managed types that carry device
 * details, EEPROM images and status codes. Device lookup runs from GetDeviceInfo through
 * GetDeviceInfoList, which has the driver build its device list and then queries each index into a
 * DeviceInfo. EEPROM_WRAPPER owns four unmanaged 128-byte string buffers that its FT_PROGRAM_DATA
 * points at, so the struct can be passed by reference to FT_EE_Read or FT_EE_Program; the buffers
 * live until the wrapper is finalized. Compare diffs two EEPROM images and picks the chip-specific
 * field groups from the Version and Rev values of the image it is called on.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;

namespace Ftdi
{
    /// <summary>
    /// <para>
    /// The Ftd2xx class provides a object encapsulation of the FTD2XX driver allowing
    /// easy use in .Net languages like C# and VB.Net.
    /// Basic string arguments, methods with overloads and simple return types
    /// make the .Net interface to the FTD2xx driver highly usable.
    /// </para>
    /// </summary>
    public class Ftd2xx
    {
        #region DllImport

        /// <summary>
        /// Three FT_ListDevices overloads bind the same entry point and differ only in how the
        /// first two arguments are marshalled; here both are passed by reference as 32-bit values
        /// the driver can write to.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_ListDevices(ref UInt32 pvArg1, ref UInt32 pvArg2, UInt32 dwFlags);

        /// <summary>
        /// The first argument goes by value as a plain 32-bit number, and the second is an ANSI
        /// string buffer the driver fills, so the StringBuilder's capacity bounds what can be
        /// returned.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_ListDevices(UInt32 pvArg1, [MarshalAs(UnmanagedType.LPStr)] StringBuilder DeviceName, UInt32 dwFlags);

        /// <summary>
        /// The array form marshals pvArg1 as a pointer to the array's UInt32 elements.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_ListDevices(UInt32[] pvArg1, ref UInt32 pvArg2, UInt32 dwFlags);

        /// <summary>
        /// Reports the number of entries in the driver's device list through the ref argument;
        /// GetDeviceInfoList calls it before any FT_GetDeviceInfoDetail, whose index argument
        /// refers to entries of that list.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_CreateDeviceInfoList(ref UInt32 pvArg1);

        /// <summary>
        /// Fills a raw byte buffer; FT_DEVICE_LIST_INFO(byte[], Int32) parses one 100-byte record
        /// of the layout it expects from such a buffer.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_GetDeviceInfoList(byte[] pvArg1, ref UInt32 pvArg2);

        /// <summary>
        /// Queries one list entry by index; serial and description are ANSI buffers written by the
        /// driver, and every other output comes back through a ref UInt32.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_GetDeviceInfoDetail(UInt32 port, ref UInt32 flags,
            ref UInt32 type,
            ref UInt32 id,
            ref UInt32 location,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder serial,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder description,
            ref UInt32 handle);

        /// <summary>
        /// Handles are 32-bit unsigned values throughout these declarations, and every later call
        /// takes the value written here.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_Open(UInt32 port, ref UInt32 handle);

        /// <summary>
        /// pvArg1 is marshalled as a 32-bit value, so this declaration carries a number rather than
        /// a string pointer; pvArg2 takes one of the FT_OPEN_BY_* flags.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_OpenEx(UInt32 pvArg1, UInt32 pvArg2, ref UInt32 handle);

        /// <summary>
        /// Unlike the other imports this returns the raw handle value instead of an FT_STATUS, and
        /// the file name is marshalled as an ANSI string.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern UInt32 FT_W32_CreateFile(
            [MarshalAs(UnmanagedType.LPStr)]String lpFileName,
            Int32 dwDesiredAccess,
            Int32 dwShareMode,
            IntPtr lpSecurityAttributes,
            Int32 dwCreationDisposition,
            Int32 dwFlagsAndAttributes,
            IntPtr hTemplateFile
            );

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_Close(UInt32 handle);

        /// <summary>
        /// The driver writes into the struct, including through its four IntPtr string fields, so
        /// those must already point at writable buffers such as the ones EEPROM_WRAPPER allocates.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_EE_Read(UInt32 handle, ref FT_PROGRAM_DATA fpd);

        /// <summary>
        /// The string fields are read from the same pointed-to buffers, so the text set through
        /// EEPROM_WRAPPER's properties is what gets programmed.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_EE_Program(UInt32 handle, ref FT_PROGRAM_DATA fpd);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_EraseEE(UInt32 handle);

        /// <summary>
        /// Word-level EEPROM access: one 16-bit value per offset, read through a ref argument.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_ReadEE(UInt32 handle, UInt32 offset, ref UInt16 value);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_WriteEE(UInt32 handle, UInt32 offset, UInt16 value);

        /// <summary>
        /// The buffer is marshalled as an array of unsigned bytes, and the number actually filled
        /// comes back through ByteReturned.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_EE_UARead(UInt32 handle, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] Buffer, Int32 BufferLength, out Int32 ByteReturned);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_EE_UAWrite(UInt32 handle, Byte[] Buffer, Int32 BufferLength);

        /// <summary>
        /// The count the driver actually transferred is reported through BytesWritten.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_Write(UInt32 handle, Byte[] Buffer, Int32 BytesToWrite, out Int32 BytesWritten);

        /// <summary>
        /// BytesReturned tells how much of Buffer was filled; bytes past that count keep their
        /// earlier contents.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_Read(UInt32 handle, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1)]byte[] Buffer, Int32 BytesToRead, out Int32 BytesReturned);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_SetTimeouts(UInt32 Handle, UInt32 ReadTimeout, UInt32 WriteTimeout);

        /// <summary>
        /// Fills the receive and transmit queue sizes and the event status through three ref
        /// arguments.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_GetStatus(UInt32 Handle, ref UInt32 AmountInRxQueue, ref UInt32 lpdwAmountInTxQueue, ref UInt32 EventStatus);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_GetQueueStatus(UInt32 Handle, ref UInt32 AmountInRxQueue);

        /// <summary>
        /// The DTR and RTS lines each have separate set and clear entry points with no level
        /// argument.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_SetDtr(UInt32 Handle);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_ClrDtr(UInt32 Handle);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_SetRts(UInt32 Handle);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_ClrRts(UInt32 Handle);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_SetBaudRate(UInt32 Handle, UInt32 BaudRate);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_ResetDevice(UInt32 Handle);

        /// <summary>
        /// dwMask is built from FT_PURGE_RX and FT_PURGE_TX, which are distinct bits, so 1 | 2 = 3
        /// selects both queues.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_Purge(UInt32 Handle, Int32 dwMask);

        /// <summary>
        /// Takes a pin mask and a mode byte; FT_GetBitMode below reads a mode byte back through a
        /// ref argument.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_SetBitMode(UInt32 Handle, Byte ucMask, Byte ucMode);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_GetBitMode(UInt32 Handle, ref Byte pucMode);

        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_CyclePort(UInt32 Handle);

        /// <summary>
        /// The port number is written through a ref Int32.
        /// </summary>
        [DllImport("FTD2XX.dll")]
        internal static extern FT_STATUS FT_GetComPortNumber(UInt32 Handle, ref Int32 dwComPortNumber);

        #endregion

        #region Constants
        /// <summary>
        /// The three list flags are separate high bits, so they can be combined with OR and with a
        /// count or index in the same argument word.
        /// </summary>
        internal const UInt32 FT_LIST_NUMBER_ONLY = 0x80000000;

        internal const UInt32 FT_LIST_BY_INDEX = 0x40000000;

        internal const UInt32 FT_LIST_ALL = 0x20000000;

        /// <summary>
        /// The open-by flags are the distinct bits 1, 2 and 4 and go into the second argument of
        /// FT_OpenEx.
        /// </summary>
        internal const UInt32 FT_OPEN_BY_SERIAL_NUMBER = 0x00000001;

        internal const UInt32 FT_OPEN_BY_DESCRIPTION = 0x00000002;

        internal const UInt32 FT_OPEN_BY_LOCATION = 0x00000004;

        /// <summary>
        /// Word lengths equal their bit counts, while the stop-bit and parity constants below are
        /// enumerated codes starting at zero.
        /// </summary>
        internal const byte FT_BITS_8 = 8;
        internal const byte FT_BITS_7 = 7;
        internal const byte FT_BITS_6 = 6;
        internal const byte FT_BITS_5 = 5;
        internal const byte FT_STOP_BITS_1 = 0;
        internal const byte FT_STOP_BITS_1_5 = 1;
        internal const byte FT_STOP_BITS_2 = 2;
        internal const byte FT_PARITY_NONE = 0;
        internal const byte FT_PARITY_ODD = 1;
        internal const byte FT_PARITY_EVEN = 2;
        internal const byte FT_PARITY_MARK = 3;
        internal const byte FT_PARITY_SPACE = 4;

        /// <summary>
        /// The flow-control values occupy bits 8, 9 and 10 of a 16-bit word, with zero meaning no
        /// flow control.
        /// </summary>
        internal const UInt16 FT_FLOW_NONE = 0x0000;
        internal const UInt16 FT_FLOW_RTS_CTS = 0x0100;
        internal const UInt16 FT_FLOW_DTR_DSR = 0x0200;
        internal const UInt16 FT_FLOW_XON_XOFF = 0x0400;

        internal const byte FT_PURGE_RX = 1;
        internal const byte FT_PURGE_TX = 2;

        /// <summary>
        /// Event masks are single bits so they can be OR-ed together.
        /// </summary>
        internal const UInt32 FT_EVENT_RXCHAR = 0x0001;
        internal const UInt32 FT_EVENT_MODEM_STATUS = 0x0002;
        #endregion

        #region UserEnums

        /// <summary>
        /// Abreviated Cbus Options Enum
        /// </summary>
        public enum FT_CBUS
        {
            /// <summary>
            /// Enables the TXDEN Option.
            /// </summary>
            TXDEN = 0x00,
            /// <summary>
            /// Enables the PWRON Option.
            /// </summary>
            PWRON = 0x01,
            /// <summary>
            /// Enables the TXLED Option.
            /// </summary>
            TXLED = 0x03,
            /// <summary>
            /// Enables the RXLED Option.
            /// </summary>
            RXLED = 0x02,
            /// <summary>
            /// Enables the TXRXLED Option.
            /// </summary>
            TXRXLED = 0x04,
            /// <summary>
            /// Enables the SLEEP Option.
            /// </summary>
            SLEEP = 0x05,
            /// <summary>
            /// Enables the CLK48 Option.
            /// </summary>
            CLK48 = 0x06,
            /// <summary>
            /// Enables the CLK24 Option.
            /// </summary>
            CLK24 = 0x07,
            /// <summary>
            /// Enables the CLK12 Option.
            /// </summary>
            CLK12 = 0x08,
            /// <summary>
            /// Enables the CLK6 Option.
            /// </summary>
            CLK6 = 0x09,
            /// <summary>
            /// Enables the IOMODE Option.
            /// </summary>
            IOMODE = 0x0A,
            /// <summary>
            /// Enables the BITBANG_WR Option.
            /// </summary>
            BITBANG_WR = 0x0B,
            /// <summary>
            /// Enables the BITBANG_RD Option.
            /// </summary>
            BITBANG_RD = 0x0C,
        };

        #endregion
        /// <summary>
        /// A managed copy of one FT_GetDeviceInfoDetail result; Index is the entry's position in
        /// the driver's list at the moment GetDeviceInfoList ran.
        /// </summary>
        public class DeviceInfo
        {
            public UInt32 Index;
            public UInt32 Flags;
            public UInt32 Type;
            public UInt32 Location;
            public UInt16 VendorID;
            public UInt16 ProductID;
            public string SerialNumber;
            public string Description;

            /// <summary>
            /// The parameter order puts location before id, which differs from the order
            /// FT_GetDeviceInfoDetail uses, so callers must swap them as GetDeviceInfoList does.
            /// </summary>
            public DeviceInfo(UInt32 index, UInt32 flags, UInt32 type, UInt32 location, UInt32 id, String serial, String description)
            {
                Index = index;
                Flags = flags;
                Type = type;
                Location = location;
                // The packed id is split in two halves: for id 0x12345678, masking and shifting
                // gives VendorID 0x1234 and ProductID 0x5678.
                VendorID = (UInt16)((id & 0xffff0000) >> 16);
                ProductID = (UInt16)((id & 0x0000FFFF));
                SerialNumber = serial;
                Description = description;
            }
        }

        /// <summary>
        /// Supported Ftdi Chip-Types
        /// </summary>
        public enum FtdiChipVersion
        {
            Orginal,
            FT2232C,
            FT232R
        }

        /// <summary>
        /// Returned IDs
        /// </summary>
        public enum FtdiDeviceType : uint
        {
            /// <summary>
            /// Backed by uint with implicit values 0 upward, so a raw Type number maps to a member
            /// only by position; inserting or reordering members changes that mapping.
            /// </summary>
            FT232BM,
            FT232AM,
            FT100AX,
            UNKNOWN,
            FT2232C,
            FT232R,
            FT2232H,
            FT4232H,
            FT232H,
            FTXSeries
        };

        /// <summary>
        /// The FT_DEVICE_LIST_INFO_NODE type gives an alternative way to receive information about an attached device
        /// by using the FT_GetDeviceInfoList function (as opposed to the FT_GetDeviceInfoDetail function).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class FT_DEVICE_LIST_INFO
        {
            /// <summary>
            /// With sequential layout and Pack = 1 the fields follow one another with no gaps,
            /// matching the 100-byte record the byte[] constructor reads.
            /// </summary>
            public UInt32 Flags;
            public UInt32 Type;
            public UInt32 ID;
            public UInt32 LocId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] SerialNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public char[] Description;
            public UInt32 Handle;

            /// <summary>
            /// Constructor
            /// </summary>
            public FT_DEVICE_LIST_INFO()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public FT_DEVICE_LIST_INFO(byte[] Data, Int32 Offset)
            {
                // The record needs 100 bytes from Offset: four 4-byte fields (16), a 16-byte
                // serial, a 64-byte description and a 4-byte handle; fewer remaining bytes throw
                // ArgumentException before anything is read.
                if ((Data.Length - Offset) < 100)
                {
                    throw new ArgumentException("Data is an invalid size. Must be 100 bytes long.");
                }

                // Each "location += n" inside a call advances the cursor before that read, so
                // Flags is at Offset, Type at +4, ID at +8, LocId at +12, serial at +16,
                // description at +32 and Handle at +96.
                int location = Offset;
                Flags = BitConverter.ToUInt32(Data, location);
                Type = BitConverter.ToUInt32(Data, location += 4);
                ID = BitConverter.ToUInt32(Data, location += 4);
                LocId = BitConverter.ToUInt32(Data, location += 4);
                SerialNumber = new char[16];
                // ASCII decoding turns bytes above 0x7F into '?', and zero padding stays in the
                // arrays as '\0' characters.
                Encoding.ASCII.GetChars(Data, location += 4, 16, SerialNumber, 0);
                Description = new char[64];
                Encoding.ASCII.GetChars(Data, location += 16, 64, Description, 0);
                Handle = BitConverter.ToUInt32(Data, location += 64);
            }
        }

        /// <summary>
        /// Defines the ways the FT_EE_Read command is commonly used.
        /// </summary>
        public class EEPROM_WRAPPER
        {
            /// <summary>
            /// Held by value; its four IntPtr fields point at buffers owned by this wrapper, so the
            /// struct can be handed by ref to FT_EE_Read or FT_EE_Program as is.
            /// </summary>
            public FT_PROGRAM_DATA eeprom;

            /// <summary>
            /// Default Constructor
            /// </summary>
            public EEPROM_WRAPPER()
            {
                // A new struct starts with every field zero, and only the fields set below get
                // other defaults.
                eeprom = new FT_PROGRAM_DATA();

                // Each string gets a 128-byte unmanaged buffer that is zeroed right away, so
                // reading a property before any write returns an empty string.
                eeprom._Manufacturer = Marshal.AllocHGlobal(128);            
                BlankMemory(eeprom._Manufacturer);
                eeprom._ManufacturerId = Marshal.AllocHGlobal(128);
                BlankMemory(eeprom._ManufacturerId);
                eeprom._Description = Marshal.AllocHGlobal(128);
                BlankMemory(eeprom._Description);
                eeprom._SerialNumber = Marshal.AllocHGlobal(128);
                BlankMemory(eeprom._SerialNumber);

                //Generic Information
                eeprom.Signature1 = 0x00000000;
                // Default values for a fresh image; Compare reports differences in these fields,
                // so two freshly built wrappers compare equal.
                eeprom.Signature2 = 0xFFFFFFFF;
                eeprom.MaxPower = 500;
                eeprom.PnP = 1;
                eeprom.RemoteWakeup = 0x0;

                //FT232AM and 2232
                eeprom.SerNumEnable = 1;
                eeprom.USBVersionEnable = 1;
                eeprom.USBVersion = 0x200;

                //FT2232
                eeprom.SerNumEnable5 = 1;              
                eeprom.USBVersionEnable5 = 1;
                eeprom.USBVersion5 = 0x0200;

                // Both FT2232 channels default to 1 here, while the FT232R flag RIsVCP below
                // defaults to 0.
                eeprom.AIsVCP = 1;
                eeprom.BIsVCP = 1;

                //FT232R
                eeprom.Cbus4 = 0x05;
                // Cbus4's default 0x05 equals the value FT_CBUS.SLEEP has in the enum above.
                eeprom.EndpointSize = 0x40;
                eeprom.SerNumEnableR = 1;
                eeprom.RIsVCP = 0x00;
            }

            /// <summary>
            /// De-Constructor
            /// </summary>
            ~EEPROM_WRAPPER()
            {
                // Runs only when the garbage collector finalizes the wrapper; any copy of the
                // eeprom struct made elsewhere holds the same pointers and must not be used after
                // that.
                Marshal.FreeHGlobal(eeprom._Manufacturer);
                Marshal.FreeHGlobal(eeprom._ManufacturerId);
                Marshal.FreeHGlobal(eeprom._Description);
                Marshal.FreeHGlobal(eeprom._SerialNumber);
            }

            private void BlankMemory(IntPtr Location)
            {
                // The array length matches the 128 bytes allocated per string, so the whole buffer
                // is overwritten with zeros.
                byte[] blanker = new byte[128];
                blanker.Initialize();
                Marshal.Copy(blanker, 0, Location, blanker.Length);
            }

            /// <summary>
            /// Manufacturer
            /// </summary>
            public string Manufacturer
            {
                get
                {
                    // Reads ANSI characters up to the first zero byte, which the zeroed tail of
                    // the buffer supplies.
                    return Marshal.PtrToStringAnsi(eeprom._Manufacturer);
                }
                set
                {
                    // Blanking first keeps a shorter value from leaving the tail of a longer one:
                    // writing "XY" after "ABCDEF" would otherwise read back as "XYCDEF".
                    BlankMemory(eeprom._Manufacturer);
                    // ASCII encodes one byte per character, so value.Length equals the byte count;
                    // the terminating zero comes from the blanking above, and a null value throws
                    // only after the buffer has already been cleared.
                    Marshal.Copy(System.Text.Encoding.ASCII.GetBytes(value), 0, eeprom._Manufacturer, value.Length);
                }
            }

            /// <summary>
            /// Manufacturer Id
            /// </summary>
            public string ManufacturerId
            {
                get
                {
                    return Marshal.PtrToStringAnsi(eeprom._ManufacturerId);
                }
                set
                {
                    // Same blank-then-copy sequence as the Manufacturer setter, applied to the
                    // ManufacturerId buffer.
                    BlankMemory(eeprom._ManufacturerId);
                    Marshal.Copy(System.Text.Encoding.ASCII.GetBytes(value), 0, eeprom._ManufacturerId, value.Length);
                }
            }

            /// <summary>
            /// Description
            /// </summary>
            public string Description
            {
                get
                {
                    return Marshal.PtrToStringAnsi(eeprom._Description);
                }
                set
                {
                    // Same blank-then-copy sequence as the Manufacturer setter, applied to the
                    // Description buffer.
                    BlankMemory(eeprom._Description);
                    Marshal.Copy(System.Text.Encoding.ASCII.GetBytes(value), 0, eeprom._Description, value.Length);
                }
            }

            /// <summary>
            /// Serial Number
            /// </summary>
            public string SerialNumber
            {
                get
                {
                    return Marshal.PtrToStringAnsi(eeprom._SerialNumber);
                }
                set
                {
                    // Same blank-then-copy sequence as the Manufacturer setter, applied to the
                    // SerialNumber buffer.
                    BlankMemory(eeprom._SerialNumber);
                    Marshal.Copy(System.Text.Encoding.ASCII.GetBytes(value), 0, eeprom._SerialNumber, value.Length);
                }
            }

            /// <summary>
            /// Builds a short multi-line summary: ProductId as four hex digits, the serial text,
            /// and Cbus4 as two hex digits.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder output = new System.Text.StringBuilder();
                output.Append("EEPROM");
                output.Append("\nProductID: " + eeprom.ProductId.ToString("X4"));
                output.Append("\nSerial: " + this.SerialNumber);
                output.Append("\nCbus4: " + eeprom.Cbus4.ToString("X2"));

                return output.ToString();
            }

            /// <summary>
            /// Compares this EEPROM image with another one and lists the fields that differ.
            /// </summary>
            public string Compare(EEPROM_WRAPPER Wrapper)
            {
                // With CompareAll false only the chip sections matching this image's Version and
                // Rev values are checked.
                return Compare(Wrapper, false);
            }
            /// <summary>
            /// Compares this EEPROM image with another one and lists the fields that differ.
            /// When CompareAll is set, the fields of every chip type are compared.
            /// </summary>
            public string Compare(EEPROM_WRAPPER Wrapper, bool CompareAll)
            {
                // One accumulator per section (general, Rev4 group, FT2232 group, FT232R group);
                // each difference appends "name | " or "name: mine<>theirs | ".
                string Return = "";
                string OrgErr = "";
                string FT2232Err = "";
                string FT232RErr = "";
                string TotalErrors = "";

                // String properties are compared ordinally and case-sensitively, up to each
                // buffer's first zero byte.
                if (!this.Description.Equals(Wrapper.Description))
                    Return += "Description" + ": " + this.Description + "<>" + Wrapper.Description + " | ";
                if (!this.Manufacturer.Equals(Wrapper.Manufacturer))
                    Return += "Manufacturer" + ": " + this.Manufacturer + "<>" + Wrapper.Manufacturer + " | ";
                if (!this.ManufacturerId.Equals(Wrapper.ManufacturerId))
                    Return += "ManufacturerId" + ": " + this.ManufacturerId + "<>" + Wrapper.ManufacturerId + " | ";

                // Values are shown in hex: a MaxPower of 500 prints as "01F4".
                if (this.eeprom.MaxPower != Wrapper.eeprom.MaxPower)
                    Return += "MaxPower" + ": " + this.eeprom.MaxPower.ToString("X4") + "<>" + Wrapper.eeprom.MaxPower.ToString("X4") + " | ";
                if (this.eeprom.PnP != Wrapper.eeprom.PnP)
                    Return += "PnP" + ": " + this.eeprom.PnP.ToString("X") + "<>" + Wrapper.eeprom.PnP.ToString("X") + " | ";
                if (this.eeprom.ProductId != Wrapper.eeprom.ProductId)
                    Return += "ProductId" + ": " + this.eeprom.ProductId.ToString("X4") + "<>" + Wrapper.eeprom.ProductId.ToString("X4") + " | ";
                if (this.eeprom.RemoteWakeup != Wrapper.eeprom.RemoteWakeup)
                    Return += "RemoteWakeup" + ": " + this.eeprom.RemoteWakeup.ToString("X") + "<>" + Wrapper.eeprom.RemoteWakeup.ToString("X") + " | ";
                if (this.eeprom.SelfPowered != Wrapper.eeprom.SelfPowered)
                    Return += "SelfPowered" + ": " + this.eeprom.SelfPowered.ToString("X") + "<>" + Wrapper.eeprom.SelfPowered.ToString("X") + " | ";
                // Signature and vendor differences are reported by name only, without their
                // values.
                if (this.eeprom.Signature1 != Wrapper.eeprom.Signature1)
                    Return += "Signature1" + " | ";
                if (this.eeprom.Signature2 != Wrapper.eeprom.Signature2)
                    Return += "Signature2" + " | ";
                if (this.eeprom.VendorId != Wrapper.eeprom.VendorId)
                    Return += "VendorId" + " | ";

                //FT245
                if (this.eeprom.Rev4 != Wrapper.eeprom.Rev4)
                    OrgErr += "Rev4" + ": " + this.eeprom.Rev4.ToString("X") + "<>" + Wrapper.eeprom.Rev4.ToString("X") + " | ";
                //FT2232
                if (this.eeprom.Rev5 != Wrapper.eeprom.Rev5)
                    FT2232Err += "Rev5" + ": " + this.eeprom.Rev5.ToString("X") + "<>" + Wrapper.eeprom.Rev5.ToString("X") + " | ";

                //FT245 Errors
                if ((this.eeprom.Rev4 == 1 && this.eeprom.Version == 0) | CompareAll)
                {
                    if (this.eeprom.IsoIn != Wrapper.eeprom.IsoIn)
                        OrgErr += "IsoIn" + " | ";
                    if (this.eeprom.IsoOut != Wrapper.eeprom.IsoOut)
                        OrgErr += "IsoOut" + " | ";
                    if (this.eeprom.PullDownEnable != Wrapper.eeprom.PullDownEnable)
                        OrgErr += "PullDownEnable" + " | ";

                    // Only these two fields in this group report both values; the rest report just
                    // their names.
                    if (this.eeprom.SerNumEnable != Wrapper.eeprom.SerNumEnable)
                        OrgErr += "SerNumEnable" + ": " + this.eeprom.SerNumEnable.ToString("X") + "<>" + Wrapper.eeprom.SerNumEnable.ToString("X") + " | ";
                    if (this.eeprom.USBVersion != Wrapper.eeprom.USBVersion)
                        OrgErr += "USBVersion" + ": " + this.eeprom.USBVersion.ToString("X") + "<>" + Wrapper.eeprom.USBVersion.ToString("X") + " | ";
                    if (this.eeprom.USBVersionEnable != Wrapper.eeprom.USBVersionEnable)
                        OrgErr += "USBVersionEnable" + " | ";
                }

                //FT2232 Errors
                if ((this.eeprom.Rev5 == 1 && this.eeprom.Version == 1) | CompareAll)
                {
                    if (this.eeprom.AIsHighCurrent != Wrapper.eeprom.AIsHighCurrent)
                        FT2232Err += "AIsHighCurrent" + " | ";
                    if (this.eeprom.AIsVCP != Wrapper.eeprom.AIsVCP)
                        FT2232Err += "AIsVCP" + " | ";
                    if (this.eeprom.BIsHighCurrent != Wrapper.eeprom.BIsHighCurrent)
                        FT2232Err += "BIsHighCurrent" + " | ";
                    if (this.eeprom.BIsVCP != Wrapper.eeprom.BIsVCP)
                        FT2232Err += "BIsVCP" + " | ";
                    if (this.eeprom.IFAIsFastSer != Wrapper.eeprom.IFAIsFastSer)
                        FT2232Err += "IFAIsFastSer" + " | ";
                    if (this.eeprom.IFAIsFifo != Wrapper.eeprom.IFAIsFifo)
                        FT2232Err += "IFAIsFifo" + " | ";
                    if (this.eeprom.IFAIsFifoTar != Wrapper.eeprom.IFAIsFifoTar)
                        FT2232Err += "IFAIsFifoTar" + " | ";
                    if (this.eeprom.IFBIsFastSer != Wrapper.eeprom.IFBIsFastSer)
                        FT2232Err += "IFBIsFastSer" + " | ";
                    if (this.eeprom.IFBIsFifo != Wrapper.eeprom.IFBIsFifo)
                        FT2232Err += "IFBIsFifo" + " | ";
                    if (this.eeprom.IFBIsFifoTar != Wrapper.eeprom.IFBIsFifoTar)
                        FT2232Err += "IFBIsFifoTar" + " | ";
                    if (this.eeprom.IsoInA != Wrapper.eeprom.IsoInA)
                        FT2232Err += "IsoInA" + " | ";
                    if (this.eeprom.IsoInB != Wrapper.eeprom.IsoInB)
                        FT2232Err += "IsoInB" + " | ";
                    if (this.eeprom.IsoOutA != Wrapper.eeprom.IsoOutA)
                        FT2232Err += "IsoOutA" + " | ";
                    if (this.eeprom.IsoOutB != Wrapper.eeprom.IsoOutB)
                        FT2232Err += "IsoOutB" + " | ";
                    if (this.eeprom.PullDownEnable5 != Wrapper.eeprom.PullDownEnable5)
                        FT2232Err += "PullDownEnable5" + " | ";
                    if (this.eeprom.SerNumEnable5 != Wrapper.eeprom.SerNumEnable5)
                        FT2232Err += "SerNumEnable5" + " | ";
                    if (this.eeprom.USBVersion5 != Wrapper.eeprom.USBVersion5)
                        FT2232Err += "USBVersion5" + " | ";
                    if (this.eeprom.USBVersionEnable5 != Wrapper.eeprom.USBVersionEnable5)
                        FT2232Err += "USBVersionEnable5" + " | ";
                }

                //FT232R Errors
                if (this.eeprom.Version == 2 | CompareAll)
                {
                    if (this.eeprom.Cbus0 != Wrapper.eeprom.Cbus0)
                        FT232RErr += "Cbus0" + " | ";
                    if (this.eeprom.Cbus1 != Wrapper.eeprom.Cbus1)
                        FT232RErr += "Cbus1" + " | ";
                    if (this.eeprom.Cbus2 != Wrapper.eeprom.Cbus2)
                        FT232RErr += "Cbus2" + " | ";
                    if (this.eeprom.Cbus3 != Wrapper.eeprom.Cbus3)
                        FT232RErr += "Cbus3" + " | ";
                    if (this.eeprom.Cbus4 != Wrapper.eeprom.Cbus4)
                        FT232RErr += "Cbus4" + " | ";

                    if (this.eeprom.EndpointSize != Wrapper.eeprom.EndpointSize)
                        FT232RErr += "EndpointSize" + ": " + this.eeprom.EndpointSize.ToString("X2") + "<>" + Wrapper.eeprom.EndpointSize.ToString("X2") + " | ";
                    if (this.eeprom.HighDriveIOs != Wrapper.eeprom.HighDriveIOs)
                        FT232RErr += "HighDriveIOs" + " | ";
                    if (this.eeprom.InvertCTS != Wrapper.eeprom.InvertCTS)
                        FT232RErr += "InvertCTS" + " | ";
                    if (this.eeprom.InvertDCD != Wrapper.eeprom.InvertDCD)
                        FT232RErr += "InvertDCD" + " | ";
                    if (this.eeprom.InvertDSR != Wrapper.eeprom.InvertDSR)
                        FT232RErr += "InvertDSR" + " | ";
                    if (this.eeprom.InvertDTR != Wrapper.eeprom.InvertDTR)
                        FT232RErr += "InvertDTR" + " | ";
                    if (this.eeprom.InvertRI != Wrapper.eeprom.InvertRI)
                        FT232RErr += "InvertRI" + " | ";
                    if (this.eeprom.InvertRTS != Wrapper.eeprom.InvertRTS)
                        FT232RErr += "InvertRTS" + " | ";
                    if (this.eeprom.InvertRXD != Wrapper.eeprom.InvertRXD)
                        FT232RErr += "InvertRXD" + " | ";
                    if (this.eeprom.InvertTXD != Wrapper.eeprom.InvertTXD)
                        FT232RErr += "InvertTXD" + " | ";
                    if (this.eeprom.PullDownEnableR != Wrapper.eeprom.PullDownEnableR)
                        FT232RErr += "PullDownEnableR" + " | ";
                    if (this.eeprom.RIsVCP != Wrapper.eeprom.RIsVCP)
                        FT232RErr += "RIsVCP" + ": " + this.eeprom.RIsVCP.ToString("X2") + "<>" + Wrapper.eeprom.RIsVCP.ToString("X2") + " | ";
                    if (this.eeprom.SerNumEnableR != Wrapper.eeprom.SerNumEnableR)
                        FT232RErr += "SerNumEnableR" + " | ";
                    if (this.eeprom.UseExtOsc != Wrapper.eeprom.UseExtOsc)
                        FT232RErr += "UseExtOsc" + " | ";
                }

                // Sections are joined with a blank line before each heading; if only MaxPower
                // differs, 500 against 100, the result is "Current Errors with Values:\n\nGeneral:
                // MaxPower: 01F4<>0064 | ".
                if (Return.Length != 0)
                    TotalErrors += "\n\nGeneral: " + Return;
                if (OrgErr.Length != 0)
                    TotalErrors += "\n\nRev4: " + OrgErr;
                if (FT2232Err.Length != 0)
                    TotalErrors += "\n\nFT2232C: " + FT2232Err;
                if (FT232RErr.Length != 0)
                    TotalErrors += "\n\nFT2232R: " + FT232RErr;
                // An empty string means no difference was found in the fields that were checked,
                // so callers can test for emptiness instead of parsing text.
                if (TotalErrors.Length == 0)
                    return "";
                else
                    return "Current Errors with Values:" + TotalErrors;
            }
        }

        /// <summary>
        /// Each modem line is a distinct bit, so a status word can carry several of them at once
        /// and each is tested with AND.
        /// </summary>
        internal enum FT_MODEMSTATUS : UInt32
        {
            CTS = 0x0010,
            DSR = 0x0020,
            RI = 0x0040,
            DCD = 0x0080
        }

        #region EepromFunctionality

        /// <summary>
        /// Sequential layout with Pack = 1 makes the field order and sizes the exact memory image
        /// passed to the driver; adding, removing or reordering a field shifts every field after
        /// it, and the IntPtr fields change size with process bitness.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FT_PROGRAM_DATA
        {
            public UInt32 Signature1;
            public UInt32 Signature2;
            /// <summary>
            /// Compare uses Version 0, 1 and 2 to choose which of the three groups below it checks.
            /// </summary>
            public UInt32 Version;
            public UInt16 VendorId;
            public UInt16 ProductId;
            /// <summary>
            /// Pointers to ANSI strings in memory the struct does not own; EEPROM_WRAPPER allocates
            /// and frees them.
            /// </summary>
            public IntPtr _Manufacturer;
            public IntPtr _ManufacturerId;
            public IntPtr _Description;
            public IntPtr _SerialNumber;
            public UInt16 MaxPower;
            public UInt16 PnP;
            public UInt16 SelfPowered;
            public UInt16 RemoteWakeup;

            //FT Version == 0
            public byte Rev4;
            /// <summary>
            /// Fields of the Version 0 group, checked by Compare together with Rev4.
            /// </summary>
            public byte IsoIn;
            public byte IsoOut;
            public byte PullDownEnable;
            public byte SerNumEnable;
            public byte USBVersionEnable;
            public UInt16 USBVersion;

            //FT Version == 1
            public byte Rev5;
            /// <summary>
            /// Fields of the Version 1 group, checked by Compare together with Rev5.
            /// </summary>
            public byte IsoInA;
            public byte IsoInB;
            public byte IsoOutA;
            public byte IsoOutB;
            public byte PullDownEnable5;
            public byte SerNumEnable5;
            public byte USBVersionEnable5;
            public UInt16 USBVersion5;
            public byte AIsHighCurrent;
            public byte BIsHighCurrent;
            public byte IFAIsFifo;
            public byte IFAIsFifoTar;
            public byte IFAIsFastSer;
            public byte AIsVCP;
            public byte IFBIsFifo;
            public byte IFBIsFifoTar;
            public byte IFBIsFastSer;
            public byte BIsVCP;

            //FT Version == 2
            public byte UseExtOsc;
            /// <summary>
            /// Fields of the Version 2 group, checked by Compare on Version alone.
            /// </summary>
            public byte HighDriveIOs;
            public byte EndpointSize;
            public byte PullDownEnableR;
            public byte SerNumEnableR;
            public byte InvertTXD;/* non-zero if invert TXD */
            public byte InvertRXD;/* non-zero if invert RXD */
            public byte InvertRTS;/* non-zero if invert RTS */
            public byte InvertCTS;/* non-zero if invert CTS */
            public byte InvertDTR;/* non-zero if invert DTR */
            public byte InvertDSR;/* non-zero if invert DSR */
            public byte InvertDCD;/* non-zero if invert DCD */
            public byte InvertRI;/* non-zero if invert RI */
            public byte Cbus0;/* Cbus Mux control */
            public byte Cbus1;/* Cbus Mux control */
            public byte Cbus2;/* Cbus Mux control */
            public byte Cbus3;/* Cbus Mux control */
            public byte Cbus4;/* Cbus Mux control */
            public byte RIsVCP;/* non-zero if using VCP drivers */
        };
        #endregion EepromFunctionality

        #region PublicFunctions

        public static void ThrowFtdiException(Exception ex)
        {
        }

        /// <summary>
        /// Members take implicit values 0 to 17 in declaration order, with FT_OK as 0; every native
        /// call is checked against that order, and ToString supplies the names used in exception
        /// messages.
        /// </summary>
        internal enum FT_STATUS
        {
            FT_OK,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_DEVICE_NOT_OPENED_FOR_ERASE,
            FT_DEVICE_NOT_OPENED_FOR_WRITE,
            FT_FAILED_TO_WRITE_DEVICE,
            FT_EEPROM_READ_FAILED,
            FT_EEPROM_WRITE_FAILED,
            FT_EEPROM_ERASE_FAILED,
            FT_EEPROM_NOT_PRESENT,
            FT_EEPROM_NOT_PROGRAMMED,
            FT_INVALID_ARGS,
            FT_OTHER_ERROR
        };
        
        /// <summary>
        /// Builds the driver's device list, then reads each entry by index into a DeviceInfo; a
        /// failing status throws a plain Exception naming the call and the status, and no devices
        /// gives an empty list.
        /// </summary>
        public static List<DeviceInfo> GetDeviceInfoList()
        {
            uint numDevices = 0;
            
            FT_STATUS ftStatus = FT_CreateDeviceInfoList(ref numDevices); 
            ftStatus = FT_CreateDeviceInfoList(ref numDevices); 
            // Only the status of the second call is checked, and numDevices holds the count that
            // call reported.
            if (ftStatus != FT_STATUS.FT_OK)
            {
                throw new Exception("FT_CreateDeviceInfoList() failed = " + ftStatus.ToString());
            }
            List<DeviceInfo> list = new List<DeviceInfo>();
            // With zero devices no detail call is made.
            if (numDevices == 0)
            {
                list.Clear();
                return list;
            }
            // Indexes run from 0 to numDevices - 1, positions in the list the create call just
            // built.
            for (uint i = 0; i < numDevices; i++)
            {
                uint flags = 0;
                uint type = 0;
                uint id = 0;
                uint location = 0;
                uint handle = 0;
                // Capacity 256 bounds the serial and description text the driver can write back.
                StringBuilder serial = new StringBuilder(256);
                StringBuilder description = new StringBuilder(256);
                ftStatus = FT_GetDeviceInfoDetail(i, ref flags, ref type, ref id, ref location, serial, description, ref handle);
                // A failure at any index aborts the whole enumeration and discards the entries
                // already read.
                if (ftStatus != FT_STATUS.FT_OK)
                {
                    throw new Exception("FT_GetDeviceInfoDetail(" + i.ToString() + ") failed = " + ftStatus.ToString());
                }

                // location is passed before id here to fit the DeviceInfo constructor's parameter
                // order.
                DeviceInfo d = new DeviceInfo(i, flags, type, location, id, serial.ToString(), description.ToString());

                list.Add(d);
            }
            return list;
        }

        /// <summary>
        /// Looks up a device by finding its serial inside instanceId, case-insensitively, and
        /// returns the first match in list order; a serial "a1b2c3d4" matches an instanceId ending
        /// in "A1B2C3D4".
        /// </summary>
        public static DeviceInfo GetDeviceInfo(string instanceId)
        {
            List<DeviceInfo> devList = GetDeviceInfoList();
            for (int i=0;i<devList.Count;i++)
            {
                // Serials shorter than six characters are never matched, and a null instanceId
                // throws before any comparison succeeds.
                if (devList[i].SerialNumber.Length>=6 && instanceId.ToUpper().Contains(devList[i].SerialNumber.ToUpper()))
                {
                    return devList[i];
                }
            }
            // Reached when no listed serial appears in instanceId, including when no devices are
            // attached.
            throw new Exception("Device could not be found");
        }
        #endregion
    }
}
