/*
 * Exercises the main window end to end on the simulated machine from the base class: the start-up
 * listing and icons, the details shown for a selected port, renaming and removing ports through
 * the buttons, the open-port check against another process's lock, and the command-line remove
 * path through the assembly's entry point. Each test reads results back both from the window's
 * controls and from the registry and COM name database the base class exposes, so a change passes
 * only when all of these agree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norrotec.Interop;
using Norrotec.IO.Ports;
using Xunit;

namespace Norrotec.RalriBex.Tests
{
    public class FormMainTests : Machine
    {
        [Fact]
        public void StartListsThePortsOfTheMachine()
        {
            StringWriter trace = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            try
            {
                // Form is first touched inside the try, so the window's start-up output is written
                // while the listener is attached; the finally removes the listener so later tests
                // do not write into this writer.
                Assert.StartsWith("RalriBex PortManager .NET v", Form.Text);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // The list is in COM-number order and has no entry for names without a port, such as
            // COM4 and COM8; the image key tells a working, a disabled and a non-present port
            // apart.
            Assert.Equal(new[] { "COM1", "COM2", "COM3", "COM5", "COM6", "COM7", "COM9" }, Ports.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal("port.png", Item("COM1").ImageKey);
            Assert.Equal("port-disabled.png", Item("COM2").ImageKey);
            Assert.Equal("port-nonpresent.png", Item("COM9").ImageKey);
            // FormMain.Log reaches the trace output, and the window has subscribed to device messages.
            Assert.Contains("Update", trace.ToString());
            // The private static handle is read by reflection; a non-zero value means registration
            // for device notifications went through.
            Assert.NotEqual(IntPtr.Zero, typeof(DeviceNotification).GetField("notificationHandle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void SelectingAPortShowsItsDetails()
        {
            Control advanced = Select("COM3");

            Assert.Equal("RalriBex", Find<Label>(Form, "LabelDriver").Text);
            Assert.Equal("Norrotec", Find<Label>(Form, "LabelProvider").Text);
            Assert.Equal(@"RALRIBEX\ISA_3540\0000", Find<Label>(Form, "LabelID").Text);
            ComboBox names = Find<ComboBox>(Form, "ComboBoxCOM");
            // The name list holds COM1 to COM256, so index i is COM(i+1): COM4, claimed but not
            // listed as a port, carries the in-use suffix, while the free COM8 is plain.
            Assert.Equal(256, names.Items.Count);
            Assert.Equal("COM3", names.Text);
            Assert.Equal("COM3", names.Items[2]);
            Assert.Equal("COM4 (in use)", names.Items[3]);
            Assert.Equal("COM8", names.Items[7]);
            Assert.IsType<ControlRalriBex8250>(advanced);

            Assert.IsType<ControlRalriBexExar>(Select("COM5"));
            Assert.Null(Select("COM1"));
        }

        [Fact]
        public void ApplyRenamesThePort()
        {
            // COM5's device is first named COM6 too, so COM6 stays claimed when its own port moves.
            string com6 = FindPort("COM6").InstanceId;
            PortList.Update(FindPort("COM5").InstanceId, "COM5", "COM6");
            // The port is selected by instance ID because two devices now carry the name COM6.
            Select(com6);
            Find<ComboBox>(Form, "ComboBoxCOM").Text = "COM8";
            Click("ButtonUpdate");

            Assert.Equal("COM8", Value(EnumKey + com6 + @"\Device Parameters", "PortName"));
            Assert.Equal("RalriBex XR17V352 Port (COM8)", Value(EnumKey + com6, "FriendlyName"));
            // COM8 is claimed by the rename, COM6 stays claimed for COM5's device, and COM5 was
            // released by the earlier Update.
            Assert.True(ComDatabase.IsClaimed("COM8"));
            Assert.True(ComDatabase.IsClaimed("COM6"));
            Assert.False(ComDatabase.IsClaimed("COM5"));
            Assert.NotNull(Item("COM8"));
        }

        [Fact]
        public void IsOpenWhileAnotherProcessHoldsThePort()
        {
            Port com7 = FindPort("COM7");
            Assert.False(PortList.IsOpen(com7));
            using (Process holder = Process.Start(new ProcessStartInfo("flock", "--no-fork \"" + Path.Combine(Dir, "COM7.lock") + "\" sleep 60") { UseShellExecute = false }))
            {
                // Polls up to 100 times at 50 ms, about five seconds, until the child process
                // holds the lock on COM7.lock, so a slow start does not fail the check.
                for (int i = 0; i < 100 && !PortList.IsOpen(com7); i++)
                    System.Threading.Thread.Sleep(50);
                Assert.True(PortList.IsOpen(com7));
                holder.Kill();
                holder.WaitForExit();
            }
            // Once the holder is killed and has exited, the lock is gone and the port reads as
            // closed again.
            Assert.False(PortList.IsOpen(com7));
        }

        [Fact]
        public void RemoveTakesThePortAway()
        {
            string com9 = FindPort("COM9").InstanceId;
            Select("COM9");
            Click("ButtonRemove");

            Assert.Null(Item("COM9"));
            Assert.Null(Value(EnumKey + com9, "FriendlyName"));
            Assert.False(ComDatabase.IsClaimed("COM9"));
            // After removal the selection moves to COM7, the entry before COM9.
            Assert.True(Item("COM7").Selected);
        }

        [Fact]
        public void RemoveFromTheCommandLine()
        {
            MethodInfo main = typeof(FormMain).Assembly.EntryPoint;
            string com6 = FindPort("COM6").InstanceId;

            // The entry point returns 1 when given an instance ID and a port name, releasing that
            // name, and -1 when the name is left out.
            Assert.Equal(1, main.Invoke(null, new object[] { new[] { "/remove", com6, "COM6" } }));
            Assert.False(ComDatabase.IsClaimed("COM6"));
            Assert.Equal(-1, main.Invoke(null, new object[] { new[] { "/remove", com6 } }));
        }
    }
}
