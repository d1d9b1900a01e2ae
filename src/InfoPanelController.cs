/*
 * Opens the info panel on the about section, with privacy info hidden.
 */
using UnityEngine;

public class InfoPanelController : MonoBehaviour 
{
	public GameObject	aboutInfo;
	public GameObject	privacyInfo;

	void OnEnable()
	{
		aboutInfo.SetActive(true);
		privacyInfo.SetActive(false);
	}
}
