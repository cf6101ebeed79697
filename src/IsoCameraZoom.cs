/*
 * Sets the zoom distance from the scroll wheel or a two-finger pinch and clamps it between maxZoom
 * and minZoom. IsoCameraFollow and CameraDrag read zoom as the pull-back distance. lerpZoom eases
 * toward zoom.
 */
using UnityEngine;

public class IsoCameraZoom : MonoBehaviour 
{

	public float minZoom=20;
	public float maxZoom=5;

    public float zoom;
    public static bool isZoom = false;

	public float zoomSpeed=5;
	[System.NonSerialized]
	public float lerpZoom;

    private Vector3 initialTouch0Position;
    private Vector3 initialTouch1Position;

    public static IsoCameraZoom instance;
    
    void Awake() 
    {
        instance=this;
    }
    
    void LateUpdate()
    {
        if (Control.enableControl == false)
            return;

        float scaleFactor=0;
        
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            scaleFactor = Input.GetAxis("Mouse ScrollWheel");
        }

        if (Input.touchCount == 2)
        {
            // A pinch cancels any single-finger drag.
            CameraDrag.isDrag = false;

            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            if (!isZoom)
            {
                // The first pinch frame only stores positions. Later frames compare with the
                // previous frame.
                initialTouch0Position = touch0.position;
                initialTouch1Position = touch1.position;
                isZoom = true;
            }
            else
            {
                scaleFactor = GetScaleFactor(touch0.position, touch1.position, initialTouch0Position, initialTouch1Position);

                initialTouch0Position = touch0.position;
                initialTouch1Position = touch1.position;
            }
        }
        else
        {
            isZoom = false;
        }

        if (scaleFactor != 0)
        {
            // minZoom is the larger bound, so zoom stays within 5 to 20. A positive scroll or
            // spread reduces the pull-back, moving the camera closer.
            zoom = Mathf.Clamp(zoom - scaleFactor * zoomSpeed, maxZoom, minZoom);
        }
        

		if(lerpZoom!=zoom)
		{
			// This moves lerpZoom 5·deltaTime of the way toward zoom.
			lerpZoom=Mathf.Lerp(zoom, lerpZoom, 1-Time.deltaTime*5);
		}
    }

    static public float GetScaleFactor(Vector2 position1, Vector2 position2, Vector2 oldPosition1, Vector2 oldPosition2)
    {
        float newDistance = Vector2.Distance(position1, position2);
        float oldDistance = Vector2.Distance(oldPosition1, oldPosition2);
        if (oldDistance == 0 || newDistance == 0)
        {
            return 0;
        }
        // For a spread from 200 to 220 px, the result is 1.1 / 10 = 0.11, so zoom drops by 0.55 at
        // zoomSpeed 5. A pinch from 200 to 180 gives -0.09.
        float factor = newDistance / oldDistance;
	
        factor /= 10f;

        if(newDistance > oldDistance) {
            return factor; 
        }

        return -factor;
    }
    
}
