/*
 * Level and location select menu. Awake caches DataController, and Start locks every location and
 * level button, then unlocks those that the unlocked-level count allows. Buttons are found by
 * child names: "Mask/Lock" and "Mask/ImageCar" for levels, "ImageMask/ImageBG" and
 * "ImageMask/ImageLock" for locations. LoadGame turns a 1-based level number into the mission
 * index and loads the "Game" scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Pairs a location button with the unlocked-level count it needs: it opens once levelUnloced &gt;=
/// enableOnLevel.
/// </summary>
[Serializable ()]
public class LocationLevel {
	public GameObject locationButton;
	public int enableOnLevel;
}

public class MenuManager : MonoBehaviour
{
	[SerializeField]	public LocationLevel[] locationButtons;
	[SerializeField]	private GameObject[] levelButtons;
	[SerializeField]	private GameObject loadingMenu;
	[SerializeField]	private GameObject dataContainer;
	[SerializeField]	private GameObject loadingCanvas;
	private Animals.DataController data;

	void Awake () {
		data = Animals.MainController.instance.GetController<Animals.DataController>();
	}
	public void Start() {
		// Resets time in case the previous scene left the game paused, since timeScale survives
		// scene loads.
		Time.timeScale = 1;
		UpdateAllowedLevels();
	}

	public void LoadGame(int loadingLevel)
	{
		if (loadingCanvas) {
			loadingCanvas.SetActive(true);
		}
		// Button level 1 becomes mission index 0.
		Animals.MainController.instance.GetController<Animals.DataController> ().currentMission = loadingLevel - 1;
		loadingMenu.SetActive(true);
		SceneManager.LoadScene("Game");
	}
	private void UpdateAllowedLevels()
	{
		//lock all levels
		LockAllLocations();
		LockAllLevels();
		OpenAllowedLocations();

		// Inclusive bound: levelUnloced 2 unlocks buttons 0, 1 and 2, capped by the array length.
		// It runs after OpenAllowedLocations, so it sees any debug override.
		for (int i = 0; i <= data.levelUnloced && i < levelButtons.Length; ++i)
		{			
			levelButtons[i].transform.FindChild("Mask").FindChild("Lock").GetComponent<Image>().enabled = false;
			levelButtons[i].transform.FindChild("Mask").FindChild("ImageCar").GetComponent<Image>().color = new Color(1, 1, 1, 1);
			Button button = levelButtons[i].GetComponent<Button>();
			button.interactable = true;
		}
	}
	
	private void LockAllLevels()
	{
		for (int i = 0; i < levelButtons.Length; ++i)
		{
			levelButtons[i].transform.FindChild("Mask").FindChild("Lock").GetComponent<Image>().enabled = true;
			levelButtons[i].transform.FindChild("Mask").FindChild("ImageCar").GetComponent<Image>().color = new Color(.5f, .5f, .5f, 1f);
			Button button = levelButtons[i].GetComponent<Button>();
			button.interactable = false;
		}
	}

	private void LockAllLocations () {
		for (int i = 0; i < locationButtons.Length; ++i)
		{
			locationButtons[i].locationButton.transform.FindChild("ImageMask").FindChild("ImageBG").GetComponent<Image>().color = new Color(.5f, .5f, .5f, 1f);
			locationButtons[i].locationButton.transform.FindChild("ImageMask").FindChild("ImageLock").GetComponent<Image>().enabled = true;
			Button button = locationButtons[i].locationButton.GetComponent<Button>();
			button.interactable = false;
		}
	}
	private void OpenAllowedLocations () {
		// In debug builds the stored count is raised to 63 before any unlock check, for locations
		// and levels alike.
		if (Debug.isDebugBuild) {
			data.levelUnloced = 63;
		}
		for (int i = 0; i < locationButtons.Length; ++i)
		{
			if (data.levelUnloced >= locationButtons[i].enableOnLevel) {
				locationButtons[i].locationButton.transform.FindChild("ImageMask").FindChild("ImageBG").GetComponent<Image>().color = new Color(1, 1, 1, 1);
				locationButtons[i].locationButton.transform.FindChild("ImageMask").FindChild("ImageLock").GetComponent<Image>().enabled = false;
				Button button = locationButtons[i].locationButton.GetComponent<Button>();
				button.interactable = true;
			}
		}
	}
}
