/*
 * Links an NPC to its leader and shows the member's label over it only when that leader belongs to
 * the player.
 */
using UnityEngine;
using Animals;
using UnityEngine.UI;

namespace Animals {
	[RequireComponent(typeof(NPC))]
	public class SquadMember : MonoBehaviour {

		public TextIndicator textIndicator;
		public SquadLeader squadLeader;

		public string _label;
		public string label { get { return _label; } set { _label = value; changeLabel(); } }

		void Start () {
			if (squadLeader) {
				Init ();
			}
		}

		/// <summary>
		/// Falls back to the current player's SquadLeader when none is assigned; Start calls this
		/// only when a leader is already set.
		/// </summary>
		public void Init() {
			Player player = MainController.instance.GetController<AnimalController>().currentPlayer;
			if (squadLeader == null && player && player.GetComponent<SquadLeader>()) {
				squadLeader = player.GetComponent<SquadLeader>();
			}
			changeLabel ();
		}

		void changeLabel() {
			if (squadLeader != null && squadLeader.GetComponent<Player>()) {
				textIndicator.gameObject.SetActive(true);
				textIndicator.text = label;
			}
		}
	}
}
