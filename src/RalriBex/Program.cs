using Norrotec.IO.Ports;
using Norrotec.RalriBex;
using System;
using System.Threading;
using System.Windows.Forms;


namespace Norrotec.RalriBex
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			// Check if we are updating
			if (args.Length > 1)
			{
				try
				{
					// We are removing a port due to bad versioning!
					if (args[0].ToLower().Equals("/remove"))
					{
						// Removes a port without opening the UI. Exit code 1 reports that the
						// removal ran.
						PortList.Remove(args[1], args[2]);
						return 1;
					}
					else
					if (args[0].ToLower().Equals("/update"))
					{
						MessageBox.Show("UPDATE\r\n" + args[1] + "\r\n" + args[2]);
							return -1;
					}
				}
				catch (Exception) { return -1; }
			}

			/* Check if we already exist */
			bool createdNew = true;
			// The named mutex allows one instance per session. A second launch only signals the
			// running one and returns 0.
			using (Mutex mutex = new Mutex(true, "SSL_RalriBex_PortManager_NET", out createdNew))
			{
				if (createdNew)
				{
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					Application.Run(new FormMain(args));
				}
				else
					ShowThyself.Set();
			}
			return 0;
		}

		// Signals the running instance to bring itself forward
		internal static EventWaitHandle ShowThyself = new EventWaitHandle(false, EventResetMode.ManualReset, "SSL_RalriBex_PortManager_NET_ShowThyself");
	}
}
