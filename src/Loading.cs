/*
 * Shows a loading panel and reports the chosen animal, location, mode and mission as an analytics
 * event. It then loads the scene asynchronously while feeding its progress into a slider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections.Generic;
using Animals;

using UnityEngine.Analytics;

public class Loading : MonoBehaviour
{
	/// <summary>
	/// Lazily resolves the scene's Loading, creating a bare one on a new GameObject if none exists;
	/// a bare one has no panel or slider to show.
	/// </summary>
	public static Loading Instance
	{
		get{
			if(instance == null)
				instance = GameObject.FindObjectOfType<Loading>();
			if(instance == null)
				instance = new GameObject().AddComponent<Loading>();
			return instance;
		}
	}
	public GameObject Back;
	public Slider Progress;
	private static Loading instance = null;
	
	
	
	public static void LoadLevel(string LevelName)
	{

		#region Analytic
		if(Instance.Back)
			Instance.Back.SetActive(true);
		DataController gameManager = MainController.instance.GetController<DataController>();
		string eventName = "selectModeLocationAnimal";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("animal", gameManager.currentAnimal.ToString());
		eventData.Add("location", gameManager.currentLocation.ToString());
		eventData.Add("mode", gameManager.currentPlayMode.ToString());
		eventData.Add("mission", gameManager.currentMission.ToString());
		Analytics.CustomEvent( eventName, eventData );
		#endregion 

		Instance.StartCoroutine(Instance.cr_LoadLevel(LevelName));
	}
	
	/// <summary>
	/// Waits for the end of the frame before starting the load, then writes the 0 to 1 progress
	/// into the slider each frame until the operation finishes.
	/// </summary>
	IEnumerator cr_LoadLevel(string LevelName)
	{
		yield return new WaitForEndOfFrame();
		AsyncOperation ao = SceneManager.LoadSceneAsync(LevelName);
		
		while(!ao.isDone)
		{
			if(Progress)
				Progress.value = ao.progress;
			
			yield return null;
		}
		
		yield return null;
		
		ao.allowSceneActivation = true;
	}
}
