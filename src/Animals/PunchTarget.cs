/*
 * Makes an Entity fly when punched. Punch stores a horizontal direction, and while isPunched is
 * set, Update sets the Rigidbody velocity to that direction with an upward speed that drops by
 * 0.25 per frame. Update also spins the object 4 degrees per frame. A punch clears isCanGroud for
 * one second and progresses any mission punch task.
 */
using UnityEngine;
using System.Collections;
using Animals;

namespace Animals
{
	public class PunchTarget : MonoBehaviour
	{
		Entity target;
		Rigidbody rb;
		public bool isCanGroud = true;

		//punch fields
		public bool isPunched;
		public Vector3 punchDirection;
		public float punchStrenght;

		// Use this for initialization
		void Start ()
		{
			Player player = GetComponent<Player>();
			NPC npc = GetComponent<NPC>();
			// If both Player and NPC are present, NPC wins because it is assigned last.
			if (GetComponent<Player>())
			{
				target = player;
			}
			if (GetComponent<NPC>())
			{
				target = npc;
			}

			if (GetComponent<Rigidbody>())
			{
				rb = GetComponent<Rigidbody>();
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			// Paused time (timeScale 0) freezes the flight. For example, punchStrenght 10 gives
			// upward speeds of 10, 9.75, 9.5 and so on, turning downward after 40 frames.
			if (isPunched && Time.timeScale > 0)
			{
				rb.velocity = new Vector3(punchDirection.x, punchStrenght, punchDirection.z);
				transform.Rotate(new Vector3(0, 4, 0));
				punchStrenght -= 0.25f;
			}
		}

		public void Punch (Vector3 punchDirection)
		{
			// A second punch while the target is already flying is ignored.
			if (!isPunched)
			{
				this.punchDirection = punchDirection;
				isPunched = true;
				isCanGroud = false;
				StartCoroutine(cr_can_ground());

				if (MainController.instance.GetController<DataController>().currentPlayMode == DataController.mode.MISSION)
	            {
	                Task task = MainController.instance.GetController<MissionController>().currentMission.currentTask;
	                if (task != null && task is TaskPunch)
	                {
	                    task.Progress();
	                }
	            }
			}
		}

		IEnumerator cr_can_ground()
		{
			yield return new WaitForSeconds(1);
			isCanGroud = true;
		}
	}
}
