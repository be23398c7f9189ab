/*
 * Marks an NPC as a family member, with the behaviour of SquadMember unchanged.
 */
using UnityEngine;
using Animals;
using UnityEngine.UI;

namespace Animals {
	public class FamilyMember : SquadMember {
	}
}
