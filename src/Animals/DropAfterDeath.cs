/*
 * Spawns the dropedEntity prefab at this object's position and rotation when it is destroyed
 * during play, unless the application is quitting or the GUI controller reports a restart.
 */
using UnityEngine;

namespace Animals
{
    public class DropAfterDeath : MonoBehaviour
    {
        public GameObject dropedEntity;

        bool isExit;

        /// <summary>
        /// Unity calls this before objects are torn down on quit, so the flag stops OnDestroy from
        /// spawning then.
        /// </summary>
        void OnApplicationQuit()
        {
            isExit = true;
        }

        void OnDestroy()
        {
            if (!isExit)
            {
                if (MainController.instance && MainController.instance.GetController<GUIController>() && !MainController.instance.GetController<GUIController>().isRestarting)
                {
                    var npc = GetComponent<NPC>();
                    if (npc && npc.getDmgFrom != null) {
                        Instantiate(dropedEntity, transform.position, transform.rotation);
                    }
                    else
                    {
                        Instantiate(dropedEntity, transform.position, transform.rotation);
                    }
                }
            }
        }
    }
} 
