/*
 * Runs the end-of-tutorial panel. Enabling it fires the show events, switches to the win music
 * after 0.5 seconds, and eases the panel to a size and position derived from the camera's
 * orthographic size. Closing shrinks the panel to zero and deactivates it, which restores the
 * gameplay playlist and fires the hide events. The buttons either start the prologue with stored
 * settings or return to the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using ZalvaTor.HellArchitect.Map.Marks;
using Random = UnityEngine.Random;

public class TutorialEnd : MonoBehaviour
{
	public List<ObjectLocalizedText> localizedTexts = new List<ObjectLocalizedText>();
	[SerializeField] private Transform animator;
	[SerializeField] private UnityEvent actionsOnShow;
	[SerializeField] private UnityEvent actionsOnHide;
	
	private void Awake()
	{
		foreach (var text in localizedTexts)
		{
			// Each localized text is registered once, when the object first wakes.
			text.registerEventStandalone();
		}
	}

	private void OnEnable()
	{
		actionsOnShow?.Invoke();
		StartCoroutine(MusicUpdate());
	}

	IEnumerator HideUpdate()
	{
		var startScale = animator.localScale;
		var finalScale = Vector3.zero;

		var t = 0.0f;
		var maxt = 0.5f;
		while (t < maxt)
		{
			t += Time.deltaTime;
			// t / maxt can pass 1 on the last frame, and SmoothStep clamps it; the assignment
			// after the loop snaps to the exact end scale.
			var progress = Mathf.SmoothStep(0f, 1f, t / maxt);
			animator.localScale = Vector3.Lerp(startScale, finalScale, progress);
			yield return null;
		}

		animator.localScale = finalScale;
		// Deactivating the object runs OnDisable, which switches the music back and fires the hide
		// events.
		gameObject.SetActive(false);
	}

	
	IEnumerator MusicUpdate()
	{
		yield return new WaitForSeconds(0.5f);
		GlobalDataContainer.It.audioManager.musicPlayer.playNextFadeActual(GlobalDataContainer.It.audioManager.musicPlayer.playedPlaylist.winAudioSerie);
		
		// For example, an orthographic size of 5.2 gives a scale of 1.0 and a target y of -3.12; z
		// 100 is local depth.
		var scale = Camera.main.orthographicSize / 4f / 1.3f;
		var finalScale = new Vector3(scale,scale,1);
		var finalPos = new Vector3(.0f, -Camera.main.orthographicSize * 0.6f, 100);
		
		var startScale = animator.localScale;
		var startPos = animator.localPosition;

		var t = 0.0f;
		var maxt = 0.5f;
		while (t < maxt)
		{

			t += Time.deltaTime;
			float progress = Mathf.SmoothStep(0f, 1f, t / maxt);
			animator.localScale = Vector3.Lerp(startScale, finalScale, progress);
			animator.localPosition = Vector3.Lerp(startPos, finalPos, progress);

			yield return null;

		}
		animator.localScale = finalScale;
		animator.localPosition = finalPos;
	}
		
	private void OnDisable()
	{
		// Each link is checked because the container or audio manager may be gone when the object
		// is disabled.
		if (GlobalDataContainer.It != null && GlobalDataContainer.It.audioManager != null && GlobalDataContainer.It.audioManager.musicPlayer != null)
		{
			GlobalDataContainer.It.audioManager.musicPlayer.chooseGameplayPlaylist(0);
		}
		actionsOnHide?.Invoke();
	}

	public void CloseClickHandler()
	{
		StartCoroutine(HideUpdate());
	}

	public void PlayPrologueClickHandler()
	{
		// Turns the tutorial off both in the settings object and in PlayerPrefs. It then clears
		// the saved-game selection and names the prologue scenario before loading.
		GlobalDataContainer.It.mainSettings.showTutorial = false;
		PlayerPrefs.SetInt("ShowTutorial",0);

		PlayerPrefs.SetInt("LoadGame", 0);
		PlayerPrefs.SetString("LoadGameName", "");
			
		GlobalDataContainer.It.mainSettings.scenarioName = "ScenarioData_Prolog";
		PlayerPrefs.SetString("ScenarioName", "ScenarioData_Prolog");
		
		
		SceneManager.LoadScene(1);
			
		SceneManager.LoadScene("PrologueIntro", LoadSceneMode.Single);
	}


	public void BackToMenuClickHandler()
	{
		SceneManager.LoadScene("MainMenu");
	}
	
	
}
