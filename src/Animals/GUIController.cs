/*
 * Keeps the scene's list of Screen components and switches between them. While a pausing screen is
 * active it freezes the game through Time.timeScale and SoundController. Every switch goes through
 * ShowSelectedScreen, which relies on activeScreen still naming the previous screen while the
 * others are hidden. Restart, next-level and main-menu all set isRestarting and resume time before
 * changing scene, so loops such as the radar's stop and the next scene does not start frozen.
 * GUIIndicator drives a fill bar plus an animator flag for low values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Fill-bar indicator whose animator gets a LOW flag whenever the bar is at or below lowValue.
/// </summary>
public class GUIIndicator : MonoBehaviour {
	public Animator lowValueIndicator;
	[Range(0,1)] public float _value;
	public float lowValue=0.3f;
	public Image barIndicator;
	
	public float barValue {
		get {
			return _value;
		}
		set {
			// With the default lowValue of 0.3, a value of exactly 0.3 already sets LOW to true.
			if (value <= lowValue) {
				lowValueIndicator.SetBool("LOW", true);
			} else {
				lowValueIndicator.SetBool("LOW", false);
			}
			barIndicator.fillAmount = value;
			_value = value;
		}
	}
}

namespace Animals {
	public class GUIController : Controller {
		public List<Screen> screens;
		
		public Screen activeScreen;//the screen that is now, must visible

		[Header("Game GUI")]
		[Header("Upper indicators")]
		public Image avatarImage;//image of the animal
		public GUIIndicator hpIndicator;//same
		public GUIIndicator hungerIndicator;//same
		public GUIIndicator thrustIndicator;//same
		[Header("Missions")]
		public Text missionProgress;//text of mission that indicates progress
		[Header("Stats images")]
		public List<Image>familyAvatars;//family images, needs to check stas of each member
		[Header("Buttons")]
		public Button eatButton;
		public Button drinkButton;
		public Button addToHeard;
		public CnControls.SimpleButton attackButton;
		public CnControls.SimpleButton jumpButton;
		[Header("CD")]
		public CDIndicator attackCD;
		public CDIndicator jumpCD;
		[Header("Blood effect")]
		public Image blood;//image that shadows the screen when strikes
		[HideInInspector]
		public bool isRestarting=false;//in case user pressed restart, do not handle more GUI buttons
		
		[Header("MainMenu GUI")]
		[Header("Gold")]
		public List<Text> GoldFields;

		private Color newColor;

		/// <summary>
		/// Screens placed in the inspector stay in the list, and the scene search only adds the
		/// ones missing. FindObjectsOfType skips inactive objects, so hidden screens must be listed
		/// by hand.
		/// </summary>
		void Awake () {
			var allScreens = GameObject
				.FindObjectsOfType<Screen>()
				.ToList();
			foreach (var item in allScreens) {
				if (!screens.Contains(item)) {//add if not already in list
					screens.Add(item);
				}
			}
		}

		/// <summary>
		/// Matches by type with "is", so the first listed screen of T or of a subclass wins. If
		/// none matches, an error is logged.
		/// </summary>
		public void showScreen<T>() where T : Screen {
			foreach (var item in screens) {//find current desired screen by type
				if (item is T) {
					ShowSelectedScreen(item);
					return;
				}
			}
			var type = typeof(T);
			Debug.LogError("Not found screen "+type.Name+" to show");//if not found
		}
		
		/// <summary>
		/// A screen not in the list is silently ignored.
		/// </summary>
		public void showScreen(Screen screen) {
			foreach (var item in screens) {//find current desired screen by type
				if (screen.Equals(item)) {
					ShowSelectedScreen(item);
					break;
				}
			}
		}
		
		public void showScreenByAnimal () {
			showScreen<ScreenGame>();
		}

		public Screen FindScreen<T>() where T : Screen {
			foreach (var item in screens) {
				if (item is T) {
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Finds the first screen of type T and compares it with activeScreen.
		/// </summary>
		public bool isActiveScreen<T>() where T : Screen {
			foreach (var item in screens) {
				if (item is T) {
					return activeScreen.Equals (item);
				}
			}
			return false;
		}

		/// <summary>
		/// HideAllScreens must run before activeScreen is replaced, because it resumes time only if
		/// the old screen paused it. An overlay (hideOther false) leaves the old screen shown, and
		/// any pause it set stays in force.
		/// </summary>
		private void ShowSelectedScreen (Screen s) {//hide old and show new if it needs
			if (s.hideOther) {
				HideAllScreens();
			}//otherwise overlay it on top
		
			s.Show();		
			activeScreen = s;
			
			if (activeScreen && activeScreen.screenPauseGame) {
				PauseGame();
			}
		}
		
		private void HideAllScreens () {
			if (activeScreen && activeScreen.screenPauseGame) {
				ResumeGame();
			}
			foreach (var item in screens) {
				item.Hide();
			}
		}

		#region Game start-stop

		/// <summary>
		/// Coroutines waiting on WaitForSeconds, like the blood fade, also stall until ResumeGame.
		/// </summary>
		public void PauseGame() {//to pause the game, it freezes animations
			Time.timeScale = 0;
			MainController.instance.GetController<SoundController>().PauseAllSounds();
		}
		public void ResumeGame() {//to resume the game, resumes animations
			Time.timeScale = 1;
			MainController.instance.GetController<SoundController>().ResumeAllSounds();
		}
		

		/// <summary>
		/// Time is resumed before the reload because Time.timeScale is global and would otherwise
		/// carry a pause into the reloaded scene. Only mission and survival modes send an analytics
		/// event.
		/// </summary>
		public void RestartGame() {
			isRestarting = true;
			ResumeGame();
			var dataController = MainController.instance.GetController<DataController>();
			if (dataController.currentPlayMode == DataController.mode.MISSION) {
				UnityEngine.Analytics.Analytics.CustomEvent("RestartMission", new Dictionary<string, object>
	            {
					{ "animal", dataController.currentAnimal.ToString()},
					{ "location", dataController.currentLocation.ToString()},
					{ "mode", dataController.currentPlayMode.ToString()},
					{ "mission", dataController.currentMission.ToString()}
				}
	            );
			}
			else if (dataController.currentPlayMode == DataController.mode.SURVIVLE) {
				UnityEngine.Analytics.Analytics.CustomEvent("RestartSurvivle", new Dictionary<string, object>
					{
						{ "animal", dataController.currentAnimal.ToString()},
						{ "location", dataController.currentLocation.ToString()},
						{ "mode", dataController.currentPlayMode.ToString()},
						{ "mission", dataController.currentMission.ToString()}
					}
				);
			}
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}

		public void NextLevel() {
			isRestarting = true;
			ResumeGame();
			var dataController = MainController.instance.GetController<DataController>();
			// With 5 missions and currentMission 4, 4 + 1 >= 5 sends the player to the main menu
			// instead of a further level.
			if (dataController.currentMission + 1 >= MainController.instance.GetController<MissionController>().missions.Count) {
				ToMainMenu();
			} else {
				dataController.GoToNextLevel();
			}
		}
		
		public void ToMainMenu() {//to the main menu
			isRestarting = true;
			ResumeGame();
			SceneManager.LoadScene("mainMenu");
		}

		#endregion

		public void ShowBloodScreen() {
			StartCoroutine(cr_BloodEffect(blood));
		}

		#region Blood
		/// <summary>
		/// Alpha starts at 0.7 and drops by 0.01 every 0.08 s of scaled time until it is no longer
		/// above 0.08, which is about 62 steps or roughly five seconds. newColor is a shared field,
		/// so a second call during a fade resets the alpha for both.
		/// </summary>
		public IEnumerator cr_BloodEffect (Image blood) {
			blood.gameObject.SetActive(true);
			newColor.r = blood.color.r;
			newColor.g = blood.color.g;
			newColor.b = blood.color.b;
			newColor.a = 0.7f;
			blood.color = newColor;
			while (blood.color.a > 0.08f) {
				newColor.a -= 0.01f;
				blood.color = newColor;
				yield return new WaitForSeconds (0.08f);
			}
			blood.gameObject.SetActive(false);
	    	}
		#endregion
	}
}
