/*
 * Drives a non-player animal through a small state machine held in currentBehaivorType. Update
 * runs the decision step BehaivorType at most once per intervalTime through a coroutine, and
 * FixedUpdate pushes the body forward on each physics step for the moving states. The decision
 * step therefore only steers and switches states. Wandering uses a spawned IdleBehaivor marker,
 * raycast onto ground near startPos or the squad leader, plus turn and move delay coroutines.
 * Patrols advance when WayPointPatrule triggers call FindNextWayPoint, and attacks are held back
 * by a random cooldown.
 */
using UnityEngine;
using System.Collections;
using Animals;
using System.Collections.Generic;

namespace Animals
{
    public class NPC : Entity
    {
        [Header ("Combat")]
        public float visionDistance;

        private DmgTaker dmgTaker;
        private DmgDealer dmgDealer;

        [Header ("Movement range LOOK AROUND")]
        public Vector3 startPos;
        /// <summary>
        /// Radius of the sphere around startPos, or around the squad leader, in which wander points
        /// are sampled.
        /// </summary>
        public float radius;

        [Header ("AI behaivor LOOK AROUND")]
        public SquadMember squadMember;
        public float minIdleTime;
        public float maxIdleTime;
        public float minTimeBeforeTurn;
        public float maxTimeBeforeTurn;
        [Header ("AI behaivor summary")]
        public float intervalTime = 0.05f;
        /// <summary>
        /// Stays false while a cr_Update_Behaivor coroutine is waiting, so Update does not stack
        /// decision steps.
        /// </summary>
        private bool isTimeToUpdateBehaivor = true;
        public IdleBehaivor idleBehavorPrefub;
        /// <summary>
        /// The marker the NPC turns toward while looking around. It is destroyed when it is
        /// replaced or when the NPC is destroyed.
        /// </summary>
        public IdleBehaivor currentBehaivor;
        /// <summary>
        /// Direction flag for ping-pong patrols: true walks toward higher waypoint indices.
        /// </summary>
        private bool forward = true;
        /// <summary>
        /// Wandering first waits for the turn delay, which sets canTurnBehaivor, and only then for
        /// the idle delay, which sets canMoveBehaivor.
        /// </summary>
        bool canMoveBehaivor;
        bool canTurnBehaivor;

        [Header ("AI behaivor RUN AWAY")]
        public DmgDealer getDmgFrom;
        /// <summary>
        /// Distance from getDmgFrom beyond which running away ends and wandering resumes.
        /// </summary>
        public float minDistanceToRunAway;
        private bool isQuiting;

        [Header ("AI behaivor Patrule")]
        public List<WayPointPatrule> waypoints;
        public WayPointPatrule nextWayPoint;
        private int nextWayPointId;

        [Header ("NPC type")]
        public AnimalController.EntityTypes type;

        [Header ("Current Behaivor Type")]
        public behaviorType currentBehaivorType;

        [Header ("Debug AI")]
        public Vector3 rayStartPos;
        public Vector3 rayEndPos;
        private bool isCanTryToAttack = true;

        void Start ()
        {
            Init();
        }

        public void Init()
        {
            // The spawn position becomes the centre of the wander area.
            startPos = transform.position;
            isCanTryToAttack = true;
            squadMember = GetComponent<SquadMember>();
            dmgTaker = GetComponent<DmgTaker>();
            dmgDealer = GetComponent<DmgDealer>();
            // Only lookAround and the two patrol types get a first target here; the other states
            // start without one.
            if (currentBehaivorType == behaviorType.lookAround)
            {
                FindNextPoint();
            }
            else
            if (currentBehaivorType == behaviorType.patruleCircle ||
                currentBehaivorType == behaviorType.patrulePingPong
            )
            {
                FindNextWayPoint();
            }
        }

        private void BehaivorType()
        {
            switch (currentBehaivorType)
            {
                case behaviorType.lookAround:
                    if (currentBehaivor != null && currentBehaivor.gameObject != null && canTurnBehaivor)
                    {
                        RotateToTarget(currentBehaivor.transform);
                    }
                     //fighter
                    if (dmgTaker && dmgTaker.type == DmgTaker.Type.agressor && isCanTryToAttack)
                    {
                        dmgDealer.DealDMGToNearestDmgTaker();
                        StartCoroutine(cr_WaitBefore_Trying_Attack());
                    }
                    break;

                case behaviorType.chase:
                    if (dmgDealer != null && dmgDealer.currentTarget != null)
                    {
                        RotateToTarget(dmgDealer.currentTarget.transform);
                        float dist = Vector3.Distance(transform.position, dmgDealer.currentTarget.transform.position);

                        // Reaching autoTargetRange switches to attack and plays the attack at
                        // once. Moving past visionDistance gives up the chase and resets the
                        // animation.
                        if (dist <= dmgDealer.autoTargetRange)
                        {
                            currentBehaivorType = behaviorType.attack;
                            Attack();
                        }

                        if (dist > visionDistance)
                        {
                            currentBehaivorType = behaviorType.lookAround;
                            ResetAnimation();
                            dmgDealer.ClearTarget();
                        }
                    }
                    else
                    {
                        // With no target, the NPC goes back to wandering and gets a fresh marker.
                        currentBehaivorType = behaviorType.lookAround;
                        FindNextPoint();
                    }
                    break;
                
                case behaviorType.attack:
                    if (dmgDealer != null && dmgDealer.currentTarget != null)
                    {
                        RotateToTarget(dmgDealer.currentTarget.transform);
                        float dist = Vector3.Distance(transform.position, dmgDealer.currentTarget.transform.position);

                        // A target that moves out of range is chased again, with the walk
                        // animation turned on.
                        if (dist > dmgDealer.autoTargetRange)
                        {
                            currentBehaivorType = behaviorType.chase;
                            animator.SetBool("isAttack", false);
                            animator.SetBool("isWalking", true);
                            animator.SetBool("isEat", false);
                        }
                        // Both branches deal damage while the cooldown allows it and then restart
                        // the cooldown.
                        if (isCanTryToAttack && currentBehaivor != null && currentBehaivor.gameObject != null && canTurnBehaivor)
                        {
                            dmgDealer.DealDMGToNearestDmgTaker();
                            StartCoroutine(cr_WaitBefore_Trying_Attack());
                        }
                        else if (isCanTryToAttack)
                        {
                            dmgDealer.DealDMGToNearestDmgTaker();
                            StartCoroutine(cr_WaitBefore_Trying_Attack());
                        }
                    }
                    else
                    {
                        currentBehaivorType = behaviorType.lookAround;
                        FindNextPoint();
                    }
                    break;
                
                case behaviorType.runAway:
                    if (dmgDealer != null)
                    {
                        // This state reads getDmgFrom, which must be set before the NPC enters
                        // runAway.
                        float dist = Vector3.Distance(transform.position, getDmgFrom.transform.position);
                        if (dist > minDistanceToRunAway)
                        {
                            currentBehaivorType = behaviorType.lookAround;
                            FindNextPoint();
                        }
                    }
                    break;
                
                case behaviorType.standStill:
                    break;

                case behaviorType.patruleCircle:
                case behaviorType.patrulePingPong:
                    // This only steers; entering a waypoint's trigger is what advances the patrol.
                    if (waypoints.Count > 0 && nextWayPoint != null)
                    {
                        RotateToTarget(nextWayPoint.transform);
                    }
                    break;
            }
        }

        private IEnumerator cr_Update_Behaivor()
        {
            isTimeToUpdateBehaivor = false;
            BehaivorType();
            // The wait comes after the decision step, so the first step runs at once and the next
            // one intervalTime later.
            yield return new WaitForSeconds(intervalTime);
            isTimeToUpdateBehaivor = true;
        }

        void Update()
        {
            if (isTimeToUpdateBehaivor) StartCoroutine(cr_Update_Behaivor());
        }

        void FixedUpdate ()
        {
            switch (currentBehaivorType)
            {
                case behaviorType.lookAround:
                    if (canMoveBehaivor)
                    {
                        // Movement follows the current facing, which the decision step keeps
                        // turned toward the marker.
                        Move(transform.rotation * Vector3.forward);
                    }
                    break;
                
                case behaviorType.runAway:
                case behaviorType.chase:
                    // Chasing and running away move forward on every physics step; only the facing
                    // differs between them.
                    Move(transform.rotation * Vector3.forward);
                    break;

                case behaviorType.standStill:
                    break;
                
                case behaviorType.patruleCircle:
                case behaviorType.patrulePingPong:
                    if (waypoints.Count > 0 && nextWayPoint != null)
                    {
                        Move(transform.rotation * Vector3.forward);
                    }
                    break;
            }
        }

        public void FindNextWayPoint()
        {
            if (waypoints.Count > 0)
            {
                switch (currentBehaivorType)
                {
                    case behaviorType.patruleCircle:
                        // A null nextWayPoint marks the first call: the NPC is placed on waypoint
                        // 0 and heads for waypoint 1.
                        if (nextWayPoint == null)
                        {
                            transform.position = waypoints[0].transform.position;
                            nextWayPointId = 1;
                            nextWayPoint = waypoints[nextWayPointId];
                        }
                        else
                        {
                            nextWayPointId++;
                            // The circle patrol wraps around: with 3 waypoints the target ids go
                            // 1, 2, 0, 1 and so on.
                            if (nextWayPointId == waypoints.Count)
                            {
                                nextWayPointId = 0;
                            }
                            nextWayPoint = waypoints[nextWayPointId];
                        }
                        break;
                    
                    case behaviorType.patrulePingPong:
                        if (nextWayPoint == null)
                        {
                            transform.position = waypoints[0].transform.position;
                            nextWayPointId = 1;
                            nextWayPoint = waypoints[nextWayPointId];
                        }
                        else
                        {
                            if (forward)
                            {
                                nextWayPointId++;
                            }
                            else
                            {
                                nextWayPointId--;
                            }
                            // Ping-pong reverses at the ends. With 4 waypoints the ids go 1, 2, 3,
                            // then 4 equals Count, so the direction flips and the id becomes 2,
                            // then 1, 0, and -1 flips it back to 1.
                            if (nextWayPointId == waypoints.Count)
                            {
                                forward = false;
                                nextWayPointId = waypoints.Count - 2;
                            }
                            else
                            if (nextWayPointId == -1)
                            {
                                forward = true;
                                nextWayPointId = 1; 
                            }
                            nextWayPoint = waypoints[nextWayPointId];
                        }
                        break;
                }
            }
        }

        [ContextMenu ("FindNextPoint")]
        public void FindNextPoint()
        {
            // The previous marker is destroyed before a new one is spawned.
            if (currentBehaivor != null) ClearLastBehaivor();
            RaycastHit hit = new RaycastHit();

            int tryCount = 0;
            // A hit at exactly the world origin counts as a miss, because a default RaycastHit has
            // point Vector3.zero.
            while (hit.point == Vector3.zero)
            {
                tryCount++;

                if (squadMember == null || squadMember.squadLeader == null)
                {
                    // The code samples a random point inside the sphere and starts the ray 100
                    // units above it. The ray then reaches 1000 units down, against groundLayer
                    // only.
                    rayStartPos = startPos + (Random.insideUnitSphere * radius) + Vector3.up * 100;
                }
                else
                if (squadMember && squadMember.squadLeader)
                {
                    rayStartPos = squadMember.squadLeader.transform.position + (Random.insideUnitSphere * radius) + Vector3.up * 100;
                }

                Ray ray = new Ray(rayStartPos, Vector3.down);
                Physics.Raycast(ray, out hit, 1000, (int)groundLayer);

                if (hit.point != Vector3.zero)
                {
                    rayEndPos = hit.point;
                    currentBehaivor = Instantiate(idleBehavorPrefub.gameObject, hit.point, Quaternion.identity).GetComponent<IdleBehaivor>();
                    currentBehaivor.transform.parent = MainController.instance.GetController<PullController>().transform;
                }

                // After 100 misses the loop stops and no marker is created, so currentBehaivor
                // stays null.
                if (tryCount >= 100) break;
            }

            // The delay coroutines were started by name, and Unity stops a name-started coroutine
            // only by that name. Stopping both here lets the wander cycle restart from a fresh
            // turn delay.
            StopCoroutine("cr_WaitBefore_Turn");
            StopCoroutine("cr_WaitBefore_Move");
            canTurnBehaivor = false;
            canMoveBehaivor = false;
            Stop();
            StartCoroutine("cr_WaitBefore_Turn");
        }

        public IEnumerator cr_WaitBefore_Move()
        {
            canMoveBehaivor = false;
            yield return new WaitForSeconds(Random.Range(minIdleTime, maxIdleTime));
            canMoveBehaivor = true;
        }

        public IEnumerator cr_WaitBefore_Turn()
        {
            canTurnBehaivor = false;
            // The NPC first waits, then may turn toward the marker, and starts walking only after
            // a second random wait.
            yield return new WaitForSeconds(Random.Range(minTimeBeforeTurn, maxTimeBeforeTurn));
            canTurnBehaivor = true;
            StartCoroutine("cr_WaitBefore_Move");
        }

        public IEnumerator cr_WaitBefore_Trying_Attack()
        {
            isCanTryToAttack = false;
            // Random cooldown between attack attempts, from 0.5 to 3 seconds.
            yield return new WaitForSeconds(Random.Range(0.5f, 3f));
            isCanTryToAttack = true;
        }

        [ContextMenu ("Debug clear")]
        public void ClearLastBehaivor()
        {
            // Zeroed positions hide the debug line in OnDrawGizmos.
            rayStartPos = Vector3.zero;
            rayEndPos = Vector3.zero;

            if (currentBehaivor != null)
            {
                Destroy(currentBehaivor.gameObject);
                currentBehaivor = null;
            }
        }

        public void OnDrawGizmos()
        {
            // Only NPCs without a SquadMember draw their wander sphere and last ray.
            if (squadMember == null)
            {
                Gizmos.color = new Color(1, 0, 0, 0.2f);
                Gizmos.DrawSphere(startPos, radius);

                Gizmos.color = new Color(1, 0, 0, 1f);
                if (rayStartPos != Vector3.zero && rayEndPos != Vector3.zero)
                {
                    Gizmos.DrawLine(rayStartPos, rayEndPos);
                }
            }
        }

        void OnApplicationQuit() {
            // Marks shutdown so that OnDestroy skips the pool and family bookkeeping while the
            // application closes.
            isQuiting = true;            
        }

        void OnDestroy ()
        {
            // Pool and family counts are updated only on a normal removal, not during quit or a
            // GUI restart.
            if (MainController.instance != null &&
                !isQuiting && 
                !MainController.instance.GetController<GUIController>().isRestarting)
            {
                PullController pull = MainController.instance.GetController<PullController>();
                if (pull && pull.CurrentNPCs.Contains(transform))
                {
                    pull.DespawnAnimal(transform);
                    pull.CurrentNPCs.Remove(transform);
                }

                var familyMember = GetComponent<FamilyMember>();
                // The family member's leader is cast to FamilyLeader, and its member count drops
                // by one.
                if (familyMember)
                {
                    (familyMember.squadLeader as FamilyLeader).currentMembersCount--;
                }
            }

            // The marker is parented under the pool controller, not under this NPC, so it has to
            // be destroyed explicitly.
            if (currentBehaivor && currentBehaivor.gameObject)
            {
                Destroy(currentBehaivor.gameObject);
            }
            StopCoroutine(cr_WaitBefore_Turn());
            StopCoroutine(cr_WaitBefore_Move());            
        }

        public enum behaviorType
        {
            lookAround,
            runAway,
            attack,
            chase,
            standStill,
            patruleCircle,
            patrulePingPong
        }
    }
}
