/*
 * One save slot in the load menu. initLocalization must run first, because setData reads the
 * language from the settings it stores. The setData overloads feed one another down to the
 * three-argument version, which shows the name, the date and a localized play time. setAsEmpty and
 * setAsUsed switch the slot's visuals between a free slot and an occupied one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZalvaTor;

public class LoadGameElement : MonoBehaviour {
	public Image loadScreen;
	public TextMeshProUGUI nameSave;
	public TextMeshProUGUI playTime;
	public TextMeshProUGUI date;
    public TextMeshProUGUI emptyLabel;
    public Image previewImage;
	public GameObject clearSaveButton;
	public bool isUsed;
    public SaveInfoData saveData;
	public ObjectLocalizedText playingTimeLocalizedText;
	public ObjectLocalizedText emptyLabelText;

	private HellSettings hellSettings;
    public string nameSaveValue;

    public void initLocalization(LocalizationEvent localizationEvent,GoogleSheetDocumentLocalization docLoc, HellSettings settings)
    {
        playingTimeLocalizedText.registerEventStandalone(localizationEvent, docLoc, settings);
        emptyLabelText.registerEventStandalone(localizationEvent, docLoc, settings);
		this.hellSettings = settings;
    }

	/// <summary>
	/// The preview image is looked up by the save's id and name joined with an underscore.
	/// </summary>
	public void setData(SaveInfoData data) {
		saveData = data;
		setData (data.name, data.playtime, data.date, Screenshoter.LoadImageForSave(data.id+"_"+data.name));
	}

	public void setData(SaveInfoData data, Texture2D imageForPreview )
	{
		saveData = data;
		setData(data.name, data.playtime, data.date, imageForPreview);
	}

	public void setData(string saveName, float playTime_, string date_) {
		nameSaveValue = saveName;
		nameSave.text = saveName;

		// Seconds become whole hours and leftover minutes. For example, 5000 s gives 83 minutes,
		// then 1 hour and 23 minutes, shown as "1h 23 min".
		int minutes = (int)(playTime_ / 60);
        int hours = (int)(minutes / 60);
        minutes -= hours * 60;

        playingTimeLocalizedText.appendAfterText = hours.ToString() + "h "+minutes+" min";
        // The formatted time is appended after the localized label text, in the currently selected
        // language.
        playingTimeLocalizedText.updateTextInContainerWrapper(hellSettings.language.selectedLanguage);

        date.text = date_;
	}

	public void setData(string saveName, float playTime_, string date_, Texture2D imageForPreview) {
		setData(saveName, playTime_, date_);
		// A null preview keeps the sprite that was there before.
		if(imageForPreview != null)
		{
			// The sprite covers the whole texture, with its pivot at the bottom-left corner.
			previewImage.sprite = Sprite.Create(imageForPreview, new Rect(0, 0, imageForPreview.width, imageForPreview.height), new Vector2(0,0));
		}
		
	}

	/// <summary>
	/// The loading-screen image and the three text fields must be assigned. The button, preview and
	/// empty label are optional.
	/// </summary>
	public void setAsEmpty(Sprite empty) {
		loadScreen.sprite = empty;
		nameSave.enabled = false;
		playTime.enabled = false;
		date.enabled = false;
		isUsed = false;
        if (clearSaveButton != null)
        {
            clearSaveButton.SetActive(false);
        }
        
        if (previewImage != null)
        {
            previewImage.enabled = false;
        }
        if (emptyLabel != null)
        {
            emptyLabel.enabled = true;
        }
    }

	public void setAsUsed(Sprite used) {
		loadScreen.sprite = used;
		nameSave.enabled = true;
		playTime.enabled = true;
		date.enabled = true;
		isUsed = true;
        if (clearSaveButton != null)
        {
            clearSaveButton.SetActive(true);
        }

        if (emptyLabel != null)
        {
            emptyLabel.enabled = false;
        }
        if (previewImage != null)
        {
            previewImage.enabled = true;
        }
    }

	public void remove() {
	}
}
