/*
 * Pickup that reacts when a Player collides with it: in mission mode it advances a current pick-up
 * task of the same item type, then plays a sound, adds one gold for a coin and destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Animals
{
    public class Item : MonoBehaviour
    {
        public ItemType currentType;

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.GetComponent<Player>())
            {
                DataController dc = MainController.instance.GetController<DataController>();
                MissionController mc = MainController.instance.GetController<MissionController>();
                // Read before the mode check, so currentMission must be set even outside mission
                // mode.
                Task currentTask = mc.currentMission.currentTask;

                if (dc != null && dc.currentPlayMode == DataController.mode.MISSION)
                {
                    if (currentTask != null && currentTask is TaskPickUpItem && ((TaskPickUpItem)currentTask).itemType == currentType)
                    {
                        TaskPickUpItem task = (TaskPickUpItem)currentTask;
                        // A task with listed items counts only those objects, each once since it
                        // is removed after counting; a task with an empty list counts any item of
                        // the matching type.
                        if (task.items.Count > 0 && task.items.Contains(this))
                        {
                            currentTask.Progress();
                            task.items.Remove(this);
                        }
                        else if (task.items.Count == 0)
                        {
                            currentTask.Progress();
                        }
                    }

                }

                // The sound type comes from an NPC component on this item, so the item needs one.
                MainController.instance.GetController<SoundController>().PlayMonoSoundForNPC(GetComponent<NPC>().type, SoundController.npsSoundType.dying, false);

                if (currentType == ItemType.COIN)
                {
                    MainController.instance.GetController<GoldController>().gold++;
                }

                Destroy(gameObject);
            }
        }


        public enum ItemType
        {
            CARROT, COIN, MUSHROOM, WINGS
        }

    }
}
