using UnityEngine;
using Beebyte.Obfuscator;

/// <summary>
/// Holds a start point and sockets set in the editor.
/// </summary>
public class UIChunk : MonoBehaviour
{
	public GameObject startPoint;
	public Transform[] sockets;

	// Use this for initialization
	void Start()
	{
	}
		
	// Update is called once per frame
	void Update()
	{
	}
}
