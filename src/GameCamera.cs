/*
 * Tracks which camera counts as active in the static current field, and prefers
 * IsoCameraFollow.cam whenever it is active. The swap methods need current to be non-null, and
 * they deactivate the old camera before activating the new one.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

    public static Camera current;

    public static Camera GetCurrent() 
    {
        if(current == null) 
        {
            current = Camera.main;
        }

        return current;
    }

    void Awake() 
    {
        current = Camera.main;
    }
    
    void Update () 
    {
        if(IsoCameraFollow.cam != null && IsoCameraFollow.cam.gameObject.activeSelf) 
        {
            current = IsoCameraFollow.cam;
        }
    }

    public static void ChangeCurrentCamera(Camera cam) 
    {
        current.gameObject.SetActive(false);
        
        current = cam;

        current.gameObject.SetActive(true);
    }
    
    public static void ResetCurrentCamera() 
    {
        current.gameObject.SetActive(false);
        
        current = IsoCameraFollow.cam;

        current.gameObject.SetActive(true);
    }
}
