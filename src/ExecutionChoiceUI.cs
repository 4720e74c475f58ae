/*
 * Shows the execution choice panel over a character, pauses game time while it is open, and scales
 * it with the camera zoom. ActivateUI opens it. Picking an execution type hands the choice to
 * ExecutionManager and deactivates the panel after a delay. A mouse click after opening instead
 * plays the exit animation, unpauses, and deactivates once that animation ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExecutionChoiceUI : MonoBehaviour
{
  [SerializeField]
  private ExecutionManager _executionManager = default;
  [SerializeField]
  private float _disablingDelay = 0.5f;

  [SerializeField]
  private RectTransform _objectToScale;

  [Header("Scaling")]
  [SerializeField]
  private float _scalingMultiplier = 0.0015f;

  [SerializeField]
  private float _maxScale = 0.009f;

  [SerializeField]
  private AnimationCurve _backgroundScaleCurve = default;

  [SerializeField]
  private Image _backgroundImage = default;

  [Header("BackgroundScaling")]
  [SerializeField]
  private float _minScaleThreshold = 0.009f;

  [SerializeField]
  private float _backgroundScaleValue = 1;

  private float _originalBackgroundScale = 1;
  private float _openingTime = 0;
  private bool _isExecuting = false;
  private UnityEngine.Camera _mainCamera = default;
  private Animator _animator = default;
  private Coroutine _disablingRoutine = null;

  private int _openHash = Animator.StringToHash("Open");
  private int _exitHash = Animator.StringToHash("Exit");

  private void Awake()
  {
    if (!_executionManager)
      _executionManager = FindObjectOfType<ExecutionManager>();

    _animator = GetComponent<Animator>();

    _mainCamera = UnityEngine.Camera.main;
  }

  /// <summary>
  /// Only types 1 to 5 are accepted; any other value leaves the panel open and time paused.
  /// </summary>
  public void ExecuteChosenSinner(int executionType)
  {
    if (executionType < 1 || executionType > 5)
      return;

    _isExecuting = true;
    GlobalDataContainer.It.timeController.onPauseDisabled();

    _executionManager.ExecuteSelectedCharacter(executionType);

    Invoke("DeactivateInvoke", _disablingDelay);
  }

  public void LogMessage()
  {
  }

  /// <summary>
  /// Cancels any close coroutine still pending, so a close that started earlier cannot hide the
  /// panel that was just reopened.
  /// </summary>
  public void ActivateUI()
  {
    gameObject.SetActive(true);
    GlobalDataContainer.It.timeController.onPauseEnabled();
    _openingTime = Time.time;
    _isExecuting = false;
    PlayOpen();

    CancelStoppingRoutine();
  }

  private void OnEnable()
  {
  }

  private void Update()
  {
    ScalePentagramUI();

    if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
    {
      // A click within 0.1 seconds, scaled by timeScale, of opening is ignored and does not close
      // the panel.
      if (Time.time > _openingTime + 0.1f * Time.timeScale)
      {
        CancelStoppingRoutine();
        GlobalDataContainer.It.timeController.onPauseDisabled();
        PlayExit();
        _disablingRoutine = StartCoroutine(DisablingRoutine());
      }
    }
  }

  private void CancelStoppingRoutine()
  {
    if (_disablingRoutine != null)
    {
      StopCoroutine(_disablingRoutine);
      _disablingRoutine = null;
    }
  }

  private void ScalePentagramUI()
  {
    // Scale grows with the orthographic size up to _maxScale. With the defaults, a size of 5 gives
    // 0.0075, while a size of 8 gives 0.012, which is capped to 0.009.
    float scale = Mathf.Min(_mainCamera.orthographicSize * _scalingMultiplier , _maxScale);
    _objectToScale.localScale = new Vector3(scale, scale, 1);
  }

  private void ScaleBackgroundUI()
  {
    float scale = _backgroundScaleCurve.Evaluate(_mainCamera.orthographicSize);
    _backgroundImage.rectTransform.localScale = new Vector3(scale, scale, 1);
  }

  private void LateUpdate()
  {
    ScaleBackgroundUI();
  }

  private void DeactivateInvoke()
  {
    gameObject.SetActive(false);
    GlobalDataContainer.It.timeController.onPauseDisabled();
  }

  /// <summary>
  /// The two end-of-frame waits let the Exit trigger take effect, so the state length read
  /// afterwards belongs to the exit animation.
  /// </summary>
  private IEnumerator DisablingRoutine()
  {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();

    float time = _animator.GetCurrentAnimatorStateInfo(0).length;

    yield return new WaitForSeconds(time * Time.timeScale);
    DeactivateInvoke();
    _disablingRoutine = null;
  }

  private void PlayOpen()
  {
    _animator.SetTrigger(_openHash);
  }

  private void PlayExit()
  {
    _animator.SetTrigger(_exitHash);
  }
}
