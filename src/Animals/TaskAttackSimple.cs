/*
 * Attack task that counts down from amount and offers the same nearest-allowed-NPC search and type
 * filter as TaskAttack, but starts no arrow updates of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Animals {
public class TaskAttackSimple : Task {
    [HideInInspector]
    public List<DmgTaker> alreadyAttacked;
    public List<AnimalController.EntityTypes> allowedTypes;
    public int amount;

    void Start () {
        repeatAmount = amount;
    }


    /// <summary>
    /// Returns null when the count is zero or no live NPC of an allowed type exists; otherwise
    /// returns the one closest to the current player by straight-line distance.
    /// </summary>
    public Transform findClosedTarget() {
        if (repeatAmount > 0) {
            List<Transform> allEnemies = MainController.instance.GetController<PullController>().CurrentNPCs.FindAll(x => x != null && isTypeAllowed(x.GetComponent<NPC>().type)).ToList();
            if (allEnemies.Count == 0) {
                return null;
            }
            Transform closestEnemy = allEnemies[0];
            float minDistance = 1e10f;
            float cDistance = 0;
            Player p = MainController.instance.GetController<AnimalController>().currentPlayer;
            foreach(Transform t in allEnemies){
                cDistance = Vector3.Distance(p.transform.position,t.transform.position);
                if (cDistance < minDistance) {
                    minDistance = cDistance;
                    closestEnemy = t;
                }
            }
            return closestEnemy;
        }



        return null;
    }
    public bool isAlreadyBited(DmgTaker dt){
        return alreadyAttacked.Contains(dt);
    }


    public bool isTypeAllowed(AnimalController.EntityTypes type){
        // Example: allowedTypes holding only all accepts any type, while a list of all plus one
        // other type accepts only those two exact values.
        if (allowedTypes.Count == 1 && allowedTypes[0] == AnimalController.EntityTypes.all) {
            return true;
        }
        return allowedTypes.Contains(type);
    }
}
}
