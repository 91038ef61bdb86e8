/*
 * Runs client operations against a local server object and checks both the answers and the
 * failures. The constructor starts that server and points the Photon settings at its address
 * before any test connects. Most tests first join the room through EnterRoom. They then send one
 * operation with a response callback, an error-code callback and, sometimes, a final callback, and
 * pump the engine with EngineHost.RunUntil until a callback fires or five seconds pass. The shared
 * gate lets a server handler block until Dispose releases it. The last two tests skip the room and
 * call the login server's status and storage-sync requests directly.
 */
using System.Linq;
using System.Threading;
using Assets.Scripts.Tools.ServerStatus;
using Common.Models.StorageModels.GridStorageItems;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Operations.RequestAndResponse.Interfaces;
using CustomNetwork.Operations;
using UnityEngine;
using Xunit;
using Zadzen.Operations.CustomOperations;
using Zadzen.Storage;

namespace Game.Tests
{
    // Operations through the pipeline, the Photon stand-in and the server stand-in; the login server's HTTP calls.
    [Xunit.Collection("Engine")]
    public class OperationsTests : GameTest
    {
        /// <summary>
        /// Starts unset so a server handler can wait on it. Dispose sets it, so a handler still
        /// blocked does not sit out its full wait after the test.
        /// </summary>
        private readonly ManualResetEventSlim gate = new ManualResetEventSlim();
        /// <summary>
        /// Holds the message from the room connection's disconnect or exception callback. It stays
        /// null while the room is held, so tests read it to tell whether the room was lost.
        /// </summary>
        private string lost;

        public OperationsTests()
        {
            // The server must be started before its PhotonAddress is copied into the settings, so
            // that every later connection goes to it.
            server.Start();
            PhotonNetwork.PhotonServerSettings.ServerAddress = server.PhotonAddress;
        }

        public override void Dispose()
        {
            // Releasing the gate before base.Dispose lets a handler waiting in gate.Wait return at
            // once instead of after its 5000 ms timeout.
            gate.Set();
            base.Dispose();
        }

        private bool EnterRoom()
        {
            bool inRoom = false;
            // The first callback marks the join. The second stores the disconnect message. The
            // third stores the text "exception", so lost is non-null on either kind of failure.
            Connection.Instance.ConnectToRoom("MMAGameRoom", () => inRoom = true, (full, message) => lost = message, () => lost = "exception");
            // RunUntil returning true only means one of the two outcomes happened within 5000 ms.
            // The && inRoom makes a recorded failure return false as well.
            return EngineHost.RunUntil(() => inRoom || lost != null, 5000) && inRoom;
        }

        [Fact]
        public void UserFightersRequest_AnswersWithTheServersFighters()
        {
            Assert.True(EnterRoom());
            Assert.Equal(server.State.User.Id, Connection.Instance.SignedInUser.Id);

            UserFightersResponse response = null;
            bool succeeded = false;
            // The final callback sets succeeded only if the response callback has already stored a
            // response, so the wait covers both calls.
            UserFightersOp.SendRequest(r => response = r, new UserFightersRequest(), code => { }, () => succeeded = response != null);

            Assert.True(EngineHost.RunUntil(() => succeeded, 5000));
            // Fighters must match the server's list by id and by recruited flag, in the same
            // order.
            Assert.Equal(server.State.Fighters.Select(f => f.Id), response.GetFighters().Select(f => f.Id));
            Assert.Equal(server.State.Fighters.Select(f => f.IsRecruited), response.GetFighters().Select(f => f.IsRecruited));
        }

        [Fact]
        public void ServerErrorCode_ReachesOnFailAndNotOnResponse()
        {
            Assert.True(EnterRoom());

            short? failed = null;
            bool answered = false;
            // Asks to buy the gym type the user already owns, so the server answers with an error.
            // Both the response callback and the final callback set answered, so the later assert
            // proves that neither ran.
            BuyGymOp.SendRequest(r => answered = true, new BuyGymRequest((byte)server.State.Gym.CurrentGymType), code => failed = code, () => answered = true);

            Assert.True(EngineHost.RunUntil(() => failed != null, 5000));
            Assert.Equal((short)CustomErrorCode.GymAlreadyBought, failed);
            Assert.False(answered);
            // An answer that fails still removes the operation from the listener's waiting count.
            Assert.Equal(0, PhotonPeerListener.Instance.OperationsWaitingResponse);
        }

        [Fact]
        public void UnknownDevice_IsRefusedTheRoom()
        {
            // A device id that differs from the client's makes the join fail. The no-user
            // authentication code then appears in the lost message.
            server.State.User.DeviceId = "another-device";

            Assert.False(EnterRoom());
            Assert.Contains(((short)CustomErrorCode.AppAuthFailedNoUser).ToString(), lost);
        }

        [Fact]
        public void QueueWarning_KeepsTheWaitingOperationsAndTheRoom()
        {
            Assert.True(EnterRoom());
            UserFightersResponse response = null;
            short? failed = null;
            UserFightersOp.SendRequest(r => response = r, new UserFightersRequest(), code => failed = code);

            // Raises the warning status directly on the listener while the request is still
            // waiting for its answer.
            PhotonPeerListener.Instance.OnStatusChanged(Photon.StatusCode.QueueIncomingReliableWarning);

            Assert.True(EngineHost.RunUntil(() => response != null || failed != null, 5000));
            Assert.NotNull(response);
            Assert.Null(lost);
            Assert.True(PhotonNetwork.connected);
        }

        [Fact]
        public void LostConnection_FailsTheWaitingOperationsAndLeavesTheRoom()
        {
            Assert.True(EnterRoom());
            // Replaces the fighters handler with one that blocks on the gate, so the request is
            // still waiting (count 1) when the connection drops.
            server.Handlers[CustomOperationCode.UserFighters] = (request, state) => { gate.Wait(5000); return new Photon.OperationResponse(); };
            short? failed = null;
            UserFightersOp.SendRequest(r => { }, new UserFightersRequest(), code => failed = code);
            Assert.Equal(1, PhotonPeerListener.Instance.OperationsWaitingResponse);

            // Dropping the server's connections must fail the waiting operation with
            // ConnectionLost, empty the waiting count, record a lost message and leave Photon
            // disconnected.
            server.DropConnections();

            Assert.True(EngineHost.RunUntil(() => failed != null, 5000));
            Assert.Equal((short)CustomErrorCode.ConnectionLost, failed);
            Assert.Equal(0, PhotonPeerListener.Instance.OperationsWaitingResponse);
            Assert.NotNull(lost);
            Assert.False(PhotonNetwork.connected);
        }

        [Fact]
        public void ServerStatus_NamesThePhotonAddressOrTheMaintenance()
        {
            ClientServerInfoResponseDTO status = null;
            // No room is joined here. The status is read with maintenance off, so it is Online and
            // names the server's Photon address as its host.
            RequestHelper.GetServerStatus(s => status = s, () => { }, false);
            Assert.True(EngineHost.RunUntil(() => status != null, 5000));
            Assert.Equal(ServerStatus.Online, status.Status);
            Assert.Equal(server.PhotonAddress, status.Host);

            // With maintenance on and an estimate of 30, the same request reports Maintenance and
            // passes the 30 through as EstimateTime.
            server.State.Maintenance = true;
            server.State.MaintenanceEstimateTime = 30;
            status = null;
            RequestHelper.GetServerStatus(s => status = s, () => { }, false);
            Assert.True(EngineHost.RunUntil(() => status != null, 5000));
            Assert.Equal(ServerStatus.Maintenance, status.Status);
            Assert.Equal(30, status.EstimateTime);
        }

        [Fact]
        public void StorageSync_FillsTheGridsAndKeepsTheLocalCopyWithItsVersion()
        {
            StorageClient.Initialize();
            bool synced = false;
            RequestHelper.SyncStorageWithServer(() => synced = true, () => { }, () => { }, null);
            Assert.True(EngineHost.RunUntil(() => synced, 5000));
            // After the first sync, gym type 1 reads a gold stash limit of 5000, and the client
            // stores the server's version.
            Assert.Equal(5000, Storage.GetGrid<GymTypeGSI>().Get(1).GoldStashLimit);
            Assert.Equal(server.State.StorageVersion, StorageClient.Version);

            // The next start reads the local copy and fetches only a newer version.
            server.State.Storage[105][1][2] = 6000;
            // The version bump is what marks the edited table as newer than the copy the client
            // saved.
            server.State.StorageVersion++;
            StorageClient.Initialize();
            // Re-initializing restores the version saved by the first sync, one behind the server,
            // before any fetch happens.
            Assert.Equal(server.State.StorageVersion - 1, StorageClient.Version);
            synced = false;
            RequestHelper.SyncStorageWithServer(() => synced = true, () => { }, () => { }, null);
            Assert.True(EngineHost.RunUntil(() => synced, 5000));
            // The Storage[105][1][2] value written above is expected to appear as gym type 1's
            // GoldStashLimit once the newer version is fetched.
            Assert.Equal(6000, Storage.GetGrid<GymTypeGSI>().Get(1).GoldStashLimit);
            Assert.Equal(server.State.StorageVersion, StorageClient.Version);
        }
    }
}
