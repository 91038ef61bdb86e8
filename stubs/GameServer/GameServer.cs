// Stand-in for the game's server: a Photon endpoint (the wire format of stubs/Photon/Protocol.cs) that answers
// each custom operation through one handler of Handlers.Table, pushes events to the connected peers, and an
// HTTP endpoint for the login server (LoginServer.cs). Both listen on StandInSettings.Host (127.0.0.1) only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common.Operations;
using Photon;

namespace GameServerStandIn
{
    /// <summary>Computes an operation's answer (return code, parameters) from its request and the server's state.</summary>
    public delegate OperationResponse OperationHandler(Dictionary<byte, object> request, ServerState state);

    public class GameServer
    {
        private readonly List<TcpClient> peers = new List<TcpClient>();
        private TcpListener listener;
        private LoginServer loginServer;
        private Timer endsTimer;
        private int endsCheckedUntil;

        public GameServer(string dataFile = null)
        {
            State = ServerState.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "ServerData.json"));
            State.PushEvent = PushEvent;
            Handlers = GameServerStandIn.Handlers.Table();
        }

        public ServerState State { get; private set; }
        public Dictionary<CustomOperationCode, OperationHandler> Handlers { get; private set; }
        public int PhotonPort { get; private set; }
        public int HttpPort { get; private set; }

        /// <summary>The address the login server hands out for Photon ("host:port").</summary>
        public string PhotonAddress
        {
            get { return StandInSettings.Host + ":" + PhotonPort; }
        }

        /// <summary>Listens on StandInSettings.Host; port 0 takes any free port. Points StandInSettings at the ports.</summary>
        public void Start(int photonPort = 0, int httpPort = 0)
        {
            listener = new TcpListener(IPAddress.Parse(StandInSettings.Host), photonPort);
            listener.Start();
            PhotonPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
            loginServer = new LoginServer(this);
            HttpPort = loginServer.Start(httpPort);
            StandInSettings.PhotonPort = PhotonPort;
            StandInSettings.HttpPort = HttpPort;
            endsCheckedUntil = GameServerStandIn.Handlers.Now();
            endsTimer = new Timer(_ => PushEnded(), null, 250, 250);
        }

        // Pushes the events of the trainings and rests that ended since the last look.
        private void PushEnded()
        {
            lock (State)
            {
                int now = GameServerStandIn.Handlers.Now();
                TrainingHandlers.PushEnded(State, endsCheckedUntil, now);
                endsCheckedUntil = now;
            }
        }

        public void Stop()
        {
            endsTimer.Dispose();
            listener.Stop();
            loginServer.Stop();
            DropConnections();
        }

        /// <summary>Closes every peer's connection, as a lost network would.</summary>
        public void DropConnections()
        {
            lock (peers)
            {
                peers.ForEach(peer => peer.Close());
                peers.Clear();
            }
        }

        public void PushEvent(byte eventCode, Dictionary<byte, object> parameters)
        {
            lock (peers)
            {
                foreach (var peer in peers)
                {
                    try
                    {
                        lock (peer)
                        {
                            Protocol.WriteMessage(peer.GetStream(), Protocol.Event, eventCode, parameters);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>Answers one operation: its handler's response, or InvalidOperation / InternalServerError.</summary>
        public OperationResponse Handle(byte operationCode, Dictionary<byte, object> request)
        {
            OperationHandler handler;
            OperationResponse response;
            if (!Handlers.TryGetValue((CustomOperationCode)operationCode, out handler))
            {
                response = new OperationResponse { ReturnCode = (short)CustomErrorCode.InvalidOperation, DebugMessage = "No handler for operation " + operationCode };
            }
            else
            {
                try
                {
                    lock (State)
                    {
                        var changes = new Changes(State);
                        response = handler(request ?? new Dictionary<byte, object>(), State);
                        if (response.ReturnCode == 0)
                        {
                            changes.AddTo(State, response.Parameters);
                        }
                    }
                }
                catch (Exception e)
                {
                    response = new OperationResponse { ReturnCode = (short)CustomErrorCode.InternalServerError, DebugMessage = e.Message };
                }
            }
            response.OperationCode = operationCode;
            return response;
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var peer = listener.AcceptTcpClient();
                    lock (peers)
                    {
                        peers.Add(peer);
                    }
                    new Thread(() => Serve(peer)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient peer)
        {
            try
            {
                var stream = peer.GetStream();
                object[] message;
                while ((message = Protocol.ReadMessage(stream)) != null)
                {
                    if ((byte)message[0] != Protocol.Request)
                    {
                        continue;
                    }
                    var response = Handle((byte)message[1], (Dictionary<byte, object>)message[2]);
                    lock (peer)
                    {
                        Protocol.WriteMessage(stream, Protocol.Response, response.OperationCode, response.ReturnCode, response.DebugMessage, response.Parameters);
                    }
                }
            }
            catch (Exception)
            {
                // the peer went away
            }
            lock (peers)
            {
                peers.Remove(peer);
            }
            peer.Close();
        }
    }
}
