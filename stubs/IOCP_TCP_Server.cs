// Stand-in for the maker's MLZZF_Net5 library, which is not shipped.
using System.Net;
using System.Net.Sockets;
using System.Threading;
namespace MLZZF_Net5.IOCP.Tcp_Server
{
    public class IOCP_TCP_Server
    {
        public delegate void args_1(int sid);
        public event args_1 onAccept, onDisconnect;
        SemaphoreSlim m_slots;
        int m_bufferSize, m_lastSid;
        IPEndPoint m_iPEndPoint;
        Socket m_listener;

        public IOCP_TCP_Server(int maxConnections, int bufferSize, IPEndPoint iPEndPoint)
        {
            m_slots = new SemaphoreSlim(maxConnections);
            m_bufferSize = bufferSize;
            m_iPEndPoint = iPEndPoint;
        }

        public void Init()
        {
            m_listener = new Socket(m_iPEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            m_listener.Bind(m_iPEndPoint);
        }

        public void Start()
        {
            m_listener.Listen();
            var e = new SocketAsyncEventArgs();
            e.Completed += (s, a) => { Accepted(a); Accept(a); };
            Accept(e);
        }

        // Takes a free slot, then accepts; loops on synchronous completions.
        void Accept(SocketAsyncEventArgs e)
        {
            for (; ; Accepted(e))
            {
                m_slots.Wait();
                e.AcceptSocket = null;
                if (m_listener.AcceptAsync(e)) return;
            }
        }

        void Accepted(SocketAsyncEventArgs e)
        {
            if (e.SocketError != SocketError.Success) { m_slots.Release(); return; }
            var r = new SocketAsyncEventArgs { AcceptSocket = e.AcceptSocket, UserToken = Interlocked.Increment(ref m_lastSid) };
            r.SetBuffer(new byte[m_bufferSize], 0, m_bufferSize);
            r.Completed += (s, a) => { if (Received(a)) Receive(a); };
            onAccept?.Invoke((int)r.UserToken);
            Receive(r);
        }

        // Reads into the client's buffer and drops it until the client leaves.
        void Receive(SocketAsyncEventArgs r)
        {
            while (!r.AcceptSocket.ReceiveAsync(r) && Received(r)) { }
        }

        bool Received(SocketAsyncEventArgs r)
        {
            if (r.SocketError == SocketError.Success && r.BytesTransferred > 0) return true;
            r.AcceptSocket.Close();
            onDisconnect?.Invoke((int)r.UserToken);
            m_slots.Release();
            return false;
        }
    }
}
