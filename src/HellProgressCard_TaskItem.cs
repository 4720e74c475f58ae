/*
 * Renders one hell-progress task as a card. For a null task Init hides the card's parts. Otherwise
 * Init shows them, stores the task and calls RefreshView, then skins the build button and picks
 * the icon. RefreshView asks the global hell progress controller whether the task is done and sets
 * the frame and done view from that. It then fills the sub-view for the task type: flow icons for
 * Flow and Build, a done marker for Special, and staged images for Torture.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HellProgressCard_TaskItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _TitleLabel;
    [SerializeField] private TextMeshProUGUI _RewardLabel;
    [SerializeField] private Sprite[] _LockedSprites;
    [SerializeField] private Sprite[] _DoneSprites;
    [SerializeField] private Sprite[] _InProgressSprites;
    [SerializeField] private Sprite[] _BuildButtonRegular;
    [SerializeField] private Sprite[] _BuildButtonHover;
    [SerializeField] private Sprite[] _BuildButtonClick;
    [SerializeField] private Image _Frame;
    [SerializeField] private Image _IconRenderer;
    [SerializeField] private GameObject _DoneView;
    /// <summary>
    /// Selects the entry used from each slot-indexed sprite array; every such array needs an
    /// element at this index, or the lookups throw.
    /// </summary>
    [SerializeField] private int _SlotIndex;
    [SerializeField] private Button _BuildButton;
    [SerializeField] private GameObject _SpecialDone;
    [SerializeField] private GameObject _SpecialNotDone;

    [Header("Flow")]
    [SerializeField] private GameObject _FlowView;
    [SerializeField] private Image[] _FlowPlusImages;
    [SerializeField] private Image[] _FlowImages;
    [SerializeField] private Sprite[] _FlowManufactureSprites;
    [SerializeField] private Sprite[] _FlowProductionSprites;
    [SerializeField] private Sprite[] _FlowProvideSprites;

    [Header("Torture")]
    [SerializeField] private GameObject _TortureView;
    [SerializeField] private Image[] _TortureImages;
    [SerializeField] private Sprite[] _TortureDoneSprites;
    [SerializeField] private Sprite[] _TortureInProgressSprites;
    [SerializeField] private Sprite[] _TortureNotDoneSprites;
    /// <summary>
    /// Set by Init for a non-null task; RefreshView and BuildClickHandler read it, so both expect
    /// Init to have run with a task first.
    /// </summary>
    private HellProgressTask _Task;

    public void Init(HellProgressTask task)
    {
        // A null task hides the labels, frame, icon and type-specific views and returns without
        // storing anything, so the card shows as an empty slot.
        if (task == null)
        {
            this._TitleLabel.gameObject.SetActive(false);
            this._RewardLabel.gameObject.SetActive(false);
            this._Frame.gameObject.SetActive(false);
            this._IconRenderer.gameObject.SetActive(false);
            this._FlowView.SetActive(false);
            this._TortureView.SetActive(false);
            this._SpecialDone.SetActive(false);
            this._SpecialNotDone.SetActive(false);
            return;
        }

        this._TitleLabel.gameObject.SetActive(true);
        this._RewardLabel.gameObject.SetActive(true);
        this._Frame.gameObject.SetActive(true);
        this._IconRenderer.gameObject.SetActive(true);
        this._Task = task;
        this.RefreshView();

        // Regular, hover and pressed sprites all come from the arrays at _SlotIndex. SpriteState
        // is a struct, so it is built locally and assigned back as a whole.
        this._BuildButton.image.sprite = this._BuildButtonRegular[this._SlotIndex];
        var state = new SpriteState();
        state.highlightedSprite = this._BuildButtonHover[this._SlotIndex];
        state.pressedSprite = this._BuildButtonClick[this._SlotIndex];
        this._BuildButton.spriteState = state;

        this._IconRenderer.sprite = task.Icon;

        // Special and Torture tasks replace the task icon with the outline sprite of their first
        // required construction, so RequiredConstructions needs at least one element for them.
        if (this._Task.Type == HellProgressController.HellTaskType.Special
            || this._Task.Type == HellProgressController.HellTaskType.Torture)
            this._IconRenderer.sprite = this._Task.RequiredConstructions[0].desc.outlineBuildingsPanel;
    }

    private void RefreshView()
    {
        var hpm = GlobalDataContainer.It.hellProgressController;
        this._TitleLabel.text = this._Task.GetTempDesc();
        bool isDone = false;

        // A task counts as done when the controller already holds its ID. The reward label is set
        // to "1" only in this branch; otherwise it keeps its previous text.
        if (hpm.HasTask(this._Task.ID))
        {
            this._Frame.sprite = this._DoneSprites[this._SlotIndex];
            this._RewardLabel.text = "1";
            this._DoneView.SetActive(true);
            this._BuildButton.gameObject.SetActive(false);
            isDone = true;
        }
        else
        {
            this._Frame.sprite = this._InProgressSprites[this._SlotIndex];
            this._DoneView.SetActive(false);
            this._BuildButton.gameObject.SetActive(true);
        }

        // All type-specific views are switched off first, so only the branch below that matches
        // the task type turns one back on.
        this._FlowView.SetActive(false);
        this._TortureView.SetActive(false);
        this._SpecialDone.SetActive(false);
        this._SpecialNotDone.SetActive(false);

        if (this._Task.Type == HellProgressController.HellTaskType.Flow
            || this._Task.Type == HellProgressController.HellTaskType.Build)
        {
            var cm = GlobalDataContainer.It.constrMgr;
            this._FlowView.SetActive(true);

            for (int i = 0; i < this._FlowImages.Length; i++)
                this._FlowImages[i].gameObject.SetActive(false);
            for (int i = 0; i < this._FlowPlusImages.Length; i++)
                this._FlowPlusImages[i].gameObject.SetActive(false);

            // Each required construction shows flow icon i and, from the second on, plus sign i-1.
            // Two requirements therefore show icons 0 and 1 with plus 0 between them.
            for (int i = 0; i < this._Task.RequiredConstructions.Length; i++)
            {
                var co = this._Task.RequiredConstructions[i];
                var role = co.role;
                Sprite[] spriteSet = null;

                // Both manufacture roles use manufacture sprites and both production roles use
                // production sprites; any other role falls to provide sprites.
                if (role == BaseConstruction.BuildingRole.MANUFACTURE
                    || role == BaseConstruction.BuildingRole.MANUFACTURE_PROVIDE)
                    spriteSet = this._FlowManufactureSprites;
                else if (role == BaseConstruction.BuildingRole.PRODUCTION
                    || role == BaseConstruction.BuildingRole.PRODUCTION_PROVIDE)
                    spriteSet = this._FlowProductionSprites;
                else
                    spriteSet = this._FlowProvideSprites;

                int instanceCount = cm.getConstructedCount(co);
                // Each set is read as three states: index 2 when the task is done, index 1 when at
                // least one instance is constructed, and index 0 otherwise.
                this._FlowImages[i].sprite = isDone ? spriteSet[2] : (instanceCount > 0 ? spriteSet[1] : spriteSet[0]);
                this._FlowImages[i].gameObject.SetActive(true);

                if (i > 0)
                    this._FlowPlusImages[i - 1].gameObject.SetActive(true);
            }
        }

        if (this._Task.Type == HellProgressController.HellTaskType.Special)
        {
            this._SpecialDone.SetActive(isDone);
            this._SpecialNotDone.SetActive(!isDone);
        }
        else if (this._Task.Type == HellProgressController.HellTaskType.Torture)
        {
            if (isDone)
            {
                for (int i = 0; i < this._TortureImages.Length; i++)
                    this._TortureImages[i].sprite = this._TortureDoneSprites[i];
            }
            else
            {
                // When the task is not done, the stage comes from WORKING constructions. A working
                // upgrade option ends the scan and gives stage 2. A working base construction
                // gives stage 1 unless an upgrade turns up later.
                var co = this._Task.ConstructionsForTab;
                var coup = co.desc.upgradeBuildingOption;
                bool isCoInProg = false;
                bool isCoupInProg = false;

                for (int i = 0; i < GlobalDataContainer.It.constrMgr.constructions.Count; i++)
                {
                    if (GlobalDataContainer.It.constrMgr.constructions[i].status == ConstructionObject.ConstructionStatus.WORKING)
                    {
                        if (GlobalDataContainer.It.constrMgr.constructions[i].construct == co)
                            isCoInProg = true;
                        else if (GlobalDataContainer.It.constrMgr.constructions[i].construct == coup)
                        { isCoupInProg = true; break; }
                    }
                }

                // For example, torFase 1 with three torture images gives image 0 its in-progress
                // sprite and images 1 and 2 their not-done sprites; the sprite arrays are indexed
                // in step with _TortureImages.
                int torFase = isCoupInProg ? 2 : (isCoInProg ? 1 : 0);

                for (int i = 0; i < torFase; i++)
                    this._TortureImages[i].sprite = this._TortureInProgressSprites[i];
                for (int i = torFase; i < this._TortureImages.Length; i++)
                    this._TortureImages[i].sprite = this._TortureNotDoneSprites[i];
            }

            this._TortureView.SetActive(true);
        }
    }

    /// <summary>
    /// Hooked to the build button. It passes the task's tab construction and false to the panel
    /// opener and needs _Task to be set.
    /// </summary>
    public void BuildClickHandler()
    {
        GlobalDataContainer.It.buldingsPanelOpenerController.OpenBuildingPanelforConstruction(_Task.ConstructionsForTab, false);
    }
}
