/*
 * Keeps the hero objects held by the base UnlockableItemsManager under this manager while unused,
 * and moves the selected hero under charactersHolder for play.
 */
using UnityEngine;

public class HeroManager : UnlockableItemsManager
{
    private static HeroManager instance;
    public GameObject charactersHolder;
    public GameObject shadow;
    public static HeroManager Instance { get { return instance; } }

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        ParentToManagerAndHideAll();
    }

    public void ParentToHolder(HeroInfo current)
    {
        current.transform.parent = charactersHolder.transform;
        current.transform.localPosition = Vector3.zero;
        current.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Unlike ParentToManagerAndHideAll, keeps each local position and active state and only
    /// cancels tweens and reparents.
    /// </summary>
    public void ReparentAllToRoot()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            LeanTween.cancel(objects[i]);
            objects[i].transform.parent = transform;
        }
    }

    public void HideAllExcept(HeroInfo current)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            // Pairs infos and objects by index.
            if (infos[i] != current)
                objects[i].SetActive(false);
        }
    }

    public void ParentToManagerAndHideAll()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            LeanTween.cancel(objects[i]);
            objects[i].transform.parent = transform;
            objects[i].transform.localPosition = Vector3.zero;
            objects[i].transform.localRotation = Quaternion.identity;
            objects[i].SetActive(false);
        }
    }

    /// <summary>
    /// Returns every hero here, puts the current one under the holder with reset local position and
    /// rotation, and hides the rest; the current one's active state is unchanged.
    /// </summary>
    public void PrepareHeroForGame()
    {
        ReparentAllToRoot();
        ParentToHolder(CharacterController.Instance.info);
        HideAllExcept(CharacterController.Instance.info);
    }
}
