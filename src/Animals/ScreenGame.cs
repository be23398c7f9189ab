using UnityEngine;
using UnityEngine.UI;
using CnControls;

namespace Animals {
	public class ScreenGame : Screen {
		public Text goldText;//text of gold count
	}
}
