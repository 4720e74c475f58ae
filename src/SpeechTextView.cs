/*
 * Shows an actor name in the first TextMeshProUGUI found on this object or its children, and
 * switches the view's GameObject on or off.
 */
using UnityEngine;

using TMPro;

public class SpeechTextView : MonoBehaviour
{
	private TextMeshProUGUI _actorNameLabel;
	public TextMeshProUGUI actorNameLabel {
		get {
			// The label is looked up on first use and cached after that.
			if(_actorNameLabel == null)	{
				_actorNameLabel = GetComponentInChildren<TextMeshProUGUI>();
			}
			return _actorNameLabel;
		}
	}

	private GameObject _gameObjectCached;
	public GameObject gameObjectCached {
		get {
			if(_gameObjectCached == null)	{
				_gameObjectCached = gameObject;
			}
			return _gameObjectCached;
		}
	}
	
	public void SetActive(bool newActive)
	{
		gameObjectCached.SetActive(newActive);
	}
	
	public void SetActorName(string name)	{
		actorNameLabel.SetText(name);
	}
}
