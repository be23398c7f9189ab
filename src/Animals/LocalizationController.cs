/*
 * Loads a translation table for the current language from the CSV asset whose name equals the enum
 * member name, then writes the translated strings into the registered UI fields. In mission mode
 * outside the main menu, it also fills the mission description texts. It finds those texts under a
 * key built from the current animal, location, mode and mission number. Start picks the language
 * and runs the update, and the context menu entry reruns the update from the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Animals
{
  public class LocalizationController : Controller {
    public enum Language {RU,ENG};
    public Language currentLang;
    public List<TextAsset> csvFiles;
    public List<LocalizationField> fieldForLocalization;
    public Dictionary<string,string> currentTranslation = new Dictionary<string,string>();

    [Header("Dynamic Field")]
    public List<Text> missionDiscription;

    /// <summary>
    /// Clears and refills the shared currentTranslation dictionary and returns that same instance.
    /// Rows where either cell is null or empty are skipped, and a duplicate key makes
    /// Dictionary.Add throw.
    /// </summary>
    Dictionary<string,string> getTranslation(Language lang) {
      var langName = Enum.GetName(typeof(Language),lang);
      foreach (var item in csvFiles)
      {        
        if(item.name.Equals(langName)) {
          var dic =  CSVReader.SplitCsvGrid(item.text);

          currentTranslation.Clear();
          // Entry [0,i] is the key and entry [1,i] the value, with i walking the grid's second
          // dimension.
          for (int i = 0; i < dic.GetLength(1); i++)
          {
            if(dic[0,i] != null && dic[1,i] != null && dic[0,i] !=  string.Empty && dic[1,i] !=  string.Empty)
              currentTranslation.Add(dic[0,i],dic[1,i]);
          }

          return currentTranslation;
        }
      }
      return null; // or not found
    }


    // Use this for initialization
    public void Start () {      
      switch(Application.systemLanguage)
      {
        case SystemLanguage.Russian :
        currentLang = Language.ENG;
        break;
        default :
        currentLang = Language.ENG;
        break;
      }
      UpdateLocalization();
    }
    
    [ContextMenu("Update Localization")]
    public void UpdateLoc()
    {
        UpdateLocalization();
    }

    public void UpdateLocalization()
    {
      currentTranslation = getTranslation(currentLang);
      foreach (var item in fieldForLocalization)
      {
        // A key missing from the table passes an empty string, which SetText turns into a %Key%
        // placeholder.
        if(currentTranslation.ContainsKey(item.Key)) {
          item.SetText( currentTranslation[item.Key]);
        }
        else {
          item.SetText( string.Empty );
        }
      }


      //mission
      DataController dc = MainController.instance.GetController<DataController>();
      if(dc.currentPlayMode == DataController.mode.MISSION) {
        var self = MainController.instance.GetController<LocalizationController>();
        var animal = Enum.GetName(typeof(DataController.animal),dc.currentAnimal);
        var location = Enum.GetName(typeof(DataController.location),dc.currentLocation);
        var playMode = Enum.GetName(typeof(DataController.mode),dc.currentPlayMode);
        // Mission indices are zero-based, so mission 0 gives the suffix "1".
        var currentMission = (dc.currentMission + 1).ToString();

        // For example, with currentMission 0 the key is "<animal>_<location>_MISSION_1", where the
        // first two parts are the enum member names.
        var parseName = animal + "_" + location + "_" + playMode + "_" + currentMission;
        if(!SceneManager.GetActiveScene().name.Equals("mainMenu")) { //in game
          if(self.currentTranslation.ContainsKey(parseName)) {
            foreach (var item in missionDiscription)
            {
              item.text = self.currentTranslation[parseName];
            }
          }
          else {
            // A missing description disables this controller's game object and logs an error.
            gameObject.SetActive(false);
            Debug.LogError("Отсутствует описание для миссии " + parseName + " !");
          }

        }
      }

    }    

  }

  [Serializable]
  public class LocalizationField {
    public string Key;
    public Text GUITextField;

    public void SetText(string txt) {
      // Null or empty text shows the key wrapped in percent signs, so Key "title" displays
      // "%title%" and untranslated fields stay visible.
      if(txt != null && txt != string.Empty)
        GUITextField.text = txt;
      else
        GUITextField.text = "%" + Key + "%" ;
    }
  }
}
