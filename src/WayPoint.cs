/*
 * Marks a route point with a required sphere collider. When the player's non-trigger collider
 * enters it during a TaskReach, it reports its id to NextCheckPoint and hides itself. id is the
 * point's place in the route, and weight is the distance cache used by NavigationController's
 * search.
 */
using UnityEngine;
using Animals;

[RequireComponent(typeof(SphereCollider))]
public class WayPoint : MonoBehaviour
{ 
    public SphereCollider collider;
    public int id;
    public float weight;

    private void Awake()
    {
        collider = GetComponent<SphereCollider>();
    }

    void OnTriggerEnter(Collider other)
    {
        MissionController missionController = MainController.instance.GetController<MissionController>();

        if(missionController && other.CompareTag("Player") && missionController.currentMission 
        && missionController.currentMission.currentTask is TaskReach && !other.isTrigger)
        {
            (missionController.currentMission.currentTask as TaskReach).NextCheckPoint(this.id); 
            this.gameObject.SetActive(false);
        }
    }  
}
