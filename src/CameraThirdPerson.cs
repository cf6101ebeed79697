/*
 * Keeps the camera at relativePosition from the target, easing toward it each frame and facing the
 * target. SetTarget needs Awake to have run first, because it uses instance and helper.
 */
using UnityEngine;

public class CameraThirdPerson : MonoBehaviour
{
	public Transform target;
	public Transform helper;
	public Vector3 relativePosition;
	public static CameraThirdPerson instance;
	public static bool pause = false;
	
	public void Awake()
	{
		instance = this;
		helper = new GameObject("CameraThirdPersonHelper").transform;
		
		if (target)
		{
			SetTarget(target);
		}
	}
	
	public static void SetTarget(Transform newTarget)
	{
		instance.target = newTarget;
		// Jumps to the new target's offset so no lerp runs from a stale spot.
		instance.helper.position = newTarget.position + instance.relativePosition;
		instance.transform.position = instance.helper.transform.position;
	}
	
	void LateUpdate()
	{
		if (pause || target == null)
		{
			return;
		}
		
		// At 60 fps this moves the camera about 8% of the remaining gap per frame.
		float lerpSpeed = Time.deltaTime * 5f;

		helper.position = target.position + relativePosition;
		
		transform.position = Vector3.Lerp(transform.position, helper.position, lerpSpeed);
		
		transform.LookAt(target.transform);
	}
	
	// static funcs
	
	public static void Follow()
	{
		pause = false;
	}
	
	public static void Pause()
	{
		pause = true;
	}
}
