/*
 * Hides its own game object as soon as it awakes.
 */
using UnityEngine;

public class FakeFXCharacter : MonoBehaviour
{
	void Awake()
	{
		this.gameObject.SetActive(false);
	}
}
