#region .NET Directives
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
#endregion

namespace Norrotec.Interop
{
    /// <summary>
    /// Advanced functionality for Windows forms.
    /// </summary>
    class AdvancedForms
    {
        /// <summary>
        /// W32 API call
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>
        /// W32 API call
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool AppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem);

        /// <summary>
        /// W32 API call
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InsertMenu(IntPtr hMenu, int uPosition, int uFlags, int uIDNewItem, string lpNewItem);

        public const int WM_SYSCOMMAND = 0x112;
        private const int MF_STRING = 0x00000000;
        /// <summary>
        /// Constant used in W32 API call to identify the About menu item command
        /// </summary>
        public const int SYSMENU_ABOUT_ID = 0x1;

        /// <summary>
        /// Adds an About menu item to the system menu of a Windows form.
        /// The item sends WM_SYSCOMMAND with SYSMENU_ABOUT_ID as its WParam.
        /// </summary>
        /// <param name="form"></param>
        /// <param name="text"></param>
        public static void AddToSystemMenu(Form form, string text)
        {
            IntPtr hMenu = GetSystemMenu(form.Handle, false);
            // The item is appended to the window's own system menu. The form must handle
            // WM_SYSCOMMAND with this id to react, and the return value is ignored.
            AppendMenu(hMenu, MF_STRING, SYSMENU_ABOUT_ID, text);
        }

        /// <summary>
        /// W32 API call
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        private const int BCM_FIRST = 0x1600;
        private const int BCM_SETSHIELD = BCM_FIRST + 0x000C;

        /// <summary>
        /// Adds a shield icon to a button.
        /// </summary>
        /// <param name="button">Button to modify.</param>
        public static void AddShieldToButton(Button button)
        {
            // Shield doesn't show up if auto style set
            button.FlatStyle = FlatStyle.System;
            // 0xFFFFFFFF is passed as a non-zero lParam, which turns the shield on.
            SendMessage(button.Handle, BCM_SETSHIELD, 0, 0xFFFFFFFF);
        }

    }
}
