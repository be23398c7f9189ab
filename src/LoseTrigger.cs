/*
 * When an object tagged Player enters this trigger, sends an analytics custom event with the
 * current animal, location, play mode and mission as strings, then opens the lose screen through
 * the GUI controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class LoseTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // Only the Player tag leads to a loss; other colliders pass through unnoticed.
        if (other.tag == "Player")
        {
            var dataController = Animals.MainController.instance.GetController<Animals.DataController>();

            string eventName = "LoseEnterToLoseTrigger";
            var eventData = new Dictionary<string, object>();

            eventData.Add("animal",     dataController.currentAnimal.ToString());
            eventData.Add("location",   dataController.currentLocation.ToString());
            eventData.Add("mode",       dataController.currentPlayMode.ToString());
            eventData.Add("mission",    dataController.currentMission.ToString());

            Analytics.CustomEvent(eventName, eventData);


            Animals.MainController.instance.GetController<Animals.GUIController>().showScreen<Animals.ScreenLose>();
        }
    }
}
