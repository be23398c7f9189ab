/*
 * Pickup task that keeps the navigation arrow on the nearest item of itemType, refreshing once a
 * second while the count is above zero. When items is filled, its size overrides amount; otherwise
 * targets come from every Item in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Animals {
public class TaskPickUpItem : Task {
    public Item.ItemType itemType;
    public int amount;
    NavigationArrow navArrow;

    public List<Item> items;

    public override void Init() {
        base.Init();
        navArrow=MainController.instance.GetController<NavigationArrow>();
        navArrow.gameObject.SetActive (true);
        if (items.Count > 0) {
            // Example: three listed items set the count to 3, whatever amount holds.
            amount = items.Count;
        }
        repeatAmount = amount;

        StartCoroutine (cr_Update_Target());

    }

    public Transform GetClosesedTarget(){
        if (items.Count > 0) {
            // The first entry is the starting guess even if its type differs, and it is returned
            // when no item of itemType is found.
            Transform closestEnemy = items[0].transform;
            float minDistance = 1e10f;
            float cDistance = 0;
            Player p = MainController.instance.GetController<AnimalController>().currentPlayer;

            foreach(Item t in items){
                cDistance = Vector3.Distance(p.transform.position,t.transform.position);
                if (cDistance < minDistance && t.currentType == itemType) {
                    minDistance = cDistance;
                    closestEnemy = t.transform;
                }
            }
            return closestEnemy;
        } else {
            // Without a list, the scene is searched again on each call.
            List<Item> allItems = new List<Item>(GameObject.FindObjectsOfType<Item>());
            if (allItems.Count > 0) {
                Transform closestEnemy = allItems[0].transform;
                float minDistance = 1e10f;
                float cDistance = 0;
                Player p = MainController.instance.GetController<AnimalController>().currentPlayer;
                foreach(Item t in allItems) {
                    cDistance = Vector3.Distance(p.transform.position,t.transform.position);
                    if (cDistance < minDistance && t.currentType == itemType) {
                        minDistance = cDistance;
                        closestEnemy = t.transform;
                    }
                }
                return closestEnemy;
            }
        }



        return null;
    }

    IEnumerator cr_Update_Target(){
        // The first arrow update happens only after one second, and the loop ends by itself once
        // the count reaches zero.
        while (repeatAmount>0){
            yield return new WaitForSeconds (1);
            navArrow.targetPos = GetClosesedTarget ();
        }
    }

    public override void StopUpdatingArrow() {
        base.StopUpdatingArrow();
        StopAllCoroutines();
    }

}
}
