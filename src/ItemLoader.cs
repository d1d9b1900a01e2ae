/*
 * On Awake, instantiates every prefab in itemsToLoad and then in androidItems as a child of this
 * object at its local origin. It strips the '(Clone)' suffix Unity adds, so a copy of prefab
 * 'Shop' is named 'Shop' again.
 */
using UnityEngine;

public class ItemLoader : MonoBehaviour {
    public GameObject[] itemsToLoad;
    public GameObject[] iosItems;
    public GameObject[] androidItems;

    private void Awake () {
        for(int i = 0; i < itemsToLoad.Length; i ++){
            GameObject tempItem = Instantiate (itemsToLoad [i].gameObject);
            tempItem.name = tempItem.name.Replace ("(Clone)", string.Empty).Trim ();
            tempItem.transform.parent = transform;
            tempItem.transform.localPosition = Vector3.zero;
        }
        
        for(int i = 0; i < androidItems.Length; i ++){
            GameObject tempItem = Instantiate (androidItems [i].gameObject);
            tempItem.name = tempItem.name.Replace ("(Clone)", string.Empty).Trim ();
            tempItem.transform.parent = transform;
            tempItem.transform.localPosition = Vector3.zero;
        }
    }
}
