/*
 * Keeps the camera at an isometric offset from the target and shares lerpPosition with CameraDrag.
 * A drag sets pause unless the character is sitting. Sitting, or disabled character movement,
 * clears the pause.
 */
using UnityEngine;

public class IsoCameraFollow : MonoBehaviour
{
    public static bool follow = true;
    public Transform target;
    public Transform helper;
    public float distance;
    public float height = 5.0f;

    public static bool pause=false;
    public static IsoCameraFollow instance;
    public static Camera cam;
    public static Vector3 lerpPosition;

    public void Awake() 
    {
        instance=this;
		cam = camera;
	
		helper = new GameObject("CameraHelper").transform; 

        if (target)
        {
            SetTarget(target);
        }
    }

    public static void SetTarget(Transform newTarget)
    {
        instance.target = newTarget;
		// With distance 10 and height 5, the camera sits at target + (-10, 5, -10).
		instance.helper.position = newTarget.position + new Vector3(-instance.distance, instance.height, -instance.distance);
		instance.transform.position = instance.helper.transform.position;

        lerpPosition = instance.transform.position;
    }
    
    void LateUpdate()
    {
		float lerpSpeed = Time.deltaTime * 5.0f;

        if (pause)
        {
            // The pause is dropped before the target check, so sitting or a movement lock cancels
            // a drag-induced pause.
            if ((PlayerCharacter.instance.currentAction == "sit") || Control.enableCharacterMove == false)
            {
                pause = false;
            }
        }

        if (!target || pause)
        {
            return;
        }
        
        if (!(PlayerCharacter.instance.currentAction == "sit") && CameraDrag.isDrag)
        {
            pause = true;
        }

        helper.position = target.position + new Vector3(-distance, height, -distance);

        if (PlayerCharacter.instance.currentAction == "sit")
        {
            // Sitting snaps the camera without lerp or zoom pull-back and leaves lerpPosition
            // untouched.
            transform.position = helper.position;
        }
        else
        {
            // Each frame closes 5·deltaTime of the gap, then steps back along the view axis by the
            // zoom amount.
            lerpPosition = Vector3.Lerp(lerpPosition, helper.position, lerpSpeed);
            transform.position = lerpPosition;
            transform.Translate(0, 0, -IsoCameraZoom.instance.zoom);
        }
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
