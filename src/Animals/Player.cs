/*
 * Reads movement, jump and attack input on each physics step from both Unity's Input axes and the
 * CnControls on-screen controls. It turns that input into rotation, movement, jumps and attacks on
 * the Entity base. Update keeps the player facing its DmgDealer's locked target, and turning by
 * hand clears that lock. A successful jump plays a sound, starts the jump cooldown display and, in
 * missions, can progress a jump task. Attacks also send squad NPC members after the same target.
 */
using UnityEngine;
using System.Linq;
using Animals;

namespace Animals
{
    public class Player : Entity
    {
        [Header ("Control")]
        public float deadZone = 0.25f;
        public bool OnGround;
        public AnimalController.EntityTypes animalType;
        private float horAxis, verAxis;
        private float jumpButton;
        private float attackButton;
        /// <summary>
        /// Remembers that a move was held, so Stop is called once on release rather than on every
        /// idle step.
        /// </summary>
        private bool buttonWasPressed;
        private Vector3 dir;

        public void Update()
        {
            DmgDealer dmgDealer = GetComponent<DmgDealer>();
            if (dmgDealer && dmgDealer.currentTarget != null)
            {
                RotateToTarget(dmgDealer.currentTarget.transform);
            }
        }

        void FixedUpdate()
        {
            GetInput();
        }

        public void OnAttackButtonClick()
        {
            DmgDealer dmgDealer = GetComponent<DmgDealer>();
            if (dmgDealer != null)
            {
                dmgDealer.DealDMGToNearestDmgTaker();
                Attack();
            }
        }


        private void GetInput()
        {
            OnGround = isGround();
            dir = new Vector3(0, 0, 0);

            float cnControlsHor = CnControls.CnInputManager.GetAxis("Horizontal");
            float cnControlsVer = CnControls.CnInputManager.GetAxis("Vertical");
            float unityHor = Input.GetAxis("Horizontal");
            float unityVer = Input.GetAxis("Vertical");
            float unityControlsJump = Input.GetAxis("Jump");
            float cnControlsJump = CnControls.CnInputManager.GetAxis("Jump");
            float unityControlsAttack = Input.GetAxis("Attack");
            float cnControlsAttack = CnControls.CnInputManager.GetAxis("Attack");

            // Unity input wins when it lies outside the dead zone; otherwise the CnControls value
            // is used. For example, Unity 0.1 and CnControls 0.6 give horAxis 0.6, while both at
            // 0.2 give 0.
            if (unityHor > deadZone || unityHor < -deadZone)
            {
                horAxis = unityHor;
            }
            else if (cnControlsHor > deadZone || cnControlsHor < -deadZone)
            {
                horAxis = cnControlsHor;
            }
            else
            {
                horAxis = 0;
            }

            if (unityVer > deadZone || unityVer < -deadZone)
            {
                verAxis = unityVer;
            }
            else if (cnControlsVer > deadZone || cnControlsVer < -deadZone)
            {
                verAxis = cnControlsVer;
            }
            else
            {
                verAxis = 0;
            }

            // Buttons have no dead zone: any non-zero Unity value wins, then CnControls.
            if (unityControlsJump != 0)
            {
                jumpButton = unityControlsJump;
            }
            else if (cnControlsJump != 0)
            {
                jumpButton = cnControlsJump;
            }
            else
            {
                jumpButton = 0;
            }

            if (unityControlsAttack != 0)
            {
                attackButton = unityControlsAttack;
            }
            else if (cnControlsAttack != 0)
            {
                attackButton = cnControlsAttack;
            }
            else
            {
                attackButton = 0;
            }

            if (horAxis > deadZone || horAxis < -deadZone)
            {
                // Manual turning drops the lock-on; otherwise Update would keep turning the player
                // back to the target.
                Rotate(rotationSpeed * horAxis);
                var dmgDealer = GetComponent<DmgDealer>();
                if (dmgDealer && dmgDealer.currentTarget != null)
                {
                    dmgDealer.currentTarget = null;
                }
            }

            if (verAxis > deadZone)
            {
                Move(transform.rotation * Vector3.forward);
                // dir records the move direction for the jump below and stays zero when no forward
                // or back input is held.
                dir = transform.rotation * Vector3.forward;
                buttonWasPressed = true;
            }

            if (verAxis < -deadZone)
            {
                Move(-(transform.rotation * Vector3.forward));
                dir = -(transform.rotation * Vector3.forward);
                buttonWasPressed = true;
            }

            if ((verAxis <= deadZone && verAxis >= -deadZone) && buttonWasPressed)
            {
                Stop();
                buttonWasPressed = false;
            }

            if (jumpButton > 0)
            {
                // Jump returns whether a jump happened, and the follow-up runs only on success.
                if(Jump(dir)) {
                  MainController.instance.GetController<SoundController>().PlayMonoSoundForNPC(animalType,SoundController.npsSoundType.jumping,false,true);
                  MainController.instance.GetController<GUIController>().jumpCD.StartCD(jumpCD);
                  if(MainController.instance.GetController<DataController>().currentPlayMode == DataController.mode.MISSION) {
                    Task task = MainController.instance.GetController<MissionController>().currentMission.currentTask;
                    if (task is TaskJump) {
                      TaskJump taskJump = task as TaskJump;
                      // A jump counts for a jump task only while the player is inside the task's
                      // jump zone.
                      if(taskJump.jumpZone.playerInZone != null) {
                        taskJump.Progress();                      
                      }
                    }
                  }

                }
            }

            if (attackButton > 0)
            {
                // This runs on every physics step on which the attack axis is positive.
                DmgDealer dmgDealer = GetComponent<DmgDealer>();
                Attack();
                dmgDealer.DealDMGToNearestDmgTaker();

                SquadLeader mySquad = GetComponent<SquadLeader>();
                if (mySquad && dmgDealer.currentTarget)
                {
                    // Null entries in squadMembers are skipped. Each NPC member with a DmgDealer
                    // gets the player's target and switches to attack.
                    foreach (var item in mySquad.squadMembers.Where (f => f != null))
                    {
                        NPC npc = item.GetComponent<NPC>();
                        if (npc)
                        {
                            DmgDealer dmgDealerNPC = npc.GetComponent<DmgDealer>();
                            if (dmgDealerNPC)
                            {
                                dmgDealerNPC.currentTarget = dmgDealer.currentTarget;
                                npc.currentBehaivorType = NPC.behaviorType.attack;
                            }
                        }
                    }
                }
            }
        }
    }
}
