/*
 * Layers an attack clip over running so the attack replaces the run-up motion only on the
 * upperRoots transforms while the run-down clip keeps playing. Start sets wrap modes and builds an
 * event timed to the attack's end, then PrepareMixingTransform puts all three clips on layer 1 and
 * limits attack and run-up to upperRoots. Pressing S calls AnimateAttack, which swaps weights
 * toward the attack and restarts it; the end event calls Finish, which swaps the weights back and
 * restarts run-up.
 */
using UnityEngine;

public class AstridAnimationTest : MonoBehaviour {

    public Transform[] upperRoots;

    private AnimationEvent animationEvent;
    public string attackName;
    public string runUpName;
    public string runDownName;

	// Use this for initialization
	void Start () {
        GetComponent<Animation>()[runDownName].wrapMode = WrapMode.Loop;
        GetComponent<Animation>()[runUpName].wrapMode = WrapMode.Loop;
        GetComponent<Animation>()[attackName].wrapMode = WrapMode.Once;

        animationEvent = new AnimationEvent();
        // The event finds Finish by name on this object's scripts, so renaming that method stops
        // the return to running without any error.
        animationEvent.functionName = "Finish";
        // Placing the event at the clip's full length makes it fire as the single attack playback
        // ends.
        animationEvent.time = GetComponent<Animation>()[attackName].length;

        PrepareMixingTransform();
    }
	
    void PrepareMixingTransform() {
        GetComponent<Animation>()[attackName].clip.AddEvent(animationEvent);
        GetComponent<Animation>()[attackName].layer = 1;
        GetComponent<Animation>()[attackName].blendMode = AnimationBlendMode.Blend;
        GetComponent<Animation>()[attackName].enabled = false;
        GetComponent<Animation>()[attackName].weight = 0.0F;

        GetComponent<Animation>()[runUpName].layer = 1;
        GetComponent<Animation>()[runUpName].blendMode = AnimationBlendMode.Blend;
        GetComponent<Animation>()[runUpName].enabled = true;
        GetComponent<Animation>()[runUpName].weight = 1.0F;

        // Both clips share the same mixing transforms, so whichever has weight 1 drives those
        // bones and the others are left to run-down.
        for (int i = 0; i < upperRoots.Length; ++i) {
            GetComponent<Animation>()[attackName].AddMixingTransform(upperRoots[i]);
            GetComponent<Animation>()[runUpName].AddMixingTransform(upperRoots[i]);
        }

        // Run-down gets no mixing transforms, so it is not limited to upperRoots.
        GetComponent<Animation>()[runDownName].layer = 1;
        GetComponent<Animation>()[runDownName].weight = 1.0f;
        GetComponent<Animation>()[runDownName].enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown("s")) {
            AnimateAttack();
        }
	}

    public void AnimateAttack() {
        Debug.Log("Playing attack");
        GetComponent<Animation>()[attackName].weight = 1.0F;
        GetComponent<Animation>()[runUpName].weight = 0.0F;
        // Rewinding restarts the attack from its first frame even when S is pressed again
        // mid-attack.
        GetComponent<Animation>().Rewind(attackName);
        GetComponent<Animation>().Play(attackName);
    }

    void Finish() {
        Debug.Log("Finished playing attack");
        GetComponent<Animation>()[attackName].weight = 0.0F;
        GetComponent<Animation>()[runUpName].weight = 1.0F;
        GetComponent<Animation>().Rewind(runUpName);
        GetComponent<Animation>().Play(runUpName);
    }
}
