/*
 * Punches any PunchTarget it collides with, pushing the target away from this object and setting
 * its fly force. It then waits one second before it can punch again.
 */
using UnityEngine;
using UnityEngine.UI;
using Animals;

namespace Animals
{
	public class Puncher : MonoBehaviour
	{
		float delayBeforeNext;
		public float punchForce;
		public float punchFlyForce;
		
		void Update ()
		{
			if (delayBeforeNext > 0)
			{
				delayBeforeNext -= Time.deltaTime;
			}
		}
		
		void OnCollisionEnter (Collision other)
		{
			PunchTarget pt = other.gameObject.GetComponent<PunchTarget>();
			if (pt != null && delayBeforeNext <= 0)
			{
				// The direction points from this object to the other one, scaled to length
				// punchForce.
				Vector3 direction = (other.transform.position - transform.position).normalized * punchForce;
				pt.punchStrenght = punchFlyForce;
				pt.Punch (direction);
				delayBeforeNext = 1;
			}
		}
	}
}
