using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using APPRN_SamplePg;
using Xunit;

// The native library holds one connection, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace APPRN.Tests
{
    /// <summary>
    /// Runs stubs/printer.py on a free loopback port, opens the facade on it by LAN unless told
    /// otherwise, and at the end closes the facade and ends the process by its id.
    /// </summary>
    sealed class StandInPrinter : IDisposable
    {
        public readonly int Port;
        public readonly string Out = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
        readonly Process process;

        public StandInPrinter(bool open = true, params string[] flags)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var info = new ProcessStartInfo("python3") { ArgumentList = { Path.Combine(Stubs, "printer.py"), Port.ToString(), Out } };
            foreach (var flag in flags)
                info.ArgumentList.Add(flag);
            process = Process.Start(info);
            for (int i = 0; i < 100 && !File.Exists(Out); i++)
                Thread.Sleep(50);
            if (open)
                Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrinterOpen(APPRNPAPI._IF_LAN, "127.0.0.1", Port, 8, 0, 0));
        }

        public static string Stubs
        {
            get
            {
                var dir = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "stubs", "printer.py")))
                    dir = Path.GetDirectoryName(dir);
                return Path.Combine(dir, "stubs");
            }
        }

        /// <summary>
        /// What the printer received, as Latin-1 text; a status request first makes sure it has
        /// all that was sent before.
        /// </summary>
        public string Received()
        {
            APPRNPAPI.GetPrinterCurrentStatus();
            return Encoding.Latin1.GetString(File.ReadAllBytes(Out));
        }

        public void Dispose()
        {
            APPRNPAPI.PrinterClose();
            process.Kill();
            process.WaitForExit();
            File.Delete(Out);
        }
    }
}
