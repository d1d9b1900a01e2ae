/*
 * Builds a static lookup of asset bundle contents during Awake and hands typed assets to loaders.
 * If the AssetBundleLoader singleton holds bundles, every asset of each bundle is loaded into
 * bundleDictionary and fileType stays Bundle. Otherwise, or if that loading throws, loadBundles is
 * cleared and fileType becomes Text. LoadAssetsFromBundles then reads each bundle's contents
 * listing. Start removes this component, but the static dictionaries and lookup methods stay
 * usable.
 */
using System.Collections;
using System.Collections.Generic;
using Beebyte.Obfuscator;
using UnityEngine;
using System.Linq;
using System;

[Skip]
public class AssetBundleManager : MonoBehaviour {
    private const string MAIN_ASSETBUNDLE_NAME = "assetBundles";
    private const string ASSETBUNDLE_CONTENTS_FILE = "contents";
    private Repository<string> bundleNameRepository;
    private static Dictionary<string, AssetBundle> assetBundles;
    /// <summary>
    /// Maps a bundle key to every object loaded from that bundle. It is filled only by
    /// LoadBundleContents, so the static getters need that to have run.
    /// </summary>
    private static Dictionary<string, List<UnityEngine.Object>> bundleDictionary;
    private WWW www;
    public bool loadBundles = true;
    private static AssetBundleManager instance;
    private string[] assetBundleNames;
    [HideInInspector]
    public RepositoryTypes.FileType fileType = RepositoryTypes.FileType.Bundle;
    [HideInInspector]
    public List<Loader> assetLoaders;

    [Skip]
    public enum AssetType : int {
        Default,
        Weapon,
        Skin,
        Character
    }

    public static AssetBundleManager Instance {
        get { return instance; }
    }

    private void Awake() {
        instance = this;
        bundleNameRepository = new Repository<string>();
        assetBundles = new Dictionary<string, AssetBundle>();

        if (loadBundles) {
            if(AssetBundleLoader.Instance != null) {
                if(AssetBundleLoader.Instance.assetBundles.Count > 0) {

                    try {
                        LoadBundleContents();
                        fileType = RepositoryTypes.FileType.Bundle;
                    } catch(Exception e) {
                        // Clearing loadBundles in LoadFromLocalFiles makes LoadAssetsFromBundles
                        // below return at once.
                        Debug.LogError(e.Message);
                        Caching.CleanCache();
                        LoadFromLocalFiles();
                    }
                } else {
                    LoadFromLocalFiles();
                }
            } else {
                LoadFromLocalFiles();
            }

            LoadAssetsFromBundles();
        } else {
            fileType = RepositoryTypes.FileType.Text;
        }
    }

    private void LoadBundleContents() {
        bundleDictionary = new Dictionary<string, List<UnityEngine.Object>>();
        // This assigns the loader's dictionary itself, so the keys here are the loader's bundle
        // keys.
        assetBundles = AssetBundleLoader.Instance.assetBundles;

        foreach (string key in assetBundles.Keys) {
            UnityEngine.Object[] obJectsFromBundle = assetBundles[key].LoadAllAssets();

            bundleDictionary.Add(key, obJectsFromBundle.ToList());
        }
    }

    private void Start() {
        // Destroy(this) removes only this component; the static dictionaries keep their contents.
        Destroy (this);
    }

    private void LoadFromLocalFiles() {
        loadBundles = false;
        fileType = RepositoryTypes.FileType.Text;
    }

    private void CreateFromResources() {
        AssetBundle mainBundle = CreateAssetBundleFromFile(MAIN_ASSETBUNDLE_NAME);
        assetBundles.Add(MAIN_ASSETBUNDLE_NAME, mainBundle);
        
        bundleNameRepository.LoadItemsFromFile(MAIN_ASSETBUNDLE_NAME, fileType, RepositoryTypes.SerializationType.Text, MAIN_ASSETBUNDLE_NAME);
        assetBundleNames = bundleNameRepository.GetItems();
        Debug.Log ("I HAVE :" + assetBundleNames.Length );
        bundleNameRepository = null;
        
        for (int i = 0; i < assetBundleNames.Length; i++) {
            AssetBundle ab = CreateAssetBundleFromFile(assetBundleNames[i]);
            assetBundles.Add(assetBundleNames[i], ab);
        }
    }

    private AssetBundle CreateAssetBundleFromFile(string bundleName) {
        return AssetBundle.LoadFromFile(string.Format("Assets/AssetBundles/Default/{0}.unity3d", bundleName));
    }

    private IEnumerator LoadAssetBundleFromCache(string name, string url, int version) {
        while (!Caching.ready)
            yield return null;

        www = WWW.LoadFromCacheOrDownload(url, version);
        yield return www;

        if (www.error != null) {
            throw new Exception("WWW download had an error: " + www.error);
        } else {
            assetBundles.Add(name, www.assetBundle);
        }
    }

    public static UnityEngine.Object GetAssetFromBundle(string bundleName, string objectName) {
        // The dictionary indexer throws for an unknown bundle key, and List.Find returns null when
        // no object has that name.
        UnityEngine.Object objectFromList = bundleDictionary[bundleName].Find(x => x.name == objectName);

        return objectFromList;
    }

    public static UnityEngine.Object[] GetAssetsFromBundle(string bundleName, Type objectsType) {
        // Matches the exact runtime type, so subclasses of objectsType are not returned.
        return bundleDictionary[bundleName].FindAll(x => x.GetType() == objectsType).ToArray();
    }

    private void LoadAssetsFromBundles() {
        if(!loadBundles) {
            return;
        }
        foreach (KeyValuePair<string, AssetBundle> item in assetBundles) {
            AssetBundle ab = item.Value;

            if (ab == null) {
                continue;
            }

            // Each line of a bundle's contents listing has the form name:AssetType. For example,
            // 'sword:Weapon' loads asset 'sword' and passes it to assetLoaders[1].
            if (ab.Contains(ASSETBUNDLE_CONTENTS_FILE)) {
                Repository<string> assetFileNames = new Repository<string>();
                assetFileNames.LoadItemsFromFile(ASSETBUNDLE_CONTENTS_FILE, RepositoryTypes.FileType.Text, RepositoryTypes.SerializationType.Text, item.Key);
                string[] assetFileNamesArray = assetFileNames.GetItems();

                for (int i = 0; i < assetFileNamesArray.Length; i++) {
                    string[] splittedValue = assetFileNamesArray[i].Split(':');
                    // Enum.Parse throws on an unknown type name, and a line without a colon fails
                    // on splittedValue[1]. Both run outside the try in Awake.
                    AssetType whatType = (AssetType) Enum.Parse(typeof(AssetType), splittedValue[1]);
                    UnityEngine.Object loadedAsset = ab.LoadAsset(splittedValue[0]);
                    // Default entries are loaded but handed to no loader.
                    if (whatType != AssetType.Default) {
                        assetLoaders[(int)whatType].InstantiateAsset(loadedAsset);
                    }
                }
            }
        }
    }
}
