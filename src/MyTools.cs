/*
 * Holds small, independent Unity components: a trail that scrolls its texture and fades, and
 * per-chunk-map counters kept in static fields, saved to PlayerPrefs and sent as GameAnalytics
 * design events. It also has click handlers that close a daily panel or a gift popup, a particle
 * emission tweak, a delayed material fade, rotation and scale animators, and an animation speed
 * setter. The classes share no state with each other. ChunkmapAnalytics needs its Awake to run
 * LoadData before Add or SaveDataToDisk is called, because the static collections are null until
 * then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using GameAnalyticsSDK;

public class WeaponHitTrail : MonoBehaviour
{
    public float targetX;
    public float targetY;
    public float duration = 1f;
    public LeanTweenType type = LeanTweenType.linear;
    public string textureName = "_MainTex";
    public float delay;
    public float fadeInTime = 0.5f;

    /// <summary>
    /// The texture offset recorded at Start is where Reset and ResetWithColor return the material.
    /// </summary>
    private float initialX, initialY;
    private Material mat;
    private Color initialColor;

    void Start()
    {
        // Renderer.material gives this renderer its own material instance, so offset and tint
        // changes leave other objects that share the asset untouched.
        initialX = GetComponent<Renderer>().material.GetTextureOffset(textureName).x;
        initialY = GetComponent<Renderer>().material.GetTextureOffset(textureName).y;
        mat = GetComponent<Renderer>().material;
        initialColor = mat.GetColor("_TintColor");
    }

    public void Activate()
    {
        StartCoroutine(ActivateAfterDelay());
    }

    /// <summary>
    /// The order is: wait delay, reset, tween the offsets, show the renderer, fade alpha from 0 to
    /// 1 over fadeInTime, wait duration, then reset again, which hides it.
    /// </summary>
    IEnumerator ActivateAfterDelay()
    {
        yield return new WaitForSeconds(delay);

        Reset();
        // An axis whose target is 0 is not animated and stays at its initial offset.
        if (targetX != 0)
        {
            LeanTween.value(this.gameObject, ChangeOffsetX, initialX, targetX, duration);
        }
        if (targetY != 0)
        {
            LeanTween.value(this.gameObject, ChangeOffsetY, initialY, targetY, duration);
        }
        GetComponent<Renderer>().enabled = true;

        LeanTween.value(this.gameObject, ChangeAlpha, 0f, 1f, fadeInTime);

        yield return new WaitForSeconds(duration);
        // Reset cancels any tweens still running and hides the renderer, so the trail is visible
        // for duration seconds after the delay.
        Reset();
    }

    public void ChangeOffsetX(float value)
    {
        mat.SetTextureOffset(textureName, new Vector2(value, mat.GetTextureOffset(textureName).y));
    }

    public void ChangeOffsetY(float value)
    {
        mat.SetTextureOffset(textureName, new Vector2(mat.GetTextureOffset(textureName).x, value));
    }

    public void ChangeAlpha(float value)
    {
        mat.SetColor("_TintColor", new Color(initialColor.r, initialColor.g, initialColor.b, value));
    }

    void Reset()
    {
        LeanTween.cancel(this.gameObject);
        GetComponent<Renderer>().enabled = false;
        // The tint is read again so the current RGB is kept while alpha is forced to 0.
        initialColor = mat.GetColor("_TintColor");
        mat.SetTextureOffset(textureName, new Vector2(initialX,initialY));
        mat.SetColor("_TintColor", new Color(initialColor.r, initialColor.g, initialColor.b, 0f));
    }

    /// <summary>
    /// Unlike Reset, this applies the given color as is, alpha included, and leaves initialColor
    /// unchanged.
    /// </summary>
    public void ResetWithColor(Color newColor)
    {
        LeanTween.cancel(this.gameObject);
        GetComponent<Renderer>().enabled = false;
        mat.SetTextureOffset(textureName, new Vector2(initialX, initialY));
        mat.SetColor("_TintColor", newColor);
    }
}

public class ChunkmapAnalytics : MonoBehaviour {

    /// <summary>
    /// Maps each chunk map name to its count. Each count is stored under a PlayerPrefs key equal to
    /// the name, and the list of names is stored under "ChunkMapNames".
    /// </summary>
    private static Dictionary<string, int> mapsAmount;
    private static string[] chunkMapNamesFromDrive;
    private static List<string> chunkMapNames;

    void Awake()
    {
        LoadData();
    }

    void LoadData()
    {
        chunkMapNamesFromDrive = PlayerPrefsX.GetStringArray("ChunkMapNames");
        chunkMapNames = new List<string>(chunkMapNamesFromDrive);
        mapsAmount = new Dictionary<string, int>();
        for (int i = 0; i < chunkMapNames.Count; i++)
        {
            // A name with no stored count starts at 0.
            mapsAmount.Add(chunkMapNames[i], PlayerPrefs.GetInt(chunkMapNames[i], 0));
        }
    }

    void Start()
    {
        SendAnalytics();
    }

    public static void Add(string chunkMap)
    {
        // A first sighting adds the name with a zero count, so calling Add("A") twice from empty
        // gives A:2.
        if (!chunkMapNames.Contains(chunkMap))
        {
            chunkMapNames.Add(chunkMap);
            mapsAmount.Add(chunkMap, 0);
        }

        mapsAmount[chunkMap]++;
    }

    public static void SaveDataToDisk()
    {
        PlayerPrefsX.SetStringArray("ChunkMapNames", chunkMapNames.ToArray());

        foreach (KeyValuePair<string, int> c in mapsAmount)
        {
            PlayerPrefs.SetInt(c.Key, c.Value);
        }
    }

    /// <summary>
    /// Start calls this after Awake's LoadData, so counts saved by the previous session are
    /// reported at startup.
    /// </summary>
    public static void SendAnalytics()
    {
        foreach (KeyValuePair<string, int> c in mapsAmount)
        {
            // Zero counts are skipped, but every stored key is deleted, and the in-memory data and
            // the stored name list are cleared, so each count is sent once.
            if (c.Value > 0)
            {
                // The event id is "runsession:chunkmaps:" followed by the map name, and the count
                // is sent as the event value.
                GameAnalytics.NewDesignEvent("runsession:chunkmaps:" + c.Key, c.Value);
            }
            PlayerPrefs.DeleteKey(c.Key);
        }
        chunkMapNames.Clear();
        mapsAmount.Clear();

        PlayerPrefs.SetString("ChunkMapNames", string.Empty);
        PlayerPrefsX.SetStringArray("ChunkMapNames", chunkMapNames.ToArray());

    }


}


public class CloseDailyPanel : MonoBehaviour
{
    void OnClick()
    {
        // The game switches to the main menu first, then a promotion popup is shown only if one is
        // waiting.
        GameStateManager.Instance.SwitchState(new MainMenuState());
        if (PromotionManager.Instance.PromotionToDisplay != null)
        {
            PromotionPopupController controller = new PromotionPopupController();
            controller.Show();
        }
    }
}


public class ClosePopup : MonoBehaviour {  void OnClick()
  {
      // The reward is granted before the popup is hidden.
      popupHandler.GiveReward();
      popup.SetActive(false);
  }

  public GiftPopupHandler popupHandler;

  public GameObject popup;}
public class CloudChanger : MonoBehaviour
{
    private ParticleSystem clouds;
    public int emittedParticles = 25;

    /// <summary>
    /// Runs only when chosen from the component's context menu in the Inspector, not automatically.
    /// </summary>
    [ContextMenu("Change")]
    void ChangeEmission()
    {
        clouds = GetComponent<ParticleSystem>();
        clouds.startSize = 18;
        clouds.emissionRate = emittedParticles;
    }


}

public class FadeOutAfter : MonoBehaviour {
    Material mat;
    public float timeUntilFade = 3.0f;
	public float fadeDuration = 3.0f;
	public LeanTweenType easeType = LeanTweenType.linear;

    void Start()
    {
        mat = GetComponent<Renderer>().material;
		// Alpha is forced to 1 so the fade always starts from fully opaque.
		mat.color = new Color (mat.color.r, mat.color.g, mat.color.b, 1f);

		StartCoroutine (StartTween ());
    }

    IEnumerator StartTween()
    {
        yield return new WaitForSeconds(timeUntilFade);

        // Tweens alpha from its current value to 0 over fadeDuration with easeType, keeping RGB.
        LeanTween.value(this.gameObject, (float x) => {
			mat.color = new Color (mat.color.r, mat.color.g, mat.color.b, x);
		},mat.color.a, 0f, fadeDuration)
		.setEase(easeType);
    }
}






public class RotateAroundCenterLocal : MonoBehaviour
{
	public Vector3 speed;
	public Space space = Space.World;
	private Transform objectTransform;
	/// <summary>
	/// Set by the visibility callbacks, so the object rotates only while a camera renders it.
	/// </summary>
	private bool canRotate;

	void Awake()
	{
		objectTransform = transform;
	}

	public virtual void FixedUpdate()
	{
		// Time.deltaTime inside FixedUpdate gives the fixed step, so speed is in degrees per
		// second.
		if (canRotate)
			objectTransform.Rotate (speed * Time.deltaTime, space);
	}

	void OnBecameVisible()
	{
		canRotate = true;
	}

	void OnBecameInvisible()
	{
		canRotate = false;
	}
}

public class RotateAroundCenterSimple : MonoBehaviour
{
    public Vector3 speed;
    private Transform objectTransform;

    void Awake()
    {
        objectTransform = transform;
    }

    public virtual void FixedUpdate()
    {
        objectTransform.Rotate(speed * Time.deltaTime, Space.World);
    }
}

	public class RotateLocalAroundCenterNTimes : MonoBehaviour {

		public Vector3 axis;
		public float degrees = 90f;
		public float rotationTime = 1f;
		public int numberOfRotations = 1;

		public event OnCompleteHandler OnComplete;
		public delegate void OnCompleteHandler();

		// Use this for initialization
		void Start () {
			LeanTween.rotateAround(gameObject, axis, degrees, rotationTime).setRepeat(numberOfRotations).setLoopClamp().setOnComplete(OnCompleteTween);
		}


		void OnCompleteTween()
		{
			// With no subscribers the event is null, so invoking it without this check would
			// throw.
			if (OnComplete != null)
			{
				OnComplete();
			}
		}

	}

	public class ScaleUpAndDown : MonoBehaviour {
		
		Transform trans;
		Vector3 initScale;
		public float amount = 2f;
		public float speed = 1f;

		// Use this for initialization
		void Start () {
			trans = transform;
			initScale = trans.localScale;
		}
		
		// Update is called once per frame
		void Update () {
			// Each axis swings between initScale minus amount and plus amount, with a period of
			// 2π/speed seconds; amount 2 gives ±2.
			trans.localScale = initScale+ Vector3.one * Mathf.Sin(Time.time * speed)*amount;
		}
	}

	public class SetAnimationSpeed : MonoBehaviour {

	public	string animationName;
	public float speed;
	// Use this for initialization
	void Start () {
		// The named clip's playback speed is set once, at Start.
		this.GetComponent<Animation>()[animationName].speed = speed;
	}
}
