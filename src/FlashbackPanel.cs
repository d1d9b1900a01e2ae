using UnityEngine;
using System.Collections;

/// <summary>
/// This script holds the flashback panel's logic, including the FadeInOut effect.
/// </summary>
public class FlashbackPanel : MonoBehaviour
{
    public UISprite flashback;
    
	//When the gameobject is enabled, run the fade in
	void OnEnable ()
	{
        FadeIn();
	}
    
    void FadeIn ()
    {
        // The reset runs only once the panel is fully opaque, so the chunk, movement and character
        // resets happen while the screen is covered.
        LeanTween.value(this.gameObject,  new System.Action<float>(UpdateFlashbackAlpha), 0, 1, 0.4f).setOnComplete(ResetStuff);
    }
    
    IEnumerator FadeOut ()
    {
        yield return new WaitForSeconds(0.2F);
        LeanTween.value(this.gameObject,  new System.Action<float>(UpdateFlashbackAlpha), 1, 0, 0.4f).setOnComplete(HidePanel);
    }
    
    void HidePanel ()
    {
        UIUtil.SetPanelActive("FlashbackPanel", false);
        AudioManager.instance.StartTracks(true, 0.2f);
    }
    
    //Updates the alpha of the flashback sprite
    public void UpdateFlashbackAlpha (float value)
    {
        flashback.alpha = value;
    }
    
    //Resets the necessary stats in the game so the ForwardMovement is set back to zero, scores are
    //set to 0, etc.
    void ResetStuff ()
    {
        //Reparent heroes
        HeroManager.Instance.ParentToManagerAndHideAll();
        
        //Reset Stats
        StatsManager.SetStat("Potions", 0, false);
        StatsManager.SetStat("SilverChests", 0, false);
        
        //Destroys all chunks and enemies/coins
        InstanceManager.Instance.DestroyInstantiatedProps();

        ChunkManager.Instance.Reset();
        ForwardMovement.Instance.Reset();
        CharacterController.Instance.Reset();
        StatsManager.ResetSessionStats();
		
		// Switch to preparation only after every manager is reset, so the new state starts from
		// zero stats and no leftover chunks.
		GameStateManager.Instance.SwitchState(new PreparationState(false,true));
        
        // Fade out only after the reset; the coroutine adds a 0.2 second hold at full opaque
        // first.
        StartCoroutine(FadeOut());
    }
}
