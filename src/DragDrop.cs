/*
 * Lets the player drag a cookie icon from the cookies panel. A drag starts only when that slot's
 * cookie count is above zero. Starting it clears the character catcher, dims the icon, stops it
 * blocking raycasts and shows a cursor copy of the cookie. The static fields share the drag state
 * and the dragged slot ID across every DragDrop. Ending the drag waits 0.2 seconds, then either
 * snaps the icon back or, if snapToOriginalPosition is false by then, uses up one cookie.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class DragDrop : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler, IDragHandler, IPointerDownHandler
{
    public int ID = -1;
    public CharacterCatcher characterCatcher;
    public Image cursorCookie;
    public GameObject cursorCookieGO; 
    public Cookies_UI_Panel cookies_UI_Panel;
    public Image image;
    public Canvas canvas;
    public RectTransform rectTransform;
    public CanvasGroup canvasGroup;
    public RectTransform cursor;
    public Vector3 originalPosition;
    public RectTransform rectScale;

    static public bool isProcessing = false;
    static public int currentID = -1;
    static public bool isCookieBeingDragged = false;
    static public bool snapToOriginalPosition = true;

    private void Start()
    {
        // The local position at Start is the one every snap-back restores.
        originalPosition = new Vector3(this.rectTransform.localPosition.x, this.rectTransform.localPosition.y, this.rectTransform.localPosition.z);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A slot with no cookies ignores the drag, and isCookieBeingDragged stays false, so
        // OnEndDrag does nothing either.
        if (this.cookies_UI_Panel.cookiesCount[ID] > 0)
        {
            this.characterCatcher.catched = null;
            this.characterCatcher.updateCatcher();
            this.image.color = new Color(1f, 1f, 1f, 0.8f);
            // With raycast blocking off, pointer events reach the objects under the dragged icon.
            this.canvasGroup.blocksRaycasts = false;
            isCookieBeingDragged = true;
            currentID = ID;
            this.cursorCookie.sprite = this.cookies_UI_Panel.cookieImagesNoBg[ID];
            this.cursorCookieGO.SetActive(true);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
    }
    public IEnumerator CookieDropping()
    {
        // snapToOriginalPosition is read only after 0.2 seconds, so a change made within that
        // window decides the outcome.
        yield return new WaitForSeconds(0.2f);

        if (snapToOriginalPosition)
        {
            SnapToOriginalPosition();
        }
        else
        {
            CookieHasBeenEaten();
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (isCookieBeingDragged)
        {
            this.canvasGroup.blocksRaycasts = true;
            isCookieBeingDragged = false;
            isProcessing = true;

            StartCoroutine(CookieDropping());

            cursorCookieGO.SetActive(false);
        }
    }

    private void SnapToOriginalPosition()
    {
        this.rectTransform.localPosition = this.originalPosition;
        // Snapping back sets the icon alpha to 0, leaving it invisible at its original spot.
        this.image.color = new Color(1f, 1f, 1f, 0f);
    }

    private void CookieHasBeenEaten()
    {
        this.cookies_UI_Panel.DecrementCookiesCount(ID);
        this.cookies_UI_Panel.UpdateSidebarUI();
        SnapToOriginalPosition();
        // The shared flag goes back to true and currentID to -1, so the next drop snaps back
        // unless the flag is cleared again.
        snapToOriginalPosition = true;
        currentID = -1;
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // With the drag threshold off, a drag begins on the first pointer movement.
        eventData.useDragThreshold = false;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }
}
