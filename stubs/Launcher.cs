// Stand-in for Windows starting the program. Mono's own registry cannot wrap the handles that
// setupapi hands out (RegistryKey.FromHandle, RegistryKey.Handle), so the launcher routes
// Microsoft.Win32.Registry through Mono's Win32 registry API, which calls advapi32.dll (served by
// the stand-ins in stubs/native), and then runs the program in a fresh AppDomain, so that
// Application.ProductVersion is the program's own.
// Usage: mono Launcher.exe path/to/RalriBex.exe [arguments...]; returns the program's exit code.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace Stubs
{
    public class Launcher : MarshalByRefObject
    {
        /// <summary>
        /// Routes Microsoft.Win32.Registry of the calling AppDomain through advapi32.dll.
        /// </summary>
        public static void RouteRegistry()
        {
            Type win32 = typeof(RegistryKey).Assembly.GetType("Microsoft.Win32.Win32RegistryApi");
            FieldInfo api = typeof(RegistryKey).GetField("RegistryApi", BindingFlags.NonPublic | BindingFlags.Static);
            api.SetValue(null, Activator.CreateInstance(win32, true));
        }

        /// <summary>
        /// Called through a proxy, so the routing takes place in the program's AppDomain.
        /// </summary>
        public void RouteRegistryHere()
        {
            RouteRegistry();
        }

        static int Main(string[] args)
        {
            string program = Path.GetFullPath(args[0]);
            AppDomain domain = AppDomain.CreateDomain("RalriBex", null,
                new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(program) });
            Launcher here = (Launcher)domain.CreateInstanceFromAndUnwrap(typeof(Launcher).Assembly.Location, typeof(Launcher).FullName);
            here.RouteRegistryHere();
            return domain.ExecuteAssembly(program, args.Skip(1).ToArray());
        }
    }
}
