using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Norrotec.IO.Ports;
using Xunit;

// Every test works on the one machine state that STUB_MACHINE names, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norrotec.RalriBex.Tests
{
    /// <summary>
    /// A fresh copy of the sample machine (stubs/machine.reg) for one test, with the registry
    /// routed through the stand-ins as the launcher does.
    /// </summary>
    public class Machine : IDisposable
    {
        public const string EnumKey = @"SYSTEM\CurrentControlSet\Enum\";

        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "machine-" + Guid.NewGuid().ToString("N"));
        private FormMain m_form;

        static Machine()
        {
            Stubs.Launcher.RouteRegistry();
        }

        public Machine()
        {
            Directory.CreateDirectory(Dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.reg"), Path.Combine(Dir, "machine.reg"));
            Environment.SetEnvironmentVariable("STUB_MACHINE", Path.Combine(Dir, "machine.reg"));
        }

        public virtual void Dispose()
        {
            if (m_form != null)
                m_form.Dispose();
            Directory.Delete(Dir, true);
        }

        public static object Value(string key, string name)
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
                return k == null ? null : k.GetValue(name);
        }

        public static void SetValue(string key, string name, object value, RegistryValueKind kind)
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key, true))
                k.SetValue(name, value, kind);
        }

        public static Port FindPort(string portName)
        {
            PortList ports = new PortList();
            ports.Enumerate();
            return Enumerable.Range(0, ports.Length).Select(i => ports[i]).Single(p => p.PortName == portName);
        }

        /// <summary>
        /// The main window, shown, as Program.Main opens it.
        /// </summary>
        public FormMain Form
        {
            get
            {
                if (m_form == null)
                {
                    m_form = new FormMain(new string[0]);
                    m_form.Show();
                }
                return m_form;
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A designer field of the main window that its Load has taken off the visible tabs.
        /// </summary>
        public T Field<T>(string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public ListView Ports
        {
            get { return Find<ListView>(Form, "ListViewPorts"); }
        }

        /// <summary>
        /// The list item of a port, by its name or its instance id.
        /// </summary>
        public ListViewItem Item(string port)
        {
            return Ports.Items.Cast<ListViewItem>().SingleOrDefault(i => i.Text == port || i.SubItems[2].Text == port);
        }

        /// <summary>
        /// Selects a port as a click in the list does, and returns its advanced settings control.
        /// </summary>
        public Control Select(string port)
        {
            Item(port).Selected = true;
            TableLayoutPanel advanced = Find<TableLayoutPanel>(Form, "TableLayoutPanelAdvanced");
            return advanced.GetControlFromPosition(0, 0);
        }

        public void Click(string button)
        {
            Find<Button>(Form, button).PerformClick();
        }
    }
}
