/*
 * Pans the camera by mouse or single-finger drag through a helper transform, and shares state with
 * IsoCameraFollow through static fields. While IsoCameraFollow is not paused, the helper copies
 * IsoCameraFollow.lerpPosition. Setting isDrag lets IsoCameraFollow pause itself, and after that
 * this script places the camera at the helper pulled back by the zoom. The camera stays where the
 * drag left it until IsoCameraFollow clears its pause.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour 
{
    public bool clamp;
    public GameObject borders;

    public float dragSpeed = 5f;
    public static bool isDrag=false;

    private Vector3 dragOrigin;
    private Vector3 dragVector;
    private Vector3 touch;
    
    private Vector3 move; 
    private bool useTouch;

    public Transform helper;

    public void Awake()
    {
		helper = new GameObject("CameraDragHelper").transform;

        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.WP8Player)
        {
            useTouch = true;
        }
    }
    
    void LateUpdate() 
    {
        // A nonzero hotControl means an IMGUI control owns the pointer, so the drag is skipped to
        // keep UI clicks from moving the camera.
        if(GUIUtility.hotControl!=0)
            return;

        if (IsoCameraFollow.pause)
        {
            // Writing lerpPosition back keeps the follow lerp starting from the dragged spot once
            // following resumes.
            IsoCameraFollow.lerpPosition = helper.position;
            transform.position = helper.position;
            transform.Translate(0, 0, -IsoCameraZoom.instance.zoom);
        }
        else
        {
            helper.position = IsoCameraFollow.lerpPosition;
            helper.eulerAngles = transform.eulerAngles;
        }


        if (ControlMoveTarget.isDrag)
            return;

        if (useTouch)
        {
            // Anything other than exactly one active finger ends the drag, so pinch and release
            // both reset the origin on the next touch.
            if (Input.touchCount != 1 || (Input.touchCount==1 && !IsTouching(Input.GetTouch(0))))
            {
                isDrag = false;
                return;
            }
        }

        if (!useTouch && !Input.GetMouseButton(0))
        {
            isDrag = false;
            return;
        }
        else
        if (!isDrag)
        {
            if (useTouch)
                dragOrigin = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            else
                dragOrigin = Input.mousePosition;

            isDrag = true;
        }

        if (useTouch)
        {
            touch = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
            // Converts the pixel offset to viewport units, so 192 px on a 1920-wide full-screen
            // camera gives 0.1.
            dragVector = camera.ScreenToViewportPoint(touch - dragOrigin);
        }
        else
            dragVector = camera.ScreenToViewportPoint(Input.mousePosition - dragOrigin);
        
         float horizontalDragSpeed = dragSpeed;
         float verticalDragSpeed = dragSpeed;

        
        // In landscape the horizontal speed rises, so dragSpeed 5 gives 6 horizontally and 5
        // vertically. In portrait the vertical speed becomes 7.5.
        if (Screen.width > Screen.height)
        {
            horizontalDragSpeed *= 1.2f;
        }
        else
        {
            verticalDragSpeed *= 1.5f;
        }

        // Screen x is negated so the view follows the finger, and the offset is rotated by the
        // helper's orientation.
        move = Quaternion.Euler(helper.rotation.eulerAngles) * new Vector3(helper.right.x * -dragVector.x * horizontalDragSpeed, helper.forward.y * dragVector.y * verticalDragSpeed, 0);

        helper.localPosition += move;

        if (clamp)
        {
            if (borders == null)
            {
                borders = GameObject.FindGameObjectWithTag("borders");
            }
            else
                if (!borders.renderer.isVisible)
            {
                // When the border object is off screen, the helper eases back toward the follow
                // camera's helper by 5·deltaTime of the gap each frame.
                helper.position = Vector3.Lerp(helper.position, IsoCameraFollow.instance.helper.position, Time.deltaTime * 5);
            }
        }

        // For the mouse, this makes the next dragVector a per-frame delta rather than a total
        // offset.
        dragOrigin = Input.mousePosition;
    }

    /// <summary>
    /// Returns the ground hit under a screen point, limited to groundMask and the far clip plane.
    /// On a miss, res is left at zero.
    /// </summary>
    bool RayCast(Vector3 point, out Vector3 res) 
    {
        res=new Vector3();

        Ray ray=camera.ScreenPointToRay(point);
        RaycastHit hit;

        if(Physics.Raycast(ray,out hit, camera.farClipPlane,(int)Control.instance.groundMask))
        {
            res=hit.point;
            return true;
        }

        return false;
    }

    public static bool IsTouching(Touch touch) 
    {
        return touch.phase == TouchPhase.Began
            || touch.phase == TouchPhase.Moved
                || touch.phase == TouchPhase.Stationary;
    }
}
