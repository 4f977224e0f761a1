#region Using Directives

#region .NET Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
#endregion

#endregion

namespace Ftdi
{
    /// <summary>
    /// MPSSE ports have an identifier and serial number
    /// </summary>
    public class MorphProgram : IDisposable
    {
        #region Private Constants

        private const byte Echo1Command = 0xaa;                     ///< Sync command that FT232H echoes
        private const byte Echo2Command = 0xab;                     ///< Second sync command that FT232H echoes
        private const byte SendOnNegativeClkCommand = 0x19;         ///< MPSSE command send near serial data on negative CLK
        private const byte SetLowBitsCommand = 0x80;                ///< MPSSE command to set ADBUS[7:0]
        private const byte ReadLowBitsCommand = 0x81;               ///< MPSSE command to read ADBUS[7:0]
        private const byte SetFpgaClockCommand = 0x86;              ///< MPSSE command to set the clock divisor
        private const byte AnswerImmediateCommand = 0x87;           ///< MPSSE command to send back immediate data
        private const byte BadCommandResponse = 0xfa;               ///< Response various MPSSE commands not implemented

        private const byte FpgaDeviceProgrammed = 0x10;             ///< State flag indicating that the FPGA is currently programmed
        private const byte FpgaConfigurationValid = 0x08;           ///< State flag indicating that the configuration is valid

        private const int CommandTimeout = 5000;                    ///< Maximum time assumed necessary to send a recognized MPSSE command
        #endregion

        #region Private Declarations

        private uint m_handle = 0;                                  ///< Private handle to FTDI device

        private string m_name = String.Empty;                       ///< Private name of device
        private string m_serial = String.Empty;                     ///< Private serial number of device, assigned at manufacture
        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public MorphProgram()
        {
        }

        /// <summary>
        /// Constructor with name and serial number arguments
        /// </summary>
        /// <param name="name">Device name as seen in find-device</param>
        /// <param name="serial">Serial number</param>
        public MorphProgram(string name, string serial)
        {
            m_name = name;
            m_serial = serial;
            Open(name, serial);
        }

        /// <summary>
        /// Constructor that accepts "device info" from quick search command
        /// </summary>
        /// <param name="info">List of device info from quick search command</param>
        public MorphProgram(Ftd2xx.DeviceInfo info)
        {
            // Assign name and serial public fields
            m_name = info.Description;
            m_serial = info.SerialNumber;

            // Open with index argument
            Open(info.Index);
        }

        /// <summary>
        /// Destructor, which closes device port if open
        /// </summary>
        ~MorphProgram()
        {
            // The finalizer closes the device only when the handle is non-zero, so Dispose
            // followed by finalization closes it once.
            Close();
        }

        /// <summary>
        /// Returns the devices whose description matches the given name
        /// </summary>
        /// <param name="name">Device description to match</param>
        public static List<Ftd2xx.DeviceInfo> GetDevices(string name)
        {
            List<Ftd2xx.DeviceInfo> tempList = Ftd2xx.GetDeviceInfoList();
            List<Ftd2xx.DeviceInfo> devices = new List<Ftd2xx.DeviceInfo>();

            // Pick the devices that have the correct Description
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i].Description.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    devices.Add(tempList[i]);
            }
                
            return devices;
        }
        #endregion

        #region Interface Methods

        /// <summary>
        /// Interface implementation to close device if open
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Open a port specified by the name and serial number public properties.
        /// </summary>
        public void Open(string name, string serial)
        {
            // Do not open an already open port
            if (IsOpen)
                return;

            List<Ftd2xx.DeviceInfo> devices = GetDevices(name);

            // Matching ignores case. The first device whose serial matches is opened; if none
            // matches, the port silently stays closed.
            for (int i = 0; i < devices.Count; i++)
            {
                if (devices[i].SerialNumber.Equals(serial, StringComparison.InvariantCultureIgnoreCase))
                {
                    Open(devices[i].Index);
                    return;
                }
            }
        }

        /// <summary>
        /// Close the port if open
        /// </summary>
        public void Close()
        {
            // Only close if device opened
            if (IsOpen)
            {
                Ftd2xx.FT_Close(m_handle);
                m_handle = 0;
            }
        }

        /// <summary>
        /// Programs bitstream from file at filename.  Assumes FPGA programming over SPI and USB interface for command
        /// </summary>
        public bool Program(string filename)
        {
            if (IsOpen == false)
                throw new IOException("Cannot program.  No device is currently open.");

            byte[] bitstream = File.ReadAllBytes(filename);
            return ProgramDevice(bitstream);
        }       
        
        /// <summary>
        /// Programs binary-serialized bitstream passed as argument.  Assumes FPGA programming over SPI and USB interface for command
        /// </summary>
        public bool Program(byte[] bitstream)
        {
            if (IsOpen == false)
                throw new IOException("Cannot program.  No device is currently open.");

            return ProgramDevice(bitstream);
        }

        /// <summary>
        /// Sends a cycle-port command to the FTDI library.  Device must be Closed/Reopened after command.
        /// </summary>
        public void Cycle()
        {
            if (IsOpen == false)
                throw new IOException("Cannot cycle port.  No device is currently open.");

            Ftd2xx.FT_CyclePort(m_handle);
        } 
        #endregion

        #region Public Properties

        /// <summary>
        /// Name of the port.  Has no effect while port is open (that is, change has no effect until re-opened)
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                if (IsOpen)
                    throw new System.IO.IOException("Cannot change the Name property when a port is open.");

                m_name = value;
            }
        }

        /// <summary>
        /// Serial number of the port.  Has no effect while port is open (means change has no effect until re-opened)
        /// </summary>  
        public string Serial
        {

            get
            {
                return m_serial;
            }
            set
            {
                if (IsOpen)
                    throw new IOException("Cannot change the Serial property when a port is open.");

                m_serial = value;
            }
        }

        /// <summary>
        /// Property that details if the port was sucessfully opened
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return (m_handle != 0);
            }
        }

        /// <summary>
        /// Property that details if the FPGA has been programmed already
        /// </summary>
        public bool IsProgrammed
        {
            get
            {
                if (!IsOpen)
                    return false;

                // This getter has side effects: it switches to MPSSE, resets USB and resyncs
                // before it reads the state flag, and it can block up to about twice the command
                // timeout.
                if (!EnableMpsse())
                    return false;

                if (!ResetUSB())
                    return false;

                if (!SyncMpsse())
                    return false;

                return GetProgramState();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Open device for usage
        /// </summary>
        private void Open(uint index)
        {
            // Do not open an already opened port
            if (IsOpen)
                return;

            // Attempt to open the port with sent index
            Ftd2xx.FT_STATUS status = Ftd2xx.FT_Open(index, ref m_handle);
            // A handle of zero also counts as failure, because IsOpen treats zero as closed. The
            // handle is forced back to zero so the object stays closed.
            if (status != Ftd2xx.FT_STATUS.FT_OK || !IsOpen)
            {
                m_handle = 0;
                throw new IOException("Failed to open port.  (FT_Open = " + status.ToString() + ")");
            }
        }

        /// <summary>
        /// Reads and discards any data waiting in the receive (input) queue.
        /// </summary>
        private void FlushRx()
        {
            // Cannot read with an empty handle
            if (!IsOpen)
                return;

            uint rxSize = 0;
            if (Ftd2xx.FT_GetQueueStatus(m_handle, ref rxSize) == Ftd2xx.FT_STATUS.FT_OK && rxSize > 0)
            {
                byte[] dummy = new byte[(int)rxSize];
                int bytesRead;
                Ftd2xx.FT_Read(m_handle, dummy, (int)rxSize, out bytesRead);
            }
        }

        /// <summary>
        /// Enable MPSSE
        /// </summary>
        private bool EnableMpsse()
        {
            if (!IsOpen)
                return false;

            // Mask 0xff makes all eight ADBUS pins outputs and mode 0x02 switches the chip into
            // MPSSE. The chip must already be open; on any driver failure this returns false.
            if (Ftd2xx.FT_SetBitMode(m_handle, 0xff, 0x02) != Ftd2xx.FT_STATUS.FT_OK)
                return false;

            return true;
        }

        /// <summary>
        /// Handshake, synchronize
        /// </summary>
        private bool SyncMpsse()
        {
            // Do not sycn a closed port
            if (!IsOpen)
                return false;

            // Stale bytes left in the receive queue are discarded first, because the echo scan
            // would otherwise match an old reply.
            FlushRx();

            // Wait for Echo1
            if (!MpsseTransaction(Echo1Command, true, CommandTimeout))
                return false;

            // Need to stop sending Echo1 command so that Echo2 command can be received
            if (!MpsseTransaction(Echo2Command, false, CommandTimeout))
                return false;

            return true;
        }

        /// <summary>
        /// Method of synchronizing command using orders from application note AN_135
        /// </summary>
        private bool MpsseTransaction(byte command, bool continuous, int timeout)
        {
            // Cannot send command without opened port
            if (!IsOpen)
                return false;

            // Send command only once, in cases where continuous is/not necessary
            if (!continuous)
            {
                // In one-shot mode the command goes out once before polling. The loop then only
                // reads, so later bytes cannot bury the reply.
                byte[] outputBuffer = { command };
                int bytesWritten;
                Ftd2xx.FT_Write(m_handle, outputBuffer, outputBuffer.Length, out bytesWritten);
            }

            Stopwatch timer = new Stopwatch();
            timer.Start();

            // Check for the response from MPSSE until command is seen
            Ftd2xx.FT_STATUS status = Ftd2xx.FT_STATUS.FT_OK;
            // A failing queue query ends the loop and the method returns false. Each pass checks
            // the timeout first, so a silent device gives up after the given milliseconds.
            while (status == Ftd2xx.FT_STATUS.FT_OK)
            {
                // Timeout, command did not complete
                if (timer.ElapsedMilliseconds >= timeout)
                    return false;

                // Send command continuously
                if (continuous)
                {
                    // Continuous mode writes the command again on every pass until a reply shows
                    // up. The first sync uses this to push the engine past any partial command
                    // left in its input.
                    byte[] outputBuffer = { command };
                    int bytesWritten;
                    Ftd2xx.FT_Write(m_handle, outputBuffer, outputBuffer.Length, out bytesWritten);
                }

                // See if there is something in the receive buffer
                uint inBuffer = 0;
                status = Ftd2xx.FT_GetQueueStatus(m_handle, ref inBuffer);

                if (status == Ftd2xx.FT_STATUS.FT_OK && inBuffer > 0)
                {
                    // Setup local copy of data received
                    byte[] inputBuffer = new byte[inBuffer];
                    int bytesRead;
                    Ftd2xx.FT_Read(m_handle, inputBuffer, (int)inBuffer, out bytesRead);

                    if (bytesRead > 0)
                    {
                        // Look for the bad command response followed by the echoed command
                        bool fail = false;
                        // Success needs the bad-command byte directly followed by the echoed
                        // command within one read. The flag resets on any other byte, so a pair
                        // split across two reads is not matched and polling continues.
                        for (int i = 0; i < bytesRead; i++)
                        {
                            if (inputBuffer[i] == BadCommandResponse)
                                fail = true;
                            else
                            {
                                if (fail && (inputBuffer[i] == command))
                                    return true;

                                fail = false;
                            }
                        }
                    }
                }
            }

            return false;

        }

        /// <summary>
        /// Resets the USB portion.  Returns false if failed to do so.
        /// </summary>
        private bool ResetUSB()
        {
            if (!IsOpen)
                return false;

            // Reset USB device
            Ftd2xx.FT_STATUS status = Ftd2xx.FT_ResetDevice(m_handle);
            // The second reset runs only when the first succeeded. The result reflects the last
            // reset attempted.
            if (status == Ftd2xx.FT_STATUS.FT_OK)
            {
                status = Ftd2xx.FT_ResetDevice(m_handle);
            }

            return (status == Ftd2xx.FT_STATUS.FT_OK);
        }

        /// <summary>
        /// Send command to reset Morph IM core in FPGA
        /// </summary>
        private bool ResetFpga()
        {
            if (!IsOpen)
                return false;

            // Each group is set-low-bits, value, direction: 0x80 sets ADBUS[7:0], and direction
            // 0x87 makes bits 0-2 and 7 outputs. Only the middle value differs, so the lines are
            // driven to one state, then another, then back.
            byte[] commands = { SetLowBitsCommand, 0x06, 0x87, SetLowBitsCommand, 0x86, 0x87, SetLowBitsCommand, 0x06, 0x87 };

            int bytesWritten;
            if (Ftd2xx.FT_Write(m_handle, commands, commands.Length, out bytesWritten) == Ftd2xx.FT_STATUS.FT_OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the clock rate for the FPGA
        /// </summary>
        private bool SetFpgaClock()
        {
            if (!IsOpen)
                return false;
          
            // The two bytes after 0x86 form the clock divisor, low byte first; both are zero here.
            // The trailing set-low-bits group matches the idle state used by the reset and clear
            // sequences.
            byte[] commands = { SetFpgaClockCommand, 0x00, 0x00, SetLowBitsCommand, 0x06, 0x87 };

            int bytesWritten;
            if (Ftd2xx.FT_Write(m_handle, commands, commands.Length, out bytesWritten) == Ftd2xx.FT_STATUS.FT_OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Discover if FPGA is already programmed.
        /// </summary>
        private bool GetProgramState()
        {
            if (!IsOpen)
                return false;

            // The receive queue is emptied first, so the first byte read afterwards is the answer
            // to the low-bits read and not leftover data.
            FlushRx();

            // Read low MPSSE
            byte[] commands = { ReadLowBitsCommand, AnswerImmediateCommand };

            int bytesWritten;
            Ftd2xx.FT_Write(m_handle, commands, commands.Length, out bytesWritten);

            Stopwatch timer = new Stopwatch();
            timer.Start();

            Ftd2xx.FT_STATUS status = Ftd2xx.FT_STATUS.FT_OK;
            while (status == Ftd2xx.FT_STATUS.FT_OK)
            {
                // Timeout, command did not complete
                if (timer.ElapsedMilliseconds >= CommandTimeout)
                    return false;

                // See if there is something in the receive buffer
                uint inBuffer = 0;
                status = Ftd2xx.FT_GetQueueStatus(m_handle, ref inBuffer);

                // Only read if data is available
                if (status == Ftd2xx.FT_STATUS.FT_OK && inBuffer > 0)
                {
                    commands = new byte[inBuffer];
                    int bytesRead;
                    Ftd2xx.FT_Read(m_handle, commands, (int)inBuffer, out bytesRead);

                    // Check the state of the FPGA's programming status
                    if (bytesRead > 0)
                    {
                        // Only the first byte read is examined. A read that returns data always
                        // ends the method, and a timeout also reports false.
                        if ((commands[0] & FpgaDeviceProgrammed) != 0)
                            return true;
                        else
                            return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Discover if FPGA is already valid.  This is different than programmed, but likely follows from whether or not that bit is set
        /// </summary>
        private bool GetProgramValid()
        {
            if (!IsOpen)
                return false;

            FlushRx();

            // Read low MPSSE
            byte[] commands = { ReadLowBitsCommand, AnswerImmediateCommand };

            int bytesWritten;
            Ftd2xx.FT_Write(m_handle, commands, commands.Length, out bytesWritten);

            Stopwatch timer = new Stopwatch();
            timer.Start();

            Ftd2xx.FT_STATUS status = Ftd2xx.FT_STATUS.FT_OK;

            while (status == Ftd2xx.FT_STATUS.FT_OK)
            {
                // Timeout, command did not complete
                if (timer.ElapsedMilliseconds >= CommandTimeout)
                    return false;

                // See if there is something in the receive buffer
                uint inBuffer = 0;
                status = Ftd2xx.FT_GetQueueStatus(m_handle, ref inBuffer);

                // Only read if data is available
                if (status == Ftd2xx.FT_STATUS.FT_OK && inBuffer > 0)
                {
                    commands = new byte[inBuffer];
                    int bytesRead;
                    Ftd2xx.FT_Read(m_handle, commands, (int)inBuffer, out bytesRead);

                    // Check the state of the FPGA's programming status
                    if (bytesRead > 0)
                    {
                        // The same query as the programmed check, tested against the
                        // valid-configuration flag instead.
                        if ((commands[0] & FpgaConfigurationValid) != 0)
                            return true;
                        else
                            return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Method to clear the programming of the device
        /// </summary>
        private bool ClearProgram()
        {
            // Cannot clear program of a device that is not open
            if (!IsOpen)
                return false;

            // This sequence has the same shape as the reset sequence with a different middle
            // value. Success then requires the programmed flag to read clear; if the flag is still
            // set, the clear counts as failed.
            byte[] commands = { SetLowBitsCommand, 0x06, 0x87, SetLowBitsCommand, 0x02, 0x87, SetLowBitsCommand, 0x06, 0x87 };

            int bytesWritten;
            if (Ftd2xx.FT_Write(m_handle, commands, commands.Length, out bytesWritten) == Ftd2xx.FT_STATUS.FT_OK)
            {
                // Should be unable to read FPGA state if cleared correctly
                if (GetProgramState())
                    return false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to finish programming
        /// </summary>
        private bool CompleteConfig()
        {
            // Cannot finish programming of a device that is not open
            if (!IsOpen)
                return false;

            // The length field 0x01,0x00 encodes two bytes, since MPSSE lengths are one less than
            // the count. The two 0x06 bytes are clocked out after the bitstream.
            byte[] commands = { SendOnNegativeClkCommand, 0x01, 0x00, 0x06, 0x06 };

            int bytesWritten;
            if (Ftd2xx.FT_Write(m_handle, commands, commands.Length, out bytesWritten) != Ftd2xx.FT_STATUS.FT_OK)
                return false;

            return true;
        }

        /// <summary>
        /// Method to call Ftd2xx library to program FPGA
        /// </summary>
        /// <param name="data">Bitstream to program</param>
        private bool ProgramDevice(byte[] data)
        {
            // Cannot configure closed device
            if (!IsOpen)
                return false;

            // Cannot configure with empty data
            if (data == null || data.Length < 1)
                return false;

            // Reset USB
            if (!ResetUSB())
                return false;

            // Enable MPSSE Mode
            if (!EnableMpsse())
                return false;

            // Handshake, synchronize
            if (!SyncMpsse())
                return false;

            // Configure the clock, in case command lost
            if (!SetFpgaClock())
                return false;

            // This fixes the rate at 3,000,000 baud after the MPSSE clock has been set and before
            // any data is sent.
            if (Ftd2xx.FT_SetBaudRate(m_handle, 3000000) != Ftd2xx.FT_STATUS.FT_OK)
                return false;

            if (!ClearProgram())
                return false;

            // Transfer data
            int offset = 0;
            while (offset < data.Length)
            {
                // Each packet carries at most 16384 data bytes behind a three-byte header. A
                // 40000-byte bitstream goes out as 16384 + 16384 + 7232 bytes.
                const int packetMax = 16384;                                // Maximum number of bytes sent per packet
                int packetLength = Math.Min(data.Length - offset, packetMax);

                Ftd2xx.FT_STATUS status = Ftd2xx.FT_STATUS.FT_OK;
                byte[] packet = new byte[packetLength + 3];
                packet[0] = SendOnNegativeClkCommand;                       // MPSSE command
                // MPSSE lengths are count minus one, low byte first: 16384 encodes as 0xFF, 0x3F,
                // and a single byte as 0x00, 0x00.
                packet[1] = (byte)((packetLength - 1) % 256);               // LSB sent first
                packet[2] = (byte)((packetLength - 1) / 256);               // MSB sent last

                System.Buffer.BlockCopy(data, offset, packet, 3, packetLength);

                int bytesWritten;
                status = Ftd2xx.FT_Write(m_handle, packet, packet.Length, out bytesWritten);

                // A failed write aborts the whole operation with nothing rolled back, leaving the
                // FPGA partly configured.
                if (status != Ftd2xx.FT_STATUS.FT_OK)
                {
                    return false;
                }

                offset += packetLength;
            }

            // Check FPGA done
            if (!GetProgramState())
                return false;

            // Check FPGA valid
            if (!GetProgramValid())
                return false;

            // Send additional clocking commands
            if (!CompleteConfig())
                return false;

            // Send reset
            if (!ResetFpga())
                return false;

            // FPGA should be programmed correctly
            return true;
        }

        #endregion
    }
}
