using System;
using System.Collections.Generic;
using System.IO;
using Common.Operations.RequestAndResponse;
using UnityEngine;
using Zadzen.Operations.Types;
using Zadzen.Storage;

/// <summary>
/// The local copy of the storage grids (the game data tables) and its version, kept in a file under
/// Application.persistentDataPath: loaded into Storage on start, brought up to date by each sync with the server.
/// </summary>
public static class StorageClient
{
    private const string FileName = "storage.dat";

    private static readonly Dictionary<long, object> rows = new Dictionary<long, object>();

    public static int Version { get; private set; }

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, FileName); }
    }

    public static void Initialize()
    {
        rows.Clear();
        Version = 0;
        if (!File.Exists(FilePath))
        {
            return;
        }
        try
        {
            Apply(((Dictionary<byte, object>)Photon.Protocol.Deserialize(File.ReadAllBytes(FilePath))).ToDTO<SyncStorageResponse>());
        }
        catch (Exception e)
        {
            Zadzen.Logger.Log.e("[StorageClient] Local storage unreadable, syncing all of it: " + e.Message);
            DeleteLocalData();
        }
    }

    /// <summary>Applies the server's changes to the local copy and to Storage, and saves the copy.</summary>
    public static void Save(SyncStorageResponse response)
    {
        Apply(response);
        File.WriteAllBytes(FilePath, Photon.Protocol.Serialize(new SyncStorageResponse(rows, Version, null).ToDictionary()));
    }

    public static void DeleteLocalData()
    {
        rows.Clear();
        Version = 0;
        File.Delete(FilePath);
    }

    private static void Apply(SyncStorageResponse response)
    {
        if (response.Updated != null)
        {
            foreach (KeyValuePair<long, object> row in response.Updated)
            {
                rows[row.Key] = row.Value;
            }
        }
        if (response.Deleted != null)
        {
            response.Deleted.ForEach(key => rows.Remove(key));
        }
        Version = response.Version;
        Storage.Load(response);
    }
}
