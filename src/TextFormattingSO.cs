/*
 * Builds rich-text strings from color hex codes and font names that can be set on the asset.
 * Prefix methods put a color tag or font name in front of the text; Suffix methods append it.
 * Color tags take the form "<color=#HEX>", while font names are inserted exactly as stored, with
 * no tag around them. ReplaceInRubaRed and ReplaceInRubaBrown swap every occurrence of a marker
 * for a color tag, the Ruba font name and the replacement; ReplaceToEmpty deletes every
 * occurrence.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "HellAssets/Utilities/TextFormattingSO")]
public class TextFormattingSO : ScriptableObject{
    public string BlackColorHex = "2E180E";
    public string BrownColorHex = "84563E";
    public string RedColorHex = "D90707";
    public string RubaFont = "RUBA SDF";
    public string VerverineFont = "Verveine-Regular-prop-numb SDF";

    public string SuffixWithVerverine(string text){
        text += VerverineFont;
        return text;
    }

    public string SuffixWithRuba(string text){
        text += RubaFont;
        return text;
    }
    
    public string PrefixWithVerverine(string text){
        return VerverineFont + text;
    }

    public string PrefixWithRuba(string text){
        return RubaFont + text;
    }

    public string SuffixWithBlack(string text){
        // += changes only the local parameter; the caller's string is untouched and the combined
        // text is returned.
        return text += "<color=#" + BlackColorHex + ">";
    }

    public string SuffixWithBrown(string text){
        return text += "<color=#" + BrownColorHex + ">";
    }

    public string SuffixWithRed(string text){
        return text += "<color=#" + RedColorHex + ">";
    }
    public string PrefixWithBlack(string text){
        return "<color=#" + BlackColorHex + ">" + text;
    }

    public string PrefixWithBrown(string text){
        return "<color=#" + BrownColorHex + ">" + text;
    }

    public string PrefixWithRed(string text){
        return "<color=#" + RedColorHex + ">" + text;
    }

    public string ReplaceInRubaRed(string text, string toReplace, string replacement){
        // With the defaults, text "Cost: X", marker "X" and replacement "5" give "Cost:
        // <color=#D90707>RUBA SDF5".
        string red = "<color=#" + RedColorHex + ">" + RubaFont;
        red += replacement;
        // string.Replace throws if toReplace is null or empty.
        text = text.Replace(toReplace, red);
        return text;
    }
    public string ReplaceInRubaBrown(string text, string toReplace, string replacement){
        string red = "<color=#" + BrownColorHex + ">" + RubaFont;
        red += replacement;
        text = text.Replace(toReplace, red);
        return text;
    }
    public string ReplaceToEmpty(string text, string toReplace){
        text = text.Replace(toReplace, string.Empty);
        return text;
    }
}
