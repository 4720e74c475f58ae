/*
 * Tints a sprite from _colorToSet at zero power to its original colour at full power each frame.
 * When water rises above the object, it uses the flooded colour instead.
 */
using UnityEngine;

public class LightColorSetter : MonoBehaviour
{
    [SerializeField] private Color _colorToSet = Color.black;

    [SerializeField] private Color _floodedColor = new Color(0.3f, 0.12f, 0.05f, 1f);
    
    private Color _originalColor;
    
    private LightsManager _lightsManager;
    
    private SpriteRenderer _renderer;

    private WaterLevelSO _waterLevelSO;
    
    void Start()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _originalColor = _renderer.color;
        _lightsManager = GlobalDataContainer.It.LightsManager;
        _waterLevelSO = GlobalDataContainer.It.mainSettings.WaterLevel;
    }

    void Update()
    {
	    // Turns itself off when there is no SpriteRenderer, and the flooded check only runs after
	    // this guard.
	    if (!_renderer)
	    {
		    enabled = false;
		    return;
	    }

	    if (_waterLevelSO.WaterLevel > transform.position.y)
	    {
		    _renderer.color = _floodedColor;
		    return;
	    }
	    if (_lightsManager == null)
	    {
		    return;
	    }
        // For example, 0.25 power gives a colour a quarter of the way from _colorToSet to the
        // original colour.
        _renderer.color = Color.Lerp(_colorToSet, _originalColor, _lightsManager.CurrentPowerPercentage);
    }
}
