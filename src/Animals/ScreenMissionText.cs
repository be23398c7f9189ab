/*
 * Shows mission text in one of two ways. With autoSliding, OnEnable looks up a localized
 * description built from the current animal, location, mode and mission, and hides the screen
 * after a delay that grows with the text length. Otherwise SetNextSlide steps through the
 * mission's description list. After the last entry it hands over to the game screen, or to
 * ScreenLookAt when the current task is a TaskLookAt.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Animals
{
    public class ScreenMissionText : Screen
    {
        public Text missionText;
        public Text missionName;
        public MissionController missions;
        public bool autoSliding;
        /// <summary>
        /// Starts at -1 so the first SetNextSlide shows entry 0.
        /// </summary>
        public int currentSlide = -1;
        [Tooltip("Divide the text length on this value for showing delay")] public float slidingDivider = 4f; //pause between slides

        void OnEnable()
        {
            if (autoSliding)
            {
                var localization = MainController.instance.GetController<LocalizationController>();
                var data = MainController.instance.GetController<DataController>();

                string animal = System.Enum.GetName(typeof(DataController.animal), data.currentAnimal);
                string location = System.Enum.GetName(typeof(DataController.location), data.currentLocation);
                string mode = System.Enum.GetName(typeof(DataController.mode), data.currentPlayMode);
                // Missions are 1-based in the key. For the wolf in mission mode with
                // currentMission 2, the key is "WOLF_<location>_MISSION_3", where the location
                // part is its enum name.
                string mission = (data.currentMission + 1).ToString();
                string translationName = string.Format("{0}_{1}_{2}_{3}", animal, location, mode, mission);
                if (localization.currentTranslation.ContainsKey(translationName))
                {
                    missionName.text = localization.currentTranslation["GAME_MENU_MISSION"] + " " + mission;
                    missionText.text = localization.currentTranslation[translationName];
                    StartCoroutine(cr_WaitBeforeHide());
                }
                else
                {
                    // A missing translation key deactivates the screen at once instead of showing
                    // empty text.
                    gameObject.SetActive(false);
                    Debug.LogError("Отсутствует описание для миссии " + translationName + " !");
                }
            }
        }

        public void SetNextSlide()
        {
            // missions is fetched again before isLastSlide reads it, since isLastSlide depends on
            // that field. With three entries, the fourth call moves currentSlide to 3 and switches
            // screens.
            currentSlide++;
            missions = MainController.instance.GetController<MissionController>();
            if (isLastSlide())
            {
                if (!(missions.currentMission.currentTask is TaskLookAt))
                {
                    MainController.instance.GetController<GUIController>().showScreenByAnimal();
                }
                else
                {
                    MainController.instance.GetController<GUIController>().showScreen<ScreenLookAt>();
                }
                return;
            }
            Debug.Log("Set text of currentSlide: " + currentSlide);
            missionText.text = missions.currentMission.discription[currentSlide];
            missionName.text = missions.currentMission.missionName;
        }

        public IEnumerator cr_WaitBeforeHide()
        { //will hide screen after some time
            // Delay in seconds is length divided by slidingDivider: 120 characters with the
            // default 4 gives 30 s.
            yield return new WaitForSeconds(missionText.text.Length / slidingDivider);
            gameObject.SetActive(false);
        }

        public bool isLastSlide()
        {
            Debug.Log("missions.currentMission.discription.Count: " + missions.currentMission.discription.Count);
            Debug.Log("currentSlide >= missions.currentMission.discription.Count: " + (currentSlide >= missions.currentMission.discription.Count));

            // True only once the index is past the final entry, so the entry at Count - 1 is still
            // shown.
            return currentSlide >= missions.currentMission.discription.Count; //true = last slide
        }
    }
}
