/*
 * Drives one devil card in the summon panel. Set stores the devil to show, fills in its name,
 * effect text, avatar, cost and summon time, and places the censor overlay. The buy button is
 * interactive only when ConstructionReady is true, the DisableUseDevils feature flag is off,
 * resources allow building the devil and it is not already spawned in game; OnEnable, Update while
 * hovered, and the button hover handlers check these conditions again. Hovering the slot swaps the
 * front page for the back page, and hovering the buy button swaps its sprite and label.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;


public class DevilSummonCardSlot : MonoBehaviour
{
   /// <summary>
   /// frontPage and backPage are shown alternately: onSlotHover shows the back, onSlotHoverEnd
   /// shows the front.
   /// </summary>
   [SerializeField] GameObject frontPage;
   [SerializeField] GameObject backPage;
   /// <summary>
   /// Null until Set is called; Update, updateCard and updateCensor do nothing while it is null.
   /// </summary>
   BaseConstruction devilAssigned;
   [SerializeField]TextMeshProUGUI DevilNameText;
   [SerializeField]TextMeshProUGUI DevilEffectDescription;
   [SerializeField]TextMeshProUGUI devilCost;
   [SerializeField]ObjectLocalizedText devilTimeSlot;
   [SerializeField]Image devilAvatarSlot;
   [SerializeField]Button buyButton;
   [SerializeField]Sprite buyButtonNoStateSufferingSprite;
   [SerializeField]Sprite buyButtonClickedSummonSprite;
   [SerializeField]Sprite buyButtonHoverSummonSprite;
   [SerializeField]Sprite buyButtonDisabledSprite;
   [SerializeField]Image buttonSkullImage;
   /// <summary>
   /// Set only by the button hover handlers, and only when the devil is buyable; while true, Update
   /// keeps checking the button state and the label shows the hovered text instead of the cost.
   /// </summary>
   bool buttonHovered = false;
   [SerializeField]TextMeshProUGUI buttonNotHoveredText;
   [SerializeField]TextMeshProUGUI buttonHoveredText;
   [SerializeField]ObjectLocalizedText summonLocalizedText;
   [SerializeField]DevilSummonCardPanel devilSummonCardPanel;
   [SerializeField] Image devilsIconType;
   [SerializeField] TextMeshProUGUI devilTypeText;
   [SerializeField] Image censor;
   [SerializeField] RectTransform censorRectTransform;

   public Image DevilsIconType { get => devilsIconType; set => devilsIconType = value; }

   public void onSlotHover()
   {
      frontPage.SetActive(false);
      backPage.SetActive(true);
   }

   private void Start()
   {
      // The summon label is registered for text updates only when it has no text yet.
      if (summonLocalizedText.getText().Length <= 0)
      {
         summonLocalizedText.registerEventStandalone();
      }
   }

   private void Awake()
   {
      // Subscribing in Awake lets censorship changes reach the card even while it is disabled;
      // OnDestroy removes the handler.
      HellSettings.OnCensorshipChanged += updateCensor;
   }

   void updateCensor(bool newStatus)
   {
      if (devilAssigned == null)
         return;
      // The overlay is moved to the censor position stored on the devil, then shown or hidden to
      // match the new status.
      Vector2 censorPos = (Vector2)devilAssigned.DevilCardCensorPosition;
      censorRectTransform.anchoredPosition = censorPos;
      censor.enabled = newStatus;
   }

   void OnDestroy()
   {
      HellSettings.OnCensorshipChanged -= updateCensor;
   }

   void OnEnable()
   {
      updateCard();
   }

   public void updateCard()
   {
      if (devilAssigned!=null)
      {
         // The button is interactive only when all four conditions hold, so a devil already
         // spawned in game leaves it disabled.
         bool inputFlag = GlobalDataContainer.It.featuresFlagsController.Get(FeatureFlag.DisableUseDevils);
         if (ConstructionReady == true &&
             (inputFlag!=true &&
             GlobalDataContainer.It.resourcesControl.resourceData
                .canBuild(devilAssigned,devilAssigned.desc)
             == true
             &&devilAssigned.SpawnedInGame!=true))
         {
            setButtonInteractive();
         }
         else
         {
            setButtonNotInteractive();
         }
      }
   }
   public void onSlotHoverEnd()
   {
      frontPage.SetActive(true);
      backPage.SetActive(false);
   }

   void Update()
   {
      if (devilAssigned == null)
         return;
      updateCostBtton();
      updateDevilNameInCard();
      // The cost is read every frame, so price changes reach the label whenever the button is not
      // hovered.
      updateButtonLabelText(devilAssigned.GetDevilCost());
   }

   void updateCostBtton()
   {
      if (devilAssigned != null)
      {
         // The check runs only while hovered; otherwise the state set by updateCard on enable
         // stays as it is.
         if (buttonHovered)
         {
            bool inputFlag = GlobalDataContainer.It.featuresFlagsController.Get(FeatureFlag.DisableUseDevils);
            if (ConstructionReady == true &&
                 (inputFlag!=true &&
                GlobalDataContainer.It.resourcesControl.resourceData.canBuildDevil(devilAssigned, devilAssigned.desc)
                == true
                && devilAssigned.SpawnedInGame!=true))
            {
               setButtonInteractive();
            }
            else
            {
               setButtonNotInteractive();
            }
         }
      }
   }
   public void onButtonHoverEffect()
   {
      bool inputFlag = GlobalDataContainer.It.featuresFlagsController.Get(FeatureFlag.DisableUseDevils);
      // Hover styling is applied only when the devil is buyable, so a disabled button keeps its
      // disabled sprite and the skull stays visible.
      if (ConstructionReady == true &&
          (inputFlag!=true &&
          GlobalDataContainer.It.resourcesControl.resourceData.canBuildDevil(devilAssigned, devilAssigned.desc)
          == true
          && devilAssigned.SpawnedInGame!=true))
      {
         buttonHovered = true;
         buyButton.image.sprite = buyButtonHoverSummonSprite;
         buttonSkullImage.gameObject.SetActive(false);
      }
   }
   public void onButtonClicked()
   {
      buyButton.image.sprite = buyButtonClickedSummonSprite;
   }
   public void onButtonHoverEnd()
   {
      bool inputFlag = GlobalDataContainer.It.featuresFlagsController.Get(FeatureFlag.DisableUseDevils);
      // Uses the same check as the hover start, so the flag, sprite and skull are restored only
      // when the devil is still buyable.
      if (ConstructionReady == true &&
          (inputFlag!=true &&
          GlobalDataContainer.It.resourcesControl.resourceData.canBuildDevil(devilAssigned, devilAssigned.desc)
          == true
          && devilAssigned.SpawnedInGame!=true))
      {
         buttonHovered = false;
         buyButton.image.sprite = buyButtonNoStateSufferingSprite;
         buttonSkullImage.gameObject.SetActive(true);
      }
   }

   void setButtonNotInteractive()
   {
      buyButton.interactable = false;
      // Until the panel reports itself inited, only interactable is cleared and the sprite is left
      // unchanged.
      if (devilSummonCardPanel.inited != true)
         return;
      buyButton.image.sprite = buyButtonDisabledSprite;
   }

   void setButtonInteractive()
   {
      buyButton.interactable = true;
      buyButton.image.sprite = buyButtonNoStateSufferingSprite;
   }

   internal void Set(BaseConstruction devilObj)
   {
      devilAssigned = devilObj;
      updateVisuals();
      // Applies the current censorship setting right away to the newly assigned devil.
      updateCensor(GlobalDataContainer.It.mainSettings.isCensored);
   }
   
   public void updateVisuals()
   {
      updateDevilNameInCard();
      updateEffectText();
      updateAvatar();
      // updateVisuals reads devilAssigned without a null check, so Set must assign a devil before
      // it runs.
      updateButtonLabelText(devilAssigned.GetDevilCost());
      updateSummonedTime();
   }

   public void updateDevilsTypeText(ObjectLocalizedText text)
   {
      devilTypeText.SetText(text.textLocalized.getText());
   }
   
   void updateDevilNameInCard()
   {
      if (devilAssigned == null)
         return;
      DevilNameText.text = devilAssigned.DevilNameGeneratedString;
      // The modifier's description text is updated only while its description is still empty.
      if (devilAssigned.devilModifier != null
          && devilAssigned.devilModifier.getDesc().Length <= 0)
      {
         devilAssigned.devilModifier.modifierDescriptionText.updateText();
      }
   }

   void updateEffectText()
   {
      devilAssigned.DevilDescText.updateText();
      DevilEffectDescription.text = devilAssigned.DevilDescText.getText();
   }

   void updateAvatar()
   {
      // When the devil has no avatar, the outline card sprite from its building description is
      // used instead.
      if (devilAssigned.DevilAvatar != null)
      {
         devilAvatarSlot.sprite = devilAssigned.DevilAvatar;
      }
      else
      {
         devilAvatarSlot.sprite = devilAssigned.desc.outlineBuildingCard;
      }
   }

   void updateSummonedTime()
   {
      // The time is truncated to whole seconds before formatting: for example, a devilTime of
      // 3725.9 becomes 3725 and is appended as " 01:02:05".
      devilTimeSlot.appendAfterText = " " + formatTimeHoursMinSeconds((int)devilAssigned.devilTime);
      devilTimeSlot.updateText();
   }

   void updateButtonLabelText(int newCost)
   {
      // While the button is hovered, the hovered label replaces the cost label and the cost text
      // is not written.
      if (buttonHovered)
      {
         buttonNotHoveredText.gameObject.SetActive(false);
         buttonHoveredText.gameObject.SetActive(true);
      }
      else
      {
         buttonNotHoveredText.gameObject.SetActive(true);
         buttonHoveredText.gameObject.SetActive(false);
         devilCost.text = newCost.ToString();
      }
   }

   string formatTimeHoursMinSeconds(int time)
   {
      // Worked example for 3725 seconds: allMinutes is 62, hours is 1, minutes is 2, and seconds
      // are 3725 - 3600 - 120 = 5, giving "01:02:05".
      int allMinutes = (time / 60);
      int hours = allMinutes / 60;
      int minutes = allMinutes - hours * 60;
      int sencondsleft = time - (hours*3600) - (minutes*60);
      return $"{hours:D2}:{minutes:D2}:{sencondsleft:D2}";
   }
   /// <summary>
   /// Set from outside this class; every buyability check in this class requires it to be true.
   /// </summary>
   public bool ConstructionReady;
}
