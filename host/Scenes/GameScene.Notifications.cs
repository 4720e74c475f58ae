using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The notifications beside their manager ("Notifications"): the viewer, whose toggle "NotificationsToggle" (or key N)
    /// opens "NotificationsPanel" with a filter button per type ("Filter_IN_CRITICAL_STATE" ...) and a row per notification
    /// under "Active" ("NotificationRow(Clone)": "Previous" and "Next" take the camera to its sources, "_showButton" and
    /// "_buildButton" show as its type allows); and the iterator that raises the sinners' critical-state and no-path notifications.
    /// </summary>
    public static partial class GameScene
    {
        static void BuildNotifications()
        {
            var at = gdc.NotificationsManager.transform;
            at.gameObject.AddComponent<NotificationsCharacterIterator>();
            var viewer = at.gameObject.AddComponent<NotificationViewer>();

            var row = UiPrefab<ScaledNotificationItem>("NotificationRow");
            foreach (var (name, onClick) in new (string, UnityEngine.Events.UnityAction)[] { ("_showButton", row.SelectNext), ("_buildButton", row.HandleBuildButtonClicked) })
            {
                var button = (Button)Get(row, name);
                button.onClick.AddListener(onClick);
                button.gameObject.SetActive(false);
            }
            Button("Previous", row.transform, "<", row.SelectPrevious);
            Button("Next", row.transform, ">", row.SelectNext);

            var toggle = Toggle("NotificationsToggle", at, on => viewer.ToggleNotificationsPanel());
            var caption = toggle.GetComponentInChildren<TMPro.TextMeshProUGUI>();
            caption.text = "";
            Set(toggle.gameObject.AddComponent<NotificationsButtonLocalizator>(), ("notificationButtonLocalizedTezt", new ObjectLocalizedText { optionalTextContainer = caption }));

            // The panel opens after the viewer's Start has readied the filters, which its buttons read.
            var panel = Ui("NotificationsPanel", at, active: false);
            var nothing = Ui("NothingToShow", panel);
            var filters = new List<FilteringButtonConfigurator>();
            foreach (var info in Assets.NotificationFilters.GetInfos())
            {
                var button = Button("Filter_" + info.GetNotificationType(), panel);
                var filter = button.gameObject.AddComponent<FilteringButtonConfigurator>();
                Set(filter, ("_filters", Assets.NotificationFilters), ("_amountsText", Label("Count", button.transform)), ("_type", info.GetNotificationType()),
                    ("_filteringButton", button), ("_buttonImage", button.image), ("_enabledColor", Color.white), ("_disabledColor", Color.grey));
                ((UnityEngine.Events.UnityEvent)Get(filter, "OnClicked")).AddListener(viewer.UpdateNotificationsDisplay);
                filters.Add(filter);
            }
            Set(viewer, ("_notificationsPanel", panel.gameObject), ("_manager", gdc.NotificationsManager), ("_scaledNotificationPrefab", row),
                ("_sets", Assets.NotificationBackgrounds), ("_buttonToggle", toggle), ("_activeParent", Ui("Active", panel)), ("_inactiveParent", Ui("Inactive", panel)),
                ("selectedInfoPanelsController", gdc.selectionPanelsCtrl), ("_filter", Assets.NotificationFilters), ("_nothingToShowPanel", nothing.gameObject),
                ("_nothingToShowText", Label("Text", nothing)), ("_filtersLabel", Label("Filters", panel)), ("_filteringButtons", filters.ToArray()));
            Set(keyBindings, ("_notificationViewer", viewer));
        }
    }
}
