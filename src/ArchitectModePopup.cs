/*
 * Shows a paged grid of map entries, six per page, plus a prize panel whose progress is the number
 * of completed sandbox random maps. Open subscribes to the UI scroll wheel, counts that progress
 * and calls Refresh. Refresh redraws the buttons, page label, slots, prize sprite and headers from
 * _Page, _PrizeProgress and _PrizeActive. Scroll input goes to the page buttons, throttled by a
 * timer that Update counts down. Close removes the scroll handler and hands control back to the
 * main menu.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class ArchitectModePopup : MonoBehaviour
{
    [SerializeField] private MainMenuController _MainMenu;
    [SerializeField] private Artbook _Artbook;

    [SerializeField] private GameObject _View;
    /// <summary>
    /// Slot i on page p shows map p * 6 + i, and the page stride stays six whatever this array's
    /// length.
    /// </summary>
    [SerializeField] private ArchitectModeItem[] _Items;
    [SerializeField] private GameObject _ItemsView;

    [SerializeField] private GameObject _PrizeView;

    [Header("Scroll")]
    [SerializeField] private TextMeshProUGUI _PageLabel;
    [SerializeField] private Button _PrevPageButton;
    [SerializeField] private Button _NextPageButton;

    [SerializeField] private Image _PrizeRenderer;
    /// <summary>
    /// Indexed directly by _PrizeProgress; reaching the last index counts as the prize being ready.
    /// </summary>
    [SerializeField] private Sprite[] _PrizeProgressSprites;

    [SerializeField] private Button _TakePrizeButton;
    [SerializeField] private Button _BackFromPrizeButton;
    [SerializeField] private Sprite[] _MapPreviews;
    [SerializeField] private ObjectLocalizedText[] _MapNames;

    [SerializeField] private GameObject _HeaderLabelNotFinished;
    [SerializeField] private GameObject _HeaderLabelFinished;

    private int _Page;
    private int _PrizeProgress;
    private bool _PrizeActive;
    public InputSystem inputSystem;

    /// <summary>
    /// Seconds left before the wheel may turn another page; each accepted step sets it to 0.3, and
    /// Update lowers it by the frame time.
    /// </summary>
    private float scrollLockTime;

    public void Open()
    {
        inputSystem.init();
        inputSystem.enableSystem();
        inputSystem.Input.UI.ScrollWheel.performed += OnScrollWheel;

        _View.SetActive(true);
        _Page = 0;
        _PrizeProgress = 0;
        var maps_infos = _MainMenu.sandboxRandomMapLoader.MapsHolder.SandboxRandomMaps;
        // Each completed sandbox map, looked up by its map asset name, moves the prize one sprite
        // step.
        for (int i = 0; i < maps_infos.Count; i++)
        {
            if (HellProgressHighscore.IsCompleted(maps_infos[i].map.name))
            {
                _PrizeProgress++;
            }
        }
        Refresh();
    }

    public bool IsVisible
    {
        get
        {
            return _View.activeInHierarchy;
        }
    }

    public void Close()
    {
        inputSystem.Input.UI.ScrollWheel.performed -= OnScrollWheel;
        _MainMenu.startNewGame();
        _View.SetActive(false);
    }

    void OnDisable()
    {
        // Removes the scroll handler on disable as well, so a popup hidden without Close stops
        // paging; the checks let this run when no input wrapper is set.
        if (inputSystem != null && inputSystem.Input != null)
            inputSystem.Input.UI.ScrollWheel.performed -= OnScrollWheel;
    }

    private void OnScrollWheel(InputAction.CallbackContext ctx)
    {
        if (scrollLockTime < 0.0f)
        {
            var scroll = ctx.ReadValue<Vector2>().y;
            // Positive y pages back and zero or negative pages forward. Invoking the button's
            // onClick does what a click would, and the interactable check stops paging at the
            // first and last page.
            if (scroll > 0)
            {
                if (_PrevPageButton.isActiveAndEnabled && _PrevPageButton.interactable)
                    _PrevPageButton.onClick?.Invoke();
            }
            else
            {
                if (_NextPageButton.isActiveAndEnabled && _NextPageButton.interactable)
                    _NextPageButton.onClick?.Invoke();
            }
            scrollLockTime = 0.3f;
        }
    }

    public void PrevPage()
    {
        if (_Page == 0)
        {
            return;
        }
        _Page--;
        Refresh();
    }

    public void NextPage()
    {
        // The page limit is maps / 6 with integer division; in prize mode it is 1, giving prize
        // pages 0 and 1.
        int pagesCount = _PrizeActive ? 1 : _MainMenu.ArchitectModeMaps.Count / 6;
        if (_Page < pagesCount)
        {
            _Page++;
            Refresh();
        }
    }

    public void Refresh()
    {
        int pagesCount = _PrizeActive ? 1 : _MainMenu.ArchitectModeMaps.Count / 6;
        _PrevPageButton.interactable = _Page > 0;
        // With 14 maps, pagesCount is 2, so pages 0 to 2 exist; page 2 fills slots 0 and 1 with
        // maps 12 and 13 and hides the rest.
        _NextPageButton.interactable = _Page < pagesCount;
        _PageLabel.text = (_Page + 1).ToString();
        for (int i = 0; i < _Items.Length; i++)
        {
            int index = _Page * 6 + i;
            if (index >= _MainMenu.ArchitectModeMaps.Count)
            {
                _Items[i].gameObject.SetActive(false);
            }
            else
            {
                _Items[i].gameObject.SetActive(true);
                int id = _MainMenu.gameSettings.language.selectedLanguage;
                // Names and previews are indexed by absolute map index, so each array needs an
                // entry for every map in ArchitectModeMaps.
                ObjectLocalizedText text = _MapNames[index];
                text.updateText();
                _Items[i].Init(text.getText(id), _MainMenu, _MapPreviews[index], index);
            }
        }

        _PrizeRenderer.sprite = _PrizeProgressSprites[_PrizeProgress];
        // With five progress sprites the prize is ready at progress 4, which enables the
        // take-prize button and swaps the header.
        bool prizeReady = _PrizeProgress == (_PrizeProgressSprites.Length - 1);

        if (_PrizeActive)
        {
            _ItemsView.SetActive(false);
            _PrizeView.SetActive(true);
            _TakePrizeButton.gameObject.SetActive(false);
            _BackFromPrizeButton.gameObject.SetActive(true);

            // Every prize child is hidden, then only the one matching _Page is shown, so each
            // prize page maps to one child.
            for (int i = 0; i < _PrizeView.transform.childCount; i++)
            {
                _PrizeView.transform.GetChild(i).gameObject.SetActive(false);
            }
            _PrizeView.transform.GetChild(_Page).gameObject.SetActive(true);
        }
        else
        {
            _ItemsView.SetActive(true);
            _PrizeView.SetActive(false);
            _BackFromPrizeButton.gameObject.SetActive(false);
            _TakePrizeButton.gameObject.SetActive(true);
            _TakePrizeButton.interactable = prizeReady;
        }

        if (prizeReady)
        {
            _HeaderLabelNotFinished.SetActive(false);
            _HeaderLabelFinished.SetActive(true);
        }
        else
        {
            _HeaderLabelNotFinished.SetActive(true);
            _HeaderLabelFinished.SetActive(false);
        }
    }

    private void Update()
    {
        scrollLockTime -= Time.deltaTime;
        // With the recording-only options on, arrow keys shift prize progress by one, clamped into
        // the sprite range so Refresh never indexes outside _PrizeProgressSprites.
        if (!_MainMenu.hellSettings.RecordOnlyOptionsOn)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            _PrizeProgress--;
            _PrizeProgress = Mathf.Clamp(_PrizeProgress, 0, _PrizeProgressSprites.Length - 1);
            Refresh();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            _PrizeProgress++;
            _PrizeProgress = Mathf.Clamp(_PrizeProgress, 0, _PrizeProgressSprites.Length - 1);
            Refresh();
        }
    }

    public void TakePrizeClickHandler()
    {
        // Prize mode restarts paging at 0 because prize pages are counted separately from map
        // pages.
        _Page = 0;
        _PrizeActive = true;
        Refresh();
    }

    public void BackFromPrizeClickHandler()
    {
        _Page = 0;
        _PrizeActive = false;
        Refresh();
    }

    public void PrizeWatchVideoClickHandler()
    {
        Debug.Log("PrizeWatchVideoClickHandler");
        SceneManager.LoadScene("PrizeVideo");
    }

    public void PrizeArtbookClickHandler()
    {
        Debug.Log("PrizeArtbookClickHandler");
        _Artbook.Open();
    }
}
