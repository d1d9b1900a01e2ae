/*
 * A click on this object tells ScoreSheetHandler to skip its animation.
 */
using UnityEngine;

public class SpeedUpUITweens : MonoBehaviour
{
    public SpeedUpUITweens()
    {
    }

    void OnClick()
    {
        ScoreSheetHandler.instance.SkipAnimation();
    }
}
