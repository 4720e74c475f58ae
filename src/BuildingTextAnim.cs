/*
 * Creates and manages floating 3D texts over a construction through the shared text animation
 * manager. There are three kinds: a grey disabled label that is built once and then only toggled,
 * a red missing-resources warning that is created and removed as a whole, and short-lived white
 * product info text. All three go through addTextAnim, which creates the element, sets its font
 * and sorting, and attaches optional move, scale and color show animations. When created, each
 * persistent label subscribes to the language-changed event so its text is re-read in the new
 * language. Each handler unsubscribes in a different place.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Спавнит анимированный текст над зданиями установленный игроком
/// </summary>
public class BuildingTextAnim
{
    /// <summary>
    /// Null until showNoResourcesText creates it. hideNoResourcesText sets it back to null, so a
    /// later show builds a fresh element.
    /// </summary>
    TextElement _NoResourcesText;
    /// <summary>
    /// Created on the first visible request and kept afterwards. Hiding only deactivates its
    /// GameObject.
    /// </summary>
    TextElement _DisabledText;
    public void setDisabledText(ConstructionObject o, bool visible) {
        if (visible) {
            
            // Creation and listener registration happen once, so repeated visible calls just
            // reactivate the existing element.
            if (_DisabledText == null) {
                var baseColor = new Color(0.643f, 0.64f, 0.635f, 1f);
                GlobalDataContainer.It.localizationHandler.languageChanged.languageChanged.AddListener(UpdateDisabledText);
                // Centred horizontally on the construction's center point and placed 0.4 units
                // below its position. addTextAnim then adds 0.2 to y.
                Vector2 pos = new Vector2(o.transformCached.position.x + o.construct.centerPoint.x, o.transformCached.position.y - 0.4f);
                TMP_FontAsset createdFont = GlobalDataContainer.It.mainSettings.productInBuildingDisabledCreatedFont;
                // All three speeds are -1, so no show animation is attached. The text starts empty
                // and is filled by UpdateDisabledText at the end of this block.
                _DisabledText = addTextAnim(pos, string.Empty, -1, -1, -1, baseColor, baseColor, 3, -1, createdFont);
                _DisabledText.Text.horizontalAlignment = HorizontalAlignmentOptions.Center;
                _DisabledText.SetFontSize(2);
                // Auto-sizing lets the label shrink from size 2 down to 1 to fit inside the
                // margins set next.
                _DisabledText.Text.enableAutoSizing = true;
                _DisabledText.Text.fontSizeMin = 1;
                _DisabledText.Text.fontSizeMax = 2;
                _DisabledText.Text.margin = new Vector4(-0.5f, -0.5f, -0.5f, -0.5f);
                _DisabledText.SetWidthOfTheContainerTransform(0f); 
                _DisabledText.SetHeightOfTheContainerTransform(0f);  
                _DisabledText.SetTextNoWrap(false);
                _DisabledText.transform.localScale = Vector3.one;
                _DisabledText.Text.color = baseColor;
                UpdateDisabledText();
            }
            _DisabledText.gameObject.SetActive(true);
        }
        else {
            if(_DisabledText == null) return;
            _DisabledText.gameObject.SetActive(false);
        }
    }
    void UpdateDisabledText() {
        // The implicit bool check is false once the element is gone, so the handler detaches
        // itself from the language event instead of writing to the element.
        if (!_DisabledText) {
            GlobalDataContainer.It.localizationHandler.languageChanged.languageChanged.RemoveListener(UpdateDisabledText);
            return;
        }
        // The label is refreshed before it is read, so the text reflects the current language.
        GlobalDataContainer.It.constructionPanelUniversalData.disabledLabel.updateText();
        string strText = GlobalDataContainer.It.constructionPanelUniversalData.disabledLabel.getText().ToUpper();

        _DisabledText.Text.text = strText;
    }
    public void showNoResourcesText(ConstructionObject o) {

        // Skips creation when a warning text already exists, or when the construction, its warning
        // object or that object's cached transform is missing. Repeated calls therefore never
        // stack texts.
        if (!this._NoResourcesText && o && o.warningObj && o.warningObj.transformCached) {
            var baseColor = new Color(0.9921f, 0f, 0.01f, 1f);
            GlobalDataContainer.It.localizationHandler.languageChanged.languageChanged.AddListener(updateNoResourcesText);
            string strText = GlobalDataContainer.It.constructionPanelUniversalData.noResourcesWarning.getText().ToUpper();
            // Subtracting (-0.2, 0.85) places the text 0.2 right of and 0.85 below the warning
            // object. For example, a warning at (3, 5) gives (3.2, 4.15), and addTextAnim then
            // raises y to 4.35.
            Vector2 pos = (Vector2)o.warningObj.transformCached.position - new Vector2(-0.2f, 0.85f);
            TMP_FontAsset createdFont = GlobalDataContainer.It.mainSettings.productInBuildingCreatedFont;
            this._NoResourcesText = addTextAnim(pos, strText, -1, -1, -1, baseColor, baseColor, 3, -1, createdFont);

            this._NoResourcesText.Text.horizontalAlignment = HorizontalAlignmentOptions.Right;
            this._NoResourcesText.SetFontSize(3.9f);
            this._NoResourcesText.SetWidthOfTheContainerTransform(0f);
            this._NoResourcesText.SetHeightOfTheContainerTransform(0f);
            this._NoResourcesText.SetTextNoWrap(false);
            this._NoResourcesText.transform.localScale = Vector3.one;
            this._NoResourcesText.Text.color = baseColor;
            updateNoResourcesText();
        }


    }
    void updateNoResourcesText() {
        if(GlobalDataContainer.It != null) {
            string strText = GlobalDataContainer.It.constructionPanelUniversalData.noResourcesWarning.getText().ToUpper();
            this._NoResourcesText.Text.text = strText;
        }
    }
    public void hideNoResourcesText() {

        if (_NoResourcesText != null) {
            // The element is removed through the manager, the field is cleared and the language
            // listener is dropped, so no handler keeps writing to a removed element.
            GlobalDataContainer.It.textAnimManager.RemoveTextElement(this._NoResourcesText);
            _NoResourcesText = null;
            GlobalDataContainer.It.localizationHandler.languageChanged.languageChanged.RemoveListener(updateNoResourcesText);
        }
    }
    public void addProductInfoText(ConstructionObject o, string text, Sprite resourceSprite) {
        var baseColor = new Color(1f, 1f, 1f, 1f);

        //creates animated text
        Vector2 pos = o.construct.getConstructionTopPosition(o.transformCached.position);
        int fontSizeForManufatureInfo = GlobalDataContainer.It.mainSettings.fontSizeForManufatureInfo;
        TMP_FontAsset createdFont = GlobalDataContainer.It.mainSettings.productInBuildingCreatedFont;
        // Only the scale animation is enabled (speed 1.5), so the text grows from 0.1 to full
        // size. A lifetime of 2 is passed to the manager, and the returned element is not kept.
        var info = addTextAnim(pos, text, -1, 1.5f, -1, baseColor, baseColor, fontSizeForManufatureInfo, 2, createdFont);
    }

    //------------------------------------------
    protected TextElement addTextAnim(Vector2 pos, string value, float speedMove, float speedScale, float speedColor, Color start, Color end, int startSize, float lifeTime, TMP_FontAsset font, GameObject child = null) {
        // Each element is raised 0.2 above the given position and takes its start color and size
        // from the caller.
        TextElement text = GlobalDataContainer.It.textAnimManager.CreateTextElement(TextType.Text3D, value, new Vector3(pos.x, pos.y + 0.2f, 0f), start, startSize, lifeTime, child);
        // The cast to TextMeshPro throws if the native text is of another type.
        TextMeshPro textMesh = (TextMeshPro)text.getNativeText();
        textMesh.alignment = TextAlignmentOptions.Center;
        textMesh.font = font;

        // A high sorting order draws the text over renderers with lower orders in the same sorting
        // layer.
        textMesh.sortingOrder = 3000;

        // On each of the three speeds, -1 means that animation is not added.
        if (speedMove != -1) {
            TextAnimationMovement animMove = new TextAnimationMovement();
            animMove.SetAnimationSpeed(speedMove);
            animMove.SetLoops(LoopType.Restart, 1);
            // The text rises one unit, from 0.5 to 1.5 above pos, and sits 0.5 to the right of it.
            animMove.SetStartPosition(new Vector3(pos.x + 0.5f, pos.y + 0.5f, 0));
            animMove.SetEndPosition(new Vector3(pos.x + 0.5f, pos.y + 1.5f, 0));
            text.AddOnShowAnimation(animMove);
        }

        if (speedScale != -1) {
            TextAnimationScale animScale = new TextAnimationScale();
            animScale.SetAnimationSpeed(speedScale);
            animScale.SetLoops(LoopType.Restart, 1);
            animScale.SetStartScale(new Vector3(0.1f, 0.1f, 0.1f));
            animScale.SetEndScale(new Vector3(1, 1, 1));
            text.AddOnShowAnimation(animScale);
        }

        if (speedColor != -1) {
            TextAnimationColor animColor = new TextAnimationColor();
            animColor.SetAnimationSpeed(speedColor);
            animColor.SetEndColor(end);
            // Yoyo with two loops goes to the end color and then back to the start color.
            animColor.SetLoops(LoopType.Yoyo, 2);
            text.AddOnShowAnimation(animColor);
        }

        // Plays the show animations once all of them have been attached.
        text.OnShowAnimation();

        return text;
    }
}
