/*
 * Amounted specific-kill task that, after its base setup, spawns each listed SquadMember near the
 * player and adds its NPC component to the player's squad if the player has a SquadLeader.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Animals {
public class TaskKillSpecificAmountedWithNPC : TaskKillSpecificAmounted {
    public override void Init(){
        base.Init();
        SquadLeader sl = MainController.instance.GetController<AnimalController>().currentPlayer.GetComponent<SquadLeader>();
        if (sl) {
            foreach (SquadMember sm in squadMembers) {
                Vector3 posToSpawn = sl.findRandomPositionNearThePlayer();
                NPC nearbyNPC = Instantiate(sm, posToSpawn,Quaternion.identity).GetComponent<NPC>();
                if (nearbyNPC) {
                    sl.addMemberToSquad(nearbyNPC);
                    Debug.Log(nearbyNPC.name);
                }
            }
        }
    }
    public List<SquadMember> squadMembers;
}
}
