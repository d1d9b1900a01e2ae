using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pulls the collectables entering the magnet trigger towards the collector.
/// </summary>
public class MagnetBehaviour : MonoBehaviour 
{
	/// <summary>
	/// The magnetized items.
	/// </summary>
	private List<Transform> items;

	/// <summary>
	/// The point the items are pulled to.
	/// </summary>
	public Transform collector;

	/// <summary>
	/// The target coordinate.
	/// </summary>
	private CylinderCoord targetCoord;

	/// <summary>
	/// The current pull direction.
	/// </summary>
	private Vector3 magnetizedDirection;

	/// <summary>
	/// The speed.
	/// </summary>
	public float speed = 0.1f;

	void Awake() 
	{
		items = new List<Transform>();
	}

	/// <summary>
	/// Adds the coins entering the trigger to the magnetized items.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		// Looks in the parents so a hit on a coin's child collider still counts. Each entry counts
		// as one magnetized gem.
		CoinCollectable coin = other.GetComponentInParent<CoinCollectable>();
		if (coin != null) 
		{
			StatsManager.IncStat("MagnetizedSoulgems", 1, true);
			// A coin that enters again is added again, which moves it twice per frame.
			items.Add(coin.transform);
		}
	}

	/// <summary>
	/// Moves the magnetized items towards the collector, dropping the destroyed ones.
	/// </summary>
	void Update() 
	{
		for (int i = 0; i < items.Count; i++) 
		{
			if (items[i] != null) 
			{
				// Moves child 0, not the coin root, at a fixed 30 units per second. The speed
				// field is not read here.
				magnetizedDirection = Vector3.Normalize(collector.position - items[i].GetChild(0).position);
				items[i].GetChild(0).position += magnetizedDirection * 30f * Time.deltaTime;
			} 
			else 
			{
				// After a removal the index steps back so the next item is not skipped. At index 0
				// the loop's i++ would still skip one item.
				items.RemoveAt(i);
				if (i > 0) {
					i--;
				}
			}
		}
	}

	/// <summary>
	/// Clears the magnetized items.
	/// </summary>
	public void ClearItems() 
	{
		// Clears only the list. Coins already moved stay where they are.
		items.Clear();
	}
}
