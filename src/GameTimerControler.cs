/*
 * Controls game speed and pause. It keeps Time.timeScale, DOTween's time scale and the audio pitch
 * in step. lastGameSpeed records the most recent play speed so that returning to PLAY can restore
 * it. The player button handlers are blocked while the artifacts controller disables time changes.
 * After LockPause, the state changes, the unpause handler and the play, forward and fast-forward
 * handlers all return early.
 */
using System;
using UnityEngine;

public class GameTimerControler : BaseObject
{
    public enum GameTimerState
    {
        PLAY,
        PAUSE,
        FORWARD,
        FASTFORWARD
    }
    public GameTimerState currentState;
    public GameTimerState lastGameSpeed;
    public GameSystem gameSystem;
    public GameTimeControllerUI uiControl;
    private HellSettings settings;

    /// <summary>
    /// Starts as an empty delegate so that it can be invoked without a null check.
    /// </summary>
    public System.Action<bool> OnPauseChanged = (bool state) => { };
    public bool isPaused { get; private set; }

    private bool _isPauseLocked;

    /// <summary>
    /// While the pause is locked, the whole state change is ignored, including the base handling.
    /// </summary>
    public override void onChangeState(GameSystem.GameState newState)
    {
        if (_isPauseLocked)
        {
            return;
        }

        base.onChangeState(newState);
        if (newState == GameSystem.GameState.IDLE)
        {
            GlobalDataContainer.It.audioManager.pauseAllAudioSources();
        }
        else if (newState == GameSystem.GameState.PLAY)
        {
            GlobalDataContainer.It.audioManager.unPauseAllAudioSources();
            unpauseSpeed();
        }

        // isPaused is true only for PAUSE; IDLE counts as not paused.
        isPaused = newState == GameSystem.GameState.PAUSE;
        OnPauseChanged(isPaused);
    }

    /// <summary>
    /// Switches from the current speed to one of the other two, chosen at random with roughly even
    /// odds. Time.timeScale is compared for exact equality, so a scale that matches none of the
    /// three settings leaves the speed as it is. Needs settings, which init sets.
    /// </summary>
    public void changeSpeed() {
        if (_isPauseLocked)
        {
            return;
        }

        if (Time.timeScale == settings.normalSpeed)
        {
            if (UnityEngine.Random.Range(0f, 10f) <= 5)
            {
                setForwardSpeed();
            }
            else {
                setForward2XSpeed();
            }
        }
        else if (Time.timeScale == settings.forwardSpeed)
        {
            if (UnityEngine.Random.Range(0f, 10f) <= 5)
            {
                setNormalSpeed();
            }
            else
            {
                setForward2XSpeed();
            }
        }
        else if (Time.timeScale == settings.forwardX2Speed)
        {
            if (UnityEngine.Random.Range(0f, 10f) <= 5)
            {
                setNormalSpeed();
            }
            else
            {
                setForwardSpeed();
            }
        }
    }

   

    /// <summary>
    /// Each speed setter also records lastGameSpeed, which unpauseSpeed reads.
    /// </summary>
    private void setNormalSpeed() {
        DG.Tweening.DOTween.timeScale = 1;
        lastGameSpeed = GameTimerState.PLAY;
        Time.timeScale = settings.normalSpeed;
        GlobalDataContainer.It.audioManager.changeAllAudioSourcePitchForTimeScale(settings.normalSpeed);
    }
    private void setForwardSpeed() {
        DG.Tweening.DOTween.timeScale = 0.5f;
        lastGameSpeed = GameTimerState.FORWARD;
        Time.timeScale = settings.forwardSpeed;
        GlobalDataContainer.It.audioManager.changeAllAudioSourcePitchForTimeScale(settings.forwardSpeed);
    }
    private void setForward2XSpeed() {
        DG.Tweening.DOTween.timeScale = 0.33f;
        lastGameSpeed = GameTimerState.FASTFORWARD;
        Time.timeScale = settings.forwardX2Speed;
        GlobalDataContainer.It.audioManager.changeAllAudioSourcePitchForTimeScale(settings.forwardX2Speed);
    }

    /// <summary>
    /// The speed setters only ever store PLAY, FORWARD or FASTFORWARD, so these three cases cover
    /// each value they record.
    /// </summary>
    private void unpauseSpeed()
    {
        switch (lastGameSpeed)
        {
            case GameTimerState.PLAY:
                setNormalSpeed();break;
            case GameTimerState.FORWARD:
                setForwardSpeed();break;
            case GameTimerState.FASTFORWARD:
                setForward2XSpeed();break;
        }
    }

    public override void init()
    {
        base.init();
        // settings is read after the UI is set, so the speed setters can only work once init has
        // finished.
        currentState = GameTimerState.PLAY;
        uiControl.setState(GameTimerState.PLAY);
        settings = GlobalDataContainer.It.mainSettings;
    }

    public virtual void onPlayPressed() {
        if (_isPauseLocked)
        {
            return;
        }

        if (!GlobalDataContainer.It.ArtifactsController.DisableChangeTimeByPlayer)
        {
            uiControl.setState(GameTimerState.PLAY);
            gameSystem.changeState(GameSystem.GameState.PLAY);
            setNormalSpeed();
        }
    }
    /// <summary>
    /// Not guarded by the lock, so LockPause can still pause through it.
    /// </summary>
    public virtual void onPauseEnabled()
    {
        uiControl.setState(GameTimerState.PAUSE);
        gameSystem.changeState(GameSystem.GameState.PAUSE);
    }
    /// <summary>
    /// Sets the UI to the remembered speed and requests PLAY, but calls no speed setter, unlike
    /// onPlayPressed.
    /// </summary>
    public virtual void onPauseDisabled()
    {
        if (_isPauseLocked)
        {
            return;
        }

        uiControl.setState(lastGameSpeed);
        gameSystem.changeState(GameSystem.GameState.PLAY);
    }

    public virtual void onForwardPressed()
    {
        if (_isPauseLocked)
        {
            return;
        }

        if (!GlobalDataContainer.It.ArtifactsController.DisableChangeTimeByPlayer)
        {
            uiControl.setState(GameTimerState.FORWARD);
            gameSystem.changeState(GameSystem.GameState.PLAY);
            setForwardSpeed();
        }
    }
    public virtual void onFastForwardPressed()
    {
        if (_isPauseLocked)
        {
            return;
        }

        if (!GlobalDataContainer.It.ArtifactsController.DisableChangeTimeByPlayer)
        {
            uiControl.setState(GameTimerState.FASTFORWARD);
            gameSystem.changeState(GameSystem.GameState.PLAY);
            setForward2XSpeed();
        }
    }
    
    public void SetPause()
    {
        onPauseEnabled();
    }

    /// <summary>
    /// Pauses first and only then sets the lock.
    /// </summary>
    public void LockPause()
    {
        onPauseEnabled();
        _isPauseLocked = true;
    }
}
