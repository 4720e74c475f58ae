/*
 * Inspector-set replacement TextMeshPro and legacy fonts, plus a line spacing value of -35.
 */
using UnityEngine;
using TMPro;

public class SwapNonRubaFonts : MonoBehaviour
{
    public TMP_FontAsset newFont;
    public Font newStandardTextFont;

    public TMP_FontAsset newRubaSwap;
    public Font newStandardRubaFont;

    public float NewLineSpacing = -35f;
}
