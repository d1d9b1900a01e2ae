/*
 * Resolves the game's service base addresses from an endpoints file and formats asset bundle
 * request URLs from them. Each address property loads the id-to-address table on first use through
 * LoadURLs, then looks up its fixed id. An id missing from the file makes that lookup throw
 * KeyNotFoundException. Both builders start from the asset bundle address and append path or query
 * parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public static class URLBuilders
{
	private const string ADDRESS_IAP = "address_iap";
    private const string ADDRESS_IAP_ISALIVE = "address_iap_isalive";
	private const string ADDRESS_AB = "address_assetbundles";
	private const string ADDRESS_TIME = "address_time";
	private const string ADDRESS_NOTIFICATIONS = "address_notifications";
    private const string ADDRESS_SERVICES = "address_services_seldetra";
    /// <summary>
    /// Stays null until LoadURLs runs; every getter uses null to mean the table is not loaded yet.
    /// </summary>
    private static Dictionary<string, string> endpoints;

	public static string AssetBundleURL
	{
		get
		{
			if (endpoints == null)
			{
				LoadURLs();
			}

			return endpoints[ADDRESS_AB];
		}
	}

    public static string ServicesURL
    {
        get
        {
            if (endpoints == null)
            {
                LoadURLs();
            }

            return endpoints[ADDRESS_SERVICES];
        }
    }

	public static string IAPURL
	{
		get
		{
			if (endpoints == null)
			{
				LoadURLs();
			}
			
			return endpoints[ADDRESS_IAP];
		}
	}

    public static string IAPISALIVEURL
    {
        get
        {
            if (endpoints == null)
            {
                LoadURLs();
            }
            
            return endpoints[ADDRESS_IAP_ISALIVE];
        }
    }

	public static string TimeURL
	{
		get
		{
			if (endpoints == null)
			{
				LoadURLs();
			}
			
			return endpoints[ADDRESS_TIME];
		}
	}

	public static string NotificationsURL
	{
		get
		{
			if (endpoints == null)
			{
				LoadURLs();
			}
			
			return endpoints[ADDRESS_NOTIFICATIONS];
		}
	}

	/// <summary>
	/// Each call replaces the whole table. A repeated id in the file makes Add throw.
	/// </summary>
	public static void LoadURLs()
	{
		Repository<Endpoint> endpointsRepo = new Repository<Endpoint>();
		endpointsRepo.LoadItemsFromFile("endpoints", RepositoryTypes.FileType.Json, RepositoryTypes.SerializationType.AllFields);

		Endpoint[] e = endpointsRepo.GetItems();

		endpoints = new Dictionary<string, string>();
		
		for(int i = 0; i < e.Length; i++)
		{
			endpoints.Add(e[i].id, e[i].address);
		}
	}

	public static string BuildURLFetchAsset(string assetSku, string assetVersion, PlatformType platform, string bundleIdentifier)
	{
		// The platform is written as its numeric byte value, so that path segment is a number
		// rather than the enum name.
		return string.Format("{0}/assets/{1}/{2}/{3}/{4}", AssetBundleURL, assetSku, assetVersion, (byte)platform, bundleIdentifier);
	}

	public static string BuildURLFetchLatestManifest(string gameSku, string gameVersion, PlatformType platform, string clientManifestVersion)
	{
		// Builds a query on the manifests/content path, again with the platform as its number.
		return string.Format("{0}/manifests/content?gameSku={1}&gameVersion={2}&platform={3}&clientManifestVersion={4}", AssetBundleURL, gameSku, gameVersion, (byte)platform, clientManifestVersion);
	}
}
