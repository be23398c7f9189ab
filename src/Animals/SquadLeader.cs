/*
 * Keeps a list of squad members and pulls stragglers back to the player. Update restarts a
 * distance check every intervalToCheckForTP seconds. Any member farther than maxDistance from the
 * player is dropped onto ground found by raycasting within radiusOfTP of the player, and its
 * current behaviour is reset. Membership is also answered across OtherLeaders, which the teleport
 * check consults.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Animals;
using System.Linq;

namespace Animals {
	public class SquadLeader : MonoBehaviour {
		private bool isCheckTime = false;
		public Player player;
		public List<SquadMember> squadMembers = new List<SquadMember>();
		public float intervalToCheckForTP = 1.0f;

		/// <summary>
		/// Teleports only run while maxDistance exceeds radiusOfTP; with 50 and 20, a member 60
		/// away lands within about 20 units of the player.
		/// </summary>
		public float maxDistance = 50.0f;
		public float radiusOfTP = 20.0f;

		[Header("Optional additional squads")]
		public List<SquadLeader> OtherLeaders;

		void Start () {
			player = GetComponent<Player>();
			isCheckTime = true;
			if (player) {
				StartCoroutine(cr_CheckMembersDistance());
			}
		}

		void Update () {
			if (isCheckTime) {
				StartCoroutine(cr_CheckMembersDistance());
			}
		}

		void OnDestroy() {
			StopCoroutine(cr_CheckMembersDistance());
		}

		/// <summary>
		/// No duplicate check: adding the same NPC twice lists it twice.
		/// </summary>
		public virtual void addMemberToSquad(NPC npc) {
			SquadMember squadMember;
			if (npc.GetComponent<SquadMember>() == null) {
				squadMember = npc.gameObject.AddComponent<SquadMember>();
			} else {
				squadMember = npc.GetComponent<SquadMember>();
			}
			npc.squadMember = squadMember;
			squadMember.squadLeader = this;
			squadMembers.Add(squadMember);
		}
		/// <summary>
		/// Acts only on members of this list and leaves the SquadMember component on the NPC.
		/// </summary>
		public void delMemberFromSquad(NPC npc) {
			SquadMember squadMember = npc.GetComponent<SquadMember>();
			if (squadMember && squadMembers.Contains(squadMember)) {
				squadMember.squadLeader = null;
				npc.squadMember = null;
				squadMembers.Remove(squadMember);
			}
		}

		public bool isSquadContainsNPC(NPC npc) {
			if (npc) {
				SquadMember squadMemberFromNPC = npc.GetComponent<SquadMember>();
				bool containsInOtherLeaders = false;
				foreach (SquadLeader squadLeader in OtherLeaders.Where(f=>f!=null)) {
					containsInOtherLeaders = npc != null && squadMemberFromNPC != null && squadLeader.squadMembers.Contains(squadMemberFromNPC);
					if (containsInOtherLeaders) {
						break;
					}
				}
				return npc != null && squadMemberFromNPC != null && squadMembers.Contains(squadMemberFromNPC) || containsInOtherLeaders;
			}
			return false;
		}

		/// <summary>
		/// Casts down onto the ground layer from a random point within radiusOfTP of the player,
		/// raised 100 units. It repeats until a hit lands away from the world origin, at most 100
		/// times. It returns Vector3.zero, which callers treat as no point, when the player has no
		/// SquadLeader or no ground was hit.
		/// </summary>
		public Vector3 findRandomPositionNearThePlayer() {
			Vector3 goodPoint = Vector3.zero;
			SquadLeader squadLeader = player.GetComponent<SquadLeader>();
			if (squadLeader) {
				RaycastHit hit = new RaycastHit();
				int tryCount = 0;
				while (hit.point == Vector3.zero && tryCount++ < 100) {
					Vector3 randomPoint = player.transform.position + Random.insideUnitSphere * radiusOfTP + Vector3.up * 100;
					
					Ray ray = new Ray(randomPoint, Vector3.down);
					Physics.Raycast(ray, out hit, 1000f,
					                (int)MainController.instance.GetController<PullController>().groundLayer);
					if (hit.point != Vector3.zero) {
						return hit.point;
					}
				}
			}
			return goodPoint;
		}
		public IEnumerator cr_CheckMembersDistance() {
			isCheckTime = false;
			if (maxDistance > radiusOfTP && player) {
				foreach (SquadMember squadMember in squadMembers.Where(f=>f!=null)) {
					float dist = Vector3.Distance(player.transform.position, squadMember.transform.position);
					if (dist > maxDistance) {
						Vector3 goodPoint = findRandomPositionNearThePlayer();
						SquadLeader squadLeader = player.GetComponent<SquadLeader>();
						NPC npc = squadMember.GetComponent<NPC>();
						// Membership is checked on the player's leader, so another squad is only
						// pulled back if it is listed in that leader's OtherLeaders. The NPC's
						// current behaviour must exist, since its object is destroyed.
						if (squadLeader && npc && squadLeader.isSquadContainsNPC(npc) && goodPoint != Vector3.zero) {
							squadMember.transform.position = goodPoint;
							Destroy(npc.currentBehaivor.gameObject);
							npc.currentBehaivor = null;
							npc.FindNextPoint();
							npc.ResetAnimation();
						}
					}
				}
			}
			yield return new WaitForSeconds(intervalToCheckForTP);
			isCheckTime = true;
		}
	}
}
