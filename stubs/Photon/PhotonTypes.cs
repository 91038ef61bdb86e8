// Stand-in for the Photon Unity client: the messages and callbacks a Photon peer hands to its listener.
using System.Collections.Generic;

namespace Photon
{
    /// <summary>
    /// These members are numbered 0 to 3 here. In the Photon client they are numbered in the
    /// thousands (Connect is 1024), so raw numbers must not be mixed with these.
    /// </summary>
    public enum StatusCode
    {
        Connect,
        Disconnect,
        ExceptionOnConnect,
        // The peer's incoming queue grows long; the connection stays up.
        QueueIncomingReliableWarning
    }

    public interface IPhotonPeerListener
    {
        void OnOperationResponse(OperationResponse operationResponse);
        void OnEvent(EventData eventData);
        void OnStatusChanged(StatusCode statusCode);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }
}
