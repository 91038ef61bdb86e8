using System.Collections.Generic;

namespace Assets.Scripts.Tools.ServerStatus
{
    public enum VersionStatus
    {
        Ok,
        ForceUpdate
    }

    public enum ServerStatus
    {
        Online,
        Offline,
        Maintenance
    }

    /// <summary>The login server's answer to GetServerStatus: whether the game server is up, where, and whether this client may play.</summary>
    public class ClientServerInfoResponseDTO
    {
        public ServerStatus Status;
        public VersionStatus VersionStatus;
        public string Host;
        public List<string> Servers = new List<string>();
        public int EstimateTime;
    }
}
