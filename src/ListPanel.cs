/*
 * Lays out one slot per item in a vertical scroll list, each slot instantiated from a prefab. Each
 * frame while the panel is shown, it switches on only the slots near the viewport and refreshes
 * the values of the active ones. Subclasses fill the list through createSlot, empty it through
 * clearSlots, and hook in through onAwake, onStart and the update hooks. Slot positions and the
 * content height come from the prefab's cached height plus slotMarginY, so every slot must share
 * that height. Awake must run before createSlot, because it caches those sizes and the content
 * RectTransform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class GenericSlot : BaseComponentCacheBehaviour
{
    public abstract void updateElementValues();
}

/// <summary>
/// Holds one data item of type T. Subclasses render it in updateElementValues, which the panel
/// calls only while the slot is active.
/// </summary>
public abstract class ListSlot<T> : GenericSlot
{

    [HideInInspector]
    protected T assignedValue;

    public override abstract void updateElementValues();

    public T getAssignedValue()
    {
        return assignedValue;
    }

    public void assign(T value)
    {
        this.assignedValue = value;
    }

}

public class ListPanel<DataInsideSlot> : MonoBehaviour
{
    [SerializeField]
    protected GameObject slotPrefab;

    float slotPrefabHeight;

    float slotPrefabWidth;

    private RectTransform slotsContentRectTransform;

    public GameObject visualParent;

    public Transform slotsContent;

    public RectTransform viewport;

    public Scrollbar scrollBar;

    public float slotMarginY = 5;

    [SerializeField]
    [Header("Settings")]
    private int itemsShownOffset = 2;

    protected List<ListSlot<DataInsideSlot>> slotItems = new List<ListSlot<DataInsideSlot>>();
    /// <summary>
    /// Mirrors the slots that the culling pass has switched on. hideList and clearSlots empty it,
    /// and the next Update that sees the panel shown rebuilds it.
    /// </summary>
    private List<ListSlot<DataInsideSlot>> visibleSlots = new List<ListSlot<DataInsideSlot>>();

    float selfHeight;
    


    public virtual void showList()
    {
        visualParent.SetActive(true);
    }

    public virtual void hideList()
    {
        visualParent.SetActive(false);
        // Only the list is emptied here; each slot keeps its own active flag while the parent is
        // hidden.
        visibleSlots.Clear();
    }

    protected void Awake()
    {
        slotPrefabHeight = slotPrefab.GetComponent<RectTransform>().rect.height;
        slotPrefabWidth = slotPrefab.GetComponent<RectTransform>().rect.width;


        slotsContentRectTransform = slotsContent.GetComponent<RectTransform>();


        selfHeight = GetComponent<RectTransform>().rect.height;
        // Runs after the sizes and content RectTransform are cached, so subclass setup can already
        // call createSlot.
        onAwake();
    }

    protected void clearSlots()
    {
        for(int i=0; i<slotItems.Count; i++)
        {
            // Destroy takes effect at the end of the frame, but both lists are cleared at once so
            // no later pass touches the dying slots.
            Destroy(slotItems[i].gameObject); 
        }
        slotItems.Clear();
        visibleSlots.Clear();

        updateScrollabeleContentHeight();
    }

    public virtual void sortByColumn(int columnIndex)
    {
       
    }

    public virtual void loadSlots()
    {
        
    }

    protected ListSlot<DataInsideSlot> createSlot()
    {
        // The new slot's index equals the current count. For example, slot 3 with height 40 and
        // margin 5 sits at y = -135, and the content grows to 135 + 40 = 175 high.
        int currentSlotIndex = slotItems.Count;

        GameObject go = Instantiate(slotPrefab, slotsContent);
        updateSlotPositionUsingIndex(go, currentSlotIndex);
        float slotY = -(currentSlotIndex * (slotMarginY + slotPrefabHeight));
        Transform trans = go.transform;
        trans.localPosition = new Vector3(trans.localPosition.x, slotY, trans.position.z);

        ListSlot<DataInsideSlot> s = (ListSlot<DataInsideSlot>)go.GetComponent<ListSlot<DataInsideSlot>>();
        slotItems.Add(s);
        // New slots start hidden; the next culling pass in Update switches on those near the
        // viewport.
        s.SetActive(false);

        


        if (slotsContentRectTransform != null)
        {
            slotsContentRectTransform.sizeDelta = new Vector2(slotPrefabWidth, Mathf.Abs(slotY) + slotPrefabHeight);
        }

        return s;
    }

    private void updateScrollabeleContentHeight()
    {
        if (slotsContentRectTransform != null)
        {
            slotsContentRectTransform.sizeDelta = new Vector2(slotPrefabWidth, (slotItems.Count - 1) * (slotMarginY + slotPrefabHeight) + slotPrefabHeight);
        }
    }

    protected void updateSlotItemsPosition()
    {
        for(int i=0; i<slotItems.Count; i++)
        {
            updateSlotPositionUsingIndex(slotItems[i].gameObject, i);
        }
    }

    private void updateSlotPositionUsingIndex(GameObject slotElement, int index)
    {
        float slotY = -(index * (slotMarginY + slotPrefabHeight));
        Transform trans = slotElement.transform;
        trans.localPosition = new Vector3(trans.localPosition.x, slotY, trans.position.z);
    }

    protected virtual void onAwake()
    {
    }

    private void Start()
    {
        onStart();
        updateAllSlots();
    }

    protected virtual void onStart()
    {

    }

    protected void optimizeViewedList()
    {
        // A Scrollbar value of 1 is the top and gives viewportY0 = 0. At 0, the viewport's top
        // lies at the content height minus the viewport height.
        float _scroll = scrollBar.value;
        // El punto donde se encuenta el viewport es la siguiente fórmula:
        float _viewportY0 = (Mathf.Abs(1 - _scroll) * (slotsContentRectTransform.rect.height - viewport.rect.height));
        float _viewportY1 = _viewportY0 + viewport.rect.height;
       
        //FIND SLOTS
        int _slotIndexOn = (int)(_viewportY0 / (slotPrefabHeight + slotMarginY));
        int _slotInbdexend = (int)(_viewportY1 / (slotPrefabHeight + slotMarginY));
        int _extraSlotsOn = _slotIndexOn - this.itemsShownOffset;
        int _extraSlotsEnd = _slotInbdexend + this.itemsShownOffset;

        // ENABBLE VIEWPORT SLOTS
        updateSlotsVisibility(_extraSlotsOn, _extraSlotsEnd);
    }

    private void updateSlotsVisibility(int lowerIndexOn, int higherIndexOn)
    {
        handleItemsVisibilityV1(lowerIndexOn, higherIndexOn);
    }

    private void handleItemsVisibilityV1(int lowerIndexOn, int higherIndexOn)
    {
        for (int i = 0; i < slotItems.Count; i++)
        {
            // Removing before adding keeps visibleSlots free of duplicates and leaves it in
            // ascending index order after the loop.
            if (i >= lowerIndexOn && i <= higherIndexOn)
            {
                visibleSlots.Remove(slotItems[i]);
                slotItems[i].SetActive(true);
                visibleSlots.Add(slotItems[i]);
            }
            else
            {
                slotItems[i].SetActive(false);
                visibleSlots.Remove(slotItems[i]);
            }
        }
    }

    private void handleItemsVisibility(int visibleIndexLower, int visibleIndeexHigher)
    {
        hideNotVisibleIndexes(visibleIndexLower, visibleIndeexHigher);

        
        for(int i= visibleIndexLower; i<visibleIndeexHigher; i++)
        {
            if(i >= 0)
            {
                if (i >= slotItems.Count)
                {
                    return;
                }
                showSlot(i);
            }
        }
    }

    private void showSlot(int index)
    {
        showSlot(slotItems[index]);
    }

    private void showSlot(ListSlot<DataInsideSlot> slot)
    {
        slot.SetActive(true);
        visibleSlots.Add(slot);
    }

    private void hideNotVisibleIndexes(int visibleIndexLower, int visibleInbdexHigher)
    {
        for (int i=0; i< visibleSlots.Count; i++)
        {
            if (visibleSlots[i] != null)
            {
                hideSlot(visibleSlots[i]);
            }
        }
    }

    private void hideSlot(int index)
    {
        hideSlot(slotItems[index]);
    }

    private void hideSlot(ListSlot<DataInsideSlot> slot)
    {
        slot.SetActive(false);
        visibleSlots.Remove(slot);
    }

    protected virtual void onActiveUpdate()
    {
        updateAllSlots();
    }

    protected virtual void updateAllSlots()
    {
        foreach(ListSlot<DataInsideSlot> item in slotItems)
        {
            // Skipping inactive slots confines value refreshes to the slots the culling pass kept
            // near the viewport.
            if(item.IsActiveSelf())
            {
                item.updateElementValues();
            }
        }
    }

    protected virtual void onAbsoluteUpdate()
    {
       
    }

    void Update()
    {
        if(visualParent.activeSelf)
        {
            // With the base onActiveUpdate, values are refreshed before culling, so a slot
            // switched on this frame first shows fresh values on the next frame.
            onActiveUpdate();
            optimizeViewedList();
        }

         // Runs every frame, whether or not the list is shown.
         onAbsoluteUpdate();
    }
}
