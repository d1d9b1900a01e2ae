/*
 * Keeps this object on the track 0.3 of a chunk ahead of the player, facing the camera. It gets
 * there through chained 0.1-second LeanTween moves and rotations. Update computes the target pose
 * each frame, and each tween's completion callback starts the next tween toward the latest target.
 * The static helpers build hash-based value noise and a colour function of a uv point.
 */
using UnityEngine;

public sealed class AuroraBorealis : MonoBehaviour
{
	const float TweenTime = 0.1f;

	Transform cameraTransform;

	Vector3 newPosition = Vector3.zero;
	Quaternion newRotation = Quaternion.identity;

	static float Frac(float f)
	{
		return f - Mathf.Floor(f);
	}

	/// <summary>
	/// Maps a 2D point to a pseudo-random value in [-1, 1), taken from the fractional part of a
	/// scaled sine.
	/// </summary>
	static float Hash(Vector2 p)
	{
		float d = Vector2.Dot(p, new Vector2(127.1f, 311.7f));
		return -1 + 2 * Frac(Mathf.Sin(d) * 43758.547f);
	}

	/// <summary>
	/// Smoothstep curve: 0 and 1 stay fixed, 0.5 maps to 0.5, and the slope is zero at both ends.
	/// </summary>
	static float Smooth(float f)
	{
		return f * f * (3 - 2 * f);
	}

	/// <summary>
	/// Blends the hashes of the four surrounding grid corners with smoothed weights, giving
	/// continuous noise in [-1, 1).
	/// </summary>
	static float Noise(Vector2 p)
	{
		var i = new Vector2(Mathf.Floor(p.x), Mathf.Floor(p.y));

		var f = new Vector2(Frac(p.x), Frac(p.y));
		var d = new Vector2(Smooth(f.x), Smooth(f.y));

		return Mathf.Lerp(Mathf.Lerp(Hash(i + Vector2.zero), Hash(i + Vector2.right), d.x),
							Mathf.Lerp(Hash(i + Vector2.up), Hash(i + Vector2.one), d.x), d.y);
	}

	static Color Frag(Vector2 uv)
	{
		var c1 = Color.white;

		var f = Mathf.Abs(Noise(new Vector2(uv.x * 6.0f, Time.time * 0.5f)));

		var h = Mathf.Min(1-2*Mathf.Abs(uv.x-0.5f), Mathf.Sqrt(uv.y));
		var col = new Color(1-f,1,f,h)*c1;

		var f2 = f*0.2f;
		float g = Mathf.Pow(Mathf.Abs(Mathf.Cos(uv.y-0.5f+f2)),25.0f*(1+f2));
		float g2 = Mathf.Sin(uv.y*2.0f*Mathf.PI)/(1+g);

		var a = (1-Mathf.Max(g, g2)) * Mathf.Pow(1-Mathf.Abs(0.33f-uv.y-f2), 13.0f);

		return (Mathf.Max(g, g2)* col) + (a * new Color(1, 1, 1, col.a));
	}

	void OnEnable()
	{
		cameraTransform = Camera.main.transform;
		// Starts the self-repeating move and rotate loops; OnDisable cancels them with
		// LeanTween.cancel.
		LeanTween.move(gameObject, newPosition, TweenTime).setOnComplete(TweenPosition);
		LeanTween.rotate(gameObject, newRotation.eulerAngles, TweenTime).setOnComplete(TweenRotation);
	}

	void OnDisable()
	{
		LeanTween.cancel(gameObject);
	}

	void Update()
	{
		var currentPos = ForwardMovement.Instance.CurrentPosition01;

		// Example: at 0.8 along the chunk, 0.8 + 0.3 = 1.1 passes the end, so the next chunk is
		// used at Frac(1.1) ≈ 0.1.
		var currentChunk = currentPos + 0.3f <= 1.0f
			? ChunkManager.Instance.currentChunk
			: ChunkManager.Instance.nextChunk;

		// The transform is posed on the chunk only to measure the target, then restored, so only
		// the tweens move it visibly.
		var oldPos = transform.position;
		var oldRot = transform.rotation;

		ChunkManager.PutTransformOnChunk(transform,currentChunk,Frac(currentPos+0.3f));

		transform.LookAt(cameraTransform);

		newPosition = transform.position;
		newRotation = transform.rotation;

		transform.position = oldPos;
		transform.rotation = oldRot;
	}
	
	void TweenPosition()
	{
		LeanTween.move(gameObject, newPosition, TweenTime).setOnComplete(TweenPosition);
	}
	
	void TweenRotation()
	{
		LeanTween.rotate(gameObject, newRotation.eulerAngles, TweenTime).setOnComplete(TweenRotation);
	}
	

}
