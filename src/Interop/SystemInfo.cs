using System.Security.Principal;

namespace Norrotec.Interop
{
    /// <summary>
    /// Returns windows system information.
    /// </summary>
    internal class SystemInfo
    {
        /// <summary>
        /// IsInRole method queries if the current windows user is in the Administrator role.
        /// </summary>
        public static bool IsAdministrator()
        {
            var id = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(id);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
