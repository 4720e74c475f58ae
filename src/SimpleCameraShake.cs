/*
 * Shakes this transform by moving its local position to a random point within a sphere of radius
 * shakeAmount, at most once per shakeSpeed seconds, until a countdown set by Shake runs out, then
 * holds it at zero. Each tick runs from Unity's FixedUpdate when shakeOnPause is set and from
 * onFixedUpdate otherwise.
 */
using UnityEngine;

public class SimpleCameraShake : BaseObject
{
    // How long the object should shake for.
    [Header("Shaking")]
    public float shakeTime = 2.0f;
    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    public float shakeSpeed = 0.4f;

    private float shakeTimer;
    private float preWarmTimer;
    private bool isShaking;
    /// <summary>
    /// Starts true, so FixedUpdate drives updates until a Shake call sets it.
    /// </summary>
    private bool shakeOnPause = true;

    Transform camTransform;

    public override void init()
    {
        base.init();

        isShaking = false;
        shakeTimer = 0;
        preWarmTimer = 0;
        camTransform = transform;
    }
	
    public void onShakeEvent(EventParams paramsEvent)
    {
        // The event's vector x component carries the duration.
        Shake(paramsEvent.vec3Param.x);
    }

    public void Shake(float duration, bool pauseShake = false)
    {
        isShaking = true;
        // A negative duration falls back to shakeTime; Shake(-1) shakes for 2 seconds by default.
        shakeTimer = duration >= 0 ? duration : shakeTime;
        shakeOnPause = pauseShake;
    }

    void FixedUpdate()
    {
        if (shakeOnPause)
        {
            ShakeUpdate(Time.fixedDeltaTime);
        }
    }

    public override void onFixedUpdate(float fixedDelta)
    {
        base.onFixedUpdate(fixedDelta);

        if (!shakeOnPause)
        {
            ShakeUpdate(fixedDelta);
        }
    }

    private void ShakeUpdate(float fixedDelta)
    {
        if (isShaking)
        {
            preWarmTimer += fixedDelta;

            // Decrease shake timer
            shakeTimer -= fixedDelta;

            // Pre-warm shake
            if (preWarmTimer > shakeSpeed)
            {
                if (camTransform != null)
                {
                    camTransform.localPosition = Random.insideUnitSphere * shakeAmount;
                }

                // With shakeSpeed 0.4 and 0.03 s steps, the jump comes on the 14th step (0.42 s),
                // then the count restarts.
                preWarmTimer = 0.0f;
            }

            // If shake timer is up, stop shaking
            if (shakeTimer < 0)
            {
                // The position is reset to zero on the next idle update, not here.
                isShaking = false;
            }
        }
        else
        {
            shakeTimer = 0;
            preWarmTimer = 0;

            // If no shake, return camera to normal
            if (camTransform == null)
                return;

            camTransform.localPosition = Vector3.zero;
        }
    }
}
