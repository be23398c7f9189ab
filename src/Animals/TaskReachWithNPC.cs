/*
 * Adds companions to the reach task. After the base route setup, it falls back to SquadMember
 * components under this task's object when none are assigned. It then spawns a copy of each near
 * the player and adds the copy's NPC to the player's SquadLeader.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals
{
    public class TaskReachWithNPC : TaskReach
    {    
        

        public List<SquadMember> squadMembers;

        public TaskReachWithNPC()
        {
             
        }

        public override void Init()
        { 
            base.Init();

            // The child lookup runs only for an empty list, and an empty result only logs, so no
            // companions spawn.
            if (squadMembers.Count == 0) {
                squadMembers = new List<SquadMember>(transform.GetComponentsInChildren<SquadMember>()); 
            if (squadMembers.Count == 0) 
                {
                    Debug.LogError( "Add SquadMember component to child NPC(s)" );
                }
            } 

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
