using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace Norrotec.Interop
{
    /// <summary>
    /// Wrapper for platform invoke calls into SetupDi.dll.
    /// See http://msdn2.microsoft.com/en-us/library/ms790281.aspx.
    /// <seealso cref="http://msdn2.microsoft.com/en-us/library/ms790281.aspx"/>
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class SetupDi
    {
        #region Constants, enums, structures...
        /// <summary>
        /// Constants used in this wrapper class.
        /// </summary>
        private static readonly IntPtr INVALID_HANDLE = new IntPtr(-1); // Handle to Device Information Set

        /// <summary>
        /// Device interface class GUID for COM ports (GUID_DEVINTERFACE_COMPORT).
        /// </summary>
        public const string ComPortGuid = "{86E0D1E0-8089-11D0-9CE4-08003E301F73}";

        /// <summary>
        /// Device registry property codes 
        /// (Code Page - Windows 2000/XP: SetupAPI.h).
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public enum RegistryProperty : uint
        {
            SPDRP_DEVICEDESC = 0X00000000,
            SPDRP_HARDWAREID = 0X00000001,
            SPDRP_COMPATIBLEIDS = 0X00000002,
            SPDRP_UNUSED0 = 0X00000003,
            SPDRP_SERVICE = 0X00000004,
            SPDRP_UNUSED1 = 0X00000005,
            SPDRP_UNUSED2 = 0X00000006,
            SPDRP_CLASS = 0X00000007,
            SPDRP_CLASSGUID = 0X00000008,
            SPDRP_DRIVER = 0X00000009,
            SPDRP_CONFIGFLAGS = 0X0000000A,
            SPDRP_MFG = 0X0000000B,
            SPDRP_FRIENDLYNAME = 0X0000000C,
            SPDRP_LOCATION_INFO = 0X0000000D,
            SPDRP_PHYS_DEV_OBJ_NAME = 0X0000000E,
            SPDRP_CAPABILITIES = 0X0000000F,
            SPDRP_UI_NUMBER = 0X00000010, //(UINT)            
            SPDRP_UPPERFILTERS = 0X00000011, //(Multi-String) Upper Filter drivers
            SPDRP_LOWERFILTERS = 0X00000012, //(Multi-String) Lower Filter drivers
            SPDRP_BUSTYPEGUID = 0X00000013,
            SPDRP_LEGACYBUSTYPE = 0X00000014,
            SPDRP_BUSNUMBER = 0X00000015,
            SPDRP_ENUMERATOR_NAME = 0X00000016,
            SPDRP_SECURITY = 0X00000017, //(non-Windows 2000/XP: Security Descriptor)
            SPDRP_SECURITY_SDS = 0X00000018, //(non-Windows 2000/XP: Security Descriptor String)
            SPDRP_DEVTYPE = 0X00000019, //(non-Windows 2000/XP)
            SPDRP_EXCLUSIVE = 0X0000001A, //(non-Windows 2000/XP)
            SPDRP_CHARACTERISTICS = 0X0000001B, //(non-Windows 2000/SP)
            SPDRP_ADDRESS = 0X0000001C, //(UINT)
            SPDRP_UI_NUM_DESC_FMT = 0X0000001D, // (UINT)

            SPDRP_DEV_POWER_DATA = 0x0000001E,
            SPDRP_REMOVAL_POLICY = 0x0000001F, //(DWORD: HardwareRemovalPolicy)
            SPDRP_REMOVAL_POLICY_HW_DEF = 0x00000020, //(DWORD)
            SPDRP_REMOVAL_POLICY_OVERRIDE = 0x00000021, //(DWORD)
            SPDRP_INSTALL_STATE = 0x00000022,
            SPDRP_LOCATION_PATHS = 0x00000023,
            SPDRP_BASE_CONTAINERID = 0x00000024
        }

        /// <summary>
        /// Device storage registry codes, part of device driver 
        /// (Code Page - Windows 2000/XP: SetupAPI.h).
        /// </summary>
        [Flags]
        private enum DiDevKeySam : uint
        {
            KEY_QUERY_VALUE = (1 << 0),  // 0x0001
            KEY_SET_VALUE = (1 << 1),  // 0x0002
            KEY_CREATE_SUB_KEY = (1 << 2),  // 0x0004
            KEY_ENUMERATE_SUB_KEYS = (1 << 3),  // 0x0008
            KEY_NOTIFY = (1 << 4),  // 0x0010
            KEY_CREATE_LINK = (1 << 5),  // 0x0020
            KEY_WOW64_32KEY = (1 << 9),  // 0x0200
            KEY_WOW64_64KEY = (1 << 8),  // 0x0100
            KEY_WOW64_RES = (KEY_WOW64_32KEY | KEY_WOW64_64KEY),  // 0x300

            KEY_READ = (KEY_QUERY_VALUE | KEY_ENUMERATE_SUB_KEYS | KEY_NOTIFY),  // 0x0019
            KEY_WRITE = (KEY_SET_VALUE | KEY_CREATE_SUB_KEY)  // 0x0006
        }

        /// <summary>
        /// Device storage registry codes, part of device driver 
        /// (Code Page - Windows 2000/XP: SetupAPI.h).
        /// </summary>
        private enum DiDevKeyType : uint
        {
            DIREG_DEV = 0x00000001, // Open/Create/Delete device key
            DIREG_DRV = 0x00000002, // Open/Create/Delete driver key
            DIREG_BOTH = 0x00000004, // Delete both driver and device key            
        }

        /// <summary>
        /// Device class information set creation codes 
        /// (Code Page - Windows 2000/XP: SetupAPI.h).
        /// </summary>
        [Flags]
        private enum DiGetClassFlags : uint
        {
            DIGCF_DEFAULT = 0X00000001, // only valid with DIGCF_DEVICEINTERFACE
            DIGCF_PRESENT = 0X00000002,
            DIGCF_ALLCLASSES = 0X00000004,
            DIGCF_PROFILE = 0X00000008,
            DIGCF_DEVICEINTERFACE = 0X00000010,
        }

        /// <summary>
        /// Device installation function codes 
        /// (Code Page - Windows 2000/XP: SetupAPI.h).
        /// </summary>
        // ReSharper disable once InconsistentNaming
        private enum DiFunctionCode : uint
        {
            DIF_SELECTDEVICE = 0X00000001,
            DIF_INSTALLDEVICE = 0X00000002,
            DIF_ASSIGNRESOURCES = 0X00000003,
            DIF_PROPERTIES = 0X00000004,
            DIF_REMOVE = 0X00000005,
            DIF_FIRSTTIMESETUP = 0X00000006,
            DIF_FOUNDDEVICE = 0X00000007,
            DIF_SELECTCLASSDRIVERS = 0X00000008,
            DIF_VALIDATECLASSDRIVERS = 0X00000009,
            DIF_INSTALLCLASSDRIVERS = 0X0000000A,
            DIF_CALCDISKSPACE = 0X0000000B,
            DIF_DESTROYPRIVATEDATA = 0X0000000C,
            DIF_VALIDATEDRIVER = 0X0000000D,

            DIF_DETECT = 0X0000000F,
            DIF_INSTALLWIZARD = 0X00000010,
            DIF_DESTROYWIZARDDATA = 0X00000011,
            DIF_PROPERTYCHANGE = 0X00000012,
            DIF_ENABLECLASS = 0X00000013,
            DIF_DETECTVERIFY = 0X00000014,
            DIF_INSTALLDEVICEFILES = 0X00000015,
            DIF_UNREMOVE = 0X00000016,
            DIF_SELECTBESTCOMPATDRV = 0X00000017,
            DIF_ALLOW_INSTALL = 0X00000018,
            DIF_REGISTERDEVICE = 0X00000019,
            DIF_NEWDEVICEWIZARD_PRESELECT = 0X0000001A,
            DIF_NEWDEVICEWIZARD_SELECT = 0X0000001B,
            DIF_NEWDEVICEWIZARD_PREANALYZE = 0X0000001C,
            DIF_NEWDEVICEWIZARD_POSTANALYZE = 0X0000001D,
            DIF_NEWDEVICEWIZARD_FINISHINSTALL = 0X0000001E,
            DIF_UNUSED1 = 0X0000001F,
            DIF_INSTALLINTERFACES = 0X00000020,
            DIF_DETECTCANCEL = 0X00000021,
            DIF_REGISTER_COINSTALLERS = 0X00000022,
            DIF_ADDPROPERTYPAGE_ADVANCED = 0X00000023,
            DIF_ADDPROPERTYPAGE_BASIC = 0X00000024,
            DIF_RESERVED1 = 0X00000025,
            DIF_TROUBLESHOOTER = 0X00000026,
            DIF_POWERMESSAGEWAKE = 0X00000027,
            DIF_ADDREMOTEPROPERTYPAGE_ADVANCED = 0X00000028,
            DIF_UPDATEDRIVER_UI = 0X00000029,
            DIF_FINISHINSTALL_ACTION = 0X0000002A,

            DIF_RESERVED2 = 0X00000030,
        }

        /// <summary>
        /// Device state change scope codes.
        /// </summary>
        [Flags]
        private enum DiFlagScope : uint
        {
            DICS_GLOBAL = 1,
            DICS_CONFIGSPECIFIC = 2,
            DICS_CONFIGGENERAL = 4,
        }

        /// <summary>
        /// Device state change definition codes.
        /// </summary>
        private enum DiDeviceState
        {
            DICS_ENABLE = 1,
            DICS_DISABLE = 2,
            DICS_PROPCHANGE = 3,
            DICS_START = 4,
            DICS_STOP = 5
        }

        /// <summary>
        /// Device information structure (references a device information element
        /// in a device information set).
        /// (Code Page - Windows 2000/XP: SetupAPI.h).
        /// </summary>
        private struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid classGuid;
            public uint devInst;
            public IntPtr reserved;
        }

        /// <summary>
        /// Used as a parameter for SetupDiSetClassInstallParams, which sets
        /// parameters for an installation function or class installer.
        /// </summary>
        private struct SP_PROPCHANGE_PARAMS
        {
            public uint cbSize;
            public uint installFunction;     // i.e. DIF_PROPERTYCHANGE
            public uint stateChange;         // i.e. DICS_DISABLE
            public uint scope;               // i.e. DICS_FLAG_GLOBAL
            public uint hwProfile;           // 0 = this hw profile only            
        }
        #endregion

        #region SetupDi class methods.

        /// <summary>
        /// SetupDiGetClassDevs: get a handle to instance of this drive
		/// SetupDiGetClassDevsA returns a list of DEVICEs.
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// <seealso cref="http://msdn2.microsoft.com/en-us/library/ms792887.aspx"/>
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs(
            ref Guid classGuid,
            IntPtr Enumerator,
            IntPtr hwndParent,
            UInt32 flags
        );

        /// <summary>
        /// SetupDiDestroyDeviceInfoList: frees the memory a device information list uses 
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// <seealso cref="http://msdn2.microsoft.com/en-us/library/ms792841.aspx"/>
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern Boolean SetupDiDestroyDeviceInfoList(
            IntPtr DeviceInfoSet
        );

        /// <summary>
        /// SetupDiEnumDeviceInfo returns a SP_DEVINFO_DATA structure that specifies a device 
        /// information element in a device information set. Called before SetupDiGetDeviceRegistryProperty.
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// <seealso cref="http://msdn2.microsoft.com/en-us/library/ms791221.aspx"/>
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Boolean SetupDiEnumDeviceInfo(
            IntPtr hDevInfo,
            uint memberIndex,
            ref SP_DEVINFO_DATA deviceInfoData
        );

        /// <summary>
        /// SetupDiRemoveDevice: removes a device.
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// <seealso cref="http://msdn2.microsoft.com/en-us/library/ms791219.aspx"/>
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Boolean SetupDiRemoveDevice(
            IntPtr hDevInfo,
            ref SP_DEVINFO_DATA deviceInfoData
        );

        /// <summary>
        /// SetupDiGetDeviceRegistryProperty retrieves a specified Plug and Play device property.
        /// http://msdn2.microsoft.com/en-us/library/ms791206.aspx
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Boolean SetupDiGetDeviceRegistryProperty(
            IntPtr hDevInfo,
            ref SP_DEVINFO_DATA deviceInfoData,
            UInt32 property,
            out UInt32 propertyRegDataType,
            Byte[] propertyBuffer,
            UInt32 propertyBufferSize,
            out UInt32 requiredSize
        );

        /// <summary>
        /// SetupDiSetDeviceRegistryProperty sets a Plug and Play device property for a device.
        /// http://msdn2.microsoft.com/en-us/library/ms791209.aspx
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Boolean SetupDiSetDeviceRegistryProperty(
            IntPtr hDevInfo,
            ref SP_DEVINFO_DATA deviceInfoData,
            UInt32 property,
            Byte[] propertyBuffer,
            UInt32 propertyBufferSize
        );

        /// <summary>
        /// SetupDiOpenDevRegKey: returns a handle to a registry key. Just like
        /// RegOpenKeyEx when the hKey parameter is DIREG_DRV or DIREG_BOTH.
        /// http://msdn2.microsoft.com/en-us/library/ms791240.aspx
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiOpenDevRegKey(
            IntPtr hDeviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData,
            uint scope,
            uint hwProfile,
            uint parameterRegistryValueKind,
            uint samDesired
        );

        /// <summary>
        /// SetupDiGetDeviceInstanceId: retrieves the unique Plug and Play 
        /// device instance ID for a given device instance.
        /// http://msdn2.microsoft.com/en-us/library/ms792927.aspx
        /// (Code Page - Windows 2000/XP Setupapi.dll).
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Boolean SetupDiGetDeviceInstanceId(
            IntPtr hDeviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData,
            StringBuilder deviceInstanceId,
            uint deviceInstanceIdSize,
            out uint requiredSize
        );

        /// <summary>
        /// SetupDiSetClassInstallParams: sets or clears class install parameters for a device
        /// information set or a particular device information element.
        /// http://msdn2.microsoft.com/en-us/library/ms791193.aspx
        /// 
        /// Initially, the SP_CLASSINSTALL_HEADER structure must be followed 
        /// with the appropriate data structure. 
        /// http://msdn2.microsoft.com/en-us/library/ms791202.aspx   
        /// </summary>
        /// <param name="hDeviceInfoSet"></param>
        /// <param name="deviceInfoData"></param>
        /// <param name="classInstallParams"></param>
        /// <param name="classInstallParamsSize"></param>
        /// <returns></returns>
        [DllImport("setupapi.dll", EntryPoint = "SetupDiSetClassInstallParams", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Boolean SetupDiSetClassInstallParamsChange(
            IntPtr hDeviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData,
            ref SP_PROPCHANGE_PARAMS classInstallParams,
            UInt32 classInstallParamsSize
        );

        /// <summary>
        /// SetupDiChangeState is a helper function which propagates setting changes by
        /// setting the DICS_PROPCHANGE state for a device, performs those changed, and 
        /// calls CM_Reenumerate_DevNode if reenumeration needed.
        /// http://msdn2.microsoft.com/en-us/library/ms791262.aspx
        /// </summary>
        /// <param name="hDeviceInfoSet"></param>
        /// <param name="deviceInfoData"></param>
        /// <returns></returns>
        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern Boolean SetupDiChangeState(
            IntPtr hDeviceInfoSet,
            ref SP_DEVINFO_DATA deviceInfoData
        );

        /// <summary>
        /// Guid.Parse throws FormatException for a malformed string before any set is opened.
        /// </summary>
        public SetupDi(string guidString, bool presentOnly = false)
            : this(Guid.Parse(guidString), presentOnly)
        {
            // constructor work in the above constructor initializer list
        }

        private IntPtr m_devInfoSet = INVALID_HANDLE;

        /// <summary>
        /// SetupDi constructor.
        /// </summary>
        public SetupDi(Guid guid, bool presentOnly = false)
        {
            // Open an instance of this driver.
            m_devInfoSet = Open(guid, presentOnly);
        }

        /// <summary>
        /// Object destructor.
        /// </summary>
        ~SetupDi()
        {
            // The finalizer is the only place the instance's set is released; the static
            // operations open and close their own sets.
            Close(m_devInfoSet);
        }

        /// <summary>
        /// With presentOnly, the set holds only present devices of every class, because
        /// DIGCF_ALLCLASSES makes the GUID be ignored. Without it, the GUID is read as a device
        /// interface class and absent devices are included.
        /// </summary>
        private static IntPtr Open(Guid guid, bool presentOnly = false)
        {
            // Get a handle to an instance of the driver.
            var flags = (uint) (presentOnly ? (DiGetClassFlags.DIGCF_PRESENT | DiGetClassFlags.DIGCF_ALLCLASSES) : DiGetClassFlags.DIGCF_DEVICEINTERFACE);
            IntPtr devInfoSet = SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, flags);
            // SetupDiGetClassDevs reports failure as INVALID_HANDLE_VALUE (-1); the zero check is
            // extra caution. Either value means there is no set to enumerate, so construction
            // fails rather than leaving a handle that would need no destroy call.
            if ((devInfoSet == IntPtr.Zero) || (devInfoSet == INVALID_HANDLE))
                // error
                throw new Exception("SetupDiGetClassDevs(" + guid + ") failed.");
            return devInfoSet;
        }

        /// <summary>
        /// Destroys the set unless it holds the sentinel. Resetting the parameter changes only the
        /// local copy, so the caller's field still holds the old handle and a second Close on it
        /// would destroy it again.
        /// </summary>
        private static void Close(IntPtr devInfoSet)
        {
            if (devInfoSet == INVALID_HANDLE)
                return;
            SetupDiDestroyDeviceInfoList(devInfoSet);
            devInfoSet = INVALID_HANDLE;
        }

        /// <summary>
        /// Method for obtaining the SP_DEVINFO_DATA for a given handle and index.
        /// </summary>
        private static SP_DEVINFO_DATA GetDeviceInfoData(IntPtr devInfoSet, int index)
        {
            // Create SP_DEVINFO_DATA structure:
            // The caller must set DeviceInfoData.cbSize to sizeof(SP_DEVINFO_DATA).
            var deviceInfoData = new SP_DEVINFO_DATA()
            {
                cbSize = (uint) Marshal.SizeOf(default(SP_DEVINFO_DATA))
            };

            // SetupDiEnumDeviceInfo fails when index is at or past the end of the set, so an
            // out-of-range index turns into this exception instead of a zeroed structure.
            if (SetupDiEnumDeviceInfo(devInfoSet, (uint)index, ref deviceInfoData) == false)
                throw new Exception("Unable to retrieve specified devInfo Data");

            return deviceInfoData;
        }

        /// <summary>
        /// Returns an index given an instance id.
        /// </summary>
        public int GetIndexFromInstanceId(string instanceId)
        {
            return GetIndexFromInstanceId(m_devInfoSet, instanceId);
        }

        /// <summary>
        /// Linear search that fetches each instance ID in turn, so the cost is one enumeration plus
        /// one ID query per device tried. The first match wins; if no device matches, even in an
        /// empty set, the method throws instead of returning -1.
        /// </summary>
        private static int GetIndexFromInstanceId(IntPtr devInfoSet, string instanceId)
        {
            // Get the number of devices in the device info set.
            int numDevices = GetNumDevices(devInfoSet);

            // Search the device info set for the specified instance id.
            for (int i = 0; i < numDevices; i++)
            {
                // Match the strings, if the strings match, return the index.
                if (GetStringInstanceId(devInfoSet, i) == instanceId)
                {
                    // Return the device info data index.
                    return i;
                }
            }

            throw new Exception("Instance ID not found.");
        }

        public int GetNumDevices()
        {
            return GetNumDevices(m_devInfoSet);
        }

        /// <summary>
        /// Counts by enumerating until SetupDiEnumDeviceInfo returns false, because a set does not
        /// report its size. An empty set gives 0.
        /// </summary>
        private static int GetNumDevices(IntPtr devInfoSet)
        {
            // Setup device info data.
            var deviceInfoData = new SP_DEVINFO_DATA()
            {
                cbSize = (uint) Marshal.SizeOf(default(SP_DEVINFO_DATA))
            };

            int numDevices = 0;

            // The loop ends on any failure, not only on end of list, so an enumeration error gives
            // a short count.
            for (uint index = 0; SetupDiEnumDeviceInfo(devInfoSet, index, ref deviceInfoData); index++)
            {
                // Increment number of devices found in device information set.
                numDevices++;

                // Must re-set the size for the next loop.
                deviceInfoData.cbSize = (uint)Marshal.SizeOf(deviceInfoData);
            }

            return numDevices;
        }

        /// <summary>
        /// Returns true if the given COM port is already used by any COM port in the system.
        /// </summary>
        public bool IsComPortUsed(string comPort)
        {
            return IsComPortUsed(m_devInfoSet, comPort);
        }

        private static bool IsComPortUsed(IntPtr devInfoSet, string comPort)
        {
            int numDevices = GetNumDevices(devInfoSet);

            for (int i = 0; i < numDevices; i++)
            {
                // Get the device friendly name.
                var name = GetStringProperty(devInfoSet, i, RegistryProperty.SPDRP_FRIENDLYNAME);

                // Matches on the parenthesised port inside the friendly name, e.g. "USB Serial
                // Port (COM4)". The parentheses keep "COM1" from matching "(COM10)". A device with
                // no friendly name gives "" and never matches.
                if (name.Contains("(" + comPort + ")"))
                    return true;
            }

            return false;
        }

        public static void RemoveDevice(string guid, string instanceId)
        {
            RemoveDevice(Guid.Parse(guid), instanceId);
        }

        public static void RemoveDevice(Guid guid, string instanceId)
        {
            // Opens a fresh interface set, separate from any instance's set, so that the index
            // found below refers to this set.
            var devInfoSet = Open(guid);
            bool rv;

            try
            {
                int index = GetIndexFromInstanceId(devInfoSet, instanceId);
                var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

                rv = SetupDiRemoveDevice(devInfoSet, ref deviceInfoData);
            }
            finally
            {
                // Closed before the result is checked, and also when a lookup above throws, so
                // the set is never leaked.
                Close(devInfoSet);
            }

            if (!rv) throw new Exception("SetupDiRemoveDevice call failed.");
        }

        public static void UpdateDeviceName(string guid, string instanceId, string newName)
        {
            UpdateDeviceName(Guid.Parse(guid), instanceId, newName);
        }

        /// <summary>
        /// UpdateDeviceName is passed an instance id and a new name, and will change
        /// the friendly name of the the device.
        /// </summary>
        public static void UpdateDeviceName(Guid guid, string instanceId, string newName)
        {
            // Open an instance of this driver.
            var devInfoSet = Open(guid);

            try
            {
                // Get the device info index based on its instance id.
                int index = GetIndexFromInstanceId(devInfoSet, instanceId);
                var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

                // Friendly name, current PortName and description are all read before anything is
                // written, so the new friendly name is built from the old values.
                var friendlyName = GetStringProperty(devInfoSet, index, RegistryProperty.SPDRP_FRIENDLYNAME);
                var allocatedComPort = (string) GetRegistry(devInfoSet, index, "PortName", DiDevKeyType.DIREG_DEV);

                string updatedName;
                var deviceDesc = GetStringProperty(devInfoSet, index, RegistryProperty.SPDRP_DEVICEDESC);

                // If the current port appears in the friendly name, only that text is swapped, e.g.
                // "USB Serial Port (COM4)" with newName COM8 becomes "USB Serial Port (COM8)".
                // Otherwise the name is rebuilt from the description, or is just the port name if the
                // description is empty.
                if (friendlyName.Contains(allocatedComPort))
                    updatedName = friendlyName.Replace(allocatedComPort, newName);        // (COM4) becomes (COM8), for example.

                else if (deviceDesc != string.Empty)                                                  // no match found
                    updatedName = deviceDesc + " (" + newName + ")";                            // append new

                else // if device has no description, make the friendly name whatever the com port name is.
                    updatedName = newName;

                // The friendly name is written first and PortName second; neither call reports
                // failure, so a failed write is not detected here.
                SetStringProperty(devInfoSet, index, RegistryProperty.SPDRP_FRIENDLYNAME, updatedName); // Set it

                // Set the new port name.
                SetRegistry(
                    devInfoSet, 
                    index, 
                    "PortName", 
                    DiDevKeyType.DIREG_DEV, 
                    newName, 
                    RegistryValueKind.String
                );


                // See http://msdn.microsoft.com/en-us/library/ms791212.aspx

                // Setup class install parameters for next function.
                var changeParams = new SP_PROPCHANGE_PARAMS()
                {
                    cbSize = 8,
                    installFunction = (uint)DiFunctionCode.DIF_PROPERTYCHANGE,
                    scope = (uint)DiFlagScope.DICS_GLOBAL,
                    stateChange = (uint)DiDeviceState.DICS_PROPCHANGE     // 3: this is a property changed.         
                };

                // http://msdn2.microsoft.com/en-us/library/ms791193.aspx
                if (SetupDiSetClassInstallParamsChange(devInfoSet, ref deviceInfoData, ref changeParams, (uint)Marshal.SizeOf(changeParams)) == true)
                    SetupDiChangeState(devInfoSet, ref deviceInfoData);
            }
            finally
            {
                Close(devInfoSet);
            }
        }

        /// <summary>
        /// GetStringInstanceId method.
        /// Returns the Device Instance id, e.g.:
        /// USB\VID_0403&amp;PID_6001\Y153F6YO for the passed index.
        /// </summary>
        public string GetStringInstanceId(int index)
        {
            return GetStringInstanceId(m_devInfoSet, index);
        }

        /// <summary>
        /// Takes the raw set handle, so any caller holding a set can query it directly. A failed
        /// query, for example when the ID does not fit in 256 characters, gives "" rather than an
        /// exception.
        /// </summary>
        public static string GetStringInstanceId(IntPtr devInfoSet, int index)
        {
            var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

            var instanceId = new StringBuilder(256);

            uint requiredSize;

            // Retrieve the device instance id (e.g. USB\VID_0403&PID_6001\Y153F6YO)          
            if (SetupDiGetDeviceInstanceId(devInfoSet, ref deviceInfoData, instanceId, (uint)instanceId.Capacity, out requiredSize) == false)
                return string.Empty; // error - no instance id found - NO HARDWARE CONNECTED.

            return instanceId.ToString();
        }

        /// <summary>
        /// GetStringProperty method.
        /// The RegistryProperty enum specifies the device attribute to retrieve. 
        /// For the available SPDRP_xxx codes, See SetupAPI.h in Windows SDK Header files, OR
        /// http://msdn2.microsoft.com/en-us/library/ms791206.aspx for list of values.
        /// Returns the device description for the first device in the set (representing the device
        /// that's plugged in). Enumerates all devices. Device Class GUID must be passed in, this is really a class object.
        /// </summary>
        public string GetStringProperty(int index, RegistryProperty property)
        {
            return GetStringProperty(m_devInfoSet, index, property);
        }

        /// <summary>
        /// The buffer is 256 bytes, which holds at most 127 UTF-16 characters plus the terminator.
        /// If the property is longer the call fails and the method returns "", the same result as a
        /// missing property.
        /// </summary>
        private static string GetStringProperty(IntPtr devInfoSet, int index, RegistryProperty property)
        {
            var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

            // Setup upcoming call to SetupDiGetDeviceRegistryProperty()
            uint propRegDataType = 0;   // SPDRP data type (e.g. PortName might be REG_SZ are return what type?).
            var propBuffer = new Byte[256]; // Byte array to contain device information string in specified format.
            uint requiredSize = 0; // How big is the buffer needed for this query?

            if (SetupDiGetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, (uint)property, out propRegDataType, propBuffer, (uint)propBuffer.Length, out requiredSize) == false)
            {
                return string.Empty; // Returns "" if the property does not exist (e.g. PortName doesn't work if registry doesn't have it.
            }
            
            // NOTE - requiredSize is a byte count that includes the trailing null character.
            int strLength = (int)requiredSize - 2; // -2 => remove required trailing null char        
            return Encoding.Unicode.GetString(propBuffer, 0, strLength); // Returns friendlyName
        }

        public void SetStringProperty(int index, RegistryProperty property, string value)
        {
            SetStringProperty(m_devInfoSet, index, property, value);
        }

        private static void SetStringProperty(IntPtr devInfoSet, int index, RegistryProperty property, string value)
        {
            var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

            // The explicit "\0" is there because the property is stored as REG_SZ and the byte
            // count has to include the terminator, e.g. "COM8" becomes 10 bytes.
            var propBuffer = Encoding.Unicode.GetBytes(value + "\0");
            SetupDiSetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, (uint)property, propBuffer, (uint)propBuffer.Length);
        }

        /// <summary>
        /// GetDWordProperty method.
        /// The RegistryProperty enum specifies the device attribute to retrieve. 
        /// For the available SPDRP_xxx codes, See SetupAPI.h in Windows SDK Header files, OR
        /// http://msdn2.microsoft.com/en-us/library/ms791206.aspx for list of values.
        /// Returns the property for the first device in the set (representing the device
        /// that's plugged in). Enumerates all devices. Device Class GUID must be passed in, this is really a class object.
        /// </summary>
        public uint GetDWordProperty(int index, RegistryProperty property)
        {
            return GetDWordProperty(m_devInfoSet, index, property);
        }

        /// <summary>
        /// A 4-byte buffer fits only DWORD properties; larger ones make the call fail and return 0,
        /// which cannot be told apart from a stored 0.
        /// </summary>
        private static uint GetDWordProperty(IntPtr devInfoSet, int index, RegistryProperty property)
        {
            var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

            // Setup upcoming call to SetupDiGetDeviceRegistryProperty()
            uint propRegDataType = 0;          // SPDRP data type (e.g. PortName might be REG_SZ are return what type?).
            var propBuffer = new Byte[4];      // Byte array to contain device information string in specified format.
            uint requiredSize = 0;             // How big is the buffer needed for this query?

            if (SetupDiGetDeviceRegistryProperty(devInfoSet, ref deviceInfoData, (uint)property, out propRegDataType, propBuffer, (uint)propBuffer.Length, out requiredSize) == false)
            {
                return 0; // Returns 0 if the property does not exist
            }

            return BitConverter.ToUInt32(propBuffer, 0);
        }

        /// <summary>
        /// GetRegistry method.
        /// </summary>
        private static object GetRegistry(IntPtr devInfoSet, int index, string name, DiDevKeyType type)
        {
            var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

            IntPtr regHandle = SetupDiOpenDevRegKey(devInfoSet, ref deviceInfoData,
                (uint)DiFlagScope.DICS_GLOBAL, 0, (uint)type, (uint)(DiDevKeySam.KEY_READ));
            if (regHandle != INVALID_HANDLE)
            {
                // Get the registry key object from the handle.
                var regKey = RegistryKey.FromHandle(new SafeRegistryHandle(regHandle, true));
                // Get the value assosiated with the specified name.
                var value = regKey.GetValue(name);
                regKey.Close();

                return value ?? throw new NullReferenceException();
            }
            throw new ExternalException();
        }

        /// <summary>
        /// Any failure, including a missing value, a failed open, or a value that will not convert,
        /// gives defaultValue. A stored DWORD 0 reads as false and anything else as true.
        /// </summary>
        public bool GetBoolHWRegistry(int index, string name, bool defaultValue)
        {
            try
            {
                return Convert.ToBoolean(GetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DEV));
            }
            catch
            {
                return defaultValue;
            }
            
        }

        public uint GetDwordHWRegistry(int index, string name, uint defaultValue)
        {
            try
            {
                return Convert.ToUInt32(GetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DEV));
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Gives null both when the value is missing and when it is not binary.
        /// </summary>
        public byte[] GetBinaryHWRegistry(int index, string name)
        {
            try
            {
                return (byte[])GetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DEV);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A value that is not a string fails the cast and gives defaultValue.
        /// </summary>
        public string GetStringHWRegistry(int index, string name, string defaultValue)
        {
            try
            {
                return (string)GetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DEV);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Reads from the driver (software) key, DIREG_DRV, while the HW methods read from the
        /// device key.
        /// </summary>
        public string GetStringSWRegistry(int index, string name, string defaultValue)
        {
            try
            {
                return (string)GetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DRV);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// SetRegistry method.
        /// </summary>
        private static void SetRegistry(IntPtr devInfoSet, int index, string name, DiDevKeyType type, object value, RegistryValueKind kind)
        {
            var deviceInfoData = GetDeviceInfoData(devInfoSet, index);

            IntPtr regHandle = SetupDiOpenDevRegKey(devInfoSet, ref deviceInfoData,
                (uint)DiFlagScope.DICS_GLOBAL, 0, (uint)DiDevKeyType.DIREG_DEV, (uint)(DiDevKeySam.KEY_WRITE));
            if (regHandle != INVALID_HANDLE)
            {
                // Get registry key object from the handle.
                var regKey = RegistryKey.FromHandle(new SafeRegistryHandle(regHandle, true));
                regKey.SetValue(name, value, kind);
                regKey.Close();
            }
        }

        /// <summary>
        /// Sets the specified DWORD device instance registry value.
        /// </summary>
        public void SetDwordHWRegistry(int index, string name, uint value)
        {
            SetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DEV, value, RegistryValueKind.DWord);
        }

        /// <summary> 
        /// Sets the specified bool device instance registry value.
        /// </summary>
        public void SetBoolHWRegistry(int index, string name, Boolean value)
        {
            // Booleans are stored as DWORD 1 or 0, which GetBoolHWRegistry reads back.
            uint v = (uint)(value == true ? 1 : 0);
            SetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DEV, v, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Sets the specified binary device instance registry value.
        /// </summary>
        public void SetBinaryHWRegistry(int index, string name, byte[] data)
        {
            SetRegistry(m_devInfoSet, index, name, DiDevKeyType.DIREG_DEV, data, RegistryValueKind.Binary);
        }

        /// <summary>
        /// Gets the specified device instance key.
        /// </summary>
        public string GetHWRegistry(int index)
        {
            var deviceInfoData = GetDeviceInfoData(m_devInfoSet, index);

            IntPtr regHandle = SetupDiOpenDevRegKey(m_devInfoSet, ref deviceInfoData,
                (uint)DiFlagScope.DICS_GLOBAL, 0, (uint)DiDevKeyType.DIREG_DEV, (uint)(DiDevKeySam.KEY_READ));
            if (regHandle != INVALID_HANDLE)
            {
                // Get the registry key object from the handle.
                var regKey = RegistryKey.FromHandle(new SafeRegistryHandle(regHandle, true));
                string name = RegistryKeyInfo.GetKeyName(regKey);
                regKey.Close();

                return name;
            }

            return string.Empty;
        }
        #endregion
    }
}
