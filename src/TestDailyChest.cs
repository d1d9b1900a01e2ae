/*
 * A click makes a new DailyFreeRewardController force the daily reward to show.
 */
using UnityEngine;

public class TestDailyChest : MonoBehaviour
{
    public TestDailyChest()
    {
    }

    void OnClick()
    {
        new DailyFreeRewardController().ForceShow();
    }
}
