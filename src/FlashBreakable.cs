/*
 * Pulses a _Power value on a set of materials between minPower and maxPower while flashing is on,
 * and zeroes it when turned off. The last instance to start is stored in the public static
 * instance.
 */
using UnityEngine;

public class FlashBreakable : MonoBehaviour
{
	public Material[] mats;

	private bool flash;
	private float power;
	private int direction = 1;
	public float maxPower = 0.5f;
	public float minPower = 0.2f;
	public float speed = 0.3f;
	public Color color = new Color();

	// Use this for initialization
	public static FlashBreakable instance;
	void Start () 
	{
        instance = this;
		// These are shared material objects, so colour and power reach every renderer using them.
		foreach (Material mat in mats)
		{
			mat.SetColor("_Color", this.color);
		}
		this.TurnFlashOff();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (flash)
		{
			if (direction == 1)
			{
				power += speed * Time.deltaTime;
			}
			else
			{
				power-= speed * Time.deltaTime;
			}
			
			// Direction flips only after power crosses a bound, so it can pass maxPower or
			// minPower by one frame's step.
			if (power > maxPower)
			{
				direction = -1;
			}
			if (power < minPower)
			{
				direction = 1;
			}
			
			for (int i = 0; i < mats.Length; i++)
			{
				mats[i].SetFloat("_Power", power);
			}
		}
	}
	
	public void TurnFlashOn()
	{
		flash = true;
	}
	public void TurnFlashOff()
	{
		flash = false;
		foreach (Material mat in mats)
		{
			mat.SetFloat("_Power", 0);
		}
	}
}
