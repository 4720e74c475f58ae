/*
 * Construction panel for a fuse. SetParams stores the building and hides the panel when no
 * character is within _activationRange of it or when it is already WORKING. Each update hides the
 * visible panel once every character has left that range. The use button switches the building to
 * WORKING and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implementation of the <c>BaseConstructionPanel</c>
/// </summary>
public class FusePanel : BaseConstructionPanel
{
	[SerializeField] private Image _FuseImage;
	[SerializeField] private Button _UseButton;
    /// <summary>
    /// Compared against the distance from the building to each character's map position; only a
    /// strictly smaller distance counts as near.
    /// </summary>
    [SerializeField] private float _activationRange = 4.0f;

    private ConstructionObject _Obj;


    public override void onFixedUpdate()
	{

	}

    private void OnEnable()
    {
        // The localized texts are registered and refreshed each time the panel is enabled, so its
        // labels are up to date whenever it appears.
        fuseCardText.registerEventStandalone();
        fuseCardHeader.registerEventStandalone();
        fuseCardDesc.registerEventStandalone();
        fuseCardTurnOnBtn.registerEventStandalone();

        fuseCardText.updateText();
        fuseCardHeader.updateText();
        fuseCardDesc.updateText();
        fuseCardTurnOnBtn.updateText();
    }

    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources,
		ConstructionObject obj = null)
	{
        _Obj = obj;


        if (obj != null)
        {
            if (!AnySimNear() || obj.currentState == ConstructionObject.BuildingGameplayState.WORKING)
            {
                hidePanel();
            }
        }
    }

    private bool AnySimNear()
    {
        foreach (Character v in GlobalDataContainer.It.charsMgr.characters)
        {
            // Compares the building's pos with each character's MapPositionX/Y and returns on the
            // first match; it reads _Obj, which both callers check for null first.
            if (Vector2.Distance(_Obj.pos, new Vector2(v.MapPositionX, v.MapPositionY)) < _activationRange)
            {
                return true;
            }
        }

        return false;
    }

    public override void hidePanel()
    {
        visual.SetActive(false);
    }

    #region Overrides
    protected override void onStart()
	{
		
	}

    #endregion Overrides
    protected override void onUpdate()
	{
        if (_Obj != null)
        {
            if (visual.activeInHierarchy)
            {
                if (!AnySimNear())
                {
                    hidePanel();
                }
            }
        }
	}



	public void UseClickHandler()
	{
        if (_Obj != null)
        {
            _Obj.changeGameplayState(ConstructionObject.BuildingGameplayState.WORKING);
        }
		hidePanel();
	}
}
