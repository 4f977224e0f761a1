#region Using Directives

#region .NET Directives
using System;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;
#endregion

#endregion

namespace Norrotec.Interop
{
    /// <summary>
    /// Exposes additional properties of registry keys.
    /// </summary>
    class RegistryKeyInfo
    {
        private enum InfoClass : uint
        {
            KeyBasicInformation = 0,
            KeyNodeInformation = 1,
            KeyFullInformation = 2,
            KeyNameInformation = 3,
            KeyCachedInformation = 4,
            KeyFlagsInformation = 5,
            KeyVirtualizationInformation = 6,
            KeyHandleTagsInformation = 7,
            MaxKeyInfoClass = 8
        }

        private const uint NT_STATUS_SUCCESS = 0x00000000;   // NTDDK
        /// <summary>
        /// Name data is read from byte 40 on as UTF-16 text, up to the size the call reports.
        /// </summary>
        private const int NAME_OFFSET = 40;

        /// <summary>
        /// W32 API call
        /// </summary>
        [DllImport("ntdll.dll", CharSet = CharSet.Auto)]
        private static extern uint ZwQueryKey(IntPtr handle, InfoClass type, byte[] buffer, uint length, ref uint size); // NTDLL

        /// <summary>
        /// Retrieves the true name of the given key.
        /// </summary>
        /// <param name="key">Key whose name is to be retrieved.</param>
        /// <returns>True name of specified key.</returns>
        public static string GetKeyName(RegistryKey key)
        {
            string name = string.Empty;

            try
            {
                byte[] buffer = new byte[4096];
                uint len = 0;

                if (ZwQueryKey(key.Handle.DangerousGetHandle(), InfoClass.KeyNameInformation, buffer, (uint)buffer.Length, ref len) == NT_STATUS_SUCCESS)
                {
                    // A result no longer than the offset yields an empty string. Any exception
                    // also gives an empty string instead of propagating.
                    if (len > NAME_OFFSET)
                    {
                        name = UnicodeEncoding.Unicode.GetString(buffer, NAME_OFFSET, (int)len - NAME_OFFSET);
                    }
                }
            }
            catch
            {
                // Nothing to do
            }

            return name;
        }
    }
}
