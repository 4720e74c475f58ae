using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// The cookies: the cookie sidebar "CookiesPanel" at the screen's left edge (a slot per cookie, "CookieSlot<i>" with
    /// its count, whose "Drag" part is dragged onto a sinner to feed him), its how-to window, and the oven's card
    /// "OvenCard" (buttons "OvenCard/visual/Oven/Bake/Cookie<i>" bake that cookie; "Close", or Escape, shuts it).
    /// </summary>
    public static partial class GameScene
    {
        static void BuildCookies(SelectedInfoPanel_Construction selected)
        {
            var sidebar = BuildCookiesPanel();
            saveLoad.cookies_UI_Panel = sidebar;
            selected.allPanels.Add(BuildOvenCard(selected.transform, sidebar));
        }

        /// <summary>The sidebar of baked cookies; its slots lie at the screen's left edge, one under another.</summary>
        static Cookies_UI_Panel BuildCookiesPanel()
        {
            int n = Assets.Cookies.Length;
            var panel = Ui<Cookies_UI_Panel>("CookiesPanel", hud);
            panel.transform.localPosition = new Vector3(60 - Screen.width / 2f, 0f, 0f);
            panel.animator = panel.gameObject.AddComponent<Animator>();
            Localized(Button("Roll", panel.transform, "Cookies", panel.RollUnrollSidebar)).transform.localPosition = new Vector3(0f, 160f, 0f);
            panel.cookiesImages = Sprites(2 * n);
            panel.cookieImagesNoBg = Sprites(n);
            panel.cookiesCount = new int[n];
            panel.sidebarHeader = Assets.Loc("Cookies", "Header", "Cookies");
            panel.cookieEffectHeader = Assets.Loc("Cookies", "EffectHeader", "Effect");
            panel.cookieNameHeader = Assets.Cookies.Select((c, i) => Assets.Loc("Cookies", "Cookie" + i, c.name)).ToArray();
            panel.cookieShortDesc = Assets.Cookies.Select((c, i) => Assets.Loc("Cookies", "Cookie" + i + "Short", "Baked in the oven")).ToArray();
            panel.cookieEffectDesc = Assets.Cookies.Select((c, i) => Assets.Loc("Cookies", "Cookie" + i + "Effect", c.effect)).ToArray();
            panel.sidebarCookieHeader = Label("Header", panel.transform);
            panel.sidebarCookieHeader.transform.localPosition = new Vector3(0f, 120f, 0f);
            panel.sidebarCookiesImage = new Image[n];
            panel.sidebarCookiesCount = new TMPro.TextMeshProUGUI[n];
            // The tooltip over a slot, and the cookie that follows the pointer while one is dragged.
            var tooltip = Ui("Tooltip", panel.transform, active: false);
            panel.tooltip = tooltip.gameObject;
            panel.tooltipCookieImage = Image("Image", tooltip);
            foreach (var field in new[] { "tooltipCookieName", "tooltipCookieShortDesc", "tooltipCookieEffectHeader", "tooltipCookieEffectDesc" })
                typeof(Cookies_UI_Panel).GetField(field).SetValue(panel, Label(field, tooltip));
            var cursor = Image("Cursor", panel.transform, active: false);
            cursor.raycastTarget = false;
            var catcher = Object.FindObjectOfType<CharacterCatcher>();
            for (int i = 0; i < n; i++)
            {
                int id = i;
                var slot = panel.sidebarCookiesImage[i] = Image("CookieSlot" + i, panel.transform);
                slot.transform.localPosition = new Vector3(0f, 80f - 40f * i, 0f);
                panel.sidebarCookiesCount[i] = Label("Count", slot.transform);
                var drag = Ui<DragDrop>("Drag", slot.transform);
                drag.ID = i;
                drag.image = drag.gameObject.AddComponent<Image>();
                drag.image.color = new Color(1f, 1f, 1f, 0f);
                drag.rectTransform = drag.rectScale = (RectTransform)drag.transform;
                drag.canvasGroup = drag.gameObject.AddComponent<CanvasGroup>();
                drag.canvas = canvas.GetComponentInParent<Canvas>();
                drag.cookies_UI_Panel = panel;
                drag.characterCatcher = catcher;
                drag.cursorCookie = cursor;
                drag.cursorCookieGO = cursor.gameObject;
                drag.cursor = (RectTransform)cursor.transform;
                On(drag, EventTriggerType.PointerEnter, () => panel.OnHoverEnter(id));
                On(drag, EventTriggerType.PointerExit, panel.OnHoverExit);
            }
            // The how-to the first oven shows: the object the oven finds by its tag component, the window its first child.
            var howTo = Ui<tag>("CookiesHowTo", hud);
            panel.howToWindow = Ui("HowToWindow", howTo.transform, active: false).gameObject;
            Localized(Label("Text", panel.howToWindow.transform, "Bake cookies in the oven, then drag one onto a sinner to feed him."));
            Localized(Button("Close", panel.howToWindow.transform, "Close", panel.HowTo_CloseButton));
            return panel;
        }

        /// <summary>The oven's card: the building card of its role, and on its visual the bake panel with a button per cookie.</summary>
        static ZalvaTor.HellArchitect.UI.ConstructionPanel BuildOvenCard(Transform cards, Cookies_UI_Panel sidebar)
        {
            var card = Ui<ZalvaTor.HellArchitect.UI.ConstructionPanel>("OvenCard", cards, active: false);
            card.role = BaseConstruction.BuildingRole.OVEN;
            card.visual = Ui("visual", card.transform).gameObject;
            // The oven's card holds its header (name, a mark per level), cycle and status; no sinners work in it.
            var header = Panel<ZalvaTor.HellArchitect.UI.ConstructionPanelHeader>("Header", card.visual.transform);
            Sized(header, "_LevelRenderers", 3);
            Texts(header, "Oven", ("currentlyWorkingText", "Working"), ("workingToggleText", "On / off"), ("noSinnersText", "No sinners"),
                ("levelText", "Level"), ("deactivatedText", "Disabled"));
            Set(card, ("_View", card.visual), ("_HeaderView", header),
                ("_CycleView", Panel<ZalvaTor.HellArchitect.UI.ConstructionPanelCycle>("Cycle", card.visual.transform)),
                ("_StatusView", Panel<ZalvaTor.HellArchitect.UI.ConstructionPanelStatus>("Status", card.visual.transform)));
            CloseButton(card);
            var oven = Ui<Cookies_UI_Oven>("Oven", card.visual.transform);
            oven.cardPanel = card;
            oven.cookiesSidebar = sidebar;
            oven.resourcesInfoUI = resourcesPanel;
            oven.cyclePanel = card.CycleView;
            oven.prodPanel = card.ProductionView;
            oven.statusPanel = card.StatusView;
            oven.cookiesPanel = Ui("Bake", oven.transform, active: false).gameObject;
            oven.cookiesImages = Sprites(Assets.Cookies.Length);
            oven.cookieNamesDocLoc = Assets.Cookies.Select((c, i) => Assets.Loc("Cookies", "Cookie" + i, c.name)).ToArray();
            var buttons = new Button[Assets.Cookies.Length];
            for (int i = 0; i < buttons.Length; i++)
            {
                int id = i;
                buttons[i] = Localized(Button("Cookie" + i, oven.cookiesPanel.transform, Assets.Cookies[i].name, () => oven.BakeCookieButton(id)), "Cookies", "Cookie" + i);
                On(buttons[i], EventTriggerType.PointerEnter, () => oven.OnHoverStart(id));
                On(buttons[i], EventTriggerType.PointerExit, oven.OnHoverEnd);
            }
            Set(oven, ("resources", Assets.ResourcesData.resources.ToArray()), ("cookiesCost", Assets.CookieCosts), ("cookieButtons", buttons));
            // The oven writes its cycle's time into the card's cycle view; then its state (baking or idle) and the hover
            // tooltip of a cookie's ingredients.
            oven._ValueLabel = card.CycleView._ValueLabel;
            oven._IconRenderer = card.CycleView._IconRenderer;
            oven.data = Assets.PanelData;
            oven.working = Localized(Label("Working", oven.transform, "Baking")).gameObject;
            oven.disabled = Localized(Label("Idle", oven.transform, "Choose a cookie to bake")).gameObject;
            Set(oven, ("_OutIconRenderers", Image("Out", oven.transform)), ("_OutValueLabels", Label("OutValue", oven.transform)));
            var tooltip = Ui("Tooltip", oven.transform, active: false);
            oven.tooltipWindow = tooltip.gameObject;
            oven.cookieDisplayedName = Label("Name", tooltip);
            oven.cookieDisplayedImage = Image("Image", tooltip);
            foreach (var field in new[] { "_InIconRenderers", "_InValueLabels", "ingredientDisplayedImages", "ingredientsCount" })
            {
                Sized(oven, field, 3);
                if (field.StartsWith("ingredient"))
                    foreach (Component part in (System.Array)Get(oven, field))
                        part.transform.SetParent(tooltip, false);
            }
            return card;
        }

        /// <summary>The card's close button on its visual, which Escape presses while the card shows.</summary>
        static void CloseButton(BaseCardPanel card) =>
            Localized(Button("Close", card.visual.transform, "Close", card.hideAllWithSelection)).gameObject.AddComponent<CloseCardButton>();

        /// <summary>Gives a filled part's localized texts their words (rows of the category), in the labels it has.</summary>
        static void Texts(Component c, string category, params (string field, string text)[] texts)
        {
            foreach (var (field, text) in texts)
                Set(c, (field, Assets.Loc(category, field, text, ((ObjectLocalizedText)Get(c, field)).optionalTextContainer)));
        }
    }
}
