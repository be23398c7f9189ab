/*
 * A trigger zone for drinking. When a non-trigger collider with a FoodConsumer enters, it shows
 * the drink button and makes this Food the consumer's current food, and leaving hides the button
 * and clears both.
 */
using UnityEngine;
using UnityEngine.UI;
using Animals;

namespace Animals
{
	[RequireComponent (typeof (Food))]
	public class WaterSource : MonoBehaviour
	{	
		public Food source;
		public Button drinkButton;

		void OnTriggerEnter (Collider other)
		{
			FoodConsumer fc = other.GetComponent<FoodConsumer>();
			// Trigger colliders on the consumer are ignored, so only its solid collider counts.
			if (fc && !other.isTrigger)
			{
				drinkButton.gameObject.SetActive(true);
				fc.currentFood = source;
				fc.inWaterZone = true;
			}
		}
		void OnTriggerExit (Collider other)
		{
			FoodConsumer fc = other.GetComponent<FoodConsumer>();
			if (fc && !other.isTrigger)
			{
				drinkButton.gameObject.SetActive(false);
				fc.currentFood = null;
				fc.inWaterZone = false;
			}
		}
	}
}
