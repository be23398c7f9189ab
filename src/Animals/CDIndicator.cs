/*
 * Drains an image's fill from full to empty over a cooldown time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Animals {
	public class CDIndicator : MonoBehaviour {

		public Image cdImage;

		private float CDTime;
		private float timeLeftCD;

		private float _currentFill;
		public float currentFill
		{
			get {
				return _currentFill;
			}
			set {
				_currentFill = value;
				GUIController gui = MainController.instance.GetController<GUIController>();
				cdImage.fillAmount = _currentFill;
			}
		}

		public void Start() {
            cdImage.fillAmount = 0;
		}

		public void StartCD(float CD_time)
		{
			StopAllCoroutines();
			CDTime = CD_time;
            cdImage.fillAmount = 1;
			currentFill = 1;
			timeLeftCD = CD_time;
			StartCoroutine(cr_changeFillAmount());
		}

		/// <summary>
		/// Fill is timeLeftCD divided by CDTime: for 2 s with 1.5 s left, proc is 0.02 and 1.5 /
		/// 0.02 * 0.01 gives 0.75. Each pass subtracts a fixed 0.05 and starts the next pass until
		/// time runs out.
		/// </summary>
		public IEnumerator cr_changeFillAmount()
		{
			float proc = CDTime / 100;
			currentFill = (timeLeftCD / proc * 0.01f);
            yield return new WaitForSeconds(0.05f);
			timeLeftCD -= 0.05f;
			if(timeLeftCD <= 0)
			{
				timeLeftCD = 0;
				currentFill = 0;
				StopCoroutine(cr_changeFillAmount());
			}
			else {
				StartCoroutine(cr_changeFillAmount());
			}
		}
	}
}
