/*
 * The loading screen. It localizes its two labels, stretches a background sprite to fill the
 * camera view and waits two seconds. It then loads the game scene in the background, holding
 * activation until the load is ready and the player presses any key.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZalvaTor;

public class LoadMenu : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI loadingLabel;
    [SerializeField] TextMeshProUGUI loadingEndLabel;
    [SerializeField] Animator labelsAnimator;
    public SpriteRenderer sr;
    public Transform canvas;
    public ObjectLocalizedText loadingText;
    public ObjectLocalizedText pressSpacebarText;
    public HellSettings settings;
    public GoogleSheetDocumentLocalization docLoc;

    IEnumerator Start()
    {
        loadingText.updateText(docLoc);
        pressSpacebarText.updateText(docLoc);

        float height = Camera.main.orthographicSize * 2;
        // The visible width follows from the height and the screen's aspect ratio. With an
        // orthographic size of 5 on a 1920×1080 screen, the height is 10 and the width is about
        // 17.78.
        float width = height / Screen.height * Screen.width;

        // The sprite is scaled separately on each axis so its bounds match the view exactly, which
        // can stretch it.
        sr.transform.localScale = new Vector3(width / sr.sprite.bounds.size.x, height / sr.sprite.bounds.size.y, 1);


        loadingLabel.text = loadingText.getText(settings.language.selectedLanguage);
        loadingEndLabel.text = pressSpacebarText.getText(settings.language.selectedLanguage);

        yield return new WaitForSeconds(2);

        AsyncOperation op = SceneManager.LoadSceneAsync("HellArchitect_Dev");
        // With activation held back, Unity stops the load's progress at 0.9 until activation is
        // allowed, so 0.9 means the scene is ready.
        op.allowSceneActivation = false;

        bool finish = false;
        while (!op.isDone)
        {
            if (op.progress >= 0.9f)
            {
                // The finish flag makes the "LoadingEnd" animator trigger fire only once, even
                // though this branch runs every frame.
                if(!finish)
                {
                    labelsAnimator.SetTrigger("LoadingEnd");
                    finish = true;
                }

                if (Input.anyKeyDown)
                {
                    // The loading text replaces the key prompt while the scene activates.
                    loadingEndLabel.text = loadingLabel.text;
                    op.allowSceneActivation = true;
                }
            }

            yield return null;
        }
    }

    private void OnApplicationQuit()
    {
        // Stopping the coroutine keeps the polling loop from running on while the application
        // shuts down.
        StopAllCoroutines();
    }
}
