/*
 * Gives an object hit points and handles what follows a hit: clamped HP with bar updates, squad
 * and NPC reactions, mission task progress, and death. A DmgDealer calls TakeDMG, which lowers HP,
 * lets an NPC victim react by its Type and credits TaskAttack and TaskAttackSimple. At zero HP it
 * awards experience, reorganizes squads, advances kill, protect and destroy tasks, or shows the
 * lose screen with an analytics event. Maximum HP is a base value plus the upgrade stat from
 * Upgradeble, recomputed by ChangeCurrentMaxValue. The component registers in CombatController on
 * Start and unregisters in OnActionDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Animals
{
    public class DmgTaker : Upgradeble
    {
        /// <summary>
        /// Base maximum captured in Start before maxHP is overwritten, so upgrades always add
        /// statValue to the original value instead of stacking on an earlier result.
        /// </summary>
        int defMaxHP;
        [Header("Dmg taker params")]
        public int maxHP;
        private int _currentHP;

        public int currentHP
        {
            get { return _currentHP; }
            // Clamps every assignment into 0..maxHP and mirrors the fraction on hpIndicator: with
            // maxHP 100, assigning -20 stores 0 and assigning 130 stores 100.
            set
            {
                _currentHP = value;
                if (_currentHP > maxHP)
                {
                    _currentHP = maxHP;
                }
                if (_currentHP < 0)
                {
                    _currentHP = 0;
                }

                if (hpIndicator != null)
                {
                    hpIndicator.barValue = (float)currentHP / (float)maxHP;
                }
            }
        }

        public bool isDead = false;
        /// <summary>
        /// Gates only damage from a Player dealer; NPC and Decoration damage ignores it in TakeDMG.
        /// </summary>
        public bool canTakeDmg;

        /// <summary>
        /// Chooses the NPC reaction in TakeDMG: neutral flees, enemy and agressor fight back, and
        /// ally does not react.
        /// </summary>
        public enum Type { ally, neutral, enemy, agressor }
        public Type type;
        public DmgDealer dmgDealer;
        public HealthIndicator hpBar;
        public GUIIndicator hpIndicator;

        /// <summary>
        /// Order matters here: base.Start supplies statValue, defMaxHP must be read before maxHP
        /// changes, and currentHP is set last so it clamps against the new maximum. The health bar
        /// stays hidden until the first hit.
        /// </summary>
        void Start()
        {
            base.Start();
            defMaxHP = maxHP;
            maxHP = defMaxHP + statValue;
            currentHP = maxHP;

            MainController.instance.GetController<CombatController>().dmgTakers.Add(this);
            if (hpBar)
            {
                hpBar.Init();
                hpBar.transform.gameObject.SetActive(false);
            }
            UpdateDataOfUpgradeCost();
        }


        /// <summary>
        /// Resets and hides the health bar each time the object is enabled again.
        /// </summary>
        void OnEnable()
        {
            if (hpBar)
            {
                hpBar.Init();
                hpBar.transform.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only the current player's DmgTaker updates the stats screen. A costValue of -1 is shown
        /// as maxed and disables the button; otherwise the slider shows progress, for example level
        /// 2 with 4 entries gives 0.5.
        /// </summary>
        void UpdateDataOfUpgradeCost()
        {
            AnimalController ac = MainController.instance.GetController<AnimalController>();
            if (GetComponent<Player>() && ac && ac.currentPlayer && ac.currentPlayer.Equals(GetComponent<Player>()))
            {
                GUIController gui = MainController.instance.GetController<GUIController>();
                ScreenStats screenStats = gui.FindScreen<ScreenStats>() as ScreenStats;
                if (screenStats)
                {
                    if (costValue == -1)
                    {
                        screenStats.upgradeHPCost.text = "maxed";
                        screenStats.upgradeHPButton.interactable = false;
                        screenStats.upgradeHPSlider.value = 1;
                    }
                    else
                    {
                        screenStats.upgradeHPCost.text = costValue.ToString();
                        screenStats.upgradeHPSlider.value = (float)currentLVL / (float)valuePerLevel.Count;
                    }
                }
            }
        }
   
        /// <summary>
        /// Runs before the object is destroyed on death. It lets a DestroyableBuild react, then
        /// removes this taker from the scene-wide list so that range queries no longer see it.
        /// </summary>
        public void OnActionDestroy()
        {
            if (GetComponent<DestroyableBuild>())
            {
                GetComponent<DestroyableBuild>().Dest();
            }
            if (MainController.instance)
            if (MainController.instance.GetController<CombatController>().dmgTakers.Contains(this))
            {
                MainController.instance.GetController<CombatController>().dmgTakers.Remove(this);
            }



        }


  

        public void TakeDMG(int dmg, DmgDealer dmgDealer)
        {
            // A dead target takes no more damage. NPC and Decoration damage applies whatever
            // canTakeDmg says, while Player damage needs canTakeDmg.
            if (!isDead && ((canTakeDmg && dmgDealer.GetComponent<Player>()) || dmgDealer.GetComponent<NPC>() || dmgDealer.GetComponent<Decoration>()))
            {
                // Remembers the latest attacker; the currentHP setter then keeps the result from
                // going below zero.
                this.dmgDealer = dmgDealer;
                currentHP -= dmg;
                if (hpBar != null)
                {
                    hpBar.value = (float)currentHP / (float)maxHP;
                    hpBar.transform.gameObject.SetActive(true);
                }
                if (hpIndicator != null)
                {
                    hpIndicator.barValue = (float)currentHP / (float)maxHP;
                }
                NPC npc = GetComponent<NPC>();
                Player player = GetComponent<Player>();
                Decoration deco = GetComponent<Decoration>();

                // The attacker's own DmgTaker, used as the retaliation target for enemy and
                // agressor NPCs.
                DmgTaker instigator = dmgDealer.GetComponent<DmgTaker>();
                DmgDealer thisDmgDealer = GetComponent<DmgDealer>();

                bool isModeMission = MainController.instance.GetController<DataController>().currentPlayMode == DataController.mode.MISSION;

                if (npc != null)
                {
                    SquadMember sm = GetComponent<SquadMember>();
                    // A hit on one squad member aims every member that has a DmgDealer at the
                    // attacker and switches it into attack behavior.
                    if (sm != null && thisDmgDealer!=null)
                    {
                        foreach (SquadMember target in sm.squadLeader.squadMembers)
                        {
                            DmgDealer dd = target.GetComponent<DmgDealer>();
                            NPC memberNpc = target.GetComponent<NPC>();
                            if (dd)
                            {
                                dd.currentTarget = instigator;
                                memberNpc.currentBehaivorType = NPC.behaviorType.attack;
                            }
                        }
                    }
                    //--------- TaskAttack, TaskAttackSimple -----------
                    if (isModeMission)
                    {
                        Task currentTask = MainController.instance.GetController<MissionController>().currentMission.currentTask;
                        Player playerDmgDealer = dmgDealer.GetComponent<Player>();
                    
                        if (currentTask is TaskAttack && playerDmgDealer)
                        {
                            TaskAttack attacktask = currentTask as TaskAttack;
                            // Each NPC counts once per TaskAttack, because it is recorded in
                            // alreadyAttacked after the first qualifying player hit.
                            if (!attacktask.isAlreadyBited(this) && attacktask.isTypeAllowed(npc.type))
                            {
                                attacktask.Progress();
                                attacktask.alreadyAttacked.Add(this);

                            }
                        }
                        TaskAttackSimple simpleTask = currentTask as TaskAttackSimple;
                        if (simpleTask && playerDmgDealer && !simpleTask.isAlreadyBited(this) && simpleTask.isTypeAllowed(npc.type))
                        {
                            simpleTask.Progress();
                            simpleTask.alreadyAttacked.Add(this);
                        }
                    }


                    // Neutral NPCs flee and remember who hit them. Enemy and agressor NPCs aim
                    // their own DmgDealer at the attacker when both sides have the needed
                    // components. Ally NPCs keep their behavior.
                    switch (type)
                    {
                        case Type.neutral:
                            {
                                npc.currentBehaivorType = NPC.behaviorType.runAway;
                                npc.getDmgFrom = dmgDealer;
                                break;
                            }
                        case Type.enemy:
                        case Type.agressor:
                            {
                                if (instigator && thisDmgDealer)
                                {
                                    thisDmgDealer.currentTarget = instigator;
                                }
                                npc.currentBehaivorType = NPC.behaviorType.attack;
                                break;
                            }
                    }
                }

                SoundController sc = MainController.instance.GetController<SoundController>();
                // Death path; the dealer's target is cleared so it stops attacking this object.
                if (currentHP <= 0)
                {
                    isDead = true;
                    dmgDealer.currentTarget = null;
                    if (npc)
                    {
                        // Removes the victim from the killer's local list so that its next
                        // nearest-target search passes over it.
                        if (dmgDealer.dmgTakers.Contains(this))
                        {
                            dmgDealer.dmgTakers.Remove(this);
                        }

                        Experience exp = dmgDealer.GetComponent<Experience>();
                        ExpSource source = GetComponent<ExpSource>();

                        // Experience goes only to the dealing object, and only when both it and
                        // the victim carry the needed components.
                        if (exp && source)
                        {
                            exp.currentExp += source.expForKilling;
                        }

                        // если это лидер, то с его убийством отряд должен разойтись но не исчезнуть.

                        SquadLeader sl = GetComponent<SquadLeader>();
                        // The first non-null member is promoted: it gains a SquadLeader, takes
                        // over the other members and loses its SquadMember component, so with
                        // members A, B, C, A ends up leading B and C. A leader without members
                        // only loses its SquadLeader component.
                        if (sl != null)
                        {
                            SquadMember rndMember = sl.squadMembers.Find(x=>x!=null);
                            if (rndMember!=null)
                            {
                            
                                SquadLeader createdLeader = rndMember.gameObject.AddComponent<SquadLeader>();
                                createdLeader.squadMembers.AddRange(sl.squadMembers.FindAll(x=>x!=rndMember));
                                foreach (SquadMember target in createdLeader.squadMembers)
                                {
                                    target.squadLeader = createdLeader;
                                }
                                createdLeader.GetComponent<NPC>().squadMember = null;
                                Destroy(rndMember);
                            }
                            else
                            {
                                Destroy(sl);
                            }
                        }


                        // если оно член отряда, то нужно удалить этого членна из отряда игрока
                        SquadMember sm = GetComponent<SquadMember>();
                        // A dead member leaves its leader's list so that team checks and later
                        // promotions no longer include it.
                        if (sm != null)
                        {
                            sm.squadLeader.squadMembers.Remove(sm);
                        }
                        
                        //--------- TASK KILL -----------
                        if (isModeMission)
                        {
                            Task currentTask = MainController.instance.GetController<MissionController>().currentMission.currentTask;
                            Player playerDmgDealer = dmgDealer.GetComponent<Player>();
                            Player currentPlayer = MainController.instance.GetController<AnimalController>().currentPlayer;
                            SquadMember squadMember = dmgDealer.GetComponent<SquadMember>();
                            FamilyMember familyMember = dmgDealer.GetComponent<FamilyMember>();


                            // A kill by a member of the player's squad, or by a family member
                            // attached to the player's SquadMember, counts as the player's kill
                            // for TaskKill and TaskKillSpecific.
                            bool playerInPlayersSquad = squadMember && currentPlayer.GetComponent<SquadLeader>() && squadMember.squadLeader == currentPlayer.GetComponent<SquadLeader>();
                            bool playerInFamilyOfPlayersSquad = familyMember && currentPlayer.GetComponent<SquadMember>() && familyMember.squadLeader == currentPlayer.GetComponent<SquadMember>();


                            if (currentTask is TaskKill)
                            {
                                if (playerDmgDealer || playerInPlayersSquad || playerInFamilyOfPlayersSquad)
                                {
                                    TaskKill killTask = currentTask as TaskKill;
                                    if (killTask.isTypeAllowed(npc.type))
                                    {
                                        killTask.Progress();
                                    }
                                }

                            }
                            // Together with the next block, any killer of a quest target, on the
                            // player's side or not, removes it from the task list and progresses
                            // TaskKillSpecific.
                            if (currentTask is TaskKillSpecific)
                            {
                                if (playerDmgDealer || playerInPlayersSquad || playerInFamilyOfPlayersSquad)
                                {
                                    TaskKillSpecific killSpecificTask = currentTask as TaskKillSpecific;
                                    if (killSpecificTask.isQuestTarget(this))
                                    {
                                        killSpecificTask.dmgTakers.Remove(this);
                                        killSpecificTask.Progress();
                                    }
                                }
                            }
                            if (currentTask is TaskKillSpecific && !playerDmgDealer && !playerInFamilyOfPlayersSquad && !playerInPlayersSquad)
                            {
                                TaskKillSpecific killSpecificTask = currentTask as TaskKillSpecific;
                                if (killSpecificTask.isQuestTarget(this))
                                {
                                    killSpecificTask.dmgTakers.Remove(this);
                                    killSpecificTask.Progress();
                                }
                            }
                            // Killing one of targetsToKill progresses the task. The death of
                            // targetToProtect fails the mission: it logs the current animal,
                            // location, mode and mission and shows the lose screen.
                            if (currentTask is TaskProtect)
                            {
                                TaskProtect protectTask = currentTask as TaskProtect;
                                if (protectTask.isQuestTarget(this))
                                {
                                    protectTask.targetsToKill.Remove(this);
                                    protectTask.Progress();
                                }
                                if (protectTask.targetToProtect.Equals(this))
                                {
                                    DataController dc = MainController.instance.GetController<DataController>();
                                    Analytics.CustomEvent("LoseMissionTaskDefend",
                                        new Dictionary<string, object>()
                                        {
                                                { "animal", dc.currentAnimal.ToString() },
                                                { "location", dc.currentLocation.ToString() },
                                                { "mode", dc.currentPlayMode.ToString() },
                                                { "mission", dc.currentMission.ToString() }
                                        });
                                    MainController.instance.GetController<GUIController>().showScreen<ScreenLose>();
                                }
                            }

                        }

                        // Unregisters before destruction; Destroy takes effect at the end of the
                        // frame, so the dying sound below still plays.
                        OnActionDestroy();
                        Destroy(gameObject);
                    }
                    // Player death sends an analytics event that depends on the mode, with none
                    // for the multiplayer mode, then calls GMHZ_Show before showing the lose
                    // screen.
                    if (player)
                    {
                        DataController dc = MainController.instance.GetController<DataController>();
                        if (dc.currentPlayMode == DataController.mode.MISSION)
                        {
                            Analytics.CustomEvent("LoseMissionHP",
                            new Dictionary<string, object>()
                            {
                                    { "animal", dc.currentAnimal.ToString() },
                                    { "location", dc.currentLocation.ToString() },
                                    { "mode", dc.currentPlayMode.ToString() },
                                    { "mission", dc.currentMission.ToString() }
                            });
                        }
                        else if (dc.currentPlayMode == DataController.mode.SURVIVLE)
                        {
                            Analytics.CustomEvent("LoseSurvivleHP",
                               new Dictionary<string, object>()
                               {
                                    { "animal", dc.currentAnimal.ToString() },
                                    { "location", dc.currentLocation.ToString() },
                                    { "mode", dc.currentPlayMode.ToString() },
                                    { "mission", dc.currentMission.ToString() }
                               });
                        }

                           GMHZ_Show.Instance.ShowNow();
                        MainController.instance.GetController<GUIController>().showScreen<ScreenLose>();
                    }
                    // A destroyed decoration advances TaskDestroy only when the player dealt the
                    // final hit and one of its decoration types is allowed.
                    if (deco)
                    {
                        Task currentTask = MainController.instance.GetController<MissionController>().currentMission.currentTask;
                        Player playerDmgDealer = dmgDealer.GetComponent<Player>();
                        if (currentTask is TaskDestroy && playerDmgDealer)
                        {
                            TaskDestroy destroyTask = currentTask as TaskDestroy;
                            if (destroyTask.isTypeAllowed(deco.decorationsArray.ToArray()))
                            {
                                destroyTask.Progress();
                            }
                        }

                        OnActionDestroy();
                        Destroy(gameObject);
                    }
                 
                  
                    if (npc != null)
                    {
                        sc.PlayMonoSoundForNPC(npc.type, SoundController.npsSoundType.dying);
                    }
                    if (player != null)
                    {
                        sc.PlayMonoSoundForNPC(player.animalType, SoundController.npsSoundType.dying);
                    }
                }
                else
                {
                    // A hit the victim survives: NPCs play the hit sound, and the player also gets
                    // the blood overlay.
                    if (npc != null)
                    {
                        sc.PlayMonoSoundForNPC(npc.type, SoundController.npsSoundType.gotHit);
                    }
                    if (player != null)
                    {
                        MainController.instance.GetController<GUIController>().ShowBloodScreen();
                        sc.PlayMonoSoundForNPC(player.animalType, SoundController.npsSoundType.gotHit);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes maxHP from the base and the current upgrade stat, for example 100 + 25 = 125,
        /// but only when upgrade levels exist. Without setCurrentToMax the current HP keeps its
        /// value and is not clamped again against the new maximum.
        /// </summary>
        public override void ChangeCurrentMaxValue(bool setCurrentToMax)
        {
            if (valuePerLevel.Count > 0)
            {
                maxHP = defMaxHP + statValue;
            }
            if (setCurrentToMax)
            {
                currentHP = maxHP;
            }
            UpdateDataOfUpgradeCost();
        }


    }
}
