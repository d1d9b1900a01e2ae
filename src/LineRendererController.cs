using UnityEngine;

[RequireComponent (typeof(LineRenderer))]
public class LineRendererController : MonoBehaviour {
	public Transform[] points;
	
	private LineRenderer lRenderer;
	
	// Use this for initialization
	void Start ()
	{
		lRenderer = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The line renderer must have at least as many positions as points.
		for (int i = 0; i < points.Length; i++)
		{
			lRenderer.SetPosition(i, points[i].position);
		}
	}
}
