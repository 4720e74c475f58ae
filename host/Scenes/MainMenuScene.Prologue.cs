using System.Linq;
using PixelCrushers;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The main menu's word on the prologue: the card "PrologueCard" over the menu (behind it "PrologueCardBlocker"), shown
    /// once a run, which "PrologueCard/Ok" sends away; and in the scenario choice "PrologueInfo", which opens
    /// "PrologueInfoPopup" ("FullVersion", "Close").
    /// </summary>
    public static partial class MainMenuScene
    {
        static void BuildPrologue(Transform canvas, Transform scenarios)
        {
            var texts = SceneKit.Asset<TextTable>("PrologueCardTexts");
            texts.languages.Add("en", 0);
            texts.languages.Add("pl", 1);
            string main = "New: the prologue, how Hell began. Find it among the scenarios.", button = "Got it";
            texts.fields.Add(1, new TextTableField { fieldName = "main", texts = { [0] = main, [1] = Assets.InLanguage("pl", main) } });
            texts.fields.Add(2, new TextTableField { fieldName = "button", texts = { [0] = button, [1] = Assets.InLanguage("pl", button) } });
            var blocker = SceneKit.Image("PrologueCardBlocker", canvas, active: false);
            var card = SceneKit.Ui("PrologueCard", canvas);
            var animator = card.gameObject.AddComponent<Animator>();
            // The out animation's clip ends with the card put away.
            StandIn.OnAnimator(animator, "playOutAnim", () => card.gameObject.SetActive(false));
            var control = card.gameObject.AddComponent<PopupPrologueCardControl>();
            var ok = SceneKit.Button("Ok", card, "", control.PlayOutAnim);
            SceneKit.Set(control, ("textTable", texts), ("mainText", Label("Text", card, "")), ("buttonText", ok.GetComponentInChildren<TMPro.TextMeshProUGUI>()),
                ("settings", Assets.Settings), ("blocker", blocker.gameObject));

            var info = SceneKit.Add<PrologueInfo>("PrologueInfo", scenarios);
            info.mainSettings = Assets.Settings;
            // A popup a language, in its words, by the language's number (Polish, English); any language past the list shows the second.
            var popups = new[] { "pl", "en" }.Select(code =>
            {
                var popup = SceneKit.Ui(code == "en" ? "PrologueInfoPopup" : "PrologueInfoPopup_" + code, info.transform, active: false);
                Label("Text", popup, Assets.InLanguage(code, "The prologue is a short chapter of its own; the full game goes on from there."));
                SceneKit.Button("FullVersion", popup, Assets.InLanguage(code, "Get the full game"), info.OnLinkClick);
                SceneKit.Button("Close", popup, Assets.InLanguage(code, "Close"), info.HidePopup);
                return popup.gameObject;
            }).ToArray();
            Button("Open", info.transform, "About the prologue", info.ShowPopup);
            SceneKit.Set(info, ("popups", popups));
        }
    }
}
