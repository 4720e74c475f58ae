/*
 * One resource slot in the cycle overlay. It holds the assigned Resource and switches between a
 * chosen and an unchosen look. Choose scales it to 1.2 and sets an active sprite; Unchoose goes
 * through ResetToDefault to restore scale 1 and the deactivated sprite. PASTRIES resources use
 * gold backgrounds and a how-to panel, whose three localized lines Update refreshes every fourth
 * frame while the panel is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;


public class CycleChooseButton : MonoBehaviour
{
    [Header("UI elements")]
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image resourceImage;
    [SerializeField]
    private TextMeshProUGUI label;


    [Header("UI Data")]
    [SerializeField]
    private Sprite activeSprite;
    [SerializeField]
    private Sprite deactivatedSprite;
    [SerializeField]
    private bool chosen = false;
    [SerializeField]
    private Sprite pastriesActiveSprite;
    [SerializeField]
    private Sprite pastriesDeactivatedSprite;



    private Transform transformCached;


    private Resource resourceAssigned;
    public Resource ResourceAssigned { get => resourceAssigned; }


    [Header("Pastries")]

    public GameObject pastriesHowTo;
    public GameObject upperInfoSection;
    public Sprite defaultBg;
    public Sprite goldBg;
    public TextMeshProUGUI up;
    public TextMeshProUGUI mid;
    public TextMeshProUGUI down;
    public ObjectLocalizedText upLoc;
    public ObjectLocalizedText midLoc;
    public ObjectLocalizedText downLoc;
    
    void Awake()
    {
        transformCached = transform;
        // Replaces any inspector value with the Image on this object, so that component must
        // exist.
        background = GetComponent<Image>();
    }

    public void ResetToDefault()
    {
        // A PASTRIES slot keeps its gold background when unchosen instead of the deactivated
        // sprite.
        if (resourceAssigned != null && resourceAssigned.Type == ResourceType.PASTRIES)
        {
            background.sprite = goldBg;
        }
        else
            background.sprite = deactivatedSprite;
        transform.localScale = new Vector3(1, 1, 1);
        chosen = false;


    }

    private void SetHowToData()
    {
        up.text = upLoc.getText();
        mid.text = midLoc.getText();
        down.text = downLoc.getText();
    }
    void Update()
    {
        // Refreshing only on every fourth frame, and only while the panel is shown, keeps the text
        // current after a language change at lower cost.
        if (Time.frameCount % 4 == 0 && resourceAssigned != null && resourceAssigned.Type == ResourceType.PASTRIES)
        {
            if(pastriesHowTo!=null)
            if (pastriesHowTo.activeInHierarchy)
            {
                SetHowToData();
                
            }
        }      
    }

    /// <summary>
    /// The how-to panel follows the assigned resource's type, while the background follows the
    /// isPastries argument. pastriesHowTo must be assigned, as it is used here without a null
    /// check.
    /// </summary>
    public void Choose(bool isPastries = false)
    {
        

        if (resourceAssigned != null && resourceAssigned.Type == ResourceType.PASTRIES)
        {
            pastriesHowTo.SetActive(true);
            SetHowToData();
            
        }
        else
        {
            
            pastriesHowTo.SetActive(false);
        }
        chosen = true;
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        if (isPastries)
        {
            background.sprite = pastriesActiveSprite;
        }
        else
            background.sprite = activeSprite;
    }

    /// <summary>
    /// Must run before Show, which reads resourceAssigned.Type. The name text is read once here and
    /// is not refreshed later.
    /// </summary>
    internal void setData(Resource r)
    {
        resourceAssigned = r;
        resourceImage.sprite = resourceAssigned.BuildingPanelSprite;
        label.text = resourceAssigned.NameText.getText();
    }

    public void Unchoose()
    {
        ResetToDefault();
    }

    /// <summary>
    /// Shows defaultBg, or goldBg for PASTRIES, rather than the chosen or deactivated sprites.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        if (resourceAssigned.Type == ResourceType.PASTRIES)
        {
            background.sprite = goldBg;
        }
        else
            background.sprite = defaultBg;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

  




}
