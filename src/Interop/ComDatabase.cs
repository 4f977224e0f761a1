#region .NET Directives
using System;
using System.Runtime.InteropServices;
#endregion

namespace Norrotec.Interop
{
    class ComDatabase
    {
        private static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);

        enum ComDBReportType : uint
        {
            CDB_REPORT_BITS = 0x00000000,
            CDB_REPORT_BYTES = 0x00000001,
        };

        [DllImport(@"msports.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 ComDBOpen(out IntPtr comDB);
        [DllImport(@"msports.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 ComDBClose(IntPtr comDB);
        [DllImport(@"msports.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 ComDBReleasePort(IntPtr comDB, UInt32 comNumber);
        [DllImport(@"msports.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 ComDBClaimPort(IntPtr comDB, UInt32 comNumber, bool force, out bool forced);
        [DllImport(@"msports.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 ComDBGetCurrentPortUsage(IntPtr comDB, [MarshalAs(UnmanagedType.LPArray)] byte[] buffer, UInt32 bufferSize, UInt32 reportType, out UInt32 maxPortsReported);

        /// <summary>
        /// Retrieves the numeric COM port index from a port name.
        /// </summary>
        /// <param name="name">
        /// Name of port.
        /// </param>
        /// <returns>
        /// Index of port.
        /// </returns>
        private static int GetComIndex(string name)
        {
            // Port name must be in the format COMX (no leading zeros).
            return int.Parse(name.Replace("COM", ""));
        }

        /// <summary>
        /// Checks to see if a port is claimed according to the ComDB.
        /// </summary>
        /// <param name="name">
        /// Name of port (e.g. COM3).
        /// </param>
        /// <returns>
        /// True if port is claimed, false otherwise.
        /// </returns>
        public static bool IsClaimed(string name)
        {
            int port = GetComIndex(name);
            // Port numbers are 1 to 256, matching the 256-entry usage buffer read below, which is
            // indexed by number minus one.
            if ((port <= 0) || (port > 256))
                throw new Exception("Unsupported COM index: " + port.ToString());

            IntPtr comDB = INVALID_HANDLE;

            ComDBOpen(out comDB);
            if (comDB == INVALID_HANDLE)
                throw new Exception("Unable to access COMDB");
            
            byte[] usage = new byte[256];
            uint rc, maxReportPorts;

            // The byte report gives one byte per port, non-zero when in use. The database is
            // closed before rc is checked, so an error still releases the handle.
            rc = ComDBGetCurrentPortUsage(comDB, usage, (uint) usage.Length, (uint) ComDBReportType.CDB_REPORT_BYTES, out maxReportPorts);
            ComDBClose(comDB);
            
            if (rc != 0)
                throw new Exception("Unable to get COMDB port usage (rc = " + rc.ToString() + ")");

            return usage[port - 1] != 0;
        }

        /// <summary>
        /// Claims a port using the ComDB
        /// </summary>
        /// <param name="name">Name of port</param>
        public static void Claim(string name)
        {
            int port = GetComIndex(name);
            if ((port <= 0) || (port > 256))
                throw new Exception("Unsupported COM index: " + port.ToString());

            IntPtr comDB = INVALID_HANDLE;

            ComDBOpen(out comDB);
            if (comDB == INVALID_HANDLE)
                throw new Exception("Unable to access COMDB");
           
            bool forced;
            // Claiming is not forced, and its return code is ignored, so claiming an already
            // claimed port passes silently.
            ComDBClaimPort(comDB, (uint) port, false, out forced);
            ComDBClose(comDB);
        }

        /// <summary>
        /// Releases the given COM port in the ComDB.
        /// </summary>
        /// <param name="name">Port name to release.</param>
        public static void Release(string name)
        {
            int port = GetComIndex(name);
            if ((port <= 0) || (port > 256))
                throw new Exception("Unsupported COM index: " + port.ToString());

            IntPtr comDB = INVALID_HANDLE;

            ComDBOpen(out comDB);
            if (comDB == INVALID_HANDLE)
                throw new Exception("Unable to access COMDB");

            // The release return code is ignored, so releasing an unclaimed port raises no error.
            ComDBReleasePort(comDB, (uint) port);
            ComDBClose(comDB);
        }
    }
}
