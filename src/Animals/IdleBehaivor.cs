/*
 * Acts as a one-time waypoint: when an NPC tagged "NPC" whose current behaviour is this object
 * enters the sphere trigger, the NPC is told to find its next point and the waypoint destroys
 * itself.
 */
using UnityEngine;

namespace Animals
{
    [RequireComponent(typeof(SphereCollider))]
    public class IdleBehaivor : MonoBehaviour
    {
        SphereCollider col;

        void Start()
        {
            col = GetComponent<SphereCollider>();
        }

        private void OnTriggerEnter(Collider other)
        {
            NPC npc = other.GetComponent<NPC>();
            if (other.CompareTag("NPC") && npc != null && npc.currentBehaivor == this)
            {
                other.GetComponent<NPC>().FindNextPoint();
                Destroy(gameObject);
            }
        }

        void OnDrawGizmos()
        {
            Gizmos.color = new Color(0, 0, 1, 0.1f);
            Gizmos.DrawSphere(transform.position, GetComponent<SphereCollider>().radius);
        }
    }
}
