/*
 * Price tag on a research node. It is shown only while the node is locked or researchable. While
 * researchable, it checks every frame whether the green crystal cost passed to SetCost is
 * affordable, and switches between the normal and active background and text colour. SetState sets
 * visibility and the starting look, and Update keeps the look in step with resources.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.Hell.UI.Research.Node {
    using ZalvaTor.HellArchitect.ResearchModule;
    [RequireComponent(typeof(Image))]
    public class ResearchNodePriceTag : MonoBehaviour {
        [HideInInspector]
        public int variant;

        [Header("TextField")]
        [SerializeField]
        private TextMeshProUGUI textField;
        [SerializeField]
        private Color TextColorNormal;
        [SerializeField]
        private Color TextColorActive;
    	
        [Header("Background")]
        [SerializeField]
        private SpriteTable BgNormal;
        [SerializeField]
        private SpriteTable BgActive;
        private Image background;
        private State currentState;
		private ResourcesData resourceData;
		private float currentCost;

        private void Awake() {
            background = GetComponent<Image>();
			// Uses the same 0 to 2 variant pick as the node background, drawn independently. The
			// resource data comes from the global container, which must exist by Awake.
			variant = UnityEngine.Random.Range(0, 12) % 3;
			resourceData = GlobalDataContainer.It.resourcesControl.resourceData;
        }

        public void SetText(string text)
		{
			textField.text = text;
		}

		public void SetState(State newState) {
			var visibility = newState == State.LOCKED || newState == State.RESERCHABLE;
			gameObject.SetActive(visibility);
			
			currentState = newState;

            // The state is stored even when the tag is hidden, so Update still knows it.
            if (!visibility) {
				return;
			}
			switch (newState) {
				case State.LOCKED:
					background.sprite = BgNormal.Variants[variant];
					textField.color = TextColorNormal;
					break;
				case State.RESERCHABLE:
					background.sprite = BgActive.Variants[variant];
					textField.color = TextColorActive;
					break;
				case State.PAID:
				case State.DEVELOPING:
				case State.DEVELOPED:
					// it will be turned off
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(newState), newState,
						null);
			}
		}

		private void Update()
		{
			if (!gameObject.activeSelf) {
				return;
			}
			
			updateBackgroundByCost();
        }

		public void SetCost(float unlockCost)
		{
			currentCost = unlockCost;
		}
		
        private void updateBackgroundByCost()
        {
	        // Locked tags keep the normal look set in SetState. Only researchable tags follow
	        // affordability.
	        if (currentState != State.RESERCHABLE)
	        {
		        return;
	        }

	        // A researchable tag looks active only while isAffordable reports the cost as payable
	        // in green crystal. Otherwise it falls back to the locked look.
	        var isAffordable = resourceData.isAffordable(ResourceType.GREEN_CRYSTAL, currentCost);
	        if (!isAffordable) {
		        background.sprite = BgNormal.Variants[variant];
		        textField.color = TextColorNormal;
				return;
			}
			
			background.sprite = BgActive.Variants[variant];
			textField.color = TextColorActive;
        }
    }
}
