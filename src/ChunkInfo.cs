/*
 * Stores what is placed on one chunk of a six-lane cylinder, in five Tile arrays: air coins,
 * coins, draugr, obstacles and items. PlaceAt puts a new asset into one array, chosen by its tag.
 * RemoveAt removes by cell, ResetMap and the Clear methods empty arrays, and Contains searches all
 * five arrays for a named asset in a cell. Arrays grow and shrink one slot at a time through
 * Array.Resize, so every array must be non-null before these calls.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[Beebyte.Obfuscator.Skip]
public class ChunkInfo : StaticObjectInfo
{
    /// <summary>
    /// Either object field may be null, and TileHasAsset and the removal code check both before
    /// use.
    /// </summary>
    [System.Serializable]
    [Beebyte.Obfuscator.Skip]
    public class Tile
    {
        public int _cellId;
        public GameObject _editorObject;
        public GameObject[] _gameObjects;

        public Tile()
        {
            _cellId = -1;
            _editorObject = null;
            _gameObjects = null;
        }

        public Tile(int cellID, GameObject editorObject, GameObject[] gameObjects)
        {
            _cellId = cellID;
            _editorObject = editorObject;
            _gameObjects = gameObjects;
        }

        /// <summary>
        /// Wraps a single object in a one-element array so every tile is read through _gameObjects
        /// alike. PlaceAt uses it for obstacles, with a null editor object.
        /// </summary>
        public Tile(int cellID, GameObject editorObject, GameObject gameObject)
        {
            _cellId = cellID;
            _editorObject = editorObject;
            _gameObjects = new GameObject[1];
            _gameObjects[0] = gameObject;
        }
    }
	
    /// <summary>
    /// Static initializers run in order, so SliceAngle is computed once from this starting value:
    /// 360 / 6 = 60 degrees per lane. Changing LaneCount later leaves SliceAngle at 60.
    /// </summary>
    [HideInInspector]
    public static int LaneCount = 6;
    public static int SliceAngle = 360 / LaneCount;

    public bool isChillChunk;
    public Vector3 meshCurvature;
    public float meshRadius;
    [HideInInspector]
    public int meshStripLength;
	[HideInInspector]
	public int meshStripWidth;
    [HideInInspector]
    public List<Transform> fallTriggers;

    public Tile[] airCoins;
    public Tile[] coins;
    public Tile[] draugr;
    public Tile[] obstacles;
    public Tile[] items;

    public float zAngle;

    GameObject aircoinChunk;
    GameObject airCoinPatterns;

    public ParticleSystem mistParticles;

    public void SerializeData()
    {
    }

    void RemoveDubluri<T>(ref List<T> objects)
    {
        for (int i = 0; i < objects.Count -1; i++)
        {
            while (objects[i].Equals(objects[i + 1]))
            {
                objects.Remove(objects[i + 1]);
            }
        }
    }

    void Awake()
    {
        fallTriggers = new List<Transform>();
    }

    /// <summary>
    /// Checks air coins, items, coins, draugr and obstacles in that order, and returns true on the
    /// first tile whose editor object or any game object has exactly this name. Only the first tile
    /// per array with the cell ID is looked at, since GetTileByID stops there.
    /// </summary>
    public bool Contains(int cellID, string assetName)
    {
        Tile tile;
        tile = GetTileByID(airCoins, cellID);
        if (tile != null && TileHasAsset(tile, assetName))
        {
            return true;
        }
        tile = GetTileByID(items, cellID);
        if (tile != null && TileHasAsset(tile, assetName))
        {
            return true;
        }
        tile = GetTileByID(coins, cellID);
        if (tile != null && TileHasAsset(tile, assetName))
        {
            return true;
        }
        tile = GetTileByID(draugr, cellID);
        if (tile != null && TileHasAsset(tile, assetName))
        {
            return true;
        }
        tile = GetTileByID(obstacles, cellID);
        if (tile != null && TileHasAsset(tile, assetName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Any tag not listed falls through to obstacles. For the four source tags, the asset becomes
    /// the editor object, and its CylinderCoord is placed from the cell ID and a quarter of the
    /// strip length (a strip length of 40 gives 10). _gameObjects is then sized to the height
    /// count, with every slot null.
    /// </summary>
    public void PlaceAt(int cellID, GameObject asset)
    {
        switch (asset.tag)
        {
            case "AirCoinSource":
                System.Array.Resize(ref airCoins, airCoins.Length + 1);
                airCoins[airCoins.Length - 1] = new Tile();
                airCoins[airCoins.Length - 1]._cellId = cellID;
                airCoins[airCoins.Length - 1]._editorObject = asset;
                airCoins[airCoins.Length - 1]._gameObjects = null;

                airCoins[airCoins.Length - 1]._editorObject.GetComponent<CylinderCoord>().FromID(cellID, meshStripLength / 4);
                airCoins[airCoins.Length - 1]._gameObjects = new GameObject[airCoins[airCoins.Length - 1]._editorObject.GetComponent<CylinderCoord>()._height.Length];
                break;
            case "CoinSource":
                System.Array.Resize(ref coins, coins.Length + 1);
                coins[coins.Length - 1] = new Tile();
                coins[coins.Length - 1]._cellId = cellID;
                coins[coins.Length - 1]._editorObject = asset;
                coins[coins.Length - 1]._gameObjects = null;

                coins[coins.Length - 1]._editorObject.GetComponent<CylinderCoord>().FromID(cellID, meshStripLength / 4);
                coins[coins.Length - 1]._gameObjects = new GameObject[coins[coins.Length - 1]._editorObject.GetComponent<CylinderCoord>()._height.Length];
                break;
            case "ItemSource":
                System.Array.Resize(ref items, items.Length + 1);
                items[items.Length - 1] = new Tile();
                items[items.Length - 1]._cellId = cellID;
                items[items.Length - 1]._editorObject = asset;
                items[items.Length - 1]._gameObjects = null;

                items[items.Length - 1]._editorObject.GetComponent<CylinderCoord>().FromID(cellID, meshStripLength / 4);
                items[items.Length - 1]._gameObjects = new GameObject[items[items.Length - 1]._editorObject.GetComponent<CylinderCoord>()._height.Length];
                break;
            case "DraugrSource":
                System.Array.Resize(ref draugr, draugr.Length + 1);
                draugr[draugr.Length - 1] = new Tile();
                draugr[draugr.Length - 1]._cellId = cellID;
                draugr[draugr.Length - 1]._editorObject = asset;
                draugr[draugr.Length - 1]._gameObjects = null;

                draugr[draugr.Length - 1]._editorObject.GetComponent<CylinderCoord>().FromID(cellID, meshStripLength / 4);
                draugr[draugr.Length - 1]._gameObjects = new GameObject[draugr[draugr.Length - 1]._editorObject.GetComponent<CylinderCoord>()._height.Length];
                break;
            default:
                System.Array.Resize(ref obstacles, obstacles.Length + 1);
                // The asset itself is the obstacle's only game object, so removing the tile
                // destroys the asset directly.
                obstacles[obstacles.Length - 1] = new Tile(cellID, null, asset);
                break;
        }
        // Assets of every kind are moved under the chunk's first child, so the chunk needs at
        // least one child.
        asset.transform.parent = transform.GetChild(0);
    }

    bool TileHasAsset(Tile tile, string assetName)
    {
        if (tile._editorObject != null && tile._editorObject.name == assetName)
            return true;

        if (tile._gameObjects != null)
        {
            for (int i = 0; i < tile._gameObjects.Length; i++)
            {
                if (tile._gameObjects[i] != null && tile._gameObjects[i].name == assetName)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each array is checked separately, so a cell with both a coin and an obstacle loses both. The
    /// lookup comes first because RemoveFromArray always shrinks the array by one.
    /// </summary>
    public void RemoveAt(int cellID)
    {
        if (GetTileByID(airCoins, cellID) != null)
        {
            Debug.Log("removing aircoin");
            RemoveFromArray(ref airCoins, cellID);
        }
        if (GetTileByID(items, cellID) != null)
        {
            Debug.Log("removing item");
            RemoveFromArray(ref items, cellID);
        }
        if (GetTileByID(coins, cellID) != null)
        {
            Debug.Log("removing coin");
            RemoveFromArray(ref coins, cellID);
        }
        if (GetTileByID(draugr, cellID) != null)
        {
            Debug.Log("removing draugr");
            RemoveFromArray(ref draugr, cellID);
        }
        if (GetTileByID(obstacles, cellID) != null)
        {
            Debug.Log("removing obstacle");
            RemoveFromArray(ref obstacles, cellID);
        }
    }

    /// <summary>
    /// After destroying the match's objects, every later entry is shifted down a slot, and the
    /// Resize drops the duplicated last slot. Example: removing cell 7 from [3, 7, 9] gives [3, 9,
    /// 9], then [3, 9].
    /// </summary>
    static void RemoveFromArray(ref Tile[] array, int cellID)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i]._cellId == cellID)
            {
                if (array[i]._editorObject != null)
                    DestroyImmediate(array[i]._editorObject);

                if(array[i]._gameObjects != null)
                {
                    for (int j = 0; j < array[i]._gameObjects.Length; j++)
                        DestroyImmediate(array[i]._gameObjects[j]);
                }

                for (int j = i; j < array.Length - 1; j++)
                {
                    array[j] = array[j + 1];
                }
            }
        }
        System.Array.Resize(ref array, array.Length - 1);
    }

    /// <summary>
    /// Resizes to an empty array rather than null, so later PlaceAt and GetTileByID calls still
    /// work.
    /// </summary>
    static void ResetArray(ref Tile[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i]._editorObject != null)
                DestroyImmediate(array[i]._editorObject);

            if (array[i]._gameObjects != null)
            {
                for (int j = 0; j < array[i]._gameObjects.Length; j++)
                    DestroyImmediate(array[i]._gameObjects[j]);
            }
        }

        System.Array.Resize(ref array, 0);
    }

    public void ResetMap()
    {
        ResetArray(ref items);
        ResetArray(ref airCoins);
        ResetArray(ref coins);
        ResetArray(ref draugr);
        ResetArray(ref obstacles);
    }

    /// <summary>
    /// Returns null when nothing matches or the array is empty; the array itself must not be null.
    /// </summary>
    public static Tile GetTileByID(Tile[] array, int cellID)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i]._cellId == cellID)
                return array[i];
        }

        return null;
    }

    public void ClearCoins()
    {
        ResetArray(ref coins);
    }

    public void ClearAirCoins()
    {
        ResetArray(ref airCoins);
    }
}
