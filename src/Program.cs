/*
 * Builds the server on port 60000 of every local address, initializes and starts it, then blocks
 * reading console input.
 */
using System;
using System.Net;
using RemoteServer.Servers;
namespace RemoteServer
{
    class Program
    {
        static void Main(string[] args)
        {
            MyServer myServer = new MyServer(500, 1024, new IPEndPoint(IPAddress.Any, 60000));
            myServer.Init();
            myServer.Start();
            Console.Read();
        }
    }
}
