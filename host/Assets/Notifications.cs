/*
 * Builds the notification assets: one type-info asset per notification type, each tied to the
 * shared filter asset, and the filter's list of those infos with a 2 s delay apiece. It also
 * builds a single all-blank background set and the localized titles and descriptions.
 * MakeNotifications must make the filter asset before it calls Info, because every info stores a
 * reference to it. NotificationTexts stands apart and builds its texts each time it is called.
 */
using System.Collections.Generic;

namespace Host
{
    /// <summary>The notifications: one info asset per notification type, their filter list, row backgrounds and texts.</summary>
    public static partial class Assets
    {
        public static NotificationsFilters NotificationFilters;
        public static NotificationsBackgroundsSO NotificationBackgrounds;

        static void MakeNotifications()
        {
            // This is made first because Info below stores this asset in each info's _filter, and
            // at that point the field must already hold it.
            NotificationFilters = SceneKit.Asset<NotificationsFilters>("NotificationFilters");
            var infos = new List<NotificationTypeInfoSO>
            {
                Info<NoResourcesNotificationTypeInfoSO>(NotificationType.NO_RESOURCES), Info<CriticalStateNotificationTypeInfoSO>(NotificationType.IN_CRITICAL_STATE),
                Info<NoPathNotificationTypeInfoSO>(NotificationType.NO_PATH), Info<NoBuildingNotificationTypeInfoSO>(NotificationType.NO_BUILDING),
                Info<ResearchDoneNotificationTypeInfoSO>(NotificationType.RESEARCH_DONE), Info<ArtifactAddedNotificationTypeInfoSO>(NotificationType.ARTIFACT_ADDED),
            };
            var delays = new List<NotificationWithDelay>();
            // Each delay entry reads its type back from an info, which Info has just set, so the
            // two lists stay in step: six infos and six delays of 2 s.
            foreach (var info in infos)
                delays.Add(new NotificationWithDelay { Type = info.GetNotificationType(), Delay = 2f });
            SceneKit.Set(NotificationFilters, ("_infos", infos), ("_delaysList", delays));
            NotificationBackgrounds = SceneKit.Asset<NotificationsBackgroundsSO>("NotificationBackgrounds");
            var set = new NotificationGraphicSet
            {
                BackgroundSpriteSeen = SceneKit.BlankSprite, BackgroundSpriteNew = SceneKit.BlankSprite, ButtonSpriteNormal = SceneKit.BlankSprite,
                ButtonSpriteHighlighted = SceneKit.BlankSprite, ButtonSpritePressed = SceneKit.BlankSprite,
            };
            // A single graphic set serves every row, and all its sprites are the blank sprite.
            SceneKit.Set(NotificationBackgrounds, ("_sets", new[] { set }));
        }

        static NotificationTypeInfoSO Info<T>(NotificationType type) where T : NotificationTypeInfoSO
        {
            // Asset names follow the type, for example Notification_NO_PATH.
            var info = SceneKit.Asset<T>("Notification_" + type);
            SceneKit.Set(info, ("_type", type), ("_filter", NotificationFilters));
            info.MainIcon = info.OnTargetIcon = info.OnHighlightedIcon = info.OnPressedIcon = SceneKit.BlankSprite;
            info.OffTargetIcon = info.OffHighlightedIcon = info.OffPressedIcon = SceneKit.BlankSprite;
            // The fonts as rich-text tags; a row takes the camera to its sources, and the research's to its building.
            info.RubaFont = "<font=\"RUBA SDF\">";
            info.VerverineFont = "<font=\"Verveine-Regular-prop-numb SDF\">";
            // The show button appears for the four other types. RESEARCH_DONE gets the build
            // button instead, and NO_BUILDING gets neither.
            info.DisplayShowButton = type != NotificationType.RESEARCH_DONE && type != NotificationType.NO_BUILDING;
            info.DisplayBuildButton = type == NotificationType.RESEARCH_DONE;
            return info;
        }

        /// <summary>The descriptions, by type: $name is the notifier, $resource1 and $resource2 what a building lacks, $effectResource what it makes.</summary>
        static readonly string[] descriptions =
        {
            "$name lacks $resource1to make $effectResource.", "$name is in a critical state.", "$name can't reach what he needs.",
            "No building serves this need.", "$name is researched.", "$name was found.",
        };

        /// <summary>The titles and descriptions of the notifications, for the texts updater.</summary>
        public static NotificationLocalizedText[] NotificationTexts(bool titles)
        {
            var list = new List<NotificationLocalizedText>();
            // Every enum value yields one entry, keyed by its name plus Title or Desc (for example
            // NO_PATHTitle). The fallback description is picked from descriptions by the value's
            // number, so that array's order follows the enum's values.
            foreach (NotificationType type in System.Enum.GetValues(typeof(NotificationType)))
            {
                string title = Title(type.ToString());
                list.Add(new NotificationLocalizedText
                {
                    Type = type, NotificationText = titles ? Loc("Notifications", type + "Title", title) : Loc("Notifications", type + "Desc", descriptions[(int)type]),
                });
                // This applies to descriptions only: NO_RESOURCES gets a second entry, flagged as
                // the two-resource variant under the key NO_RESOURCESDesc2, so this list has one
                // entry more than the titles list.
                if (!titles && type == NotificationType.NO_RESOURCES)
                    list.Add(new NotificationLocalizedText { Type = type, IsTwoResourcesNotifications = true, NotificationText = Loc("Notifications", type + "Desc2", "$name lacks $resource1and $resource2to make $effectResource.") });
            }
            return list.ToArray();
        }
    }
}
