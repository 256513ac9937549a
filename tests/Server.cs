/*
 * Wraps the stub web server for tests. Construction picks a free loopback port and starts
 * listening on it, Address is that prefix ending in a slash, and Dispose stops the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    // The stubs/Web server, started in the test process on a free 127.0.0.1 port.
    public sealed class Server : IDisposable
    {
        private readonly HttpListener listener;

        public Server()
        {
            this.Address = "http://127.0.0.1:" + FreePort() + "/";
            this.listener = Web.Program.Start(this.Address);
        }

        public string Address { get; private set; }

        public static int FreePort()
        {
            // Port 0 lets the system choose an unused port, which is read back and released at
            // once.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            this.listener.Stop();
        }
    }
}
