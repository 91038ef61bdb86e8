// Stand-in for the game's login server (HTTP on 127.0.0.1): server status, storage grids, live feed, log upload.
// The engine stand-in's web layer sends the game's *.example URLs here (StandInSettings.HttpPort).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Photon;

namespace GameServerStandIn
{
    public class LoginServer
    {
        private readonly GameServer server;
        private HttpListener http;

        public LoginServer(GameServer server)
        {
            this.server = server;
        }

        public int Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Parse(StandInSettings.Host), 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            http = new HttpListener();
            http.Prefixes.Add("http://" + StandInSettings.Host + ":" + port + "/");
            http.Start();
            new Thread(Listen) { IsBackground = true }.Start();
            return port;
        }

        public void Stop()
        {
            http.Close();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    var context = http.GetContext();
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try { Answer(context); }
                        catch (Exception) { } // the listener was closed, or the caller went away, while answering
                    });
                }
            }
            catch (Exception)
            {
                // the listener was closed
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var state = server.State;
            byte[] body;
            string type = "application/json";
            int status = 200;
            lock (state)
            {
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/Server/GetServerStatus":
                        body = Json(new Dictionary<string, object>
                        {
                            { "Status", state.Maintenance ? "Maintenance" : "Online" },
                            { "VersionStatus", "Ok" },
                            { "Host", server.PhotonAddress },
                            { "Servers", new List<string>() },
                            { "EstimateTime", state.MaintenanceEstimateTime }
                        });
                        break;
                    case "/Server/SyncStorage":
                        // SyncStorageResponse's DataMember codes: Updated 193, Deleted 194, Version 198.
                        int version;
                        bool current = int.TryParse(context.Request.QueryString["version"], out version) && version == state.StorageVersion;
                        body = Protocol.Serialize(new Dictionary<byte, object>
                        {
                            { 193, current ? new Dictionary<long, object>() : state.StorageGrids() },
                            { 194, new List<long>() },
                            { 198, state.StorageVersion }
                        });
                        type = "application/octet-stream";
                        break;
                    case "/Server/GetLiveFeed":
                        body = Encoding.UTF8.GetBytes(state.News.ToString(Formatting.None));
                        break;
                    case "/Log/UploadLog":
                        state.UploadedLogs.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                        body = Encoding.UTF8.GetBytes("OK");
                        type = "text/plain";
                        break;
                    default:
                        status = 404;
                        body = Encoding.UTF8.GetBytes("Not found");
                        type = "text/plain";
                        break;
                }
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static byte[] Json(object value)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
        }
    }
}
