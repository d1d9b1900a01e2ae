using UnityEngine;

/// <summary>
/// The heroes screen; purchases refresh its currency label.
/// </summary>
public class CharacterSelPanel : MonoBehaviour
{
    private static CharacterSelPanel instance;

    public static CharacterSelPanel Instance
    {
        get { return instance; }
    }

    public RefreshAmountOnEnable amountLabel;

    void Awake()
    {
        instance = this;
    }
}
