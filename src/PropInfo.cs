/// <summary>
/// One prop of a chunk map as read from the map file: the prefab's name hash, the tile it sits on,
/// its local position and rotation on the chunk, the chance it is placed, its kind (an
/// InstanceManager TYPE_ value) and, for spawners and triggers, their extra bytes.
/// </summary>
[System.Serializable]
public struct PropInfo
{
    public int tile;
    public int hash;
    public float px, py, pz;
    public float qx, qy, qz, qw;
    public float chance;
    public byte type;
    public byte[] customData;
}
