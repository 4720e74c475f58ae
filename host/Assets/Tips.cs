using PixelCrushers;

namespace Host
{
    /// <summary>
    /// The loading screen's tips: the text table "LoadingTips", fields "Tip#1".."Tip#3"; each language of the settings' list
    /// under its number plus one (id 0 is the table's default language, English), in the words of InLanguage.
    /// </summary>
    public static partial class Assets
    {
        static TextTable tips;

        public static TextTable Tips => tips ? tips : tips = MakeTips(
            "Hungry sinners work badly: research Cooking and build a kitchen early.",
            "Dig out the rock around the cave to make room for new buildings.",
            "Tortures bring suffering, the currency of Hell.");

        static TextTable MakeTips(params string[] texts)
        {
            var table = SceneKit.Asset<TextTable>("LoadingTips");
            table.languages.Add("Default", 0);
            for (int i = 0; i < Languages.Length; i++)
                table.languages.Add(Languages[i], i + 1);
            for (int n = 1; n <= texts.Length; n++)
            {
                var field = new TextTableField { fieldName = "Tip#" + n, texts = { [0] = texts[n - 1] } };
                for (int i = 0; i < Languages.Length; i++)
                    field.texts[i + 1] = InLanguage(Languages[i], texts[n - 1]);
                table.fields.Add(n, field);
            }
            return table;
        }
    }
}
