/*
 * Spawns the player animal and wires it into the scene. Start instantiates the prefab matching
 * currentType at spawnPos and, only if that works, links the player to the scene's squad and
 * family members, PullController, the GUI stat indicators and buttons, the avatar sprites and the
 * follow camera. The click handlers pass UI button presses on to components of currentPlayer, so
 * they rely on Start having spawned it.
 */
using System.Collections.Generic;
using UnityEngine;
using Animals;

namespace Animals
{
    public class AnimalController : Controller
    {
        /// <summary>
        /// Entity kinds; PlayerAnimalType entries map a value to a player prefab and sprite. Unity
        /// stores enum fields by number, so inserting or reordering values shifts existing
        /// inspector assignments.
        /// </summary>
        public enum EntityTypes
        {
            ANIMAL,
            FOX,
            GOAT,
            HORSE,
            PIG,
            PONY,
            WOLF,
            CAT,
            DOG,
            BEAR,
            BEAR_BROWN,
            BEAR_WHITE,
            RUM,
            RABBIT,
            DEER,
            HUMAN,
            BIKER,
            BIKER_BLACK,
            BIKER_BROWN,
            BIKER_WHITE,
            CHEERLEADER,
            CHEERLEADER_BLACK,
            CHEERLEADER_BROWN,
            CHEERLEADER_WHITE,
            CLOWN,
            CLOWN_BLACK,
            CLOWN_BROWN,
            CLOWN_WHITE,
            EMO,
            EMO_BLACK,
            EMO_BROWN,
            EMO_WHITE,
            FOOTBALLER,
            FOOTBALLER_BLACK,
            FOOTBALLER_BROWN,
            FOOTBALLER_WHITE,
            GRANDMA,
            GRANDMA_BLACK,
            GRANDMA_BROWN,
            GRANDMA_WHITE,
            GRANDPA,
            GRANDPA_BLACK,
            GRANDPA_BROWN,
            GRANDPA_WHITE,
            HIPPIE,
            HIPPIE_BLACK,
            HIPPIE_BROWN,
            HIPPIE_WHITE,
            LUCHADOR,
            LUCHADOR_BLACK,
            LUCHADOR_BROWN,
            LUCHADOR_WHITE,
            MOUNTIE,
            MOUNTIE_BLACK,
            MOUNTIE_BROWN,
            MOUNTIE_WHITE,
            NERD,
            NERD_BLACK,
            NERD_BROWN,
            NERD_WHITE,
            PRISONER,
            PRISONER_BLACK,
            PRISONER_BROWN,
            PRISONER_WHITE,
            RACER,
            RACER_BLACK,
            RACER_BROWN,
            RACER_WHITE,
            RUNNER,
            RUNNER_BLACK,
            RUNNER_BROWN,
            RUNNER_WHITE,
            SHOPKEEPER,
            SHOPKEEPER_BLACK,
            SHOPKEEPER_BROWN,
            SHOPKEEPER_WHITE,
            TOURIST,
            TOURIST_BLACK,
            TOURIST_BROWN,
            TOURIST_WHITE,
            SKELETON,
            FOOD_CARROT,
            Lion,
            FOOD_FLOWER,
            FOOD_MEAT,
            SHEEP,
            COW,
            BOAR,
            COIN,
            MUSHROOM,
            CAR,
            ZOMBIE,
            KONG,
            GODZILLA,
            CABBAGE,
            POLICEMEN,
            MILITARY,
            RAM,
            WINGS,
            all

        }

        /// <summary>
        /// GetPlayer searches this list in order, and the first entry with a matching type wins.
        /// </summary>
        public List<PlayerAnimalType> animals;

        public AnimalController.EntityTypes currentType;

        /// <summary>
        /// Without a spawn point, Start spawns and wires nothing.
        /// </summary>
        public Transform spawnPos;

        public Player currentPlayer;

        /// <summary>
        /// Set by GetPlayer as a side effect, before Start copies it to the avatar images.
        /// </summary>
        public Sprite currentAvatarImage;

        public void Start()
        {  
            if (spawnPos)
            {
                
                // Leaves currentPlayer as the spawned clone, or null when no entry matches the
                // type.
                SpawnAnimal(currentType, spawnPos.position, spawnPos.localRotation);
                
                if (currentPlayer)
                {
                    if (currentPlayer.GetComponent<SquadLeader>())
                    {
                        // Every SquadMember in the scene joins the leader's list, and each Init
                        // runs only after its leader is set.
                        var members = FindObjectsOfType<SquadMember>();
                        foreach (var item in members)
                        {
                            currentPlayer.GetComponent<SquadLeader>().squadMembers.Add(item);
                            item.squadLeader = currentPlayer.GetComponent<SquadLeader>();
                            item.Init();
                        }
                    }

                    // The player is assigned before InitPull runs.
                    MainController.instance.GetController<PullController>().player = currentPlayer;
                    MainController.instance.GetController<PullController>().InitPull();

                    GUIController guiCOntroller = MainController.instance.GetController<GUIController>();

                    // Each stat link is optional and is made only when the player has that
                    // component.
                    if (currentPlayer.GetComponent<DmgTaker>())
                    {
                        currentPlayer.GetComponent<DmgTaker>().hpIndicator = guiCOntroller.hpIndicator;
                    }

                    if (currentPlayer.GetComponent<Hunger>())
                    {
                        currentPlayer.GetComponent<Hunger>().indicator = guiCOntroller.hungerIndicator;
                    }

                    if (currentPlayer.GetComponent<Thirst>())
                    {
                        currentPlayer.GetComponent<Thirst>().indicator = guiCOntroller.thrustIndicator;
                    }
                
                    if (currentPlayer.GetComponent<FamilyLeader>())
                    {
                        currentPlayer.GetComponent<FamilyLeader>().AddToHerdButton = guiCOntroller.addToHeard;

                        // Only family members that exist at Start get this leader.
                        var members = FindObjectsOfType<FamilyMember>();

                        foreach (FamilyMember member in members)
                        {
                            member.squadLeader = currentPlayer.GetComponent<FamilyLeader>();
                        }
                    }

                    guiCOntroller.avatarImage.sprite = currentAvatarImage;

                    foreach (var item in guiCOntroller.familyAvatars)
                    {
                        item.sprite = currentAvatarImage;
                    }  

                    // Init runs after the target is set.
                    FindObjectOfType<FollowCamera>().target = currentPlayer;
                    FindObjectOfType<FollowCamera>().Init();

                    if (currentPlayer.GetComponent<FoodConsumer>())
                    {
                        currentPlayer.GetComponent<FoodConsumer>().eatButton = guiCOntroller.eatButton;
                    }
                }
            }
             
             
        }
 
        /// <summary>
        /// currentPlayer briefly holds the prefab from GetPlayer, then the clone placed at the
        /// given position and rotation.
        /// </summary>
        public void SpawnAnimal(EntityTypes type, Vector3 position, Quaternion rotation)
        {
            currentPlayer = GetPlayer(type);
            if (currentPlayer)
            {
                currentPlayer = Instantiate(currentPlayer.gameObject, position, rotation).GetComponent<Player>();  
            }    
        }

        /// <summary>
        /// Returns the prefab, not an instance, and sets currentAvatarImage only on a match; no
        /// match returns null and keeps the previous sprite.
        /// </summary>
        public Player GetPlayer(EntityTypes et)
        {
            foreach (var item in animals)
            {
                if(item.Etype == et)
                { 
                    currentAvatarImage = item.image;
                    return item.animalPrefub;
                }
            }

            return null;
        }

        /// <summary>
        /// Plays the eating sound for the player's animalType, then calls FoodConsumer; the player
        /// must have a FoodConsumer.
        /// </summary>
        public void OnEatClick()
        {
            MainController.instance.GetController<SoundController>().PlayMonoSoundForNPC(currentPlayer.animalType, SoundController.npsSoundType.eating, false, true);
            currentPlayer.GetComponent<FoodConsumer>().OnClickEatFood();
        }
        /// <summary>
        /// Plays the drink sound, then goes through the same FoodConsumer.OnClickEatFood handler as
        /// eating.
        /// </summary>
        public void OnDrinkClick()
        {
            MainController.instance.GetController<SoundController>().PlayMonoSoundForNPC(currentPlayer.animalType, SoundController.npsSoundType.drink, false, true);
            currentPlayer.GetComponent<FoodConsumer>().OnClickEatFood();
        }

        /// <summary>
        /// Each upgrade button needs the matching stat component on the player.
        /// </summary>
        public void OnUpgradeHPClick()
        {
            currentPlayer.GetComponent<DmgTaker>().UpgradeStat();
        }

        public void OnUpgradeHungerClick()
        {
            currentPlayer.GetComponent<Hunger>().UpgradeStat(); 
        }

        public void OnUpgradeThrustClick()
        {
            currentPlayer.GetComponent<Thirst>().UpgradeStat();
        }

        public void OnAddToFamilyClick()
        {
            currentPlayer.GetComponent<FamilyLeader>().OnClickAddToFamily();
        }
    }

    /// <summary>
    /// Inspector row pairing an entity type with its player prefab and avatar sprite.
    /// </summary>
    [System.Serializable]
    public class PlayerAnimalType
    {
        public Player animalPrefub;
        public AnimalController.EntityTypes Etype;
        public Sprite image;
    }
}
