#region .NET Directives
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
#endregion

namespace Norrotec.IO.Ports
{
    ///<summary>
    /// Structure to store information about serial port
    ///</summary>
    public class Port
    {
        public string Description;      ///<Description
        public string Manufacturer;     ///<Manufacturer
        public string Name;             ///<Name
        public string PortName;         ///<Portname
        public string Driver;           ///<Driver
        public string Identifier;       ///<Identifier
        public string InstanceId;       ///<Instance Id
        public string Provider;         ///<Provider
        public bool Present;            ///<Present (plugged in) or not
        public bool Enabled;            ///<Enabled or disabled
   }

    ///<summary>
    /// List of system known COM ports
    ///</summary>
    public class PortList
    {
        ///<summary>
        /// Port indexer
        ///</summary>
        ///<param name="index"></param>
        public Port this[int index]
        {
            get
            {
                return m_ports[index];
            }
        }

        ///<summary>
        /// Length
        ///</summary>
        public int Length
        {
            get
            {
                return m_ports.Count;
            }
        }
        public const string ComPortGuid = "{86E0D1E0-8089-11D0-9CE4-08003E301F73}";

        /// <summary>
        /// Enumerates all known COM ports on system
        /// </summary>
        public void Enumerate()
        {
            m_ports.Clear();

            Norrotec.Interop.SetupDi info = new Norrotec.Interop.SetupDi(ComPortGuid, false);
            int num = info.GetNumDevices();

            for (int i = 0; i < num; i++)
            {
                Port port = new Port();
                port.Description = info.GetStringProperty(i, Interop.SetupDi.RegistryProperty.SPDRP_DEVICEDESC);
                port.Manufacturer = info.GetStringProperty(i, Interop.SetupDi.RegistryProperty.SPDRP_MFG);
                port.Name = info.GetStringProperty(i, Interop.SetupDi.RegistryProperty.SPDRP_FRIENDLYNAME);
                port.PortName = info.GetStringHWRegistry(i, "PortName", "???").Trim().Trim(new char[] { '\0' });
                port.Driver = info.GetStringProperty(i, Interop.SetupDi.RegistryProperty.SPDRP_SERVICE);
                port.Identifier = info.GetStringProperty(i, Interop.SetupDi.RegistryProperty.SPDRP_HARDWAREID);
                port.InstanceId = info.GetStringInstanceId(i);
                port.Provider = info.GetStringSWRegistry(i, "ProviderName", "???");
                port.Present = false;
                // Bit 0 of the config flags is treated as "disabled", so Enabled is its inverse.
                port.Enabled = !Convert.ToBoolean(info.GetDWordProperty(i, Interop.SetupDi.RegistryProperty.SPDRP_CONFIGFLAGS) & 0x01);

                // HACK sometimes old modem ports are hard to remove
				if(port.PortName.Contains("COM"))
                	m_ports.Add(port);
            }

            // The second enumeration passes true and is used to mark Present. Matching is by
            // instance id, and each port is marked at most once.
            info = new Norrotec.Interop.SetupDi(ComPortGuid, true);
            num = info.GetNumDevices();

            for (int i = 0; i < num; i++)
            {
                foreach (Port port in m_ports)
                {
                    if (port.InstanceId == info.GetStringInstanceId(i))
                    {
                        port.Present = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the port at the specified index
        /// </summary>
        /// <param name="index">Index to remove</param>
        public void Remove(int index)
        {
            if ((index < 0) || (index >= m_ports.Count))
                throw new ArgumentOutOfRangeException("index");

            // The system removal runs first. The entry leaves the list only if that call did not
            // throw, so a failed removal keeps the list in step.
            Remove(m_ports[index].InstanceId, m_ports[index].PortName);
            m_ports.RemoveAt(index);
        }

        /// <summary>
        /// Removes an existing COM port from system
        /// </summary>
        /// <param name="instanceId">Instance id of Port</param>
        public static void Remove(string instanceId, string portName)
        {
            if (!Interop.SystemInfo.IsAdministrator())
                throw new AccessViolationException("Permission denied!");

            Interop.SetupDi.RemoveDevice(ComPortGuid, instanceId);
            Interop.ComDatabase.Release(portName);

            // HACK for ports still present in system (handled by driver) like usb to rs-232 converters
            Interop.SetupDi info = new Interop.SetupDi(ComPortGuid, false);
            // When another device still reports this port name, the number is claimed again in the
            // database, so releasing it does not free a name that is still in use.
            if (info.IsComPortUsed(portName))
            {
                Interop.ComDatabase.Claim(portName);
            }
        }

        /// <summary>
        /// Updates an existing COM port
        /// </summary>
        /// <param name="instanceId">Instance id of Port</param>
        /// <param name="newPortName">New port name (like COMX)</param>
        public static void Update(string instanceId, string oldPortName, string newPortName)
        {
            if (!Interop.SystemInfo.IsAdministrator())
                throw new AccessViolationException("Permission denied!");

            // The device is renamed before the database is changed. The old number is released and
            // the new one claimed; the old one is then reclaimed if any device still uses it.
            Norrotec.Interop.SetupDi.UpdateDeviceName(ComPortGuid, instanceId, newPortName);
            Interop.ComDatabase.Release(oldPortName);
            Interop.ComDatabase.Claim(newPortName);

            // Keep the old name claimed if another device still uses it
            Interop.SetupDi info = new Interop.SetupDi(ComPortGuid, false);
            if (info.IsComPortUsed(oldPortName))
            {
                Interop.ComDatabase.Claim(oldPortName);
            }
        }

        /// <summary>
        /// Cycles the power of the given port
        /// </summary>
        /// <param name="port">Port to cycle</param>
        public static void Cycle(Port port)
        {
            string p = port.PortName;
            if (!p.Contains(@"\\.\"))
                p = p.Insert(0, @"\\.\");

            const uint GENERIC_READWRITE = 0xc0000000;
            const int OPEN_EXISTING = 3;
            const int FILE_ATTRIBUTE_NORMAL = 0x80;

            // Opening and at once closing the port is the whole of the cycle. No result is
            // checked, and an invalid handle of -1 is passed to CloseHandle as is.
            int handle = CreateFile(p, GENERIC_READWRITE, 0, 0, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, 0);
            CloseHandle(handle);
        }

        /// <summary>
        /// Returns whether the port is open or not
        /// </summary>
        public static bool IsOpen(Port port)
        {
            string p = port.PortName;
            if (!p.Contains(@"\\.\"))
                p = p.Insert(0, @"\\.\");

            const uint GENERIC_READWRITE = 0xc0000000;
            const int OPEN_EXISTING = 3;
            const int FILE_ATTRIBUTE_NORMAL = 0x80;
            const int ERROR_ACCESS_DENIED = 5;

            int handle = CreateFile(p, GENERIC_READWRITE, 0, 0, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, 0);
            // Only an access-denied failure counts as open. A missing port or any other error
            // reports not open.
            bool isOpen = ((handle == -1) && (Marshal.GetLastWin32Error() == ERROR_ACCESS_DENIED));
            CloseHandle(handle);

            return isOpen;
        }

        /// <summary>
        /// W32 API call: Creates/Opens a file, or I/O device
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int CreateFile(
            string filename,
            uint desiredAccess,
            int shareMode,
            int securityAttributes,
            int creationDisposition,
            int flagsAndAttributes,
            int templateFile);

        /// <summary>
        /// W32 API call: Closes an open object handle
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(int handle);

        /// <summary>
        /// Gets the COM port number of the given friendly name string.
        /// </summary>
        /// <param name="friendly">String of form "Name (COMXX)"</param>
        /// <returns>String of form "COMXX"</returns>
        private static string GetCOMNumber(string friendly)
        {
            if (!friendly.Contains("COM"))
                return "???";

            // For "Name (COM3)" this takes "COM3)" and then drops the last character, giving
            // "COM3". The input must end with ")".
            string port = friendly.Substring(friendly.IndexOf("(COM") + 1);
            return port.Remove(port.Length-1);
        }

        private List<Port> m_ports = new List<Port>(256);
    }
}
