// Stand-in for the Photon Unity client: the peer. It talks to the game server stand-in over TCP on this
// machine (StandInSettings.Host, whatever host the address names) and hands responses, events and status
// changes to its Listener only inside Service(), which the game calls each frame. What a connection that was
// replaced or closed still delivers is dropped. While it awaits the server, the engine stand-in's frames wait.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace Photon
{
    public class PhotonPeer
    {
        private readonly ConcurrentQueue<Action> incoming = new ConcurrentQueue<Action>();
        private readonly ConcurrentQueue<long> sentAt = new ConcurrentQueue<long>();
        private TcpClient client;
        private NetworkStream stream;
        private int connection, awaited;

        public IPhotonPeerListener Listener { get; set; }
        public bool IsConnected { get; private set; }
        public bool IsMessageQueueRunning = true;
        public int RoundTripTime { get; private set; }
        public string LastDebugError { get; private set; }

        /// <summary>Starts connecting to "host[:port]"; StatusCode.Connect or ExceptionOnConnect follows in Service().</summary>
        public bool Connect(string serverAddress)
        {
            Disconnect();
            int port = StandInSettings.PhotonPort;
            string address = serverAddress ?? string.Empty;
            int colon = address.LastIndexOf(':');
            // Photon connects to the host the address names; this stub keeps only the port after
            // the last colon that follows any ']', and always dials StandInSettings.Host. A port
            // that does not parse becomes 0, since int.TryParse sets its out value to 0 on
            // failure.
            if (colon > address.LastIndexOf(']'))
            {
                int.TryParse(address.Substring(colon + 1), out port);
            }
            var tcp = new TcpClient();
            client = tcp;
            sentAt.Clear();
            int current = ++connection;
            Await();
            new Thread(() => Run(tcp, port, current)) { IsBackground = true }.Start();
            return true;
        }

        public void Disconnect()
        {
            var tcp = client;
            client = null;
            stream = null;
            IsConnected = false;
            if (tcp != null)
            {
                tcp.Close();
                ArrivedAll();
                Deliver(connection, () => Status(StatusCode.Disconnect));
            }
        }

        public bool OpCustom(byte operationCode, Dictionary<byte, object> parameters)
        {
            var s = stream;
            if (s == null)
            {
                return false;
            }
            try
            {
                Await();
                sentAt.Enqueue(Stopwatch.GetTimestamp());
                // Photon's OpCustom only queues the operation until Service sends it; this stub
                // writes it to the socket at once.
                Protocol.WriteMessage(s, Protocol.Request, operationCode, parameters);
                return true;
            }
            catch (Exception e)
            {
                Arrived();
                LastDebugError = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Unlike Photon's Service, which also sends queued operations, this one only runs the
        /// callbacks queued so far, and only while IsMessageQueueRunning is true.
        /// </summary>
        public void Service()
        {
            Action action;
            while (IsMessageQueueRunning && incoming.TryDequeue(out action))
            {
                action();
            }
        }

        private void Run(TcpClient tcp, int port, int current)
        {
            NetworkStream s;
            try
            {
                tcp.Connect(StandInSettings.Host, port);
                s = tcp.GetStream();
            }
            catch (Exception e)
            {
                if (client == tcp)
                {
                    client = null;
                    LastDebugError = e.Message;
                    Deliver(current, () => Status(StatusCode.ExceptionOnConnect));
                    Arrived();
                }
                return;
            }
            if (client != tcp)
            {
                return;
            }
            stream = s;
            Deliver(current, () => Status(StatusCode.Connect));
            Arrived();
            try
            {
                object[] message;
                while ((message = Protocol.ReadMessage(s)) != null)
                {
                    Receive(message, current);
                }
                LastDebugError = "Connection closed by the server";
            }
            catch (Exception e)
            {
                LastDebugError = e.Message;
            }
            if (client == tcp)
            {
                client = null;
                stream = null;
                tcp.Close();
                ArrivedAll();
                Deliver(current, () => Status(StatusCode.Disconnect));
            }
        }

        private void Deliver(int from, Action action)
        {
            incoming.Enqueue(() => { if (from == connection) action(); });
        }

        private void Await()
        {
            Interlocked.Increment(ref awaited);
            UnityEngine.EngineHost.BeginPending();
        }

        private void Arrived()
        {
            if (Interlocked.Decrement(ref awaited) < 0)
            {
                Interlocked.Increment(ref awaited);
                return;
            }
            UnityEngine.EngineHost.EndPending(() => { });
        }

        private void ArrivedAll()
        {
            while (Volatile.Read(ref awaited) > 0)
            {
                Arrived();
            }
        }

        private void Receive(object[] message, int current)
        {
            if ((byte)message[0] == Protocol.Response)
            {
                long start;
                if (sentAt.TryDequeue(out start))
                {
                    RoundTripTime = (int)((Stopwatch.GetTimestamp() - start) * 1000 / Stopwatch.Frequency);
                }
                var response = new OperationResponse
                {
                    OperationCode = (byte)message[1],
                    ReturnCode = (short)message[2],
                    DebugMessage = (string)message[3],
                    Parameters = (Dictionary<byte, object>)message[4] ?? new Dictionary<byte, object>()
                };
                Deliver(current, () => { if (Listener != null) Listener.OnOperationResponse(response); });
                Arrived();
            }
            else if ((byte)message[0] == Protocol.Event)
            {
                var eventData = new EventData { Code = (byte)message[1], Parameters = (Dictionary<byte, object>)message[2] ?? new Dictionary<byte, object>() };
                Deliver(current, () => { if (Listener != null) Listener.OnEvent(eventData); });
            }
        }

        private void Status(StatusCode statusCode)
        {
            IsConnected = statusCode == StatusCode.Connect;
            if (Listener != null)
            {
                Listener.OnStatusChanged(statusCode);
            }
        }
    }
}
