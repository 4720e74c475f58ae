/*
 * Keeps a text label hidden until ShowLabel fills it with the current localized text, and
 * HideLabel hides it again.
 */
using TMPro;
using UnityEngine;

public class ExecutionButton : MonoBehaviour
{
  [SerializeField]
  private TextMeshProUGUI _label = default;
  [SerializeField]
  private ObjectLocalizedText _localizedText = default;

  private void Awake()
  {
    _label.gameObject.SetActive(false);
    _localizedText.updateText();
  }

  public void ShowLabel()
  {
    _label.text = _localizedText.getText();
    _label.gameObject.SetActive(true);
  }

  public void HideLabel()
  {
    _label.gameObject.SetActive(false);
  }
}
