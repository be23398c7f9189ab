/*
 * Keeps a UI Text label in step with text, and Start copies the inspector value into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextIndicator : SimpleIndicator {
	public Text GUItitle;
	public string _text;

	public string  text {
		get {
			return _text;
		}
		set {
			GUItitle.text = value;
			_text = value;
		}
	}

	void Start() {
		GUItitle.text = text;
	}
}
