/*
 * Scales and lowers the transform of the nearest SpriteRenderer, found on this object or a parent,
 * according to the LightsManager power. Start caches that transform's original scale and position,
 * and Update rescales it each frame.
 */
using UnityEngine;

public class LightParentScaleSetter : MonoBehaviour
{
    [SerializeField] private float _yMinValue = 0.2f;
    
    private Vector3 _originalScale = Vector3.zero;
    private Vector3 _originalPosition = Vector3.zero;
    
    private Transform _parent;
    
    private LightsManager _lightsManager;

    private float _minY;

    void Start()
    {
        // GetComponentInParent also checks this object, so a SpriteRenderer here takes precedence
        // over any on a parent.
        _parent = GetComponentInParent<SpriteRenderer>().gameObject.transform;
        
        Debug.LogError("Parent: " + _parent.gameObject.name);
        
        _lightsManager = GlobalDataContainer.It.LightsManager;
        
        _originalScale = _parent.localScale;
        _originalPosition = _parent.localPosition;
        // With the default of 0.2, the parent sits 0.2 units below its original y at zero power.
        _minY = _originalPosition.y - _yMinValue;

        if (!_lightsManager)
        {
            enabled = false;
        }
    }

    void Update()
    {
        // For example, zero power collapses the scale to zero, while full power restores the
        // original scale and position.
        _parent.localScale = _originalScale * _lightsManager.CurrentPowerPercentage;

        var y = Mathf.Lerp(_minY, _originalPosition.y, _lightsManager.CurrentPowerPercentage);
        _parent.localPosition = new Vector3(_originalPosition.x,
            y, _originalPosition.z);
    }
}
