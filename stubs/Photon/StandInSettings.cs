// Stand-in setting (not part of Photon): where the Photon client stand-in, the engine stand-in's web layer
// and the game server stand-in find this machine. Every host the game names is reached at Host; the ports
// are those of the running GameServer (it sets them on Start) or come from the environment.
using System;

public static class StandInSettings
{
    public static string Host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";
    public static int PhotonPort = Port("GAME_SERVER_PHOTON_PORT");
    public static int HttpPort = Port("GAME_SERVER_HTTP_PORT");

    static int Port(string name)
    {
        int port;
        return int.TryParse(Environment.GetEnvironmentVariable(name), out port) ? port : 0;
    }
}
