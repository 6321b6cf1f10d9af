/*
 * Wraps an IOCP TCP server and logs each accept and disconnect to the console with its sid;
 * Program calls Init, then Start.
 */
using System;
using System.Net;
using MLZZF_Net5.IOCP.Tcp_Server;
namespace RemoteServer.Servers
{
    class MyServer
    {
        /*---------------------------------Private Feild----------------------------------*/
        IOCP_TCP_Server m_iOCP_TCP_Server;
        /*---------------------------------Public Method----------------------------------*/
        public MyServer(int maxConnections, int bufferSize, IPEndPoint iPEndPoint)
        {
            // Max connections and buffer size pass straight through; the handlers are attached
            // here, so they exist before Init or Start can run.
            m_iOCP_TCP_Server = new IOCP_TCP_Server(maxConnections, bufferSize, iPEndPoint);
            //绑定连接与断开方法
            m_iOCP_TCP_Server.onAccept += (sid) => { Console.WriteLine(sid + "---Enter!"); };
            m_iOCP_TCP_Server.onDisconnect += (sid) => { Console.WriteLine(sid + "---Out!"); };
        }

        public void Init()
        {
            m_iOCP_TCP_Server.Init();
        }
        public void Start()
        {
            m_iOCP_TCP_Server.Start();
            // Printed only after Start returns.
            Console.WriteLine("TcpServer is Start!");
        }
    }
}
