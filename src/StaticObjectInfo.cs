/*
 * Adds nothing to ObjectInfo; ChunkInfo, ChunkObjectInfo and SourceInfo derive from it.
 */
using UnityEngine;

public class StaticObjectInfo : ObjectInfo {

}
