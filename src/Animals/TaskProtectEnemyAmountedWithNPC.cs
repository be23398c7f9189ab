/*
 * Extends the protect task with a target count and companions. Init runs the base setup and seeds
 * both counters from amount. It then instantiates each listed squad member prefab near the current
 * player and registers it with the player's SquadLeader; when the player has no SquadLeader,
 * nothing spawns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class TaskProtectEnemyAmountedWithNPC : TaskProtect 
    {
    	public int amount; 
        public List<SquadMember> squadMembers;
        

        public TaskProtectEnemyAmountedWithNPC()
        {
             
        }

        public override void Init()
        { 
        	base.Init();
        	// initialAmount and repeatAmount both start from the same inspector value.
        	initialAmount = amount;
        	repeatAmount = amount;

            SquadLeader squad = MainController.instance.GetController<AnimalController>().currentPlayer.GetComponent<SquadLeader>();

            if (squad)
            {
                foreach (SquadMember member in squadMembers)
                {
                    Vector3 spawnPos = squad.findRandomPositionNearThePlayer();
                    NPC npc = Instantiate(member, spawnPos, Quaternion.identity).GetComponent<NPC>();
                    if (npc)
                    {
                        squad.addMemberToSquad(npc);
                        Debug.Log(npc.name);
                    }
                }
            }
    	} 
    }
}
