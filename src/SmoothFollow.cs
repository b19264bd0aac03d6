/*
 * Orbit camera that parents itself to the target. Each LateUpdate it turns pitch and yaw from the
 * controller's camera axis and eases toward a point along that orbit direction. With
 * PhysicsEnabled, a raycast that skips layer 12 pulls the camera in short of any hit and keeps it
 * at least height above the target. The look-at point also eases toward the target, raised by
 * height.
 */
using System;
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{

	[SerializeField]
	public Transform target;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	[SerializeField][Range(1.0f,50.0f)]
	public float distance = 7f;
	[SerializeField][Range(0.1f, 10.0f)]
	public float RotationSpeed = 6.0f;
	[SerializeField][Range(0.0f, 10.0f)]	
	public float height = 5f;
	[HideInInspector]
	public float distance_Original;
	[HideInInspector]
	public float height_Original;
	[SerializeField][Range(-10.0f, 10.0f)]
	public float CameraHeightFollowOffset = 0f;
	public float WantedRotationAngleX;
	[HideInInspector]
	public float WantedRotationAngleY;
	Vector3 TargetCameraPosition;
	Vector3 TargetCameraTarget;

	[HideInInspector]
	public CharacterController MyController;
	public bool PhysicsEnabled = false;

	void Awake()
	{
		this.GetComponent<Camera>().transform.parent = target;
		distance_Original = distance;
		height_Original = height;
	}

	// Use this for initialization
	void Start ()
	{
		WantedRotationAngleY = 0f;
		// LateUpdate reads MyController every frame, so target needs a CharacterController on
		// itself or a child.
		MyController = target.GetComponentInChildren<CharacterController>();
	}

	[ExecuteInEditMode]
	void LateUpdate()
	{
		bool UpdateCameraPosition = true;
		if(UpdateCameraPosition)
		{
			Vector2 Input = MyController.GetCamAxis();

			// Input.y turns yaw and the negated Input.x turns pitch. At RotationSpeed 6 a full
			// axis changes the angle by 6 × 20 = 120 degrees per second.
			Input.x *= -1;

			if(Input != Vector2.zero)
			{
				WantedRotationAngleY +=  Input.y * RotationSpeed * 20f * Time.deltaTime;
				WantedRotationAngleX += Input.x * RotationSpeed * 20f * Time.deltaTime;
				
				// Pitch is clamped to -70 to -5 degrees only while there is input, so a value set
				// outside that range stays until input arrives.
				WantedRotationAngleX = Mathf.Clamp(WantedRotationAngleX, -70f, -5f);
			}
		}

		Quaternion CurrentRotation = Quaternion.Euler(WantedRotationAngleX, WantedRotationAngleY, 0);
		Vector3 dir = CurrentRotation * Vector3.forward;

		//Terrain check vars
		 Ray ray;
		ray = new Ray();
		ray.origin = target.position;
		ray.direction = dir * distance;

		if(PhysicsEnabled)
		{
			RaycastHit hit;
			if(Physics.Raycast(ray.origin, ray.direction, out hit, distance, ~(1 << 12) ))
			{
				// The camera stops 1 unit short of the hit but no closer than 0.5. A hit at 3.2
				// gives 2.2, and a hit at 1.2 gives 0.5.
				TargetCameraPosition = target.position + dir * Mathf.Clamp((hit.distance - 1f), 0.50f, distance);

				if(TargetCameraPosition.y < target.position.y + height)
				{
					TargetCameraPosition.y = target.position.y + height;
				}
			}
			else
			{
				// With no hit the offset is distance - 1, so the default 7 puts the camera 6 units
				// along dir.
				TargetCameraPosition = target.position + dir * Mathf.Clamp((distance - 1f), 0.50f, distance);
			}
		}
		else
		{
			TargetCameraPosition = target.position + dir * Mathf.Clamp((distance - 1f), 0.50f, distance);
		}

		if(UpdateCameraPosition)
		{
			// The camera moves 20 percent of the remaining gap each frame, so how fast it smooths
			// depends on frame rate.
			transform.position = Vector3.Lerp(transform.position, TargetCameraPosition, 0.2f);
		}

		// The look target moves 70 percent of the way toward the point height above the target
		// each frame.
		TargetCameraTarget = Vector3.Lerp(TargetCameraTarget, target.position + new Vector3(0,height,0),0.7f);

		transform.LookAt(TargetCameraTarget);
	}
}
