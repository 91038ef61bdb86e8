// Stand-in for the Photon Unity client: the static entry the game reads (connected, networkingPeer,
// PhotonServerSettings, isMessageQueueRunning) and uses to connect and disconnect.
using Photon;

public class ServerSettings
{
    public string ServerAddress;
}

public static class PhotonNetwork
{
    public static readonly PhotonPeer networkingPeer = new PhotonPeer();
    public static readonly ServerSettings PhotonServerSettings = new ServerSettings();

    public static bool connected
    {
        get { return networkingPeer.IsConnected; }
    }

    public static bool isMessageQueueRunning
    {
        get { return networkingPeer.IsMessageQueueRunning; }
        set { networkingPeer.IsMessageQueueRunning = value; }
    }

    /// <summary>Connects to PhotonServerSettings.ServerAddress; the listener hears the outcome in Service().</summary>
    public static bool Connect(IPhotonPeerListener listener)
    {
        networkingPeer.Listener = listener;
        return networkingPeer.Connect(PhotonServerSettings.ServerAddress);
    }

    public static void Disconnect()
    {
        networkingPeer.Disconnect();
    }
}
