/*
 * Points an on-screen arrow at a target transform every frame, using the target's yaw with a fixed
 * pitch of -25 degrees and no roll. StartArrow sets the target and shows the arrow; OffArrow
 * clears the target and hides it. Instance finds the scene object on first use and caches it.
 */
using Animals;
using UnityEngine;
using UnityEngine.UI;

public class NavigationArrow : Controller
{
    private static NavigationArrow _instance;

    public Transform targetPos;

    public static NavigationArrow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<NavigationArrow>();
            }
            return _instance;
        }
    }

    
    public void StartArrow(Transform target)
    {
        Debug.Log(" START ARROW " + target.name);
        targetPos = target;
        gameObject.SetActive(true);
    }

    public void OffArrow()
    {
        targetPos = null;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (targetPos != null)
        {
            transform.LookAt(targetPos);
            transform.rotation = Quaternion.Euler(-25, transform.eulerAngles.y, 0);
        }
    } 
}
