/*
 * Shows the end-of-demo screen after a delay each time the object is enabled. Once it ends, Update
 * keeps the chosen end animator scaled and placed to match the main camera's orthographic size.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoEnd : MonoBehaviour {

	public float delayTime = 2f;
	public GameObject[] toActivate;
	public GameObject[] animatorEnd;

	public string linkForDemoEndClick = "http://unity3d.com/";

	public bool isEnd = false;
	public int scenarioID = 0;
	public void onClickEnd()
	{
		SceneManager.LoadScene(0);
	}

	public void OnEnable()
	{
		// Calls end by name, so renaming that method breaks this call.
		Invoke("end", delayTime);
	}
	public void onLinkClick()
	{
		Application.OpenURL(linkForDemoEndClick);
	}
	public void end()
	{
		// scenarioID must be a valid index into animatorEnd.
		animatorEnd[scenarioID].SetActive(true);
		foreach (var item in toActivate)
		{
			item.SetActive(true);
		}

		GlobalDataContainer.It.audioManager.musicPlayer.playNextFadeActual(GlobalDataContainer.It.audioManager.musicPlayer.playedPlaylist.winAudioSerie);
		isEnd = true;
		
	}

	private void Update()
	{
		if (isEnd)
		{
			// With an orthographic size of 8, the scale becomes 2 and the object sits at y = -6, z
			// = 100.
			float scale = (Camera.main.orthographicSize / 4);
			var t = animatorEnd[scenarioID].transform;
			t.localScale = new Vector3(scale, scale, 1);
			t.localPosition = new Vector3(0, -Camera.main.orthographicSize * 0.75f, 100);
		}
	}
}
