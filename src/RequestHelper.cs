/*
 * Calls the login server over HTTP through UniRx's ObservableWWW. Both public calls go through
 * Get, which turns a network failure or an unreadable answer into onError and otherwise passes the
 * parsed answer to onOk.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tools.ServerStatus;
using Common.Operations.RequestAndResponse;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;
using Zadzen.Operations.Types;

/// <summary>
/// The login server's HTTP calls: the game server's status and address, and the storage grids changed since the local copy.
/// </summary>
public static class RequestHelper
{
    private const string LoginServerUrl = "http://login.game.example/Server/";

    /// <summary>retry: a failed call is tried once more before onError.</summary>
    public static void GetServerStatus(Action<ClientServerInfoResponseDTO> onOk, Action onError, bool retry)
    {
        // A failure with retry true calls this again with false, so there are at most two tries,
        // and the second failure goes to onError.
        Get(LoginServerUrl + "GetServerStatus", null, www => JsonConvert.DeserializeObject<ClientServerInfoResponseDTO>(www.text), onOk, () =>
        {
            if (retry)
            {
                GetServerStatus(onOk, onError, false);
            }
            else
            {
                onError();
            }
        });
    }

    public static void SyncStorageWithServer(Action onOk, Action onFail, Action onPrecomplete, UniRx.IProgress<float> progress)
    {
        Get(LoginServerUrl + "SyncStorage?version=" + StorageClient.Version, progress, www =>
        {
            SyncStorageResponse response = ((Dictionary<byte, object>)Photon.Protocol.Deserialize(www.bytes)).ToDTO<SyncStorageResponse>();
            // Runs after the answer is decoded but before it is saved. If decoding throws, neither
            // this nor Save runs and Get calls onError. A throw in Save comes after this has
            // already run.
            onPrecomplete();
            StorageClient.Save(response);
            return response;
        }, response => onOk(), onFail);
    }

    private static void Get<T>(string url, UniRx.IProgress<float> progress, Func<WWW, T> read, Action<T> onOk, Action onError)
    {
        // A network error is logged and sent to onError, and the stream then ends without a value,
        // so the Subscribe handler is skipped.
        ObservableWWW.GetWWW(url, null, progress, null).CatchIgnore((Exception e) =>
        {
            Zadzen.Logger.Log.e("[RequestHelper] " + url + " failed: " + e.Message);
            onError();
        }).Subscribe(www =>
        {
            T answer;
            try
            {
                answer = read(www);
            }
            catch (Exception e)
            {
                Zadzen.Logger.Log.e("[RequestHelper] " + url + " answer unreadable: " + e.Message);
                onError();
                return;
            }
            onOk(answer);
        });
    }
}
