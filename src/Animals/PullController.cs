/*
 * Keeps NPC animals spawned around the player. InitPull must run once player is assigned: it adds
 * a trigger sphere to the player as the no-spawn zone, starts one spawn for each unit of every
 * limit's amount, and turns on the periodic check. Spawn casts random downward rays near the
 * player and places the prefab matched in animalsSetttings on plain ground. Hits on water, or in
 * biome volumes that do not allow the type, put the type into QueueOfMobs, and a coroutine retries
 * that queue once per second. Every pullUpdateTime seconds, tracked NPCs farther than
 * radiusOfSpawn from the player are destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace Animals
{
    public class PullController : Controller
    {
        [Header("PullSetup")]
        public LayerMask groundLayer;
        public LayerMask biomeLayer;
        public LayerMask waterLayer;
        public float radiusOfSpawn;
        public float radiusOfPlayerZone;
        public SphereCollider deadZone;

        public float pullUpdateTime;

        public Player player;

        /// <summary>
        /// True while the queue coroutine runs, so Spawn does not start a second one.
        /// </summary>
        private bool isQueueActive;
        
        public List<LimitAnimal> limits;

        /// <summary>
        /// Every instantiated NPC is added here, and destroyed ones are not removed.
        /// </summary>
        public List<Transform> CurrentNPCs;
        
        /// <summary>
        /// Types whose last spawn attempt landed on water or in a disallowing biome, waiting for a
        /// retry.
        /// </summary>
        public List<AnimalController.EntityTypes> QueueOfMobs;

        /// <summary>
        /// Set by SpawnAtStart; Update starts one check only while it is true.
        /// </summary>
        private bool timeToCheck;
        
        [Header("Animals settings")]
        public List<AnimalType> animalsSetttings;
        
        public void Update()
        {
            // The coroutine clears the flag on its first line, so only one check cycle is in
            // flight at a time.
            if (timeToCheck)
            {
                StartCoroutine(cr_TimeToCheck());
            }

        }
        private IEnumerator cr_TimeToCheck()
        {
            timeToCheck = false;
            yield return new WaitForSeconds(pullUpdateTime);
            timeToCheck = true;
            
            List<Transform> tmpNPCs = new List<Transform>();

            // Destroyed NPCs compare equal to null under Unity's overloaded equality, so this
            // filter skips them on later passes.
            foreach (Transform npc in CurrentNPCs.Where(f => f!=null))
            {
                if (npc != null)
                {
                    tmpNPCs.Add(npc);
                    // Distance is measured from the player, not from this controller.
                    if (Vector3.Distance(player.transform.position, npc.position) > radiusOfSpawn)
                    {
                        Destroy(npc.gameObject);
                    }
                }
            }
        }
        
        public void InitPull()
        {
            AddColliderOfDeadZone();
            SpawnAtStart();
        }
    
        public void AddColliderOfDeadZone()
        {
            // The zone collider is put on the player, so it moves with the player.
            deadZone = player.gameObject.AddComponent<SphereCollider>();
            deadZone.radius = radiusOfPlayerZone;
            deadZone.isTrigger = true;
        }

        public void SpawnAtStart()
        {
            int c = 0;
            foreach (LimitAnimal limit in limits)
            {
                // Counts down amount times. Example: two limits with amounts 3 and 5 start 8
                // spawns.
                for (int i = limit.amount; i > 0; i--)
                {
                    StartCoroutine(cr_Spawn(limit.type));
                    c++;
                }
            }
            // Turned on only after the initial spawns start, so the first distance check comes
            // pullUpdateTime seconds later.
            timeToCheck = true;
        }
    
        /// <summary>
        /// Does not destroy tr: it only starts a new spawn of the same NPC type.
        /// </summary>
        public void DespawnAnimal(Transform tr)
        {
            var npc = tr.GetComponent<NPC>();
            StartCoroutine(cr_Spawn(npc.type));
        }
        
        public void Spawn(AnimalController.EntityTypes type)
        {
            // With no player, nothing is spawned or queued.
            if (player == null)
            {
                return;
            }

            RaycastHit hitGround = new RaycastHit();
            RaycastHit hitWater = new RaycastHit();
            List<RaycastHit> hitsBiome = new List<RaycastHit>();
            
            // A missed raycast leaves its point at Vector3.zero, which is read as no hit, so a
            // ground hit exactly at the world origin counts as a miss; the loop also retries
            // points inside the dead zone's bounding box.
            while (hitGround.point == Vector3.zero || deadZone.bounds.Contains(hitGround.point))
            {
                // Example: player at height 0 and radius 50: the ray starts between heights 50 and
                // 150 and reaches 1000 units down.
                Vector3 randomPoint = player.transform.position + Random.insideUnitSphere * radiusOfSpawn + Vector3.up * 100;

                Ray ray = new Ray(randomPoint, Vector3.down);

                // The same ray is tested against ground, water and biome layers, and the three
                // results choose the branch below.
                Physics.Raycast(ray, out hitGround,1000,groundLayer);
                Physics.Raycast(ray, out hitWater, 1000, waterLayer);
                
                hitsBiome = new List<RaycastHit>(Physics.RaycastAll(ray, 1000, biomeLayer));
                // Retried here so the branches below only see points outside the dead zone.
                if (deadZone.bounds.Contains(hitGround.point)) continue;
                
                // Cases: ground only spawns; ground plus water queues; ground in a biome spawns if
                // the biome allows the type and queues if not; ground, water and biome together
                // queue. Every branch ends the loop.
                if (hitGround.point != Vector3.zero && hitWater.point == Vector3.zero && hitsBiome.Count == 0)
                {
                    Vector3 spawnPos = hitGround.point;

                    // With no prefab configured for the type, nothing is created, but the loop
                    // still ends.
                    GameObject animal = findNPCFromAnimalSettings(type);
                    
                    if (animal != null)
                    { 
                        GameObject npc = Instantiate(animal, hitGround.point, Quaternion.identity);
                        
                        CurrentNPCs.Add(npc.transform);
                        // NPCs are parented to this controller's transform.
                        npc.transform.parent = transform;
                    }
                    break;
                }
                else if (hitGround.point != Vector3.zero && hitWater.point != Vector3.zero && hitsBiome.Count == 0)
                {
                    QueueOfMobs.Add(type);
                    if (!isQueueActive)
                    {
                        StartCoroutine(cr_Quarry_of_Mobs());
                    }
                    break;
                }
                else if (hitGround.point != Vector3.zero && hitWater.point == Vector3.zero && hitsBiome.Count != 0)
                {
                    // Allowed types from every biome the ray passed through are merged, so one
                    // biome that allows the type is enough.
                    List<AnimalController.EntityTypes> biomeTypes = new List<AnimalController.EntityTypes>();
                    foreach (RaycastHit hit in hitsBiome)
                    {
                        if (hit.collider.GetComponent<BiomeSetUp>())
                        {
                            var biome = hit.collider.GetComponent<BiomeSetUp>();
                            biomeTypes.AddRange(biome.allowedTypes);
                        }
                    }
                    if (biomeTypes.Contains(type))
                    {
                        Vector3 spawnPos = hitGround.point;

                        GameObject animal = findNPCFromAnimalSettings(type);
                    
                        if (animal != null)
                        { 
                            GameObject npc = Instantiate(animal, hitGround.point, Quaternion.identity);
                        
                            CurrentNPCs.Add(npc.transform);
                            npc.transform.parent = transform;
                        }
                        break;
                    }
                    else
                    {
                        // A biome that refuses the type does not trigger a new point here; the
                        // retry comes from the queue a second later.
                        QueueOfMobs.Add(type);
                        if (!isQueueActive)
                        {
                            StartCoroutine(cr_Quarry_of_Mobs());
                        }
                        break;
                    }
                } 
                else if (hitGround.point != Vector3.zero && hitWater.point != Vector3.zero && hitsBiome.Count != 0)
                {
                    // Water and biome together always queue, whatever the biome allows.
                    QueueOfMobs.Add(type);
                    
                    if (!isQueueActive)
                    {
                        StartCoroutine(cr_Quarry_of_Mobs());
                    }
                    break;
                }
            }
        }

        
        /// <summary>
        /// Each pass copies and empties the queue before spawning, so types that Spawn queues again
        /// go into a fresh list for the next pass. Example: A and B queued, A spawns, B is queued
        /// again and retried one second later.
        /// </summary>
        private IEnumerator cr_Quarry_of_Mobs()
        {
            isQueueActive = true;
            while (QueueOfMobs.Count != 0)
            {
                int tmpCount = QueueOfMobs.Count;
                
                var tmpMobs = new List<AnimalController.EntityTypes>(QueueOfMobs);
                
                QueueOfMobs.Clear();

                for (int i = 0; i < tmpMobs.Count; i++)
                {
                    Spawn(tmpMobs[i]);
                }

                tmpMobs.Clear();
                
                // One second between passes; the loop ends, clearing isQueueActive, when a pass
                // leaves nothing queued.
                yield return new WaitForSeconds(1f);
            }
            
            isQueueActive = false;
        }

        /// <summary>
        /// Linear search that skips null entries; the first setting with a matching type wins, and
        /// null means no prefab.
        /// </summary>
        public GameObject findNPCFromAnimalSettings(AnimalController.EntityTypes type)
        {
            GameObject result = null;

            foreach (AnimalType setting in animalsSetttings.Where(f => f!=null))
            {
                if (type.Equals(setting.type))
                {
                    return setting.animal;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Spawn runs as soon as the coroutine starts, inside the StartCoroutine call; the short
        /// wait only comes after it.
        /// </summary>
        private IEnumerator cr_Spawn(AnimalController.EntityTypes type)
        {
            Spawn(type);
            yield return new WaitForSeconds(.01f);
        }

    }
    [System.Serializable]
    public class LimitAnimal
    {
        public AnimalController.EntityTypes type;
        /// <summary>
        /// The Inspector limits amount to 0 through 100.
        /// </summary>
        [Range(0,100)]
        public int amount;
    }
    [System.Serializable]
    public class AnimalType
    {
        /// <summary>
        /// Pairs an entity type with the prefab to create for it.
        /// </summary>
        public AnimalController.EntityTypes type;
        public GameObject animal;
    }
}
