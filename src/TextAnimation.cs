using DG.Tweening;

/// <summary>
/// Base of the tweens a floating text plays when shown: each run lasts 1 / speed seconds and
/// repeats as SetLoops says.
/// </summary>
public abstract class TextAnimation
{
    protected float _animationSpeed = 1f;
    protected int loopCount = 1;
    protected LoopType loopType = LoopType.Restart;

    public abstract void StartAnimation(TextElement textElement);

    public void SetAnimationSpeed(float speed)
    {
        _animationSpeed = speed;
    }

    public void SetLoops(LoopType type, int count)
    {
        loopType = type;
        loopCount = count;
    }
}
