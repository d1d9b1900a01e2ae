/*
 * Moves the mission tabs vertically to open one tab's details. Each tab is tweened relative to the
 * y position captured in Awake, by one tabDistance per step. Every click blocks the tab colliders
 * for a quarter second and re-enables them only if the missions panel isn't animating.
 * CloseAllTabs can close every open tab, optionally almost instantly.
 */
using UnityEngine;

public class TaskTabExpansion : MonoBehaviour
{
    public GameObject[] tabs;
    public float[] originalPos = new float[3]; 
    public float tabDistance = 350;
    public float expandTime = 0.5f;
    public Collider[] colliders;
    public UIPanel panel;

    private static TaskTabExpansion instance;

    public static TaskTabExpansion Instance
    {
        get { return instance; }
    }

	void Awake () 
    {
        instance = this;
        GetOriginalPositions();
	}

    /// <summary>
    /// Direction 1 opens and 0 closes. Opening tab 0 or 1 pushes the tabs below it down. Tab 2
    /// instead moves all three up by the same distance: with tabDistance 350, tab 0 goes to its
    /// original y + 350. Closing returns the moved tabs to their original y, and other tab numbers
    /// do nothing.
    /// </summary>
    public void ExpandTab(int tabNumber, int direction)
    {
        switch (tabNumber)
        {
            case 0:
                {
                    MoveTab(1, direction);
                    MoveTab(2, direction);
                }
                break;
            case 1:
                {
                    MoveTab(2, direction);
                }
                break;
            case 2:
                {
                    MoveTab(0, -direction);
                    MoveTab(1, -direction);
                    MoveTab(2, -direction);
                }
                break;
        }
    }

    void GetOriginalPositions()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            // tabs can hold at most three entries, the size of originalPos.
            originalPos[i] = tabs[i].transform.localPosition.y;
        }
    }

    void MoveTab(int tabNr, int direction)
    {
        LeanTween.moveLocalY(tabs[tabNr], originalPos[tabNr] - tabDistance * direction, expandTime);
    }

    public void ReEnableClipping()
    {
        panel.clipping = UIDrawCall.Clipping.AlphaClip;
    }

    public void DisableColliders()
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
        StartCoroutine(EnableColliders());    
    }

    System.Collections.IEnumerator EnableColliders()
    {
        yield return new WaitForSeconds(0.25f);
        // If a completion animation is running, the colliders stay disabled here.
        if (!DataForMissionsPanel.Instance.isAnimating)
        {
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = true;
            }
        }
    }

    public void CloseAllTabs(bool closeInstantly)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            var tabCmp = tabs[i].GetComponent<SlideDownDetailsOnClick>();
            if (tabCmp.itemIsOpen)
            {
                if (closeInstantly)
                {
                    // Both durations shrink a hundredfold during the close, e.g. 0.5 s to 0.005 s,
                    // and are restored afterwards. The shrunk values take effect because
                    // SendMessage runs the close synchronously, before the restore.
                    expandTime /= 100;
                    tabCmp.initialDuration /= 100;
                    tabCmp.ClickFromOutside();
                    expandTime *= 100;
                    tabCmp.initialDuration *= 100;
                }
                else
                {
                    tabCmp.ClickFromOutside();
                }
            }
        }
    }
}
