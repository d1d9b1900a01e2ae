/*
 * Holds one content manifest: the game SKU, the game and manifest version strings, the platform
 * and a map of assets keyed by SKU. It is built either from fields, in which case its JSON comes
 * from ToJSON, or from a parsed JSON node, which is kept as given and read field by field. ToJSON
 * and the parsing constructor use the same keys, with the platform stored as a number, so a
 * written manifest can be read back. ComputeChangeset compares two manifests asset by asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Beebyte.Obfuscator;
using SimpleJSON;
using PlayFab.EditorExtensions;

[Serializable]
[Skip]
public sealed class Manifest
{
	private readonly JSONNode _JSON;
	private readonly string _gameSku;
	private readonly string _gameVersion;
	private readonly string _manifestVersion;
	private readonly PlatformType _platform;
	private IDictionary<string, Asset> _assets;


	public Manifest(string gameSku, string gameVersion, string manifestVersion, PlatformType platform, IDictionary<string, Asset> assets)
	{
		_gameSku = gameSku;
		_gameVersion = gameVersion;
		_manifestVersion = manifestVersion;
		_platform = platform;
		_assets = assets;
		
		// Runs last so that every field ToJSON reads is already set. With null assets, the array
		// in the result stays empty.
		_JSON = ToJSON();
	}

	public Manifest(JSONNode manifestNode)
	{
		_JSON = manifestNode;
		
		_gameSku = manifestNode["game_sku"];
		_gameVersion = manifestNode["game_version"];
		// The platform is stored as a number and cast back to PlatformType.
		_platform = (PlatformType)Convert.ToByte(manifestNode["platform"]);
		_manifestVersion = manifestNode["manifest_version"];
		_assets = new Dictionary<string, Asset>();
		
		// Each array entry is keyed by its sku, so a repeated sku makes Dictionary.Add throw.
		for(int u = 0; u < manifestNode["assets"].AsArray.Count; u++)
		{
			_assets.Add(manifestNode["assets"][u]["sku"], new Asset(manifestNode["assets"][u]));
		}
	}

	public JSONNode JSON
	{
		get
		{
			return _JSON;
		}
	}

	public string GameSku
	{
		get
		{
			return _gameSku;
		}
	}

	public string GameVersion
	{
		get
		{
			return _gameVersion;
		}
	}

	public string ManifestVersion
	{
		get
		{
			return _manifestVersion;
		}
	}

	public PlatformType Platform
	{
		get
		{
			return _platform;
		}
	}

	public IDictionary<string, Asset> Assets
	{
		get
		{
			return _assets;
		}
	}

	public JSONNode ToJSON()
	{
		JSONNode JSONmanifest = new JSONClass();
		
		JSONmanifest.Add("game_sku", new JSONData(_gameSku));
		JSONmanifest.Add("game_version", new JSONData(_gameVersion));
		JSONmanifest.Add("platform", new JSONData((byte) _platform));
		JSONmanifest.Add("manifest_version", new JSONData(_manifestVersion));
		
		JSONNode assetWrapper = new JSONArray();
		
		// The array is attached before it is filled. Because nodes are references, assets added
		// afterwards still appear in the returned object.
		JSONmanifest.Add("assets", assetWrapper);
		if(_assets != null)
		{
			foreach(KeyValuePair<string, Asset> asset in _assets)
			{
				assetWrapper.Add(asset.Value.ToJSON());
			}
		}
		
		return JSONmanifest;
	}

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		
		builder.AppendFormat("JSON: {0}", _JSON);
		builder.AppendLine();
		
		builder.AppendFormat("Game SKU: {0}", _gameSku);
		builder.AppendLine();

		builder.AppendFormat("Game Version: {0}", _gameVersion);
		builder.AppendLine();

		builder.AppendFormat("Manifest Version: {0}", _manifestVersion);
		builder.AppendLine();

		builder.AppendFormat("Platform type: {0}", _platform);
		builder.AppendLine();
		
		if(_assets != null)
		{
			foreach(KeyValuePair<string, Asset> asset in _assets)
			{
				builder.AppendLine(asset.Value.ToString());
			}
		}
		
		return builder.ToString();
	}
	
	/// <summary>
	/// Compares only the SKU, the two versions and the platform; the asset maps and stored JSON are
	/// ignored.
	/// </summary>
	public override bool Equals(object obj)
	{
		// Check for null values and compare run-time types.
		if (obj == null || GetType() != obj.GetType())
			return false;
		
		Manifest manifestToCompare = (Manifest) obj;

		return
			_gameSku == manifestToCompare._gameSku &&
				_gameVersion == manifestToCompare._gameVersion &&
				_manifestVersion == manifestToCompare._manifestVersion &&
				_platform == manifestToCompare._platform;
	}
	
	/// <summary>
	/// Uses the manifest version alone, which Equals also compares, so equal manifests produce
	/// equal hashes.
	/// </summary>
	public override int GetHashCode()
	{
		return _manifestVersion.GetHashCode();
	}

	/// <summary>
	/// Returns the server assets that are new or whose version string differs from the local one;
	/// assets found only locally are left out. Example: local {a:1, b:1} and server {a:2, b:1, c:1}
	/// give {a:2, c:1}.
	/// </summary>
	public static IDictionary<string, Asset> ComputeChangeset(Manifest manifestLocal, Manifest manifestServer)
	{
		IDictionary<string, Asset> assets = new Dictionary<string, Asset>();
		
		foreach(KeyValuePair<string, Asset> loopKvp in manifestServer.Assets)
		{
			if(manifestLocal.Assets.ContainsKey(loopKvp.Key))
			{
				if(manifestLocal.Assets[loopKvp.Key].AssetVersion != loopKvp.Value.AssetVersion)
				{
					assets.Add(loopKvp);
				}

			}
			else
			{
				assets.Add(loopKvp);
			}
		}
		
		return assets;
	}

    /// <summary>
    /// Updates every asset with a matching bundle identifier, not just the first; if none match,
    /// nothing changes.
    /// </summary>
    public void SetAssetVersion(string bundleIdentifier, int version)
    {
        foreach (KeyValuePair<string, Asset> asset in _assets)
        {
            if (asset.Value.BundleIdentifier == bundleIdentifier)
            {
                asset.Value.SetAssetVersion(version);
            }
        }
    }    
}
