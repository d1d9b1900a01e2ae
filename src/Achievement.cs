using UnityEngine;
using Beebyte.Obfuscator;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Achievement whose completion is read from an ObscuredPrefs flag keyed by its id, equal to 1.
/// </summary>
[Skip]
public class Achievement : Challenge {

    /// <summary>
    /// Determines whether this instance is complete.
    /// </summary>
    public override bool IsComplete {
        get {
            return ObscuredPrefs.GetInt(id) == 1;
        }
    }

    /// <summary>
    /// Activates this instance.
    /// </summary>
    /// <param name="clearProgress">if set to <c>true</c> [clear progress].</param>
    public override void Activate(bool clearProgress = false) {
        state = ChallengeState.Active;

        // Clearing resets each task instead of activating it; completion is checked in both cases.
        if (clearProgress) {
            for (int j = 0; j < tasks.Count; j++) {
                tasks[j].Reset();
            }
        } else {
            for (int i = 0; i < tasks.Count; i++) {
                tasks[i].Activate();
            }
        }

        CheckCompletion();
    }
}
