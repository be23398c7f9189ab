using UnityEngine;
using UnityEngine.UI;

namespace Animals {
	public class ScreenLookAt : Screen {//used to show alert to user to find something
	}
}
