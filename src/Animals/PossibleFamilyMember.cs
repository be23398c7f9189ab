/*
 * Marks an NPC as recruitable and shows ??? over it until a FamilyLeader recruits it.
 */
using UnityEngine;

namespace Animals {
	[RequireComponent(typeof(NPC))]
	public class PossibleFamilyMember : MonoBehaviour {
		public TextIndicator textIndicator;

		void Start () {
			textIndicator.text = "???";
			textIndicator.gameObject.SetActive(true);
		}

	}
}
