/*
 * Pages through a fixed set of artbook sprites one at a time. Open hides the particles and starts
 * at the first sprite, and Close shows the particles again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Artbook : MonoBehaviour
{
    [SerializeField] private MainMenuController _MainMenu;

    [SerializeField] private GameObject _View;

    [Header("Scroll")]
    [SerializeField] private TextMeshProUGUI _PageLabel;
    [SerializeField] private Button _PrevPageButton;
    [SerializeField] private Button _NextPageButton;
    [SerializeField] private Image _Renderer;
    [SerializeField] private Sprite[] _Sprites;
    [SerializeField] private GameObject _Particles;

    private int _Page;

    public void Open()
    {
        _Particles.SetActive(false);
        _View.SetActive(true);
        _Page = 0;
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
        _View.SetActive(false);
        _Particles.SetActive(true);
    }

    public void PrevPage()
    {
        // PrevPage and NextPage do no bounds check themselves; the interactable flags set in
        // Refresh keep button-driven paging inside 0 to Length - 1.
        _Page--;
        Refresh();
    }

    public void NextPage()
    {
        _Page++;
        Refresh();
    }

    public void Refresh()
    {
        _Renderer.sprite = _Sprites[_Page];
        _PrevPageButton.interactable = _Page > 0;
        // With 5 sprites, page 4 shows label 5 and disables Next.
        _NextPageButton.interactable = _Page < _Sprites.Length - 1;
        _PageLabel.text = (_Page + 1).ToString();
    }
}
