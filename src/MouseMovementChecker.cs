/*
 * Allows hover displays only once the mouse has stayed still. Any frame whose squared mouse delta
 * exceeds 1 clears the flag and restarts the timer. Once the timer passes the hover delay set in
 * the settings, the flag is set again.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.InputSystem;

public class MouseMovementChecker : MonoBehaviour{
    private HellSettings _settings;
    private float _threshold = 1;
    private float _timer = 0;

    void Start(){
        _settings = GlobalDataContainer.It.mainSettings;
    }

    void Update(){

        var mouse = Mouse.current;
        // Squaring the delta avoids a square root; a threshold of 1 matches a movement length of
        // 1.
        var movement = mouse.delta.ReadValue().sqrMagnitude;
        _timer += Time.deltaTime;

        if (movement > _threshold){
            _timer = 0;
            _settings.IsHoverDisplayAllowed = false;
        }
        else{
            
            if (_timer > _settings.HoverDisplayDelay){
                _settings.IsHoverDisplayAllowed = true;
            }
        }

        

    }

}
