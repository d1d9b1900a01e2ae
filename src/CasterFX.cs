/*
 * Drives particle effects from enemyAnimation: each frame, a playing Idle clip selects the
 * build-up phase and anything else selects the shoot phase. CheckState then shows the build-up
 * object during idle and fires one burst on leaving it, with canShootAgain as the latch between
 * the two phases.
 */
using UnityEngine;
using Beebyte.Obfuscator;

public class CasterFX : MonoBehaviour {
	
	public Animation enemyAnimation;
	
	public ParticleSystem buildUp;
	public ParticleSystem[] shoot;

    private GameObject buildUpObject;
	
	public int[] shootFXEmit = new int[]{30,30};
	bool canShootAgain = true;

    private FxState fxState;

    private enum FxState {
        none,
        buildup,
        shoot
    }

    private void Awake() {
        // Cached in Awake, which runs before OnEnable, so OnEnable can already hide it.
        buildUpObject = buildUp.gameObject;
    }

    private void OnEnable() {
        buildUpObject.SetActive(false);
    }
	void Update () {
		
		if(enemyAnimation.IsPlaying("Idle")){
            fxState = FxState.buildup;
        }
        else {
            fxState = FxState.shoot;
        }
            

        CheckState();
	}

    public void CheckState() {
        switch (fxState) {
            case FxState.none:
                break;
            case FxState.buildup:
                // Re-arms the shot only when the build-up object goes from inactive to active, so
                // each idle phase allows exactly one burst.
                if (!buildUpObject.activeSelf) {
                    canShootAgain = true;
                    buildUpObject.SetActive(true);
                }
                break;
            case FxState.shoot:
                if(canShootAgain)
                {
                    buildUpObject.SetActive(false);
                    for( int i = 0; i < shoot.Length; i++)
                    {
                        // shootFXEmit is indexed in step with shoot, so it needs at least
                        // shoot.Length entries; the defaults give 30 particles to each of the
                        // first two.
                        shoot[i].Emit(shootFXEmit[i]);
                    }
                    canShootAgain = false;
                }
                break;
        }
    }
}
