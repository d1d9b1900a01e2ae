using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beebyte.Obfuscator;
using SimpleJSON;
using PlayFab.EditorExtensions;

public class AssetBundleLoader : MonoBehaviour
{

	[Skip]
	public enum AssetBundleLoaderState
	{
		Initializing,
		Downloading,
		Loading,
		Finished
	}

	#region Instance Fields
	public const string CurrentGameSKU = "jalvania.seldetra";
	private static AssetBundleLoader instance;
	public string CurrentGameVersion = "0.0.0.1";
	public string CurrentManifestVersion = "0.0.0.0";
	public PlatformType CurrentPlatform;
	public Dictionary<string,  AssetBundle> assetBundles;
	private Manifest serverManifest;
	private float progress;
	private float timeout = 10.0f;
	private bool updateFailed;
	private List<SingleBundleLoader> assetLoaders;
	private AssetBundleLoaderState state;
	#endregion
	#region Properties
	public static AssetBundleLoader Instance
	{
		get
		{
			return instance;
		}
	}

	public float Progress
	{
		get
		{
			return progress;
		}
	}

	public bool Finished
	{
		get
		{
			return state == AssetBundleLoaderState.Finished;
		}
	}

	public bool UpdateFailed {
		get 
		{
			return updateFailed;
		}
		
		set 
		{
			updateFailed = value;
			if(updateFailed)
			{
				StopCoroutine(TrackOverallLoadingProgress());
				assetBundles = new Dictionary<string, AssetBundle>();
				if(assetLoaders != null)
				{
					for(int i = 0; i < assetLoaders.Count; i++)
					{
						Destroy(assetLoaders[i]);
					}
				}
				progress = 0f;
				if(LocalManifest.Instance.GetLocalManifest() != null || state == AssetBundleLoaderState.Loading)
				{
					state = AssetBundleLoaderState.Loading;
					LoadAssets(LocalManifest.Instance.GetLocalManifest());
				}
				else
				{
					state = AssetBundleLoaderState.Finished;
				}
			}
		}
	}
	#endregion
	#region Unity Messages
	private void Awake()
	{
		if(instance != null)
		{
			Destroy(instance.gameObject);
		}

		instance = this;

		CurrentPlatform = PlatformType.DesktopOS;

		#if UNITY_ANDROID
		CurrentPlatform = PlatformType.Android;
		#elif UNITY_IOS
		CurrentPlatform = PlatformType.Ios;
		#endif
	}

	private void Start()
	{
		assetBundles = new Dictionary<string, AssetBundle>();
		CurrentGameVersion = LocalManifest.Instance.GetLocalManifest().GameVersion;
		CurrentManifestVersion = LocalManifest.Instance.GetLocalManifest().ManifestVersion;
	}
	#endregion
	#region Instance Methods

	public void CheckForUpdate()
	{
		StartCoroutine(CheckForUpdateCoroutine());
	}

	private IEnumerator CheckForUpdateCoroutine()
	{
		state = AssetBundleLoaderState.Initializing;
		
		string url = URLBuilders.BuildURLFetchLatestManifest(CurrentGameSKU, CurrentGameVersion, CurrentPlatform, "0.0.0.0");
		Debug.Log(url);

		WWW request = new WWW(url);
		float waitingTime = 0.0f;
		bool timedOut = false;
		while (!request.isDone)
		{
			yield return new WaitForEndOfFrame();
			waitingTime += Time.deltaTime;
			
			if(waitingTime > timeout)
			{
				Debug.Log("Time out, now disposing...");
				Debug.Log("Disposed!");
				
				timedOut = true;
				
				break;
			}
		}
		
		if (!timedOut)
		{
			if(request.error == null)
			{
				// parse the JSON
				JSONNode latestVersion = JSON.Parse(request.text);
				Debug.Log(latestVersion["manifest_version"]);

				if(LocalManifest.Instance.GetLocalManifest().ManifestVersion != latestVersion["manifest_version"])
				{
					serverManifest = new Manifest(JSON.Parse(request.text));
					
					print("Starting to download assets...");
					
					Debug.Log("Server Manifest: " + serverManifest.ToString());
					Debug.Log("Local Manifest: " + LocalManifest.Instance.GetLocalManifest().ToString());
					
					state = AssetBundleLoaderState.Downloading;
					
					LoadAssets(serverManifest);
				}
			}
	        else
	        {
				Debug.Log(request.error);

	            UpdateFailed = true;
	        }
		}
		else
		{
			
			Debug.Log(
				"Server timeout.");
			UpdateFailed = true;
		}
	}
	
	private SingleBundleLoader StartLoadingAsset(string assetSku, string assetVersion, string bundleIdentifier, int localVersionOfAsset, uint? crc)
	{
		SingleBundleLoader loader = gameObject.AddComponent<SingleBundleLoader>();
		
		bool shouldLoad = (state == AssetBundleLoaderState.Loading);
		
		loader.LoadOrDownload(assetSku, assetVersion, bundleIdentifier, localVersionOfAsset, crc, CurrentPlatform, shouldLoad);
		
		return loader;
	}
	
	public void LoadAssets(Manifest manifest)
	{
		IDictionary<string, Asset> assets = manifest.Assets;
		
		assetLoaders = new List<SingleBundleLoader>();
		assetBundles = new Dictionary<string, AssetBundle>();
		
		foreach (KeyValuePair<string, Asset> item in assets) 
		{
			Debug.Log(item.Value);
			SingleBundleLoader singleAssetLoader = StartLoadingAsset(item.Value.AssetSku, item.Value.AssetVersion, item.Value.BundleIdentifier, AssetVersionToInt32(item.Value.AssetVersion), item.Value.CRC32);
			
			assetLoaders.Add(singleAssetLoader);
		}

		StartCoroutine(TrackOverallLoadingProgress());
	}

	public int AssetVersionToInt32(string assetVersion)
	{
		string[] versionTokens = assetVersion.Split('.');
		return Convert.ToInt32(versionTokens[0]);
	}
	
	private IEnumerator TrackOverallLoadingProgress()
	{
		while(progress < 1f)
		{
			progress = 0;
			for(int i = 0; i < assetLoaders.Count; i++)
			{
				progress += assetLoaders[i].GetProgress();
			}
			
			progress /= assetLoaders.Count;
			
			print("Download " + (int)(progress * 100f) + "% completed");
			
			yield return new WaitForSeconds(0.001f);
		}
		
		Debug.Log("ended download progress tracking :: " + state.ToString());
		
		for(int i = 0; i < assetLoaders.Count; i++)
		{
			Destroy(assetLoaders[i]);
		}

		if(serverManifest != null && !updateFailed)
		{
			LocalManifest.Instance.SaveToDisk(serverManifest);
		}
		if((!updateFailed && state == AssetBundleLoaderState.Downloading) || state == AssetBundleLoaderState.Loading)
		{
			state = AssetBundleLoaderState.Finished;
		}
	}

	#endregion Instance Methods
}
