/*
 * Loads one asset bundle through Unity's cache for AssetBundleLoader and reports its progress from
 * 0 to 1. LoadOrDownload starts FetchAsset, which waits for the cache, starts the WWW request and
 * a TrackProgress coroutine, and on success adds the bundle to
 * AssetBundleLoader.Instance.assetBundles. Progress is set to 1 on success, on an error, when the
 * cache wait times out and when the download stalls. Errors and stalls outside local mode set
 * UpdateFailed.
 */
using UnityEngine;
using System.Collections;
using Beebyte.Obfuscator;
public class SingleBundleLoader : MonoBehaviour
{
	#region Instance Fields
	private WWW downloadWWW;
	private float progress;
	private float downloadTimeoutTime = 10f;
	/// <summary>
	/// True when bundles are loaded for the local manifest. In that mode an error or stall ends
	/// this loader without setting UpdateFailed.
	/// </summary>
	private bool loadLocal;
	#endregion Instance Fields
	#region Instance Methods
	public void LoadOrDownload(string assetSku, string assetVersion, string bundleIdentifier, int localVersionOfAsset, uint? crc, PlatformType platform, bool loadLocalFiles = false)
	{
		loadLocal = loadLocalFiles;
		StartCoroutine(FetchAsset(assetSku, assetVersion, bundleIdentifier, localVersionOfAsset, crc, platform));
	}

	private IEnumerator FetchAsset(string assetSku, string assetVersion, string bundleIdentifier, int localVersionOfAsset, uint? crc, PlatformType platform)
	{
		string url = URLBuilders.BuildURLFetchAsset(assetSku, assetVersion, platform, bundleIdentifier);

		Debug.Log(url);

		Debug.Log(loadLocal);

		float waitedFor = 0f;

		while(!Caching.ready)
		{
			yield return new WaitForEndOfFrame();

			waitedFor += Time.deltaTime;

			// If the cache is not ready within downloadTimeoutTime, the loader reports completion
			// without a bundle and without setting UpdateFailed.
			if(waitedFor > downloadTimeoutTime)
			{
				progress = 1f;
				yield break;
			}
		}
		
		Debug.Log("Caching ok...");

		if (crc != null)
		{
			// localVersionOfAsset selects the cached copy. With a CRC, Unity also checks the data
			// against that value.
			downloadWWW = WWW.LoadFromCacheOrDownload(url, localVersionOfAsset, (uint)crc);
		}
		else
		{
			downloadWWW = WWW.LoadFromCacheOrDownload(url, localVersionOfAsset);
		}

		object[] param = {bundleIdentifier, localVersionOfAsset};
		// Started by name so that the error branch can stop it with StopCoroutine using the same
		// name. The parameter array carries the bundle identifier that TrackProgress waits for.
		StartCoroutine("TrackProgress", param);
		
		yield return (downloadWWW);
		
		if(string.IsNullOrEmpty(downloadWWW.error) == false)
		{
			StopCoroutine("TrackProgress");
			
			Debug.Log(downloadWWW.error);
			// Cleanup WWW after error
			if(downloadWWW != null)
			{
				downloadWWW.Dispose();
			}
			progress = 1f;
			if(!loadLocal)
			{
				AssetBundleLoader.Instance.UpdateFailed = true;
			}
		}
		else
		{
			Debug.Log("Successfully loaded asset: "+ bundleIdentifier);

			// The key is the identifier up to its first dot, so "levels.bundle" becomes "levels".
			// A second bundle with the same prefix makes Add throw.
			AssetBundleLoader.Instance.assetBundles.Add(bundleIdentifier.Split('.')[0], downloadWWW.assetBundle); 
		}
	}

	[Skip]
	private IEnumerator TrackProgress(object[] param)
	{
		float timeNotChanged = 0f;
		while(downloadWWW.progress < 1f)
		{
			// A progress value equal to the last one counts as no change. After more than
			// downloadTimeoutTime seconds without change, the download is treated as stalled.
			if(progress == downloadWWW.progress)
			{
				timeNotChanged += Time.deltaTime;
				Debug.Log(timeNotChanged);
				if(timeNotChanged > downloadTimeoutTime)
				{
					progress = 1f;
					// As after an error, local loading mode does not raise UpdateFailed again.
					if(!loadLocal)
					{
						AssetBundleLoader.Instance.UpdateFailed = true;
					}
					// Stops every coroutine on this component, including FetchAsset waiting on the
					// request, so no bundle is added afterwards.
					StopAllCoroutines();
				}
			}
			else
			{
				timeNotChanged = 0f;
				progress = downloadWWW.progress;
			}
			yield return new WaitForEndOfFrame();
		}

		// Reported progress can reach 1 before the request is done, so this waits for isDone as
		// well.
		while(!downloadWWW.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		
		progress = 1f;

		// FetchAsset takes the bundle from the download when it resumes, which can be a frame after
		// this, so the cleanup waits until the bundle is taken.
		while(!AssetBundleLoader.Instance.assetBundles.ContainsKey(((string)param[0]).Split('.')[0]))
		{
			yield return new WaitForEndOfFrame();
		}

		// Cleanup WWW after download
		if(downloadWWW != null)
		{
			downloadWWW.Dispose();
		}
	}

	public float GetProgress()
	{
		return progress;
	}

	#endregion Instance Methods
}
