/*
 * In Awake, points a reference NGUI atlas at a retina or non-retina atlas prefab loaded from
 * Resources/GUI, chosen by screen height.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour {
    public UIAtlas ReferenceAtlas;
    public int retinaResolutionCutoff = 2048;
    public string nonretinaAtlasName;
    public string retinaAtlasName;

    GameObject ReplacementAtlas;

    public bool disableInEditor = true;

    void Awake()
    {
        // In the editor with disableInEditor set, the reference atlas is left untouched.
        if (disableInEditor && Application.isEditor) {
            return;
        }

        // Heights at or above the cutoff pick retina: with the default 2048, a 2048-pixel screen
        // does and a 2047-pixel screen does not.
        if (Screen.height >= retinaResolutionCutoff) {
            ReplacementAtlas = Resources.Load("GUI/" + retinaAtlasName ) as GameObject;
            Debug.Log("Setting texture to Retina :screenHeight = " + Screen.height);
        } else {
            ReplacementAtlas = Resources.Load("GUI/" + nonretinaAtlasName ) as  GameObject;
            Debug.Log("Setting texture to NonRetina :screenHeight = " + Screen.height);
        }
        Debug.Log(ReplacementAtlas);
        ReferenceAtlas.replacement = ReplacementAtlas.GetComponent<UIAtlas>();
    }
}
