/*
 * Drives one notification entry that groups several notifications of a single type. A viewer fills
 * it through SetType, SetNotifications and SetGraphicSet. The Show and Build buttons then move the
 * camera through the group or open a related panel. _index is the cursor for that cycling and is
 * reset to 0 on each enable. Actions reach the camera, construction and panel managers through
 * GlobalDataContainer.It, and closing is left to the viewer passed to SetViewer.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScaledNotificationItem : MonoBehaviour
{
    [SerializeField]
    private Vector2 _cameraOffset = new Vector2(2f, 2f);

    [SerializeField]
    private NotificationsFilters _filters;

    [SerializeField]
    private SelectedInfoPanelsController selectedInfoPanelsController;

    [Header("Text elements")]
    [SerializeField]
    private TextMeshProUGUI _notificationText;

    [SerializeField]
    private TextMeshProUGUI _titleText;

    [Header("Images")]
    [SerializeField]
    private Image _typeIcon;

    [SerializeField]
    private Image _backgroundImage;

    [SerializeField]
    private Image _showButtonMainImage;

    [SerializeField]
    private Image _buildButtonMainImage;

    [Header("Extra Buttons")]
    [SerializeField]
    private Button _showButton;

    [SerializeField]
    private Button _buildButton;

    private NotificationViewer _viewer;

    /// <summary>
    /// The selection and button handlers read this list by index, so it must hold entries when they
    /// run.
    /// </summary>
    private List<Notification> _notifications = new List<Notification>();

    private NotificationType _type;

    private int _index;

    public string _Name = string.Empty;

    public SelectedInfoPanelsController SelectedInfoPanelsController
    {
        get => selectedInfoPanelsController;
        set => selectedInfoPanelsController = value;
    }

    public int GetNotificiationsCount()
    {
        return _notifications.Count;
    }

    public NotificationType GetNotificationType()
    {
        return _type;
    }

    private void Awake()
    {
    }

    private void OnEnable()
    {
        _index = 0;
    }

    /// <summary>
    /// Appends to the list without a duplicate check and then rebuilds the texts; call Reset first
    /// to start a fresh group.
    /// </summary>
    public void SetNotifications(List<Notification> notifications)
    {
        foreach (var not in notifications)
        {
            _notifications.Add(not);
        }
        DisplayNotificationsText();
    }

    public void AddSingleNotification(Notification newNot)
    {
        // Skips notifications already in the list and, unlike SetNotifications, leaves the
        // displayed text unchanged.
        if (!_notifications.Contains(newNot))
            _notifications.Add(newNot);
    }

    /// <summary>
    /// Clears the group and hides both extra buttons; _index is reset on enable, not here.
    /// </summary>
    public void Reset()
    {
        _notifications.Clear();
        _showButton.gameObject.SetActive(false);
        _buildButton.gameObject.SetActive(false);
    }

    public void DisplayShowButton()
    {
        _showButton.gameObject.SetActive(true);
    }

    public void DisplayBuildButton()
    {
        _buildButton.gameObject.SetActive(true);
    }

    public void SetType(NotificationType newType)
    {
        _type = newType;
    }

    public void SetIcon(Sprite icon)
    {
        _typeIcon.sprite = icon;
    }

    public void SelectNext()
    {
        // Artifact notifications do not cycle: the artifact is shown and the viewer is closed
        // instead.
        if (_type == NotificationType.ARTIFACT_ADDED)
        {
            HandleShowArtifact();
            _viewer.DisablePanel();
            return;
        }
        // Advances and wraps around: with three notifications, index 2 goes to 3 and then back to
        // 0.
        _index++;
        if (_index >= _notifications.Count)
        {
            _index = 0;
        }
        FollowOrMoveToTarget();
    }

    private void HandleShowArtifact()
    {
        // Does nothing while artifacts are locked or when the first notification carries no
        // artifact data.
        if (!GlobalDataContainer.It.ArtifactsController.Unlocked)
            return;
        var param = (ArtifactAddedParams)_notifications[0].Params;
        if (param == null)
            return;
        if (param.ArtifactData == null)
            return;
        // Looks up the construction by ID 105 and, if that returns null, by ID 1105; if neither is
        // found it stops.
        var constructionObject = GlobalDataContainer.It.constrMgr.getConstructionByID(105);
        if (constructionObject == null)
            constructionObject = GlobalDataContainer.It.constrMgr.getConstructionByID(1105);
        if (!constructionObject)
            return;
        var constrPanel = GlobalDataContainer.It.selectionPanelsCtrl.constructionPanel;
        constrPanel.setCurrentConstruction(constructionObject);
        constrPanel.showPanel();
        // The camera follows the building with an offset to its center, so a building 4 wide and 3
        // high gets (2, 1.5).
        GlobalDataContainer.It.camsMgr.baseCamera.setFollowTarget(constructionObject.transform, new Vector3(0.5f * constructionObject.construct.getBottomSize(), 0.5f * constructionObject.construct.getHeight(), 0f), 5f);
        var panel = (ArtifactsCardPanel)constrPanel.findPanel(constructionObject.construct.role);
        if (panel == null)
            return;
        panel.DisplayPageWithArtifact(param.ArtifactData);
    }

    public void SelectPrevious()
    {
        // Steps back and wraps to the last notification; with an empty list Mathf.Max keeps the
        // index at 0 instead of -1.
        _index--;
        if (_index < 0)
        {
            _index = Mathf.Max(_notifications.Count - 1, 0);
        }
        FollowOrMoveToTarget();
    }

    public void FollowOrMoveToTarget()
    {
        // With a follow transform the camera tracks that transform; otherwise it moves to the
        // notifier's position plus _cameraOffset, e.g. (10, 4) + (2, 2) = (12, 6).
        Transform followTransform = _notifications[_index].Notifier.GetFollowTransform();
        if (followTransform)
        {
            GlobalDataContainer.It.camsMgr.getMainCamera().setFollowTarget(followTransform, new Vector3(0.5f, 0.5f), 5f);
            HandleSimInCriticalStateNotification((Character)_notifications[_index].Notifier);
        }
        else
        {
            Vector2 cameraPos = _notifications[_index].Notifier.GetNotificationPosition() + _cameraOffset;
            GlobalDataContainer.It.camsMgr.getMainCamera().setCameraMoveTo(cameraPos, 5f, true);
        }
    }

    public void HandleSimInCriticalStateNotification(Character c)
    {
        // Only critical-state notifications open the character panel.
        if (_type == NotificationType.IN_CRITICAL_STATE)
        {
            selectedInfoPanelsController.characterPanel.character = c;
            selectedInfoPanelsController.characterPanel.paramsChar = c.charParams;
            selectedInfoPanelsController.characterPanel.setCharData();
            selectedInfoPanelsController.characterPanel.showPanel(false);
            selectedInfoPanelsController.characterPanel.showBasePanel();
        }
    }

    public void HandleBuildButtonClicked()
    {
        // The building panel opens only for research-done notifications whose first entry carries
        // a construction; the viewer is closed in every case.
        if (_type == NotificationType.RESEARCH_DONE)
        {
            if (_notifications[0].Params is ResearchDoneParams researchDone)
            {
                BaseConstruction construction = researchDone.Construction;
                if (construction)
                {
                    GlobalDataContainer.It.buldingsPanelOpenerController.OpenBuildingPanelforConstruction(construction, playAnimation: true);
                }
            }
        }
        _viewer.DisablePanel();
    }

    public void DisplayNotificationsText()
    {
        // The title depends on the type alone, while the description is built from the type and
        // all grouped notifications.
        DisplayNotificationTitle();
        _notificationText.text = _filters.GetDescriptionTextFor(_type, _notifications);
    }

    private void DisplayNotificationTitle()
    {
        _titleText.text = _filters.GetTitleTextFor(_type);
    }

    public bool IsAlreadySeenNotification()
    {
        // Returns true only when every notification has been displayed, and also when the list is
        // empty.
        foreach (var notification in _notifications)
        {
            if (!notification.IsAlreadyDisplayed)
            {
                return false;
            }
        }

        return true;
    }

    public void SetViewer(NotificationViewer viewer)
    {
        _viewer = viewer;
    }

    public void SetGraphicSet(NotificationGraphicSet notificationGraphicSet)
    {
        if (IsAlreadySeenNotification())
        {
            _backgroundImage.sprite = notificationGraphicSet.BackgroundSpriteSeen;
        }
        else
        {
            _backgroundImage.sprite = notificationGraphicSet.BackgroundSpriteNew;
        }

        // Button sprites are applied only to buttons active in the hierarchy, so DisplayShowButton
        // or DisplayBuildButton has to run first for those buttons to get styled.
        if (_buildButton.gameObject.activeInHierarchy)
        {
            _buildButtonMainImage.sprite = notificationGraphicSet.ButtonSpriteNormal;
            // SpriteState is a struct, so it is copied, edited and assigned back for the change to
            // take effect.
            SpriteState newSpriteState = _buildButton.spriteState;
            newSpriteState.highlightedSprite = notificationGraphicSet.ButtonSpriteHighlighted;
            newSpriteState.pressedSprite = notificationGraphicSet.ButtonSpritePressed;
            _buildButton.spriteState = newSpriteState;
        }
        if (_showButton.gameObject.activeInHierarchy)
        {
            _showButtonMainImage.sprite = notificationGraphicSet.ButtonSpriteNormal;
            SpriteState newSpriteState = _showButton.spriteState;
            newSpriteState.highlightedSprite = notificationGraphicSet.ButtonSpriteHighlighted;
            newSpriteState.pressedSprite = notificationGraphicSet.ButtonSpritePressed;
            _showButton.spriteState = newSpriteState;
        }
    }
}
