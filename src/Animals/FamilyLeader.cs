/*
 * Recruits nearby NPCs marked with PossibleFamilyMember into the player's family and keeps the
 * family size across sessions. A check repeated about every 0.1 s scans zoneToInteract and shows
 * AddToHerdButton only while the player's level permits the next size. The button adds the last
 * candidate found. Each change of the count refreshes the stats screen and is saved, and Start
 * respawns that many adult members.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Animals;

namespace Animals {
	public class FamilyLeader : SquadLeader {

		/// <summary>
		/// The newest member takes names[squadMembers.Count - 1], so the list needs an entry for
		/// every member.
		/// </summary>
		public List<string> names;
		bool canCheckForMember = true;
		public Button AddToHerdButton;

		public SphereCollider zoneToInteract;
		/// <summary>
		/// Level needed to reach each FamilySize; a size with no entry is never reached.
		/// </summary>
		public List<LimitFamilySize> familySizeLimits;

		NPC possibleFamilyMember;
		bool showButton;

		[Header("Save/Load settings")]
		public NPC AdultFamilyMemberPrefab;
		public int _currentMembersCount;
		public string PrefsName;

		/// <summary>
		/// Every set also updates the stats screen and, when PrefsName is not empty, saves to
		/// PlayerPrefs.
		/// </summary>
		public int currentMembersCount { 
			get {
				return _currentMembersCount;
			}
			set {
				_currentMembersCount = value;
				ScreenStats stats = MainController.instance.GetController<GUIController>().FindScreen<ScreenStats>() as ScreenStats;
				stats.ChangeFamilySize(currentMembersCount, names);
				if (PrefsName != string.Empty) {
					PlayerPrefs.SetInt(PrefsName, currentMembersCount);
				}
			} 
		}

		void Start () {
			if (PrefsName != string.Empty) {
				if (PlayerPrefs.HasKey(PrefsName)) {
					currentMembersCount = PlayerPrefs.GetInt(PrefsName);
				} else {
					currentMembersCount = 0;
				}
				// Kept because each addMemberToSquad below increments the count again: a saved 3
				// climbs to 6 in the loop and is then set back to 3.
				int membersCount = currentMembersCount;
				for (int i = 0; i < membersCount; i++) {
					Vector3 rndPosition = findRandomPositionNearThePlayer();
					GameObject goFamilyMember = GameObject.Instantiate(AdultFamilyMemberPrefab.gameObject, rndPosition, Quaternion.identity);
					NPC npcFamilyMember = goFamilyMember.GetComponent<NPC>();
					addMemberToSquad(npcFamilyMember);
				}
				currentMembersCount = membersCount;
			}
		}

		public void Update() {
			if (canCheckForMember) {
				StartCoroutine(cr_CheckForPossibleFamilyMember());
			}
		}

		/// <summary>
		/// Does not call the base. It turns the NPC into a FamilyMember, takes over the candidate's
		/// text indicator and removes PossibleFamilyMember so later scans skip it, then labels and
		/// counts it.
		/// </summary>
		public override void addMemberToSquad(NPC npc) {
			FamilyMember squadMember = npc.GetComponent<FamilyMember>();
			if (squadMember == null) {
				squadMember = npc.gameObject.AddComponent<FamilyMember>();
			}

			if (npc.GetComponent<PossibleFamilyMember>()) {
				squadMember.textIndicator = npc.GetComponent<PossibleFamilyMember>().textIndicator;
				Destroy(npc.GetComponent<PossibleFamilyMember>());
			}

			squadMembers.Add(squadMember);
			squadMember.squadLeader = this;
			squadMember.label = names[squadMembers.Count - 1];
			squadMember.textIndicator.text = names[squadMembers.Count - 1];
			squadMember.textIndicator.gameObject.SetActive(true);
			npc.squadMember = squadMember;
			npc.currentBehaivorType = NPC.behaviorType.lookAround;
			currentMembersCount++;
		}

		IEnumerator cr_CheckForPossibleFamilyMember() {
			canCheckForMember = false;
			Collider[] coll = Physics.OverlapSphere(zoneToInteract.gameObject.transform.position, zoneToInteract.radius);
			showButton = false;
			if (CanAddToFamily(squadMembers.Count, GetComponent<Experience>().currentLvl)) {
				foreach (Collider c in coll) {
					if (c.GetComponent<PossibleFamilyMember>()) {
						showButton = true;
						possibleFamilyMember = c.GetComponent<NPC>();
						break;
					}
				}
				if (!showButton) {
					possibleFamilyMember = null;
				}
				if (showButton) {
					if (AddToHerdButton) {
						AddToHerdButton.gameObject.SetActive(true);
					}
				} else {
					if (AddToHerdButton) {
						AddToHerdButton.gameObject.SetActive(false);

					}
				}
			} else if (AddToHerdButton) {
				AddToHerdButton.gameObject.SetActive(false);
			}
			yield return new WaitForSeconds(0.1f);
			canCheckForMember = true;
		}

		public void OnClickAddToFamily() {
			if (possibleFamilyMember) {
				addMemberToSquad(possibleFamilyMember);
				possibleFamilyMember = null;
			}
		}

		[ContextMenu("ClearData")]
		public void ClearData() {
			if (PrefsName != string.Empty) {
				PlayerPrefs.SetInt(PrefsName, 0);
			}
		}

		/// <summary>
		/// Uses the first entry for the next size: with {level 3, FamilySize 2} and one member,
		/// level 2 gives false and level 3 gives true.
		/// </summary>
		bool CanAddToFamily(int currentFamilySize, int currentLevel) {
			foreach (LimitFamilySize lfs in familySizeLimits) {
				if (lfs.FamilySize == (currentFamilySize + 1)) {
					return currentLevel >= lfs.level;
				}
			}
			return false;
		}
	}

	[System.Serializable]
	public class LimitFamilySize {
		public int level;
		public int FamilySize;
	}
}
