/*
 * Drives sign-in over Photon. ConnectToMaster subscribes to the listener's status changes and
 * starts connecting. ConnectToRoom connects first when needed and then authenticates. Authenticate
 * chains three requests before calling its success callback. The pending callbacks live in fields
 * shared with OnStatusChanged, which uses them up on the next status change.
 */
using System;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Interfaces;
using Common.Types;
using CustomNetwork.Operations;
using Photon;
using UnityEngine;

namespace Zadzen.Operations.CustomOperations
{
    /// <summary>
    /// The client's connection to the game server: connects the Photon peer to PhotonServerSettings.ServerAddress
    /// (the master), then enters the room by authenticating (AuthenticateRequest, then UserInfoRequest with the
    /// secret the server gave, then the user's countable items). Once in the room, a lost connection is reported to the room's onFail.
    /// </summary>
    public class Connection
    {
        public static readonly Connection Instance = new Connection();

        /// <summary>
        /// These are the callbacks of the connect attempt in progress; OnStatusChanged clears them
        /// on the next status change, so each fires at most once.
        /// </summary>
        private Action onConnected;
        private Action<bool, string> onConnectFail;
        private Action onConnectException;
        /// <summary>
        /// Set only after a room authentication succeeds; it serves status changes that arrive when
        /// no connect attempt is pending.
        /// </summary>
        private Action<bool, string> onConnectionLost;
        private string roomName;
        private string userId;
        private string authParameters;

        /// <summary>The user the server signed in, from the last UserInfoResponse.</summary>
        public UserInfoResponse SignedInUser { get; private set; }

        /// <summary>Reads the credential the next authentication sends: CredentialsManager's active sign-in (else the device id).</summary>
        public void RefreshAuthParameters()
        {
            Credential credential = CredentialsManager.ActiveCredential;
            // If the credential has no user id, the device's unique identifier is sent in its
            // place.
            userId = credential.UserId ?? SystemInfo.deviceUniqueIdentifier;
            authParameters = credential.Token;
        }

        public void ConnectToMaster(Action onOk, Action<bool, string> onFail, Action onException)
        {
            // Dropping the old room's handler means that failures during this attempt go to onFail
            // or onException.
            onConnectionLost = null;
            onConnected = onOk;
            onConnectFail = onFail;
            onConnectException = onException;
            // Removing before adding keeps a single subscription, so repeated calls don't run
            // OnStatusChanged twice per event.
            PhotonPeerListener.Instance.StatusChanged -= OnStatusChanged;
            PhotonPeerListener.Instance.StatusChanged += OnStatusChanged;
            PhotonNetwork.Connect(PhotonPeerListener.Instance);
        }

        public void ConnectToRoom(string roomName, Action onOk, Action<bool, string> onFail, Action onException)
        {
            this.roomName = roomName;
            if (!PhotonNetwork.connected)
            {
                // Connects to the master first and calls this method again once connected.
                ConnectToMaster(() => ConnectToRoom(roomName, onOk, onFail, onException), onFail, onException);
                return;
            }
            Authenticate(() =>
            {
                // onFail becomes the lost-connection handler only after the whole authentication
                // chain succeeds.
                onConnectionLost = onFail;
                onOk();
            }, onFail);
        }

        /// <summary>Signs in again with the credential now active (after a change of account).</summary>
        public void Reauthenticate(Action onComplete)
        {
            RefreshAuthParameters();
            // A failure is only logged, and onComplete is not called.
            Authenticate(onComplete, (fullReconnect, message) => Zadzen.Logger.Log.e("[Connection] Reauthenticate failed: " + message));
        }

        private void Authenticate(Action onOk, Action<bool, string> onFail)
        {
            // The credential is read on first use; later it changes only through
            // RefreshAuthParameters.
            if (userId == null)
            {
                RefreshAuthParameters();
            }
            var operations = OperationsRegistry.Instance;
            var request = new AuthenticateRequest(roomName, typeof(Connection).Assembly.GetName().Version.ToString(), null, userId, authParameters, Zadzen.Common.CustomDate.Now);
            operations.AuthenticateOp.SendRequest(authenticated =>
            {
                CredentialsManager.IsAuthFailed = false;
                CredentialsManager.IsConnectionBlocked = false;
                // Each step starts from the previous step's success callback. onResponse runs
                // before onSuccess, so AccountState.User exists before the countable-items
                // request. A failure in either step reports fullReconnect as true.
                operations.UserInfoOp.SendRequest(userInfo => { SignedInUser = userInfo; AccountState.User = new UserInfo(userInfo); }, new UserInfoRequest(authenticated.Secret, 0, (byte)DevicePlatformType.Unity, null),
                    code => onFail(true, "UserInfo failed: " + code),
                    () => operations.UserCountableItemsOp.SendRequest(items => AccountState.User.SetCountableItems(items.GetCountableItems()), new UserCountableItemsRequest(),
                        code => onFail(true, "UserCountableItems failed: " + code), onOk));
            }, request, code =>
            {
                CredentialsManager.IsAuthFailed = true;
                // The connection counts as blocked only for UserBlocked; any failure marks
                // authentication as failed.
                CredentialsManager.IsConnectionBlocked = code == (short)global::Common.Operations.CustomErrorCode.UserBlocked;
                onFail(true, "Authenticate failed: " + code);
            }, null);
        }

        private void OnStatusChanged(StatusCode statusCode)
        {
            // The callbacks are copied so the fields can be cleared before any of them runs; a
            // callback that starts a new attempt keeps its fresh fields.
            Action connected = onConnected;
            Action<bool, string> connectFail = onConnectFail;
            Action connectException = onConnectException;
            Action<bool, string> connectionLost = onConnectionLost;
            if (statusCode == StatusCode.Connect)
            {
                onConnected = null;
                onConnectFail = null;
                onConnectException = null;
                if (connected != null)
                {
                    connected();
                }
                return;
            }
            onConnected = null;
            onConnectFail = null;
            onConnectException = null;
            onConnectionLost = null;
            string error = PhotonNetwork.networkingPeer.LastDebugError;
            // Only one handler runs. ExceptionOnConnect goes to the exception callback when set;
            // otherwise a pending connect failure runs, otherwise the lost-connection handler.
            // Each gets false and Photon's last debug error.
            if (statusCode == StatusCode.ExceptionOnConnect && connectException != null)
            {
                connectException();
            }
            else if (connectFail != null)
            {
                connectFail(false, error);
            }
            else if (connectionLost != null)
            {
                connectionLost(false, error);
            }
        }
    }
}
