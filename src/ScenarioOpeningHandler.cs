/*
 * Shows a scenario title card with the scenario name and, if the scenario asks for it, a number
 * label, then fades it out and destroys it. Awake registers this handler on the global container
 * and hides the number parts. Update polls every frame until the scenario controller has a current
 * scenario, then HandleScenarioLoaded fills the texts once and starts the fade coroutine. A right
 * click hides the card at any time.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ScenarioOpeningHandler : MonoBehaviour
{
    [SerializeField] private CanvasGroup _canvasGroup;
    [SerializeField] private GameObject _scenarioNumberLabel;
    
    [Header("Text Elements")]
    [SerializeField] private TextMeshProUGUI _scenarioNameTitle;
    [SerializeField] private TextMeshProUGUI _scenarioNumberText;
    [Tooltip("How long we wait BEFORE fading?")]
    [SerializeField] private float _fadingDelay = 2f;
    [Tooltip("How long is fading lasting?")]
    [SerializeField] private float _fadingDuration = 1f;

    private bool _inited;
    
    private void Awake()
    {
        // Awake uses GlobalDataContainer.It without a check, so the container must exist before
        // this object wakes.
        GlobalDataContainer.It.ScenarioOpeningHandler = this;
        if(_scenarioNumberLabel!=null)
        {
            _scenarioNumberLabel.gameObject.SetActive(false);
        }
        _scenarioNumberText.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Checked before the init guard, so right-click dismissal works both before and after the
        // card is filled.
        if (Input.GetMouseButtonDown(1))
        {
            this.gameObject.SetActive(false);
            return;
        }
        if(_inited)
        {
            return;
        }
        if(!GlobalDataContainer.It)
        {
            return;
        }
        if(!GlobalDataContainer.It.scenarioController)
        {
            return;
        }
        if(!GlobalDataContainer.It.scenarioController.currentScenario)
        {
            return;
        }
        HandleScenarioLoaded();
    }

    public void HandleScenarioLoaded()
    {
        if(_inited)
        {
            return;
        }
        // Marked done before the scenario check, so a missing scenario is not retried. The card is
        // simply deactivated instead.
        _inited = true;

        ScenarioConfig currentScenario = GlobalDataContainer.It.scenarioController.currentScenario;
        if(!currentScenario)
        {
            gameObject.SetActive(false);
            return;
        }

        _scenarioNameTitle.text = currentScenario.localization.GetTextLocalized();
        if (currentScenario.DisplayNumberLabelOnStart)
        {
            _scenarioNumberText.text = currentScenario.DisplayNumberLocalization.GetTextLocalized();
            if(_scenarioNumberLabel!=null)
            {
                _scenarioNumberLabel.gameObject.SetActive(true);
            }
            _scenarioNumberText.gameObject.SetActive(true);
        }

        StartCoroutine(FadingRoutine());
    }

    private IEnumerator FadingRoutine()
    {
        yield return new WaitForSeconds(_fadingDelay);
        // DOTween animates the CanvasGroup's alpha to 0 over the fading duration.
        _canvasGroup.DOFade(0, _fadingDuration);
        
        // Destruction is scheduled just after the fade ends, for example a 1 s fade destroys the
        // object 1.01 s after the fade starts.
        Destroy(gameObject, _fadingDuration + 0.01f);
    }
}
