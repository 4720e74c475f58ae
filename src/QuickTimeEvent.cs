using System;

/// <summary>
/// A timer that QTEController runs: it calls onTimerEnd each time its time passes, as many times as
/// asked, and is over after the last.
/// </summary>
public class QuickTimeEvent
{
    private int repeatsLeft;
    private readonly float time;
    private readonly Action onTimerEnd;
    private float timer;
    private bool running;

    public QuickTimeEvent(int repeats, float time, Action onTimerEnd)
    {
        repeatsLeft = repeats;
        this.time = time;
        this.onTimerEnd = onTimerEnd;
    }

    public void start()
    {
        timer = 0;
        running = true;
    }

    public void updateEvent(float delta)
    {
        if (!running)
            return;

        timer += delta;
        if (timer >= time)
        {
            onTimerEnd();
            repeatsLeft--;
            timer = 0;
            running = repeatsLeft > 0;
        }
    }

    public bool isOver()
    {
        return repeatsLeft <= 0;
    }

    /// <summary>
    /// Time passed in the current run.
    /// </summary>
    public float getTimer()
    {
        return timer;
    }
}
