/*
 * Static object that keeps the chunk tile it came from and an instance index.
 */
using UnityEngine;

public class SourceInfo : StaticObjectInfo {

	public ChunkInfo.Tile sourceTile;
	
	public int instanceIndex;

}
