using UnityEngine;
using System.IO;
using System.Text;
using Beebyte.Obfuscator;
using SimpleJSON;

public class LocalManifest : MonoBehaviour
{
	#region Instance Fields
	
	private static LocalManifest instance;
	private Manifest localManifest;
	#endregion
	public static LocalManifest Instance
	{
		get
		{
			return instance;
		}
	}
	#region Unity Messages
	private void Awake()
	{
		instance = this;
		LoadManifestFromDisk();
	}
	#endregion
	#region Instance Methods
	private const string ManifestFileName = "manifest.data";

	public Manifest GetLocalManifest()
	{
		return localManifest;
	}

	public void SaveToDisk(Manifest newManifest)
	{
		string appPath = Application.persistentDataPath;
		string fileName = "/"+ManifestFileName;

		Debug.Log("initial file path: " + appPath);
		
		byte[] sendBuffer = Encoding.UTF8.GetBytes(newManifest.ToJSON().ToString());

		File.WriteAllBytes(appPath + fileName, sendBuffer);
	}

	public void SaveToDisk()
	{
		string appPath = Application.persistentDataPath;
		string fileName = "/"+ManifestFileName;
		
		Debug.Log("initial file path: " + appPath);
		byte[] sendBuffer = Encoding.UTF8.GetBytes(localManifest.ToJSON().ToString());

		File.WriteAllBytes(appPath + fileName, sendBuffer);
	}

	public void LoadManifestFromDisk()
	{
		string appPath = Application.persistentDataPath;
		
		string fileName = "/" + ManifestFileName;
		
		if(File.Exists(appPath + fileName))
		{
			byte[] receiveBuffer = File.ReadAllBytes(appPath + fileName);
			
			// the following line converts the data to a string object
			string receivedManifest = Encoding.UTF8.GetString(receiveBuffer);

			// the following line decodes your object from the string.
			JSONNode manifestNode = JSON.Parse(receivedManifest);
			
			localManifest = new Manifest(manifestNode);
			
			Debug.Log("Path to manifest.data file: " + appPath + fileName);
		}
		else
		{
			Debug.Log("Creating empty manifest");

			PlatformType platform = PlatformType.DesktopOS;
			
			#if UNITY_ANDROID
			platform = PlatformType.Android;
			#elif UNITY_IOS
			platform = PlatformType.Ios;
			#endif
			
			Manifest newManifest = new Manifest("com.seldetra.tuberiders", "1.0.0.0", "0.0.0.0", platform, null);
			SaveToDisk(newManifest);
			LoadManifestFromDisk();
		}
	}
	#endregion Instance Methods
}
