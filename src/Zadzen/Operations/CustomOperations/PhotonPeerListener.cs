/*
 * Keeps a list of sent operations that await an answer, plus a table of event handlers keyed by
 * event code. SendOperation records each request the peer accepts. While Update pumps the peer,
 * OnOperationResponse takes the oldest waiting entry with the same code and calls its success or
 * fail callback. Entries are also failed when they pass the timeout, or when the status becomes
 * anything other than Connect or the reliable-queue warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Operations;
using Photon;

namespace Zadzen.Operations.CustomOperations
{
    /// <summary>
    /// Receives what the Photon peer delivers each frame: matches each operation response to the request waiting
    /// for it, hands events to their subscribers and status changes to Connection; fails requests that time out
    /// or whose connection is lost.
    /// </summary>
    public class PhotonPeerListener : Singleton<PhotonPeerListener>, IPhotonPeerListener
    {
        /// <summary>
        /// Compared with a strict greater-than, so a request 20.0 s old still waits and one 20.1 s
        /// old fails.
        /// </summary>
        public const double OperationTimeoutSeconds = 20;

        private class WaitingOperation
        {
            public byte Code;
            public Action<Dictionary<byte, object>> OnResponse;
            public FailCallback OnFail;
            public DateTime SentAt;
        }

        /// <summary>
        /// Kept in send order, which the response matching relies on.
        /// </summary>
        private readonly List<WaitingOperation> waiting = new List<WaitingOperation>();
        private readonly Dictionary<byte, Action<Dictionary<byte, object>>> eventSubscriptions = new Dictionary<byte, Action<Dictionary<byte, object>>>();

        public event Action<StatusCode> StatusChanged;

        public int OperationsWaitingResponse
        {
            get { return waiting.Count; }
        }

        public void SendOperation(byte code, Dictionary<byte, object> parameters, Action<Dictionary<byte, object>> onResponse, FailCallback onFail)
        {
            // OpCustom is only tried when connected, and a refused send fails at once with
            // ConnectionLost without ever entering the waiting list.
            if (!PhotonNetwork.connected || !PhotonNetwork.networkingPeer.OpCustom(code, parameters))
            {
                Zadzen.Logger.Log.e("[PhotonPeerListener] Not connected, operation " + code + " failed");
                if (onFail != null)
                {
                    onFail((short)CustomErrorCode.ConnectionLost);
                }
                return;
            }
            waiting.Add(new WaitingOperation { Code = code, OnResponse = onResponse, OnFail = onFail, SentAt = DateTime.UtcNow });
        }

        public void SendOperationsFailOnQueue()
        {
            // The copy lets FailWaiting remove entries from the list while looping over them.
            FailWaiting(waiting.ToList());
        }

        public void ResetOperationWaitingCounter()
        {
            // Drops every waiting entry without calling any fail callback; a response arriving
            // later is only logged as unexpected.
            waiting.Clear();
        }

        public void AddEventSubscription(CustomNetwork.CustomEventCode code, Action<Dictionary<byte, object>> handler)
        {
            Action<Dictionary<byte, object>> handlers;
            eventSubscriptions.TryGetValue((byte)code, out handlers);
            // A missing key gives null, and null plus the handler is just the handler. Adding the
            // same handler twice makes it run twice per event.
            eventSubscriptions[(byte)code] = handlers + handler;
        }

        private void Update()
        {
            PhotonNetwork.networkingPeer.Service();
            var now = DateTime.UtcNow;
            // Example: an entry sent at 12:00:00 and checked at 12:00:21 is 21 s old and fails.
            // ToList fixes the set before FailWaiting changes the list.
            FailWaiting(waiting.Where(operation => (now - operation.SentAt).TotalSeconds > OperationTimeoutSeconds).ToList());
        }

        private void FailWaiting(List<WaitingOperation> operations)
        {
            foreach (var operation in operations)
            {
                // Removed before its fail callback, so a late response to it is treated as one
                // nothing waits for.
                waiting.Remove(operation);
                Zadzen.Logger.Log.e("[PhotonPeerListener] Operation " + operation.Code + " got no response");
                if (operation.OnFail != null)
                {
                    operation.OnFail((short)CustomErrorCode.ConnectionLost);
                }
            }
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {
            // Responses carry only the operation code, so two requests with the same code are
            // answered oldest first.
            var operation = waiting.FirstOrDefault(o => o.Code == operationResponse.OperationCode);
            if (operation == null)
            {
                Zadzen.Logger.Log.w("[PhotonPeerListener] Response to operation " + operationResponse.OperationCode + " that nothing waits for");
                return;
            }
            waiting.Remove(operation);
            // Any return code other than Ok goes to the fail callback as sent, and the success
            // callback is skipped.
            if (operationResponse.ReturnCode != (short)CustomErrorCode.Ok)
            {
                Zadzen.Logger.Log.e("[PhotonPeerListener] Operation " + operationResponse.OperationCode + " failed: " + operationResponse.ReturnCode + " " + operationResponse.DebugMessage);
                if (operation.OnFail != null)
                {
                    operation.OnFail(operationResponse.ReturnCode);
                }
                return;
            }
            operation.OnResponse(operationResponse.Parameters);
        }

        public void OnEvent(EventData eventData)
        {
            Action<Dictionary<byte, object>> handlers;
            if (eventSubscriptions.TryGetValue(eventData.Code, out handlers) && handlers != null)
            {
                handlers(eventData.Parameters);
            }
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            Zadzen.Logger.Log.w("[PhotonPeerListener] Status - " + statusCode);
            // This warning neither fails the waiting requests nor reaches StatusChanged
            // subscribers.
            if (statusCode == StatusCode.QueueIncomingReliableWarning)
            {
                return;
            }
            // Every other status, a disconnect for example, fails all waiting requests with
            // ConnectionLost before subscribers are told.
            if (statusCode != StatusCode.Connect)
            {
                SendOperationsFailOnQueue();
            }
            if (StatusChanged != null)
            {
                StatusChanged(statusCode);
            }
        }
    }
}
