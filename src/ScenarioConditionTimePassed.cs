/*
 * Countdown condition. OnEnter loads time into _timeLeft unless it is resuming from a save. Each
 * Update subtracts the game or real time elapsed since the last check. IsCompleted fires once the
 * condition is active and the countdown has reached zero. SetTimePassedFromSaving and
 * GetTimePassed carry the remaining time, not the elapsed time, through saves.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Condition Time Passed", menuName = "Scenario/Condition/Time Passed")]
public class ScenarioConditionTimePassed : ScenarioCondition
{
    public float time;
    public bool unscalledTime = false;

    private float _lastCheckTime;
    [SerializeField] private float _timeLeft;
    public bool _hideTimer = false;

    public override void OnEnter(bool fromSave = false)
    {
        base.OnEnter(false);
        if (!fromSave)
        {
            _timeLeft = time;
        }
        // Resetting the reference time here stops time spent before entry, or before a load, from
        // being subtracted on the first Update.
        _lastCheckTime = GetCurrentTime();
    }

    public override void OnExit()
    {
        base.OnExit();
        // Refilling on exit leaves the countdown at its full length if the condition is entered
        // again.
        _timeLeft = this.time;
    }

    public override void Update()
    {
        base.Update();
        float currentTime = GetCurrentTime();
        // Game-time countdowns skip the subtraction while the time controller is paused.
        // _lastCheckTime still advances, so the paused span is never charged later. Real-time
        // countdowns ignore the pause.
        if (unscalledTime || !GlobalDataContainer.It.timeController.isPaused)
        {
            _timeLeft -= currentTime - _lastCheckTime;
        }
        _lastCheckTime = currentTime;
    }

    private float GetCurrentTime()
    {
        if (!unscalledTime)
        {
            return Time.time;
        }
        else
        {
            return Time.unscaledTime;
        }
    }

    public override string GetElementDescription()
    {
        return string.Format("Wait for {0:0.#} seconds of {1} time", time, unscalledTime ? "real" : "game");
    }

    public override bool IsCompleted()
    {
        return _isActive && _timeLeft <= 0;
    }

    public override string GetProgress()
    {
        if (_hideTimer)
        {
            return string.Empty;
        }
        else
        {
            // The cast truncates the fraction, so 59.9 seconds remaining shows as 0:59.
            return ParseTime((int)_timeLeft);
        }
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds and zero-pads the lower fields. For example,
    /// 3725 gives 1:02:05, and 125 gives 2:05.
    /// </summary>
    private string ParseTime(int seconds)
    {
        int hour = seconds / 3600;
        seconds -= hour * 3600;

        int minutes = seconds / 60;
        seconds -= minutes * 60;
        if (hour > 0)
        {
            return string.Format("{0}:{1}:{2}", hour, (minutes < 10) ? "0" + minutes : minutes.ToString(), (seconds < 10) ? "0" + seconds : seconds.ToString());
        }
        else
        {
            return string.Format("{0}:{1}", minutes, (seconds < 10) ? "0" + seconds : seconds.ToString());
        }
    }


    public override void SetTimePassedFromSaving(float time)
    {
        _timeLeft = time;
    }


    public override float GetTimePassed()
    {
        return _timeLeft;
    }
}
