/*
 * Scales a main 2D light and a set of registered lights as percentages of their original
 * intensities, where 100 means original, driven by coroutines. SetLightsTo waits an initial delay,
 * then sets or fades to the target percentage; given a positive duration, it later fades back to
 * 100. BlinkLights instead loops between a random dimmed power and 100. The main light and the
 * other lights are handled separately according to LightTypes, and progress is reported as a
 * percentage through the static OnLightPowerChanged. Save and Load carry the target power and
 * blink settings, and Load applies them at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class LightsManager : MonoBehaviour
{
    [SerializeField] private Light2D _mainLight;
    [SerializeField] private List<Light2D> _lights = new List<Light2D>();
    /// <summary>
    /// Intensity each light had when registered, or in Awake for the main light; all percentage
    /// math scales from these values.
    /// </summary>
    private Dictionary<Light2D, float> _lightsOriginalPowers = new Dictionary<Light2D, float>();
    /// <summary>
    /// Start points for fades: StoreLightsCurrentPower snapshots live intensities here before each
    /// lerp, and RegisterLight seeds an entry scaled by _currentPower.
    /// </summary>
    private Dictionary<Light2D, float> _lightsCurrentPowers = new Dictionary<Light2D, float>();

    /// <summary>
    /// Handles kept so StopRoutines can cancel a pending delay, fade, return-to-normal or blink
    /// before a new request starts.
    /// </summary>
    private Coroutine _disablingRoutine;
    private Coroutine _lerpRoutine;
    private Coroutine _delayRoutine;
    private Coroutine _blinkingRoutine;

    private float _targetPower = 100f;
    /// <summary>
    /// _currentPower moves only in the other-lights branches (and on an instant return to normal),
    /// and it is the value reported during fades.
    /// </summary>
    private float _currentPower = 100f;
    private float _previousTargetPower = 100f;
    
    private float _durationOfEffect;
    private float _lerpDuration;
    private float _initialDelay;
    private LightTypes _targetLightTypes;

    /// <summary>
    /// Static, so subscribers hear every LightsManager instance; the argument is on the
    /// 100-means-original scale, not an intensity.
    /// </summary>
    public static System.Action<float> OnLightPowerChanged;

    public bool IsDecorationPink;

    // Blinking fields...
    public Vector2 _blinkPower;
    /// <summary>
    /// Each blink Vector2, including _blinkPower above, is an (x, y) range sampled by
    /// GetRandomizedFrom; _blinkPower is a percentage and the other three are seconds.
    /// </summary>
    public Vector2 _blinkDuration;
    public Vector2 _blinkInterval;
    public Vector2 _blinkLerpSpeed;
    /// <summary>
    /// _isBlinking is the loop condition of BlinkingRoutine; _blinkingNow alternates each cycle and
    /// picks the next target and wait.
    /// </summary>
    [SerializeField] private bool _isBlinking;
    [SerializeField] private bool _blinkingNow;

    public bool IsBlinking => _isBlinking;
    /// <summary>
    /// Percentages as fractions, e.g. a target of 40 gives 0.4.
    /// </summary>
    public float TargetPowerPercentage => _targetPower / 100f;
    public float CurrentPowerPercentage => _currentPower / 100f;

    /// <summary>
    /// The light's present intensity becomes its 100% reference. The light itself is not changed;
    /// its current-power entry is scaled, e.g. intensity 2 at _currentPower 50 stores 1.
    /// Registering twice adds a second list entry while the dictionaries keep one.
    /// </summary>
    public void RegisterLight(Light2D lightToRegister)
    {
        _lights.Add(lightToRegister);
        _lightsOriginalPowers[lightToRegister] = lightToRegister.intensity;
        _lightsCurrentPowers[lightToRegister] = lightToRegister.intensity * _currentPower / 100f;
    }

    public void UnregisterLight(Light2D lightToUnregister)
    {
        _lights.Remove(lightToUnregister);
        _lightsOriginalPowers.Remove(lightToUnregister);
        _lightsCurrentPowers.Remove(lightToUnregister);
    }

    /// <summary>
    /// Original intensity times target percentage, e.g. 3 at target 40 gives 1.2; an unregistered
    /// light throws from the dictionary lookup.
    /// </summary>
    public float CalculateIntensity(Light2D light2D)
    {
        return _lightsOriginalPowers[light2D] * _targetPower / 100f;
    }

    /// <summary>
    /// Only the main light's original intensity is recorded here, so other lights need
    /// RegisterLight before the loops look them up.
    /// </summary>
    private void Awake()
    {
        _targetPower = 100f;
        _lights.Add(_mainLight);
        _lightsOriginalPowers.Add(_mainLight, _mainLight.intensity);
    }

    /// <summary>
    /// Cancels every running effect, blinking included, then stores the request. Example:
    /// SetLightsTo(2, 30, 5, Every, 1) waits 1 s, fades all lights to 30% over 2 s, holds 5 s, then
    /// fades back to 100% over 2 s.
    /// </summary>
    public void SetLightsTo(float lerpDuration, float lightsPowerPercentage, float duration, LightTypes lightType, float initialDelay)
    {
        StopRoutines();

        // The old target becomes the starting percentage for the other-lights fade in
        // LerpOtherLights.
        _previousTargetPower = _targetPower;
        _targetPower = lightsPowerPercentage;
        _durationOfEffect = duration;
        _lerpDuration = lerpDuration;
        _targetLightTypes = lightType;
        _initialDelay = initialDelay;

        // Cleared even when no blink coroutine handle exists, since StopRoutines clears it only
        // alongside a live handle.
        _isBlinking = false;
        
        _delayRoutine = StartCoroutine(StartLightDelayedRoutine());
    }

    /// <summary>
    /// Only stores the ranges; blinking starts with BlinkLights(true). It overwrites
    /// _targetLightTypes, which SetLightsNow and the blink loop read.
    /// </summary>
    public void SetBlinkingParams(Vector2 blinkPower, Vector2 blinkDuration, Vector2 blinkInterval,
        Vector2 blinkLerpSpeed, LightTypes affectedLights)
    {
        _blinkPower = blinkPower;
        _blinkDuration = blinkDuration;
        _blinkInterval = blinkInterval;
        _blinkLerpSpeed = blinkLerpSpeed;
        _targetLightTypes = affectedLights;
    }

    /// <summary>
    /// Blinking runs until BlinkLights(false) or StopRoutines clears _isBlinking.
    /// </summary>
    public void BlinkLights(bool active)
    {
        // Only the previous blink coroutine is stopped here; delay, fade and return-to-normal
        // coroutines keep running.
        if (_blinkingRoutine != null)
        {
            StopCoroutine(_blinkingRoutine);
        }

        _previousTargetPower = _targetPower;
        _isBlinking = active;
        if (!active) return;
        _blinkingRoutine = StartCoroutine(BlinkingRoutine());
    }

    private IEnumerator StartLightDelayedRoutine()
    {
        yield return new WaitForSeconds(_initialDelay);
        SetLights();
    }

    private void SetLights()
    {
        // A duration of exactly zero applies the target at once and schedules the return here;
        // otherwise the fade coroutine schedules the return when it ends.
        if (_lerpDuration == 0) // Set instantly
        {
            SetLightsNow();
            SetStoppingRoutine(_targetLightTypes);
        }
        else
        {
            _lerpRoutine = StartCoroutine(SetLightsOverTime(_targetLightTypes));
        }
    }

    /// <summary>
    /// Applies _targetPower instantly to the lights chosen by _targetLightTypes and reports it; for
    /// Global alone _currentPower is left as it was.
    /// </summary>
    private void SetLightsNow()
    {
        if (_targetLightTypes == LightTypes.Global || _targetLightTypes == LightTypes.Every)
        {
            _mainLight.intensity = _lightsOriginalPowers[_mainLight] * _targetPower / 100f;
        }
        
        if (_targetLightTypes == LightTypes.OtherLights || _targetLightTypes == LightTypes.Every)
        {
            _currentPower = _targetPower;
            foreach (Light2D light2D in _lights)
            {
                // The main light is also in _lights, so it is skipped by reference to keep Global
                // and OtherLights independent.
                if (light2D == _mainLight) continue;
                light2D.intensity = _lightsOriginalPowers[light2D] * _targetPower / 100f;
            }
        }
        
        OnLightPowerChanged?.Invoke(_targetPower);
    }

    private void SetStoppingRoutine(LightTypes lightType)
    {
        // A zero or negative duration leaves the effect in place until the next request.
        if (_durationOfEffect > 0f)
        {
            _disablingRoutine = StartCoroutine(SetLightsToNormalPower(lightType));
        }
    }

    /// <summary>
    /// Intensities stay wherever the stopped coroutine left them; the next fade snapshots them as
    /// its start.
    /// </summary>
    private void StopRoutines()
    {
        if (_disablingRoutine != null)
        {
            StopCoroutine(_disablingRoutine);
        }

        if (_lerpRoutine != null)
        {
            StopCoroutine(_lerpRoutine);
        }

        if (_delayRoutine != null)
        {
            StopCoroutine(_delayRoutine);
        }

        if (_blinkingRoutine != null)
        {
            Debug.Log($"Stopping blinking routine");
            _isBlinking = false;
            StopCoroutine(_blinkingRoutine);
        }
    }
    
    /// <summary>
    /// Each cycle picks a target, waits, flips _blinkingNow, then moves the lights. Starting with
    /// false: the target is a random _blinkPower value, lights stay put for an interval wait, then
    /// fade down; next cycle the target is 100, lights stay dim for a duration wait, then fade
    /// back. Example: range (20, 40) may give 31, so lights drop to 31% then return to 100%.
    /// </summary>
    private IEnumerator BlinkingRoutine()
    {
        _blinkingNow = false;
        while (_isBlinking)
        {
            CalculateLightPower();
            
            if (!_blinkingNow)
                yield return new WaitForSeconds(GetRandomizedFrom(_blinkInterval));
            else
                yield return new WaitForSeconds(GetRandomizedFrom(_blinkDuration));

            _blinkingNow = !_blinkingNow;
            
            // In case with no lerp duration, we just set all lights to target power now 
            if(_blinkLerpSpeed.x == 0 && _blinkLerpSpeed.y == 0)
            {
                SetLightsNow();
            }
            else
            {
                // Snapshot so each light fades from its present intensity rather than its original
                // one.
                StoreLightsCurrentPower();
                float lerpDuration = GetRandomizedFrom(_blinkLerpSpeed);
                float lastCheckTime = 0f;
                for (float timer = 0; timer < lerpDuration; timer += Time.deltaTime)
                {
                    // While paused, the timer steps back a frame, clamped at zero, so the fade
                    // roughly holds; the body then still runs once more before the next yield.
                    if (GlobalDataContainer.It.timeController.isPaused)
                    {
                        timer = Mathf.Max(0f, timer -= Time.deltaTime);
                        yield return null;
                    }
                    
                    var normalizedTime = timer / lerpDuration;
                    if (_targetLightTypes == LightTypes.Global || _targetLightTypes == LightTypes.Every)
                    {
                        LerpMainLight(_targetPower, normalizedTime);
                    }
        
                    if (_targetLightTypes == LightTypes.OtherLights || _targetLightTypes == LightTypes.Every)
                    {
                        LerpOtherLights(_targetPower, normalizedTime);
                    }

                    // Reports at most about every 0.1 s and not in the last 0.05 s; e.g. a 1 s
                    // fade reports near 0.1, 0.2 … 0.9, then once after the loop.
                    if (timer - lastCheckTime > 0.1f)
                    {
                        if (lerpDuration - timer > 0.05f)
                        {
                            OnLightPowerChanged?.Invoke(_currentPower);
                            lastCheckTime = timer;
                        }
                    }
                    
                    yield return null;
                }
                
                OnLightPowerChanged?.Invoke(_currentPower);
            }

            // The reached target becomes the start percentage of the next other-lights fade.
            _previousTargetPower = _targetPower;
        }

        // Reached only when the loop ends on its own; StopCoroutine leaves the handle set.
        _blinkingRoutine = null;
    }

    /// <summary>
    /// The phase just finished decides the next target: after the full-power phase a random dim
    /// value, after the dim phase 100.
    /// </summary>
    private void CalculateLightPower()
    {
        if (_blinkingNow)
        {
            _targetPower = 100f;
            return;
        }

        _targetPower = GetRandomizedFrom(_blinkPower);
    }

    /// <summary>
    /// Float Random.Range includes both ends; equal x and y give that fixed value.
    /// </summary>
    private float GetRandomizedFrom(Vector2 sourceVector)
    {
        return Random.Range(sourceVector.x, sourceVector.y); 
    }

    /// <summary>
    /// After the hold time, fades lights back to their original intensities from a fresh snapshot,
    /// so a partial value left by an interrupted fade becomes the start.
    /// </summary>
    private IEnumerator SetLightsToNormalPower(LightTypes lightType)
    {
        yield return new WaitForSeconds(_durationOfEffect);
        _targetPower = 100f;
        if (Mathf.Approximately(_lerpDuration, 0f))  // Set instantly
        {
            // Set to 100 whatever lightType is, unlike the fade branch, which moves it only for
            // other lights.
            _currentPower = 100f;
            SetLightsToNormalNow(lightType);
            OnLightPowerChanged?.Invoke(_targetPower);
        }
        else
        {
            StoreLightsCurrentPower();
            float startPower = _currentPower;
            for (float timer = 0; timer < _lerpDuration; timer += Time.deltaTime)
            {
                float normalizedTime = timer / _lerpDuration;
                if (lightType == LightTypes.Global || lightType == LightTypes.Every)
                {
                    float targetIntensity = Mathf.Lerp(_lightsCurrentPowers[_mainLight], _lightsOriginalPowers[_mainLight], normalizedTime);
                    _mainLight.intensity = targetIntensity;
                }

                if (lightType == LightTypes.OtherLights || lightType == LightTypes.Every)
                {
                    // The reported percentage fades from the value held when the return began;
                    // intensities fade from their own snapshots.
                    _currentPower = Mathf.Lerp(startPower, _targetPower, normalizedTime);
                    foreach (Light2D light2D in _lights)
                    {
                        if (light2D == _mainLight) continue;
                        float targetIntensity = Mathf.Lerp(_lightsCurrentPowers[light2D], _lightsOriginalPowers[light2D], normalizedTime);
                        light2D.intensity = targetIntensity;
                    }
                }
                OnLightPowerChanged?.Invoke(_currentPower);
                yield return null;
            }
        }

        _disablingRoutine = null;
    }

    private void SetLightsToNormalNow(LightTypes lightType)
    {
        if (lightType == LightTypes.Global || lightType == LightTypes.Every)
        {
            _mainLight.intensity = _lightsOriginalPowers[_mainLight];
        }
        
        if (lightType == LightTypes.OtherLights || lightType == LightTypes.Every)
        {
            foreach (Light2D light2D in _lights)
            {
                if (light2D == _mainLight) continue;
                light2D.intensity = _lightsOriginalPowers[light2D];
            }
        }
    }

    /// <summary>
    /// Fades toward _targetPower for _lerpDuration seconds and reports every frame, unlike the
    /// throttled reports in BlinkingRoutine.
    /// </summary>
    private IEnumerator SetLightsOverTime(LightTypes lightType)
    {
        StoreLightsCurrentPower();
        for (float timer = 0; timer < _lerpDuration; timer += Time.deltaTime)
        {
            var normalizedTime = timer / _lerpDuration;
            if (lightType == LightTypes.Global || lightType == LightTypes.Every)
            {
                LerpMainLight(_targetPower, normalizedTime);
            }
        
            if (lightType == LightTypes.OtherLights || lightType == LightTypes.Every)
            {
                LerpOtherLights(_targetPower, normalizedTime);
            }
            OnLightPowerChanged?.Invoke(_currentPower);

            yield return null;
        }

        _lerpRoutine = null;
        // The hold time counts from the end of the fade, not from its start.
        if (_durationOfEffect > 0f)
        {
            SetStoppingRoutine(lightType);
        }
    }

    /// <summary>
    /// Each light goes from its snapshot to original × targetPower / 100; e.g. original 2, snapshot
    /// 2, target 50 gives 1.5 at t = 0.5. _currentPower fades between percentages from
    /// _previousTargetPower instead of being read back from the lights.
    /// </summary>
    private void LerpOtherLights(float targetPower, float normalizedTime)
    {
        _currentPower = Mathf.Lerp(_previousTargetPower, targetPower, normalizedTime);
        foreach (Light2D light2D in _lights)
        {
            if (light2D == _mainLight) continue;
            
            var originalIntensity = _lightsOriginalPowers[light2D];
            var newTargetPower = originalIntensity * targetPower/ 100f;
            float targetIntensity = Mathf.Lerp(_lightsCurrentPowers[light2D], newTargetPower, normalizedTime);
            light2D.intensity = targetIntensity;
        }
    }

    /// <summary>
    /// Same math for the main light alone; it never touches _currentPower.
    /// </summary>
    private void LerpMainLight(float targetPower, float normalizedTime)
    {
        float originalIntensity = _lightsOriginalPowers[_mainLight];
        var newTargetPower = originalIntensity * targetPower / 100f;
        float targetIntensity = Mathf.Lerp(_lightsCurrentPowers[_mainLight], newTargetPower, normalizedTime);
        _mainLight.intensity = targetIntensity;
    }

    /// <summary>
    /// Includes the main light, since Awake put it in _lights.
    /// </summary>
    private void StoreLightsCurrentPower()
    {
        foreach (Light2D light2D in _lights)
        {
            _lightsCurrentPowers[light2D] = light2D.intensity;
        }
    }

    /// <summary>
    /// Stores the target, not the current power, so a save mid-fade records where the lights were
    /// heading; affected light types, delays, fade progress and pending returns are not saved.
    /// </summary>
    public LightsInfo Save()
    {
        return new LightsInfo
        {
            IsBlinking = IsBlinking,
            IsBlinkingNow = _blinkingNow,
            LightPower = _targetPower,
            
            BlinkPower = _blinkPower.ToSerializable(),
            BlinkDuration = _blinkDuration.ToSerializable(),
            BlinkInterval = _blinkInterval.ToSerializable(),
            BlinkLerpSpeed = _blinkLerpSpeed.ToSerializable(),

            IsDecorationPink = IsDecorationPink
        };
    }

    /// <summary>
    /// Applies the saved power at once with whatever _targetLightTypes already holds. A resumed
    /// blink restarts from its first phase, since BlinkingRoutine resets _blinkingNow.
    /// </summary>
    public void Load(LightsInfo info)
    {
        _targetPower = info.LightPower;
        _currentPower = info.LightPower;

       
        _isBlinking = info.IsBlinking;
        _blinkingNow = info.IsBlinkingNow;
        _blinkPower = info.BlinkPower.ToVector2();
        _blinkDuration = info.BlinkDuration.ToVector2();
        _blinkInterval = info.BlinkInterval.ToVector2();
        _blinkLerpSpeed = info.BlinkLerpSpeed.ToVector2();
        
        SetLightsNow();
        if (_isBlinking)
        {
            _blinkingRoutine = StartCoroutine(BlinkingRoutine());
        }
        OnLightPowerChanged?.Invoke(_currentPower);

        IsDecorationPink = info.IsDecorationPink;
        // Scene pink decorations are found and faded only when the flag is set; a false flag
        // leaves them unchanged.
        if (IsDecorationPink)
        {
            var pinkDecorations = FindObjectsOfType<PinkDecoration>();
            foreach (var pink in pinkDecorations)
            {
                pink.FadeToPink(0.01f);
            }
        }
    }
}
