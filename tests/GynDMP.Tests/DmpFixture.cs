using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace GynDMP.Tests
{
    /// <summary>The stand-in DMP server, started in-process on a free loopback port for the "dmp" collection.</summary>
    public sealed class DmpFixture : IDisposable
    {
        private static int lastInsc;
        private readonly DmpServer.DmpListener server;

        public string Url { get; }

        public DmpFixture()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so the server can bind
            // it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/dmp/";
            server = new DmpServer.DmpListener(Url);
            server.Start();
        }

        public static string Settings
        {
            get { return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.ini")); }
        }

        public GynDMPClient NewClient(bool useCPS = false, DMPRunMode_Enum runMode = DMPRunMode_Enum.dmpRunMode_Test)
        {
            return new GynDMPClient(Url, runMode, Settings, useCPS, null);
        }

        /// <summary>A fresh INS-C (22 digits) for each call.</summary>
        public static string NewInsc()
        {
            // 4 + 10 + 8 digits make 22; the first call on 1 March at 10:30:00 gives 2770
            // 0301103000 00000001. Interlocked keeps parallel calls distinct.
            return "2770" + DateTime.Now.ToString("MMddHHmmss") + System.Threading.Interlocked.Increment(ref lastInsc).ToString("D8");
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    [CollectionDefinition("dmp")]
    public class DmpCollection : ICollectionFixture<DmpFixture>
    {
    }
}
