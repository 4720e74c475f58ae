/*
 * Drives an end-of-prologue screen. Enabling it fires the show actions and starts a five-second
 * timer; after half a second it switches music to the playlist's win series while growing and
 * moving the animated transform into place. When the timer runs out, or onClickEnd is called, the
 * second show actions fire. hidePopup closes every language popup, shrinks the transform to zero,
 * deactivates the screen and picks gameplay playlist 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrologueEnd : MonoBehaviour
{
    [SerializeField] private Transform animator;
    public List<ObjectLocalizedText> localizedTexts = new List<ObjectLocalizedText>();

    /// <summary>
    /// Registering in Awake rather than OnEnable makes it run once per object, not on every
    /// re-enable.
    /// </summary>
    private void Awake() {
        foreach (var text in localizedTexts) {
            text.registerEventStandalone();
        }
    }

    [SerializeField] private UnityEngine.Events.UnityEvent actionsOnShow;
    [SerializeField] private UnityEngine.Events.UnityEvent actionsOnShow2;
    [SerializeField] private UnityEngine.Events.UnityEvent actionsOnHide;

    private void OnEnable() {
        // Each enable restarts the countdown, and Update calls onClickEnd once five seconds have
        // passed.
        timeSkipEnabled = true;
        timeSkip = 5;
        actionsOnShow?.Invoke();
        StartCoroutine(MusicUpdate());
    }

    bool timeSkipEnabled;
    float timeSkip;
    private void Update() {
        if (timeSkipEnabled) {
            timeSkip -= Time.deltaTime;
            if (timeSkip <= 0) {
                onClickEnd();
                timeSkipEnabled = false;
            }
        }
    }

    private IEnumerator HideUpdate()
    {
        Vector3 startScale = animator.localScale;
        Vector3 finalScale = Vector3.zero;
        float t = 0.0f;
        float maxt = 0.5f;
        while (t < maxt)
        {
            t += Time.deltaTime;
            float value = Mathf.SmoothStep(0.0f, 1.0f, t / maxt);
            animator.localScale = Vector3.Lerp(startScale, finalScale, value);
            yield return null;
        }

        animator.localScale = finalScale;

        // Deactivation comes only after the loop so the shrink can finish, since disabling the
        // object stops its coroutines.
        gameObject.SetActive(false);
    }

    private IEnumerator MusicUpdate()
    {
        yield return new WaitForSeconds(0.5f);
        GlobalDataContainer.It.audioManager.musicPlayer.playNextFadeActual(GlobalDataContainer.It.audioManager.musicPlayer.playedPlaylist.winAudioSerie);

        // The target scale follows the camera size: an orthographic size of 5.2 gives 5.2 / 4 /
        // 1.3 = 1.0 and a target position 3.12 units below centre.
        float s = Camera.main.orthographicSize / 4 / 1.3f;
        Vector3 finalScale = new Vector3(s,s,1);
        Vector3 finalPos = new Vector3(0, -Camera.main.orthographicSize * 0.6f, 100.0f);
        Vector3 startScale = animator.localScale;
        Vector3 startPos = animator.localPosition;
        float t = 0.0f;
        float maxt = 0.5f;
        while (t < maxt)
        {
            t += Time.deltaTime;
            float value = Mathf.SmoothStep(0.0f, 1.0f, t / maxt);
            animator.localScale = Vector3.Lerp(startScale, finalScale, value);
            animator.localPosition = Vector3.Lerp(startPos, finalPos, value);
            yield return null;
        }

        animator.localScale = finalScale;
        animator.localPosition = finalPos;
    }

    [SerializeField]
    private GameObject[] popups;
    public void hidePopup()
    {
        if (popups != null)
        {
            for (int i = 0; i < popups.Length; i++)
            {
                popups[i].SetActive(false);
            }
        }

        StartCoroutine(HideUpdate());

        GlobalDataContainer.It.audioManager.musicPlayer.chooseGameplayPlaylist(0);

        actionsOnHide?.Invoke();
    }

    public void showPopup()
    {
        GameSettings.languages thelanguage = (GameSettings.languages)(GlobalDataContainer.It.mainSettings.language.selectedLanguage);
        // The selected language value indexes popups directly, so the array order must follow the
        // language enumeration.
        popups[(int)thelanguage].SetActive(true);
    }

    public void onClickEnd()
    {
        // Clearing the flag here keeps Update from firing the second actions again after a manual
        // click.
        timeSkipEnabled = false;
        actionsOnShow2?.Invoke();
    }

    public string linkForDemoEndClick = "http://unity3d.com/";
    public void onLinkClick()
    {
        Application.OpenURL(linkForDemoEndClick);
    }
}
