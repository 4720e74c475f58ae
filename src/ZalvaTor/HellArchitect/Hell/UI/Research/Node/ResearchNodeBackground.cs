/*
 * Shows a research node's background sprite for its research state, using one of the state's
 * sprite variants. Each node picks its variant at random once. It can also play a short colour
 * pulse on request.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ZalvaTor.HellArchitect.Hell.UI.Research.Node {
    using ZalvaTor.HellArchitect.ResearchModule;
    [RequireComponent(typeof(Image))]
    public class ResearchNodeBackground : MonoBehaviour {

    	[HideInInspector]
    	public int variant;
    	[Header("State images")]
    	public SpriteTable Locked;
    	public SpriteTable Reserchable;
    	public SpriteTable Paid;
    	public SpriteTable Developing;
    	public SpriteTable Develped;
    	private Image background;

    	public Color activateColor;

    	private void Awake() {
    		background = GetComponent<Image>();
    		// Range(0, 12) gives 0 to 11, so variant is 0, 1 or 2. Each SpriteTable therefore
    		// needs at least three Variants.
    		variant = UnityEngine.Random.Range(0, 12) % 3;
    	}

    	public void setState(State newState) {
    		switch (newState) {
    			case State.LOCKED:
    				background.sprite = Locked.Variants[variant];
    				break;
    			case State.RESERCHABLE:
    				background.sprite = Reserchable.Variants[variant];
    				break;
    			case State.PAID:
    				background.sprite = Paid.Variants[variant];
    				break;
    			case State.DEVELOPING:
    				background.sprite = Developing.Variants[variant];
    				break;
    			case State.DEVELOPED:
    				background.sprite = Develped.Variants[variant];
    				break;
    			default:
    				throw new ArgumentOutOfRangeException(nameof(newState), newState,
    					null);
    		}
    	}

    	public void Activate()
    	{
		    // The pulse goes halfway from white toward activateColor and back. It waits 0.5 s,
		    // takes 0.5 s to reach the tint and 0.5 s to return to white, 1.5 s in all.
		    var colorToLerp = Color.Lerp(Color.white, activateColor, 0.5f);
		    Sequence tempSequence = DOTween.Sequence();
		    tempSequence.Append(background.DOColor(colorToLerp, 0.5f));
		    tempSequence.Append(background.DOColor(Color.white, 0.5f));
		    tempSequence.PrependInterval(0.5f);
    	}
    }
}
