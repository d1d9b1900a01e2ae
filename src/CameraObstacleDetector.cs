using UnityEngine;

public class CameraObstacleDetector : MonoBehaviour {

	private const string TAG_CAMERAOBSTACLE = "CameraObstacle";

	/// <summary>
	/// Static count of camera obstacles currently overlapped, shared by every detector.
	/// </summary>
	static int stacks = 0;

	CharacterController cc;
	
	float maxDistance; //max. vertical distance from origin where camera should move (from cam. node to upper edge bounding box)
	BoxCollider boxCollider;

	void Start(){
		cc = CharacterController.Instance;
		//ONLY USE BOXCOLLIDERS!!!!
		
		boxCollider = GetComponent<BoxCollider>();
		// Reference distance, from this node to half the box depth along z plus the box center,
		// used to scale how long the duck takes.
		maxDistance = Vector3.Distance(transform.position, transform.position + boxCollider.center + new Vector3(0, 0, boxCollider.size.z/2));
	}
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		if (!cc.HasState("CharacterFlyingState") && other.CompareTag (TAG_CAMERAOBSTACLE))
		{
			stacks++;
			// The cast throws if a CameraObstacle-tagged collider is not a BoxCollider.
			BoxCollider otherBoxCollider = (BoxCollider)other;
			Vector3 otherColliderEnd = new Vector3(otherBoxCollider.transform.position.x + otherBoxCollider.center.x, otherBoxCollider.transform.position.y + otherBoxCollider.center.y, otherBoxCollider.transform.position.z + otherBoxCollider.center.z + (-otherBoxCollider.size.z/2)) ;
			float distance = Vector3.Distance(transform.position, otherColliderEnd); // min. vertical distance from slide obstacle
			// A ratio below 1 means the obstacle is closer than the reference, so the duck gets
			// shorter.
			float distanceFactor = distance / maxDistance;
			//enable camera move only on first obstacle
			if (stacks == 1) {
				CameraMovement.instance.SlideUnderObstaclesCamera(distanceFactor);
			}			
		}
	}

	/// <summary>
	/// Raises the trigger exit event.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerExit (Collider other)
	{
		if (!cc.HasState("CharacterFlyingState") && other.CompareTag (TAG_CAMERAOBSTACLE))
		{
			DecreaseStacks();
		}
	}

	/// <summary>
	/// Reset obstacle stacks
	/// </summary>
	public static void Reset()
	{
		stacks = 0;
	}

	public static void DecreaseStacks()
	{
		stacks--;

		// Clamped so extra exits, for example after Reset, cannot push the count below zero.
		if (stacks < 0) {
			stacks = 0;
		}

		if (stacks == 0) {
			CameraMovement.instance.ResetSlideUnderObstaclesCamera();
		}
	}
}
