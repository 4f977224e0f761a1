/*
 * Tests device programming from the main window: a package is written into a blob folder beside
 * the program, FormMain's private click handler or WndProc is invoked by reflection, and the
 * outcome is read from the window's log box and from the simulated device's Fpga registry value.
 * Each test gets a 40000-byte payload from a fixed seed, so runs repeat exactly. Dispose deletes
 * the package before the base class tears the machine down.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Norrotec.Interop;
using Xunit;

namespace Norrotec.RalriBex.Tests
{
    public class ProgrammingTests : Machine
    {
        private const string Device9212 = @"HARDWARE\FTD2XX\1";
        /// <summary>
        /// This is the path the program reads its programming file from, as the missing-file test
        /// shows when nothing was saved here.
        /// </summary>
        private readonly string m_package = Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "blob", "sls367.sslp");
        private readonly byte[] m_payload = new byte[40000];

        public ProgrammingTests()
        {
            new Random(9212).NextBytes(m_payload);
            // The blob folder need not exist beside the test build; CreateDirectory does nothing
            // when it already does.
            Directory.CreateDirectory(Path.GetDirectoryName(m_package));
        }

        public override void Dispose()
        {
            // Runs before base.Dispose even when a test saved no package; File.Delete does not
            // throw for a missing file.
            File.Delete(m_package);
            base.Dispose();
        }

        private string Log
        {
            get { return Field<TextBox>("TextBoxLog").Text; }
        }

        /// <summary>
        /// The handler of the hidden FORCE REPROGRAM button.
        /// </summary>
        private void ForceReprogram()
        {
            // Called by reflection with a null sender, since the button is hidden and cannot be
            // clicked.
            typeof(FormMain).GetMethod("ButtonProgram_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void ADeviceThatStaysUnprogrammedIsTriedThreeTimes()
        {
            SslpTests.SavePackage(m_package, m_payload, "None");
            // Without an FPGA behind the port, DONE never rises.
            using (RegistryKey device = Registry.LocalMachine.OpenSubKey(Device9212, true))
                device.DeleteValue("Fpga");
            // The window is made on this thread; the run goes on another, so a retry loop that never
            // ends fails the test instead of hanging it.
            Assert.NotNull(Form);
            Thread program = new Thread(ForceReprogram) { IsBackground = true };
            program.Start();

            Assert.True(program.Join(TimeSpan.FromSeconds(60)), "programming never gave up");
            // Exactly three FAILED! lines show the device was tried three times before the run
            // gave up.
            Assert.Equal(3, Regex.Matches(Log, "FAILED!").Count);
        }

        [Fact]
        public void ProgramsTheDeviceFromAPackageInBlob()
        {
            SslpTests.SavePackage(m_package, m_payload, "Aes256");
            ForceReprogram();

            Assert.Contains("SUCCESS!  Device programmed properly.", Log);
            // The package was saved with Aes256, so matching bytes show the payload was decrypted
            // before it reached the device.
            Assert.Equal(m_payload, Value(Device9212, "Fpga"));
        }

        [Fact]
        public void NothingIsProgrammedWithoutFileOrDevice()
        {
            ForceReprogram();
            Assert.Contains("ERROR: Unable to find programming file!", Log);

            // With the device key gone there is nothing to program, which the second run reports.
            Registry.LocalMachine.DeleteSubKeyTree(Device9212);
            ForceReprogram();
            Assert.Contains("Zero programmable devices detected.", Log);
        }

        [Fact]
        public void ArrivalOfTheDeviceProgramsIt()
        {
            SslpTests.SavePackage(m_package, m_payload, "None");
            DeviceNotification.DevBroadcastDeviceinterface arrival = new DeviceNotification.DevBroadcastDeviceinterface
            {
                DeviceType = DeviceNotification.DBT_DEVTYP_DEVICEINTERFACE,
                Name = @"\\?\USB#VID_0C52&PID_A03E&MI_01#6&2C3D4E5F&0&0001#{219d0508-57a8-4ff5-97a1-bd86587c6c7e}"
            };
            // Size is filled from the marshalled size of the structure before it is copied to
            // unmanaged memory.
            arrival.Size = Marshal.SizeOf(arrival);
            IntPtr lParam = Marshal.AllocHGlobal(arrival.Size);
            try
            {
                Marshal.StructureToPtr(arrival, lParam, false);
                // WndProc is called directly with a device-arrival message whose lParam points at
                // the copied structure.
                object[] message = { Message.Create(Form.Handle, DeviceNotification.WM_DEVICECHANGE, (IntPtr)DeviceNotification.DBT_DEVICEARRIVAL, lParam) };
                typeof(FormMain).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, message);
            }
            finally
            {
                // The buffer is freed only after WndProc has returned, so the handler reads valid
                // memory throughout.
                Marshal.FreeHGlobal(lParam);
            }

            // The logged device is the second '#'-separated part of the interface name.
            Assert.Contains("USB Device Attached!  (device=VID_0C52&PID_A03E&MI_01)", Log);
            Assert.Contains("SUCCESS!  Device programmed properly.", Log);
            Assert.Equal(m_payload, Value(Device9212, "Fpga"));
        }
    }
}
