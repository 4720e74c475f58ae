/*
 * Shrinks, lowers and fades a light sprite in step with the LightsManager power level, and hides
 * it while the water level is above it. Start caches the original transform and the shared
 * services, and Update rescales every frame from CurrentPowerPercentage. The public setters change
 * the settings that Start and Update read.
 */
using UnityEngine;

public class LightAnimatorScaleSetter : MonoBehaviour
{
    [SerializeField] private bool _useAlpha;
    [Header("Sprite renderer disabling")]
    [SerializeField] private bool _disableBelowThreshold;
    [SerializeField] private float _disablingThreshold;
    [SerializeField] private float _yMinValue = -1f;
    [SerializeField] private float _newAlpha = 1f;
    [Header("Animations start / stop playing")]
    [SerializeField] private bool _playAnimations;
    
    [Header("Flooding communication SO")] 
    [SerializeField] private WaterLevelSO _waterLevelSO;
    
    private Vector3 _originalScale = Vector3.zero;
    private Vector3 _originalPosition = Vector3.zero;
    
    private LightsManager _lightsManager;

    private float _minY;
    
    private bool _enabled = true;

    private SpriteRenderer _spriteRenderer;
    private Animator _animator;

    /// <summary>
    /// Start reads this value, so it only takes effect if it is set before Start runs.
    /// </summary>
    public void SetYMinValue(float newYMinValue) => _yMinValue = newYMinValue;
    public void SetUseAlpha(bool useAlpha) => _useAlpha = useAlpha;
    /// <summary>
    /// Setting a threshold also turns on the below-threshold behaviour.
    /// </summary>
    public void SetDisablingThreshold(float disablingThreshold)
    {
	    _disablingThreshold = disablingThreshold;
	    _disableBelowThreshold = true;
    }

    public void SetUseAnimations(bool useAnimations) => _playAnimations = useAnimations;

    void Start()
    {
	    _waterLevelSO = GlobalDataContainer.It.mainSettings.WaterLevel;
        _lightsManager = GlobalDataContainer.It.LightsManager;
        
        _originalScale = transform.localScale;
        _originalPosition = transform.localPosition;
        // Position at zero power. With the default of -1, minY lies one unit above the original y,
        // so the light moves up as power drops.
        _minY = _originalPosition.y - _yMinValue;

        // The renderer is fetched only when alpha is used or the threshold is below 100; otherwise
        // _spriteRenderer stays unset.
        if (_useAlpha || (_disablingThreshold < 100f))
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (!_lightsManager)
        {
	        // Without a lights manager the component turns itself off, so Update never reads a
	        // null manager.
	        enabled = false;
        }

        if (_playAnimations)
        {
            _animator = GetComponent<Animator>();
        }
    }

    void Update()
    {
	    if (_waterLevelSO.WaterLevel > transform.position.y)
	    {
		    // The scale.y check makes the collapse run only once, instead of on every flooded
		    // frame.
		    if (transform.localScale.y > 0.0f)
		    {
			    transform.localScale = Vector3.zero;
			    
			    if (_useAlpha)
			    {
				    _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g,
					    _spriteRenderer.color.b, 0);
			    }
		    }
	    }
	    else
	    {
		    // Scale uses the raw percentage, while Mathf.Lerp clamps the value to 0–1 for position
		    // and alpha. For example, 0.5 power gives half scale, the midpoint y and alpha 0.5.
		    transform.localScale = _originalScale * _lightsManager.CurrentPowerPercentage;

		    var y = Mathf.Lerp(_minY, _originalPosition.y, _lightsManager.CurrentPowerPercentage);
		    transform.localPosition = new Vector3(_originalPosition.x,
			    y, _originalPosition.z);
		    
		    if (_useAlpha)
		    {
			    _newAlpha = Mathf.Lerp(0f, 1f, _lightsManager.CurrentPowerPercentage);

			    // Below the threshold, alpha is pinned to 0.001 instead of the interpolated value.
			    if (_newAlpha < _disablingThreshold && _disableBelowThreshold)
			    {
				    _newAlpha = 0.001f;
			    }
			    
			    _spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g,
				    _spriteRenderer.color.b, _newAlpha);
		    }
	    }
    }
}
