/*
 * Lets an object find and hit nearby damage takers. Init adds a trigger sphere of radius
 * autoTargetRange, and the trigger callbacks then fill the local dmgDealers and dmgTakers lists
 * with non-teammates whose bounds overlap attackZone. DealDMGToNearestDmgTaker picks the closest
 * entry and plays attack feedback. When attackZone touches one of the target's colliders it
 * applies dmg and starts the cooldown coroutine that toggles isCanAttack. Start also registers the
 * component in CombatController's scene-wide list, and OnDestroy removes it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Animals
{
    public class DmgDealer : MonoBehaviour
    {
        public int dmg;
        public SphereCollider attackZone;
     
        [HideInInspector]
        public SphereCollider autoTargetZone;

        public float autoTargetRange;
        public DmgTaker currentTarget;
        public CombatController cc;
        /// <summary>
        /// The DmgTaker on this same object, cached in Init so that range queries skip the attacker
        /// itself.
        /// </summary>
        private DmgTaker currentDmgTaker;
        public float attackCD;
        public float timeLeftCD;

        /// <summary>
        /// Opponents currently near this object, kept apart from CombatController's scene-wide
        /// lists of the same name.
        /// </summary>
        public List<DmgDealer> dmgDealers = new List<DmgDealer>();
        public List<DmgTaker> dmgTakers = new List<DmgTaker>();

        public bool _isCanAttack;
        public bool isCanAttack
        {
            get
            {
                return _isCanAttack;
            }
            set
            {
                Player player = GetComponent<Player>();
                if (player != null)
                {
                    GUIController gui = MainController.instance.GetController<GUIController>();
                }
                _isCanAttack = value;
            }
        }
        /// <summary>
        /// Reused buffer returned by GetAllDMGTakersInAutoTargetRange; each call clears it, so a
        /// caller that keeps results across calls must copy them.
        /// </summary>
        List<DmgTaker> dmgTakersResult = new List<DmgTaker>();

        /// <summary>
        /// Fires for any trigger on this object, including the auto-target sphere, so the explicit
        /// bounds test against attackZone decides whether the other object is recorded.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            SquadLeader sl = GetComponent<SquadLeader>();
            SquadLeader otherSl = other.GetComponent<SquadLeader>();
            SquadMember sm = GetComponent<SquadMember>();
            SquadMember otherSm = other.GetComponent<SquadMember>();
            NPC otherNpc = other.GetComponent<NPC>();
            NPC npc = GetComponent<NPC>();
            Player otherPlayer = other.GetComponent<Player>();

            if (attackZone.bounds.Intersects(other.bounds))
            {
                // The other object counts as a teammate in three cases: both belong to the same
                // leader's squad, this object leads the other's squad, or the other object leads
                // this one's squad.
                bool isInSquad = sm != null && otherNpc != null && sm.squadLeader != null && sm.squadLeader.isSquadContainsNPC(otherNpc);
                bool isLeaderSquad = sl != null && otherNpc != null && sl.isSquadContainsNPC(otherNpc);
                bool isInMasterSquad = sm != null && otherSl != null && otherSl.isSquadContainsNPC(npc);

                bool IsMyTeam = isInSquad || isLeaderSquad || isInMasterSquad;

                DmgDealer dmgDealer = other.GetComponent<DmgDealer>();
                if (dmgDealer && !IsMyTeam && !dmgDealers.Contains(dmgDealer))
                {
                    dmgDealers.Add(dmgDealer);
                }

                DmgTaker dmgTaker = other.GetComponent<DmgTaker>();
                if (dmgTaker && !IsMyTeam && !dmgTakers.Contains(dmgTaker))
                {
                    dmgTakers.Add(dmgTaker);
                    Debug.Log(this.gameObject.name + dmgTaker.name + " added in Dmg takers");
                }
            }
        }
        /// <summary>
        /// Removes the other object from the local lists once it no longer overlaps attackZone, the
        /// test used on entry.
        /// </summary>
        void OnTriggerExit(Collider other)
        {
            if (!attackZone.bounds.Intersects(other.bounds))
            {
                if (other.GetComponent<DmgDealer>() && dmgDealers.Contains(other.GetComponent<DmgDealer>()))
                {
                    dmgDealers.Remove(other.GetComponent<DmgDealer>());
                }
                if (other.GetComponent<DmgTaker>() && dmgTakers.Contains(other.GetComponent<DmgTaker>()))
                {
                    dmgTakers.Remove(other.GetComponent<DmgTaker>());
                }
            }
        }
        /// <summary>
        /// Sets up the trigger sphere and cached references, then joins the scene-wide dealer list
        /// that OnDestroy later leaves.
        /// </summary>
        void Start()
        {
            Init();
            MainController.instance.GetController<CombatController>().dmgDealers.Add(this);
        }

        public void Init()
        {
            currentDmgTaker = GetComponent<DmgTaker>();
            // Each call adds a further SphereCollider, and the radius is copied only here, so
            // changing autoTargetRange later does not resize the sphere.
            autoTargetZone = transform.gameObject.AddComponent<SphereCollider>(); ;
            cc = MainController.instance.GetController<CombatController>();
            autoTargetZone.radius = autoTargetRange;
            autoTargetZone.isTrigger = true;
            _isCanAttack = true;

        }

        /// <summary>
        /// Does nothing during cooldown. When a target is found, the attack sound and NPC attack
        /// animation play even if no collider is in reach; damage and the cooldown follow only an
        /// actual attackZone overlap.
        /// </summary>
        public void DealDMGToNearestDmgTaker()
        {
            if (isCanAttack)
            {
                DmgTaker target = FindClosesedDmgTakerToAttack(dmgTakers);
                // if there dmg taker in autoTargetZone
                Player player = GetComponent<Player>();
                NPC npc = GetComponent<NPC>();
                Decoration deco = GetComponent<Decoration>();

                if (target != null)
                {
                    NPC npcTarget = target.GetComponent<NPC>();
                    currentTarget = target;
                    SoundController sc = MainController.instance.GetController<SoundController>();

                    if (npc != null)
                    {
                        sc.PlayMonoSoundForNPC(npc.type, SoundController.npsSoundType.attacking);
                    }
                    if (player != null)
                    {
                        sc.PlayMonoSoundForNPC(player.animalType, SoundController.npsSoundType.attacking);
                    }
                    if (npc != null)
                    {
                        npc.currentBehaivorType = NPC.behaviorType.attack;

                        npc.SetAnimation("isAttack");
                    }
                

                    // Child colliders are checked too, so a target whose body collider sits on a
                    // child can still be hit; the break limits each call to one hit.
                    Collider[] zoneTargets = target.GetComponentsInChildren<Collider>();
                    foreach (Collider coll in zoneTargets)
                    {
                        if (attackZone.bounds.Intersects(coll.bounds))
                        {
                            target.TakeDMG(dmg, this);
                            StartCoroutine(cr_wait_for_attack_cd());
                            break;
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Scans the scene-wide taker list, not the local one, and keeps living takers other than
        /// this object's own that are at most the sphere radius away; a taker at exactly this
        /// object's position is skipped.
        /// </summary>
        public List<DmgTaker> GetAllDMGTakersInAutoTargetRange()
        {
            dmgTakersResult.Clear();
            foreach (DmgTaker dmgTaker in cc.dmgTakers.Where(f=>f!=null))
            {
                if (dmgTaker != null && !dmgTaker.Equals(currentDmgTaker) && !dmgTaker.isDead)
                {
                    if (autoTargetZone != null)
                    {
                        if (!dmgTaker.transform.position.Equals(transform.position))
                        {
                            // if distance between target and aim is allowable
                            if (Vector3.Distance(dmgTaker.transform.position, transform.position) <= autoTargetZone.radius)
                            {
                                dmgTakersResult.Add(dmgTaker);
                            }
                        }
                    }
                }
            }
            return dmgTakersResult;
        }

        /// <summary>
        /// The best distance starts at autoTargetRange, so only takers strictly inside it qualify:
        /// with range 5 and distances 6, 3, 4 the taker at 3 is returned. Ties keep the earlier
        /// entry, null entries are filtered out, and an empty list yields null.
        /// </summary>
        public DmgTaker FindClosesedDmgTakerToAttack(List<DmgTaker> dmgTakers)
        {
            DmgTaker result = null;
            float nearestDist = autoTargetRange;
            float currentDist = 0;


            foreach (DmgTaker dmgTaker in dmgTakers.Where(f=>f!=null))
            {
                currentDist = Vector3.Distance(dmgTaker.transform.position, transform.position);
                if (currentDist < nearestDist)
                {
                    result = dmgTaker;
                    nearestDist = currentDist;
                }
            }
            return result;
        }

        /// <summary>
        /// Blocks attacks for attackCD seconds of scaled game time; for the player it also starts
        /// the on-screen cooldown indicator.
        /// </summary>
        public IEnumerator cr_wait_for_attack_cd()
        {
            isCanAttack = false;
            if (GetComponent<Player>())
            {
                timeLeftCD = attackCD;
                MainController.instance.GetController<GUIController>().attackCD.StartCD(attackCD);
            }
            yield return new WaitForSeconds(attackCD);
            isCanAttack = true;
        }

        /// <summary>
        /// Re-enables attacking at once; a cooldown coroutine that is still running sets the flag
        /// to true again when it ends.
        /// </summary>
        public void ClearTarget()
        {
            currentTarget = null;
            isCanAttack = true;
        }
        /// <summary>
        /// Skips unregistering when no MainController can be found.
        /// </summary>
        public void OnDestroy()
        {
            if (MainController.instance)
            if (MainController.instance.GetController<CombatController>().dmgDealers.Contains(this))
            {
                MainController.instance.GetController<CombatController>().dmgDealers.Remove(this);
            }
        }
    }
}
