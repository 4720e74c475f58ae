/*
 * Installs light helpers on a construction and then removes itself: shortly after Awake it adds a
 * configured LightAnimatorScaleSetter to the nearest SpriteRenderer object up the hierarchy, adds
 * a LightColorSetter to the ConstructionObject's object, and destroys its own GameObject.
 */
using UnityEngine;

public class LightScaleSetterAdder : MonoBehaviour
{
    [SerializeField]
    private bool _useAlpha = false;
    [Header("Disable below")]
    [SerializeField]
    private bool _disableBelow = false;
    [SerializeField]
    private float _yMinValue = 0.2f;
    [SerializeField]
    private float _disablingThreshold = 0.3f;
    
    private void Awake()
    {
        // Invoked by method name, so renaming SetupComponents stops it silently.
        Invoke("SetupComponents", 0.1f);
    }
    private void SetupComponents()
    {
        var spriteRenderer = transform.GetComponentInParent<SpriteRenderer>();
        var gameObjectWithScale = spriteRenderer.gameObject;
        var scaleControl = gameObjectWithScale.AddComponent(typeof(LightAnimatorScaleSetter)) as LightAnimatorScaleSetter;
        scaleControl.SetYMinValue(_yMinValue);
        scaleControl.SetUseAlpha(_useAlpha);
        // Without _disableBelow the threshold is never passed on.
        if (_disableBelow)
        {
            scaleControl.SetDisablingThreshold(_disablingThreshold);
        }
        var gameObjectWithConstructionController = GetComponentInParent<ConstructionObject>().gameObject;
        gameObjectWithConstructionController.AddComponent(typeof(LightColorSetter));
        Destroy(gameObject, 0.1f);
    }
}
