/*
 * Advances an NPC's patrol when the NPC's solid collider enters this waypoint's trigger, but only
 * if this is the waypoint the NPC is heading for.
 */
using UnityEngine;
using Animals;

namespace Animals
{
    public class WayPointPatrule : MonoBehaviour
    {
        void OnTriggerEnter(Collider other)
        {
            NPC npc = other.GetComponent<NPC>();
            if (!other.isTrigger && npc != null && npc.nextWayPoint == this)
            {
                npc.FindNextWayPoint();
            }
        }
    }
}
