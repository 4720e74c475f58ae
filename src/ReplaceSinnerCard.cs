/*
 * Shows the card for replacing a sinner. It keeps one static SelectedSinner, drawn at random from
 * the character list when none is set yet. UpdateView redraws the sinner's name, avatar and censor
 * and sets each cost button to a default, hovered or locked state. Update calls UpdateView once
 * per whole second, and the hover handlers call it immediately. SetSetting passes the chosen
 * button index to HellProgressController as the mode and starts the replacement.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReplaceSinnerCard : BaseConstructionPanel
{
    private ConstructionObject constructionObj;
    [SerializeField]
    private GameObject _SettingView, _InProgressView;
    [SerializeField]
    private TextMeshProUGUI _SettingLabel, _InProgressLabel;
    [SerializeField]
    private TextMeshProUGUI _OldSinnerLabel;
    [SerializeField]
    private Image _OldSinnerAvatar;
    [SerializeField]
    private AvatarCensorController _OldSinnerCensor;
    [SerializeField]
    private GameObject[] _ButtonsDefault, _ButtonsHovered, _ButtonsLocked;
    [SerializeField]
    private TextMeshProUGUI[] _ButtonsDefaultLabels, _ButtonsLockedLabels;

    private int HoveredIndex;

    /// <summary>
    /// Static, so the chosen sinner stays selected across card instances and reopenings until it is
    /// assigned elsewhere.
    /// </summary>
    public static Character SelectedSinner = null;

    /// <summary>
    /// Only stores the references and redraws; the base SetParams setup is not run for this card.
    /// </summary>
    public override void SetParams(SpriteConstruction buildingData, ResourcesData resources, ConstructionObject obj = null)
    {
        selectedBuilding = obj;
        constructionObj = obj;
        this.buildingData = buildingData;
        UpdateView();
    }

    protected override void updateTextsFromSelectedBuilding()
    {

    }

    /// <summary>
    /// Closing this card hides its visual and brings the simulation list back in its place.
    /// </summary>
    public override void hidePanel()
    {
        visual.SetActive(false);
        GlobalDataContainer.It.selectionPanelsCtrl.constructionPanel.simListPanel.showList();
    }

    private void UpdateView()
    {
        if (SelectedSinner == null)
        {
            List<Character> characters = GlobalDataContainer.It.charsMgr.characters;
            // Random.Range with integers excludes the upper bound, so any index from 0 to Count-1
            // can be drawn. The list must hold at least one character.
            SelectedSinner = characters[Random.Range(0, characters.Count)];
        }

        // A positive ImpHRTime means a replacement is already running, and every button is then
        // locked.
        bool isWorking = GlobalDataContainer.It.hellProgressController.ImpHRTime > 0;
        float availableBlueCrystals = GlobalDataContainer.It.resourcesControl.resourceData.getValue(ResourceType.BLUE_CRYSTALS);

        for (int i = 0; i < _ButtonsDefault.Length; i++)
        {
            // Button i's cost comes from ImpHRCost[i], so the cost array and all the button and
            // label arrays must be at least as long as _ButtonsDefault.
            int cost = HellProgressController.ImpHRCost[i];
            bool locked = isWorking || availableBlueCrystals < cost;
            bool hovered = HoveredIndex == i;

            // Locked takes priority over hovered, so an unaffordable button never shows its hover
            // state.
            if (locked)
            {
                _ButtonsDefault[i].SetActive(false);
                _ButtonsHovered[i].SetActive(false);
                _ButtonsLocked[i].SetActive(true);
            }
            else if (hovered)
            {
                _ButtonsDefault[i].SetActive(false);
                _ButtonsHovered[i].SetActive(true);
                _ButtonsLocked[i].SetActive(false);
            }
            else
            {
                _ButtonsDefault[i].SetActive(true);
                _ButtonsHovered[i].SetActive(false);
                _ButtonsLocked[i].SetActive(false);
            }

            _ButtonsDefaultLabels[i].text = cost.ToString();
            _ButtonsLockedLabels[i].text = cost.ToString();
        }

        _OldSinnerLabel.text = SelectedSinner.charParams.charName;
        _OldSinnerAvatar.sprite = SelectedSinner.charParams.charFigure;
        _OldSinnerCensor.controllCensor(null);
        _OldSinnerCensor.controllCensor(SelectedSinner.charParams);
    }

    int _LastUpdate;
    void Update()
    {
        // Truncating Time.time to whole seconds limits the redraw to about once per second. The
        // crystal and running-state checks stay current without a redraw every frame.
        int time = (int)Time.time;
        if (time != _LastUpdate)
        {
            _LastUpdate = time;
            UpdateView();
        }
    }

    public void SetSetting(int index)
    { 
        HellProgressController controller = GlobalDataContainer.It.hellProgressController;
        // The mode is stored before RunReplace, so the replacement starts with the chosen setting.
        controller.ImpHRMode = index;
        controller.RunReplace(SelectedSinner);
        visual.SetActive(false);
    }

    public void HoverStart(int index)
    {
        HoveredIndex = index;
        UpdateView();
    }

    public void HoverEnd()
    {
        // -1 matches no button index, so all buttons return to their default or locked state.
        HoveredIndex = -1;
        UpdateView();
    }
    public void BackClickHandler()
    {
        hidePanel();
    }
}
