/*
 * Resource asset with the certificate, key material, host and port that LeaderboardClient.Init
 * loads.
 */
using UnityEngine;

public class NetworkAsset : ScriptableObject
{
    public string cert;
    public byte[] certFile;
    public string certKey;
    public string hashKey;
    public string hashIV;
    public string hostName;
    public int    hostPort;
}
