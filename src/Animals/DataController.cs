/*
 * Keeps the current animal, location, mode and mission, and stores the highest unlocked mission
 * per animal, location and mode in PlayerPrefs. The component survives scene loads. A duplicate in
 * a newly loaded scene passes its allowedMissions to the surviving instance, swaps it into
 * MainController's list and destroys itself. Load reads or seeds the stored value, Save only ever
 * raises it, and GoToNextLevel advances and reloads the scene. The allowedMissions entries give
 * the number of missions each animal and location offers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Animals
{
    public class DataController : Controller
    {
        static DataController _instance;

        public int levelUnloced;
        public int currentMission;
        public enum location { CITY, FARM }
        public location currentLocation;
        public enum animal { GOAT, PIG, HORSE, WOLF, PONY, FOX, RAM, BEAR }
        public animal currentAnimal;
        public enum mode { MISSION, SURVIVLE, MILTIPLAYER }
        public mode currentPlayMode;

        public List<MaxMission> allowedMissions;

        [Header("GUI Data")]
        public Color unlockedButtonColor;
        public Color lockedButtonColor;

        const string MAX_LEVEL = "UNLOCKED_LEVEL";

        #region Singleton
        public static DataController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<DataController>();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        #endregion
        // Use this for initialization
        public void Start()
        {
            // The first instance is kept across scene loads and becomes the static instance.
            DontDestroyOnLoad(transform);
            if (_instance == null)
            {
                _instance = this;
            }
            else if (Instance != this)
            {
                // The survivor takes this scene's allowedMissions, so its lists and button
                // references match the scene just loaded.
                Instance.allowedMissions = allowedMissions;
                MainController.instance.controllers.Remove(this);
                MainController.instance.controllers.Add(Instance);
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Sets both currentMission and levelUnloced from the stored value; when none exists it
        /// starts at 63 on debug builds and 0 otherwise, and stores that value at once.
        /// </summary>
        public void Load(animal an, location loc, mode m)
        {
            if (PlayerPrefs.HasKey(GetCurrentMissionProgressName(an,loc,m)))
            {
                levelUnloced = currentMission = PlayerPrefs.GetInt(GetCurrentMissionProgressName(an, loc, m));
            }
            else
            {
                currentMission = levelUnloced = Debug.isDebugBuild ? 63 : 0;
                Save(an, loc, m);
            }
        }

        /// <summary>
        /// Writes only upward: with 5 stored and currentMission 3 the key keeps 5, while
        /// currentMission 6 overwrites it.
        /// </summary>
        public void Save(animal an, location loc, mode m)
        {
            string currKey = GetCurrentMissionProgressName(an, loc, m);
            if (PlayerPrefs.HasKey(currKey))
            {
                if (PlayerPrefs.GetInt(currKey) < currentMission)
                {
                    PlayerPrefs.SetInt(currKey, currentMission);
                }
            }
            else
            {
                PlayerPrefs.SetInt(currKey, currentMission);
            }
        }

        /// <summary>
        /// Builds the key from enum names, so GOAT, FARM and MISSION give
        /// GOAT_FARM_MISSION_UNLOCKED_LEVEL.
        /// </summary>
        public string GetCurrentMissionProgressName(animal an, location loc, mode m)
        {
            string an_ = System.Enum.GetName(typeof(animal), an);
            string loc_ = System.Enum.GetName(typeof(location), loc);
            string m_ = System.Enum.GetName(typeof(mode), m);
            string res = an_ + "_" + loc_ + "_" + m_ + "_" +  MAX_LEVEL;
            return res;
        }

        /// <summary>
        /// Scene names follow animal_location, for example PIG_CITY.
        /// </summary>
        public string GetSceneName()
        {
            string an_ = System.Enum.GetName(typeof(animal), currentAnimal);
            string loc_ = System.Enum.GetName(typeof(location), currentLocation);
            string res = an_ +"_"+ loc_;
            return res;
        }



        public bool dataContainsAnimal(animal an)
        {
            foreach (MaxMission maxMiss in allowedMissions)
            {
                if (maxMiss.animal.Equals(an))
                {
                    return true;
                }
            }
            return false;
        }
        public bool dataContainsLocation(location loc, animal an)
        {
            foreach (MaxMission maxMiss in allowedMissions)
            {
                if (maxMiss.location.Equals(loc) && maxMiss.animal.Equals(an))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Only the first entry for the current animal and location is read, and levels is an
        /// exclusive bound, so levels 10 admits missions 0 to 9.
        /// </summary>
        public bool dataContainsMission(int missionNumber)
        {
            foreach (MaxMission maxMiss in allowedMissions)
            {
                if (maxMiss.location.Equals(currentLocation) && maxMiss.animal.Equals(currentAnimal))
                {
                    return maxMiss.levels > missionNumber;
                }
            }
            return false;
        }

        //---- GUI ----

        public void GoToNextLevel()
        {
            // This object persists across the reload, so the raised currentMission carries into
            // the reloaded scene.
            currentMission++;
            Save(currentAnimal, currentLocation, currentPlayMode);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

            
        }

        [ContextMenu("Clear Prefs")]
        public void ClearPrefs()
        {
            // Removes every PlayerPrefs key, not only the mission progress keys.
            PlayerPrefs.DeleteAll();
        }
    }





    /// <summary>
    /// One allowedMissions entry: the mission count for an animal and location, plus the menu
    /// buttons tied to them.
    /// </summary>
    [System.Serializable]
    public class MaxMission
    {
       
        public DataController.animal animal;
        public DataController.location location;
        public Button animalButton;
        public Button locationButton;
        public int levels;
    }
}
