using System;
using System.Runtime.InteropServices;

namespace Norrotec.Interop
{
    /// <summary>
    /// Manages device notifications for USB serial (COM) devices.
    /// </summary>
    internal static class DeviceNotification
    {
        // NOTE: bool CALLBACK is windows-speak for bool (i.e. there is no callback function involved in this solution at all).
        //https://msdn.microsoft.com/en-us/library/windows/desktop/aa363431(v=vs.85).aspx

        /// <summary>
        /// FTDI device interface id, see FTDIMR1_1.pdf/InstallHelperAPI_App_Note.pdf manual.
        /// </summary>
        private static readonly Guid GuidDevinterfaceFTDIDevice = new Guid("219D0508-57A8-4FF5-97A1-BD86587C6C7E");

        /// <summary>
        /// RegisterDeviceNotification registers the device or type of device for which a window will receive notifications.
        /// </summary>
        [DllImport(
            "user32.dll", SetLastError = true, 
            CallingConvention = CallingConvention.Winapi, 
            CharSet = CharSet.Auto
        )]
        // IntPtr is window handle.
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        /// <summary>
        /// UnregisterDeviceNotification function from user32.dll that closes the specified device notification handle.
        /// <see href="http://msdn.microsoft.com/library/default.asp?url=/library/en-us/winui/winui/windowsuserinterface/windowing/devicenotifications/deviceeventsnotifications/unregisterdevicenotification.asp"/>
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// DEV_BROADCAST_DEVICEINTERFACE structure that contains information about a class of devices. 
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DevBroadcastDeviceinterface
        {
            internal int Size;
            internal int DeviceType;
            internal int Reserved;
            internal Guid ClassGuid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            internal string Name;

            /// <summary>
            /// Returns a string (hash) representation of the object.
            /// </summary>
            /// <returns>string representation</returns>
            public override string ToString()
            {
                // This outputs: {86E0D1E0-8089-11D0-9CE4-08003E301F73}THE_PATH - but, it's a bit meaningless?
                // Good for use with a hash to find the record.
                return ClassGuid + "###" + Name;
            }
        } // end of type DevBROADCAST_DEVICEINTERFACE

        /// <summary>
        /// notificationHandle contains the handle required to remove the device notification.
        /// </summary>
        private static IntPtr notificationHandle;

        #region Constants used.

        /// <summary>
        /// Notifies an application that a device has been inserted (DEV_BROADCAST_DEVICEINTERFACE).
        /// <see href="MSDN.microsoft.com/library/default.asp?url=/library/en-us/winui/winui/windowsuserinterface/windowing/windowmessages/wmdevicechange.asp"/>
        /// </summary>
        public const int WM_DEVICECHANGE = 537;  // device change event (see msdn link above)
        
        /// <summary>
        /// WM_WININICHANGE: When you send this message, use the SendMessageTimeout function and set its uFlags parameter to 
        /// SMTO_ABORTIFHUNG. This ensures that the sender will not remain blocked if an application fails to respond. 
        /// </summary>
        public const int WM_WININICHANGE = 0x001A;

        // Tells all applications that a WM_SETTINGCHANGE message was sent.
        // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/winui/winui/windowsuserinterface/windowing/windowreference/windowmessages/wm_settingchange.asp
        public const int WM_SETTINGCHANGE = 0x001A;

        /// <summary>
        /// Used to identify which device changed (i.e. Use appropriate registry keys).
        /// See http://msdn2.microsoft.com/en-us/library/aa363211.aspx
        /// </summary>
        public const int DBT_DEVICEARRIVAL = 0x8000;              // a device or piece of media has been inserted and is now available
        public const int DBT_DEVICEREMOVEPENDING = 0x8003;        // about to remove, still available
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;       //  device or piece of media has been removed

        /// <summary>
        /// Indicated that a device(s) have either been attached or removed.
        /// This is the message that we need to respond to. For whatever reason, at the time
        /// Windows sends the device DBT_DEVICEARRIVAL and DBT_DEVICEREMOVECOMPLETE, the correct
        /// registry keys are NOT YET SET UP. This message comes AFTER these events. For surprise
        /// removals (i.e. someone unplugs a module), the message is generated after the device
        /// has been removed (i.e. registry keys are correct). If someone plugs in the device,
        /// we have to wait for a little while for the keys to get set up.
        ///
        /// The symptom of messing this up is the application can't open the Com ports for the device.
        /// </summary>
        public const int DBT_DEVNODES_CHANGED = 0x0007;

        public const int DBT_DEVTYP_DEVICEINTERFACE = 0x0005;     // device interface class
        #endregion

        // CALLER is responsible for setting this up, because there's no corresponding WM_CREATE we can use to register for notifications
        public static void Register(IntPtr windowHandle)
        {
            var devBroadcastDeviceinterface = new DevBroadcastDeviceinterface
            {
                DeviceType = DBT_DEVTYP_DEVICEINTERFACE,
                Reserved = 0,
                ClassGuid = GuidDevinterfaceFTDIDevice,
                Name = string.Empty
            };

            // Size must be set from the marshalled layout, including the 255-char Name, before
            // copying, because RegisterDeviceNotification checks dbcc_size.
            devBroadcastDeviceinterface.Size = Marshal.SizeOf(devBroadcastDeviceinterface);

            // allocate memory for the devbroadcast object structure
            var devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(devBroadcastDeviceinterface.Size);

            // Copy the managed object to an unmanaged block of memory, so we can use it as a paramter of PInvoke.
            Marshal.StructureToPtr(devBroadcastDeviceinterface, devBroadcastDeviceInterfaceBuffer, true);

            //registers for status change notifications
            notificationHandle = RegisterDeviceNotification(windowHandle, devBroadcastDeviceInterfaceBuffer, 0);
            Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
        }

        /// <summary>
        /// Uses the single static handle, so only the latest Register call can be undone. Calling
        /// Register twice overwrites the earlier handle.
        /// </summary>
        public static void Unregister()
        {
            // Pass the device notification handle back to Windows to cease receiving notifications.
            UnregisterDeviceNotification(notificationHandle);
        }
    } // end of class DeviceNotification

}
