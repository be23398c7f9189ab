/*
 * Keeps one notification sender alive across scenes. The three-argument overload overwrites the
 * shared notification's title, message and delay, then sends it.
 */
using UnityEngine;

public class GM_Notifications : MonoBehaviour
{

		public static GM_Notifications instance;
		public ELANNotification notification;


		void Awake ()
		{
				//Check if instance already exists
				if (instance == null) {
						DontDestroyOnLoad (gameObject);
						instance = this;
				} else if (instance != this) {
						//Destroy if exist 
						Destroy (gameObject);
				}
		}

		public void SendNotification (string title, string message, int delay)
		{
				// These fields persist on the shared object, so a later parameterless send reuses
				// them.
				notification.title = title;
				notification.message = message;
				notification.delay = delay;

				SendNotification ();
		}

		public void SendNotification ()
		{
				notification.send ();
		}
}
