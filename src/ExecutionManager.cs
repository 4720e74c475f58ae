/*
 * Links the choice panel, the death of a character, and the essence reward.
 * SetCharacterForExecution stores the target and opens the panel above it. The panel then calls
 * ExecuteSelectedCharacter, which plays the voice line and effects and sets the death state.
 * HandleRewardForCharacter turns the character's unmet needs into essence, applies doubling
 * multipliers, adds the essence, and shows floating "+N" text.
 */
using Opencoding.CommandHandlerSystem;
using UnityEngine;

[RequireComponent(typeof(ExecutionExtraEffectsHandler))]
public class ExecutionManager : MonoBehaviour
{
  [SerializeField]
  private ExecutionChoiceUI _executionUI = default;
  [SerializeField]
  private Vector3 _executionUIOffset = Vector2.zero;
  [SerializeField]
  private Vector3 _essenceAddedUIOffset = Vector2.zero;
  [SerializeField]
  private AnimationCurve _rewardCurve = new AnimationCurve();

  [SerializeField]
  private ExecutionSimAudioController _execAudioCtrl = default;

  private Character _characterToExecute = default;
  private ExecutionExtraEffectsHandler _effectHandler;

  private void Awake()
  {
    // Only the first instance registers itself in the global container; later ones leave that
    // entry alone.
    if (GlobalDataContainer.It.ExecutionManager == null)
      GlobalDataContainer.It.ExecutionManager = this;

    if (!_execAudioCtrl)
      _execAudioCtrl = GetComponent<ExecutionSimAudioController>();

    CommandHandlers.RegisterCommandHandlers(this);
    _effectHandler = GetComponent<ExecutionExtraEffectsHandler>();
  }

  private void OnDestroy()
  {
    CommandHandlers.UnregisterCommandHandlers(this);
  }

  private void Start()
  {
    _executionUI.gameObject.SetActive(false);
  }

  public void SetCharacterForExecution(Character characterToExecute)
  {
    _characterToExecute = characterToExecute;
    _executionUI.ActivateUI();
    _executionUI.gameObject.transform.position = characterToExecute.gameObject.transform.position + _executionUIOffset;
  }

  /// <summary>
  /// Clearing _characterToExecute afterwards makes a second call do nothing until a new target is
  /// set. The voice line index is executionType - 1, so type 1 maps to series 0.
  /// </summary>
  public void ExecuteSelectedCharacter(int executionType)
  {
    if (!_characterToExecute)
      return;

    //Play VO
    _characterToExecute.audioController.playSeriesTypeWithFadeBySet(0, AudioSet.audioStatus.ON_SIM_DEATH_VO, executionType - 1, -1f);

    //Place to create some cool effects
    _effectHandler.DisplayExtraEffects(executionType, _characterToExecute);

    _characterToExecute.SetDeathState(executionType);
    _characterToExecute = null;
  }

  /// <summary>
  /// Every matching source doubles the multiplier again. For example, the modifier plus two working
  /// constructions with that ID gives 1 × 2 × 2 × 2 = 8.
  /// </summary>
  public void HandleRewardForCharacter(Character characterToHandle, int executionType)
  {
    string key = "cezarTarget";
    float modMultiplier = characterToHandle.modifiers.hasModifier(key) ? 2 : 1;
    if (GlobalDataContainer.It.hellProgressController.RandomEventsExecutionDoubleTime > 0 && executionType == GlobalDataContainer.It.hellProgressController.RandomEventsExecutionDoubleType)
      modMultiplier *= 2;

    for (int i = 0; i < GlobalDataContainer.It.constrMgr.constructions.Count; i++)
    {
      if (GlobalDataContainer.It.constrMgr.constructions[i].construct.constructionID == 123123 && GlobalDataContainer.It.constrMgr.constructions[i].currentState == ConstructionObject.BuildingGameplayState.WORKING)
        modMultiplier *= 2;
    }

    CalculateAndDisplayReward(modMultiplier, characterToHandle);
  }

  private void CalculateAndDisplayReward(float modMultiplier, Character characterToHandle)
  {
    // The int cast truncates before the building bonus doubles the result. For example, a base of
    // 7 with a multiplier of 1.5 gives 10, then 20.
    int reward = (int)(CalculateRewardForExecution(characterToHandle) * modMultiplier);
    ConstructionObject bonusRewardBuilding = GlobalDataContainer.It.constrMgr.getConstructionByID(1113);
    if (bonusRewardBuilding != null && bonusRewardBuilding.currentState == ConstructionObject.BuildingGameplayState.WORKING)
      reward *= 2;
    GlobalDataContainer.It.resourcesControl.addResource(reward, ResourceType.ESSENCE);
    string essence = GetEssenceName();

    string rewardText = string.Format($"+{reward} {essence}");
    addProductInfoText(characterToHandle, rewardText);
  }

  private string GetEssenceName()
  {
    return GlobalDataContainer.It.resourcesControl.resourceData.findResource(ResourceType.ESSENCE).GetGenitive();
  }

  /// <summary>
  /// t is the fraction of total need capacity left unfilled. For example, a maximum of 300 with a
  /// current sum of 120 gives t = 0.6, and the curve value is rounded up. The bonus adds 50, then
  /// 25 more for a matching trait (counted once), and 25 more for a matching sin, so it adds at
  /// most 100.
  /// </summary>
  private int CalculateRewardForExecution(Character character)
  {
    int sumOfNeeds = CalculateNeedsSum(character);
    int maxPossibleNeeds = CalculateMaxPossibleNeeds(character);
    float t = (float)(maxPossibleNeeds - sumOfNeeds) / maxPossibleNeeds;
    int value = Mathf.CeilToInt(_rewardCurve.Evaluate(t));
    if (character.isCookieEmitter[3])
    {
      value += 50;
      for (int i = 0; i < character.characterTraits.traits.Length; i++)
      {
        if (character.characterTraits.traits[i].id == 1)
        {
          value += 25;
          break;
        }
      }
      if (character.charParams.sin.id == 0)
        value += 25;
    }

    return value;
  }

  private int CalculateNeedsSum(Character character)
  {
    int sum = 0;
    foreach (var need in character.needsControl.needs)
      sum += (int)need.currentNeedValue;
    return sum;
  }

  private int CalculateMaxPossibleNeeds(Character character)
  {
    int maxSum = 0;
    foreach (var need in character.needsControl.needs)
      maxSum += need.need.maxValue;
    return maxSum;
  }

  public void addProductInfoText(Character character, string text)
  {
    Vector2 pos = character.transform.position + _essenceAddedUIOffset;
    int size = GlobalDataContainer.It.mainSettings.fontSizeForManufatureInfo;
    TMPro.TMP_FontAsset font = GlobalDataContainer.It.mainSettings.productInBuildingCreatedFont;

    addTextAnim(pos, text, 1, 2, 1, Color.white, Color.red,
      size, 3, font, null);
  }

  /// <summary>
  /// Passing -1 for a speed skips that animation. Movement rises one unit from half a unit up and
  /// right of pos, scale grows from 0.1 to 1, and color yoyos to the end color and back.
  /// </summary>
  protected TextElement addTextAnim(Vector2 pos, string value, float speedMove, float speedScale,
    float speedColor, Color start, Color end, int startSize, float lifeTime, TMPro.TMP_FontAsset font,
    GameObject child = null)
  {
    TextElement textElement = GlobalDataContainer.It.textAnimManager.CreateTextElement(TextType.Text3D, value, new Vector3(pos.x, pos.y + 0.2f, 0), start, startSize, lifeTime, child);
    TMPro.TextMeshPro txt = (TMPro.TextMeshPro)textElement.getNativeText();
    txt.alignment = TMPro.TextAlignmentOptions.Center;
    txt.font = font;
    txt.sortingOrder = 3000;

    if (speedMove != -1)
    {
      TextAnimationMovement movement = new TextAnimationMovement();
      movement.SetAnimationSpeed(speedMove);
      movement.SetLoops(DG.Tweening.LoopType.Restart, 1);
      movement.SetStartPosition(new Vector3(pos.x + 0.5f, pos.y + 0.5f, 0));
      movement.SetEndPosition(new Vector3(pos.x + 0.5f, pos.y + 1.5f, 0));
      textElement.AddOnShowAnimation(movement);
    }

    if (speedScale != -1)
    {
      TextAnimationScale scale = new TextAnimationScale();
      scale.SetAnimationSpeed(speedScale);
      scale.SetLoops(DG.Tweening.LoopType.Restart, 1);
      scale.SetStartScale(new Vector3(0.1f, 0.1f, 0.1f));
      scale.SetEndScale(new Vector3(1, 1, 1));
      textElement.AddOnShowAnimation(scale);
    }

    if (speedColor != -1)
    {
      TextAnimationColor color = new TextAnimationColor();
      color.SetAnimationSpeed(speedColor);
      color.SetEndColor(end);
      color.SetLoops(DG.Tweening.LoopType.Yoyo, 2);
      textElement.AddOnShowAnimation(color);
    }

    textElement.OnShowAnimation();
    return textElement;
  }
}
