/*
 * Every half second after being enabled, checks whether the particle system or any child is still
 * alive. Once none is, it deactivates the object if OnlyDeactivate is set, otherwise destroys it,
 * and stops checking. Because checking starts in OnEnable, a deactivated effect resumes checking
 * when re-enabled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Destroys the gameobject where Shuriken Particle System dies.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(this.gameObject);
				break;
			}
		}
	}
}
