/*
 * Holds one level chunk read from a binary asset: a header, a list of props, optional
 * ambient-occlusion bytes and an optional mist block. The editing methods add, find and remove
 * props by tile and hash, and AddProp keeps the list sorted by tile. A trigger prop (type 1)
 * carries customData listing crumb tile indexes, and removing a crumb tile prop (type 2) by hash
 * and tile strips its tile from every trigger. Static helpers convert between Color32 arrays and
 * raw bytes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using System.Runtime.InteropServices;
using Beebyte.Obfuscator;

[Skip]
public class ChunkMap
{
	public string name;
	public int chunkHash;
	public Difficulty mapDifficulty;
	public Theme theme;
	public int textureHash;
	public MobsType mobsType;
	public PropInfo[] props;
	public byte[] aoData;
	public bool mist;
	/// <summary>
	/// Stays white when the file has no mist block.
	/// </summary>
	public Color mistColor = Color.white;

	[Skip]
	public enum MobsType {Nothing = 0, Mobile = 1, Caster = 2, Unbreakable = 4, FallingDebris = 8, TrapRam = 16, TrapFire = 32, TrapGrinder = 64, Static = 128}
	[Skip]
	public enum Theme {Default, Forest, Winter, Desert, Ruins, Ancient}

	public ChunkMap() {}

	[Skip]
	public static ChunkMap CreateFromFile(TextAsset textAsset, bool loadAO = true)
	{
		// The reader takes, in order: a length-prefixed name, the chunk hash, difficulty, theme
		// and texture hash as Int32, mobsType as one byte, and the prop count. Each prop is then
		// hash, tile, three position floats, four rotation floats, chance, a type byte and any
		// extra data.
		MemoryStream stream = new MemoryStream(textAsset.bytes);
		BinaryReader reader = new BinaryReader(stream);
		ChunkMap chunk = new ChunkMap();
		chunk.name = reader.ReadString();
		chunk.chunkHash = reader.ReadInt32();
		chunk.mapDifficulty = (Difficulty)reader.ReadInt32();
		chunk.theme = (ChunkMap.Theme)reader.ReadInt32();
		chunk.textureHash = reader.ReadInt32();
		chunk.mobsType = (ChunkMap.MobsType)reader.ReadByte();
		int numProps = reader.ReadInt32();
		chunk.props = new PropInfo[numProps];
		// PropInfo is a value type here, so storing it in props copies it; customData is
		// reassigned on each pass, so one local can serve every prop.
		PropInfo propInfo = default(PropInfo);
		for (int i = 0; i < numProps; i++)
		{
			propInfo.hash = reader.ReadInt32();
			propInfo.tile = reader.ReadInt32();
			propInfo.px = reader.ReadSingle();
			propInfo.py = reader.ReadSingle();
			propInfo.pz = reader.ReadSingle();
			propInfo.qx = reader.ReadSingle();
			propInfo.qy = reader.ReadSingle();
			propInfo.qz = reader.ReadSingle();
			propInfo.qw = reader.ReadSingle();
			propInfo.chance = reader.ReadSingle();
            propInfo.type = reader.ReadByte();

            switch (propInfo.type)
            {
                case 1:
                    // Trigger data is a count byte and then one Int32 per crumb tile, kept in
                    // customData as [count, indexes...]. Two crumb tiles give 9 bytes, and the
                    // count caps at 255.
                    byte crumbTiles = reader.ReadByte();
                    propInfo.customData = new byte[crumbTiles * 4 + 1];
                    propInfo.customData[0] = crumbTiles;
                    for (int j = 0; j < crumbTiles * 4; j++)
                    {
                        propInfo.customData[j + 1] = reader.ReadByte();
                    }
                    break;
                // Other prop types carry no extra bytes.
                default:
                    propInfo.customData = null;
                    break;
            }
			chunk.props[i] = propInfo;
		}

        //Load raw 4xAO only if it's there
        if (reader.BaseStream.Position < reader.BaseStream.Length && loadAO)
        {
            // The AO block is an Int32 length followed by that many bytes.
            int arrayLength = reader.ReadInt32();
            chunk.aoData = reader.ReadBytes(arrayLength);
        }
        else
        {
            // An AO block that is there but not loaded is skipped, so the mist info after it reads right.
            if (reader.BaseStream.Position < reader.BaseStream.Length)
                reader.BaseStream.Seek(reader.ReadInt32(), SeekOrigin.Current);
            chunk.aoData = null;
        }

        //Load mist info only if it's there
        if (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            // Mist is a bool and four doubles for RGBA, narrowed to float.
            chunk.mist = reader.ReadBoolean();
            float r = (float)reader.ReadDouble();
            float g = (float)reader.ReadDouble();
            float b = (float)reader.ReadDouble();
            float a = (float)reader.ReadDouble();
            chunk.mistColor = new Color(r, g, b, a);
        }
		reader.Close();
		stream.Close();
		return chunk;
	}

	/// <summary>
	/// Copies the array into a list, appends and sorts by tile. List.Sort is not stable, so props
	/// on the same tile may change order among themselves.
	/// </summary>
	public void AddProp(ref PropInfo propInfo)
	{
		List<PropInfo> propList;
		if (props != null)
			propList = new List<PropInfo>(props);
		else
			propList = new List<PropInfo>();
		
		propList.Add(propInfo);
		propList.Sort (delegate(PropInfo s1, PropInfo s2) { return s1.tile.CompareTo(s2.tile); });
		props = propList.ToArray ();
	}

    /// <summary>
    /// Removes the props on one tile that have the given hash and returns them; props must not be
    /// null. For a removed crumb tile, every trigger's tile list is rebuilt without that tile. A
    /// trigger listing tiles 5 and 7 becomes count 1 with tile 5 when the crumb on tile 7 goes.
    /// </summary>
    public PropInfo[] RemovePropsByHash(int hash, int placementCursor)
	{
		// Indexes, not copies, so a trigger kept before its cleanup below keeps the cleaned data.
		List<int> newList = new List<int>();
		List<PropInfo> removedList = new List<PropInfo>();
		for (int i=0; i<props.Length; i++)
		{
			if (props[i].tile!=placementCursor || props[i].hash!=hash)
				newList.Add(i);
			else
			{
				removedList.Add(props[i]);
				if (props[i].type == 2) // It's a crumb tile
				{
					for (int k = 0; k < props.Length; k++) // Look for the crumb tile's corresponding trigger
					{
						if (props[k].type == 1) // This is indeed a trigger
						{
							byte crumbTiles = props[k].customData[0];
							List<int> crumbTilesIndexes = new List<int>();
							for (int l = 0; l < crumbTiles; l++)
							{
								crumbTilesIndexes.Add(BitConverter.ToInt32(props[k].customData, 1 + l * 4));
							}
							// A tile listed more than once is removed every time it appears.
							while (crumbTilesIndexes.Contains(props[i].tile))
							{
								crumbTilesIndexes.Remove(props[i].tile);
							}
							props[k].customData = new byte[4 * crumbTilesIndexes.Count + 1];
							props[k].customData[0] = (byte)crumbTilesIndexes.Count;
							for (int j = 0; j < crumbTilesIndexes.Count; j++)
							{
								Array.Copy(BitConverter.GetBytes(crumbTilesIndexes[j]), 0, props[k].customData, 4 * j + 1, 4);
							}
						}
					}
				}
			}
		}
		// The kept props stay in their original order.
		props = newList.ConvertAll(index => props[index]).ToArray ();
		return removedList.ToArray ();
	}

    public PropInfo[] RemovePropsByName(string propName, int placementCursor)
    {
        // StableHashCode matches stored hashes only if they were produced the same way.
        return RemovePropsByHash(propName.StableHashCode(), placementCursor);
    }

    /// <summary>
    /// Removes everything on the tile without updating trigger lists.
    /// </summary>
    public PropInfo[] RemovePropsByTile(int placementCursor)
    {
        List<PropInfo> newList = new List<PropInfo>();
        List<PropInfo> removedList = new List<PropInfo>();

        for (int i = 0; i < props.Length; i++)
        {
            if (props[i].tile != placementCursor)
                newList.Add(props[i]);
            else
            {
                removedList.Add(props[i]);
            }
        }
        props = newList.ToArray();
        return removedList.ToArray();
    }

    /// <summary>
    /// Safe to call before any prop exists, since a null props yields false.
    /// </summary>
    public bool ContainsProp(int propHash, int placementCursor)
    {
        if (props == null)
        {
            return false;
        }

        for (var i = 0; i < props.Length; i++)
        {
            if (props[i].tile == placementCursor && props[i].hash == propHash)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The local list hides the field of the same name; this.props must not be null.
    /// </summary>
    public PropInfo[] GetPropsByTile(int placementCursor)
    {
        List<PropInfo> props = new List<PropInfo>();
        for (int i = 0; i < this.props.Length; i++)
        {
            if (this.props[i].tile == placementCursor)
                props.Add(this.props[i]);
        }
        return props.ToArray();
    }

	/// <summary>
	/// The copy shares the props and aoData arrays, so in-place edits such as trigger rewrites show
	/// in both, while methods that assign a new props array affect only one. Mist and mistColor are
	/// not copied, so the copy has no mist and a white colour.
	/// </summary>
	[Skip]
	public ChunkMap Copy()
	{
		return new ChunkMap()
		{
			aoData = this.aoData, 
			chunkHash = this.chunkHash, 
			name = this.name, 
			props = this.props, 
			theme = this.theme, 
			textureHash = this.textureHash, 
			mapDifficulty = this.mapDifficulty, 
			mobsType = this.mobsType
		};
	}

	/// <summary>
	/// Removes the named prop from every tile and leaves trigger lists untouched.
	/// </summary>
	public PropInfo[] RemovePropsByName(string propName)
	{
		return RemovePropsByHash(propName.StableHashCode());
	}

	private PropInfo[] RemovePropsByHash(int propHash)
	{
		List<PropInfo> newList = new List<PropInfo>();
		List<PropInfo> removedList = new List<PropInfo>();
		for (int i=0; i<props.Length; i++)
		{
			if (props[i].hash.Equals(propHash))
				removedList.Add(props[i]);
			else 
				newList.Add(props[i]);
		}
		props = newList.ToArray ();
		return removedList.ToArray ();
	}

	//helper methods
	public static byte[] Color32ArrayToByteArray(Color32[] colors)
	{
		// Null or empty input gives null, not an empty array.
		if (colors == null || colors.Length == 0)
			return null;
		
		// Color32 is four bytes (r, g, b, a), so 3 colours give 12 bytes. Pinning lets
		// Marshal.Copy read the array as raw memory.
		int lengthOfColor32 = 4;
		int length = lengthOfColor32 * colors.Length;
		byte[] bytes = new byte[length];

		GCHandle handle = default(GCHandle);
		try {
			handle = GCHandle.Alloc(colors, GCHandleType.Pinned);
			IntPtr ptr = handle.AddrOfPinnedObject();
			System.Runtime.InteropServices.Marshal.Copy(ptr, bytes, 0, length);
		}
		finally {
			// If Alloc threw, the handle is still default and there is nothing to free.
			if (handle != default(GCHandle))
				handle.Free();
		}
		
		return bytes;
	}
	
	public static Color32[] ByteArrayToColor32Array(byte[] bytes)
	{
		if (bytes == null || bytes.Length == 0)
			return null;
		
		int lengthOfColor32 = 4;
		// Trailing bytes beyond a multiple of 4 are dropped from the count and left uncopied.
		int length = bytes.Length / lengthOfColor32;
		// Ten bytes give 2 colours, and 8 bytes are copied.
		Color32[] colors = new Color32[length];
		
		GCHandle handle = default(GCHandle);
		try {
			handle = GCHandle.Alloc(colors, GCHandleType.Pinned);
			IntPtr ptr = handle.AddrOfPinnedObject();
			System.Runtime.InteropServices.Marshal.Copy(bytes, 0, ptr, length * lengthOfColor32);
		}
		finally {
			if (handle != default(GCHandle))
				handle.Free();
		}
		
		return colors;
	}
}
