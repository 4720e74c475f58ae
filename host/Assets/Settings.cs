using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.Audio;
using ZalvaTor;

namespace Host
{
    /// <summary>
    /// The data assets, made once for the whole run as Unity keeps one asset file each; every scene uses the same ones.
    /// This file: the settings (HellSettings, language, audio, default game settings), the texts and the Resources paths.
    /// The other files of host/Assets add the game's data per area.
    /// </summary>
    public static partial class Assets
    {
        static HellSettings settings;
        static LanguageConfig language;
        static AudioSettings audio;
        static GameSettings defaultGameSettings;
        static GoogleSheetDocumentLocalization texts;
        static DialogueDatabase dialogues;

        /// <summary>The HellSettings asset: the scenario the menu chose, map size, time speeds, buildings ...</summary>
        public static HellSettings Settings
        {
            get
            {
                if (!settings)
                {
                    settings = MakeSettings();
                    Make();
                }
                return settings;
            }
        }

        /// <summary>The "LanguageConfig" asset (also in Resources under that name).</summary>
        public static LanguageConfig Language => language ? language : language = MakeLanguage();

        public static AudioSettings Audio => audio ? audio : audio = MakeAudio();

        /// <summary>The settings a first start uses (GameSettings with forceLoad off: the saved ones win).</summary>
        public static GameSettings DefaultGameSettings
        {
            get
            {
                if (!defaultGameSettings)
                {
                    defaultGameSettings = SceneKit.Asset<GameSettings>("DefaultGameSettings");
                    defaultGameSettings.language = GameSettings.languages.English;
                    defaultGameSettings.uiScale = 1f;
                }
                return defaultGameSettings;
            }
        }

        /// <summary>The game's texts: categories of named rows, one text per language (English, and Polish where the table in Polish.cs has the words).</summary>
        public static GoogleSheetDocumentLocalization Texts => texts ? texts : texts = SceneKit.Asset<GoogleSheetDocumentLocalization>("GameTexts");

        /// <summary>The Dialogue System database that LocalizedItem keys (scenario names, dialogues) are looked up in.</summary>
        public static DialogueDatabase Dialogues => dialogues ? dialogues : dialogues = SceneKit.Asset<DialogueDatabase>("Dialogues");

        /// <summary>What Resources.Load finds by path.</summary>
        public static void AddResources()
        {
            Make();
            StandIn.AddResource("LanguageConfig", Language);
            StandIn.AddResource("SavedGameVersionSO", SaveVersion);
        }

        /// <summary>A text row (added to Texts if new) and a localized text that looks it up, written into the label if given.</summary>
        public static ObjectLocalizedText Loc(string category, string name, string text, TMPro.TextMeshProUGUI label = null)
        {
            var cat = Texts.datas.Find(c => c.name == category);
            if (cat == null)
                Texts.datas.Add(cat = new DataLocalizationByCategory { name = category });
            var row = cat.texts.Find(t => t.name == name);
            if (row == null)
            {
                var languages = new string[System.Enum.GetValues(typeof(GameSettings.languages)).Length];
                for (int i = 0; i < languages.Length; i++)
                    languages[i] = InLanguage(Languages[i], text, category + "." + name);
                cat.texts.Add(row = new DataLocalizationText { id = cat.texts.Count, name = name, languages = languages });
            }
            // The found row is kept in the text, as the asset files saved it.
            var loc = new ObjectLocalizedText { textLocalized = row };
            loc.textSearch = new GameTextSingle();
            loc.textSearch.Set(name, category);
            loc.usedDocLoc = Texts;
            loc.optionalTextContainer = label;
            if (label != null)
                label.text = text;
            return loc;
        }

        /// <summary>The language codes the Dialogue System texts are kept under.</summary>
        static readonly string[] Languages = { "pl", "en", "fr", "it", "de", "es", "ru", "zh", "ko", "ja", "tr", "ptbr" };

        /// <summary>A Dialogue System item holding one text per language code; returns the key for a LocalizedItem.</summary>
        public static LocalizedItem Item(string key, string text)
        {
            if (Dialogues.GetItem(key) == null)
            {
                var item = new Item { id = Dialogues.items.Count + 1 };
                item.fields.Add(new Field("Name", key));
                foreach (var code in Languages)
                    item.fields.Add(new Field(code, InLanguage(code, text)));
                Dialogues.items.Add(item);
            }
            return new LocalizedItem { dialogueDatabase = Dialogues, localizationKey = key };
        }

        static LanguageConfig MakeLanguage()
        {
            var l = SceneKit.Asset<LanguageConfig>("LanguageConfig");
            l.languageChangedEvent = SceneKit.Asset<LocalizationEvent>("LanguageChanged");
            l.selectedLanguage = (int)GameSettings.languages.English;
            return l;
        }

        static AudioSettings MakeAudio()
        {
            var a = SceneKit.Asset<AudioSettings>("AudioSettings");
            a.mixer = new AudioMixer { name = "Mixer" };
            return a;
        }

        static HellSettings MakeSettings()
        {
            var s = SceneKit.Asset<HellSettings>("HellSettings");
            s.language = Language;
            s.normalSpeed = 1f;
            s.forwardSpeed = 2f;
            s.forwardX2Speed = 4f;
            s.baseMinimumSpawnTimeForNewChar = 60f;
            s.baseMaximumSpawnTimeForNewChar = 90f;
            s.enoughResourceColorText = Color.white;
            s.notEnoughResourceColorText = Color.red;
            s.gameMapWidth = s.gameMapHeight = MapSize;
            // Saves are listed in savesData.json (one "s<slot>_<name>.save" file each), not in PlayerPrefs: the main menu's
            // Continue and the architect mode's last save read only that list.
            s.loadSavesFromPrefs = false;
            s.RecordOnlyOptionsOn = Game.RecordOptions;
            return s;
        }
    }
}
