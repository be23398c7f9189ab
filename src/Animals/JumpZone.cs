/*
 * Tracks which Player's solid collider is inside this trigger; playerInZone goes back to null when
 * a player's collider exits.
 */
using UnityEngine;

namespace Animals {
public class JumpZone : MonoBehaviour {

    public Player playerInZone;

    void OnTriggerEnter(Collider other) {
        if (!other.isTrigger && other.GetComponent<Player>()) {
            playerInZone = other.GetComponent<Player>();
        }
    }

    void OnTriggerExit(Collider other) {
        if (!other.isTrigger && other.GetComponent<Player>()) {
            playerInZone = null;
        }
    }
}
}
