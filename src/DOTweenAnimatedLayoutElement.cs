/*
 * Replaces Update stepping with one reusable DOTween tweener over the same animation value. It is
 * built paused and not auto-killed, so each SetActive retargets and restarts it, and the empty
 * Update stops the base stepping.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class DOTweenAnimatedLayoutElement : AnimatedLayoutElement
{
	Tweener _animation;

	protected override void Awake()
	{
		base.Awake();

		_animation = DOTween.To(() => _animationValue, UpdateAnimationValue, 1, _fadeDuration + _scaleDuration)
			.SetEase(Ease.Linear)
			.OnComplete(OnAnimationCompleted)
			.SetAutoKill(false)
			.Pause();
	}

	protected override void StartDisappearAnimation()
	{
		// Snapping the start to the current value lets a reversal mid-transition continue from
		// where it is.
		_animation.ChangeEndValue(0f, true).Restart();
	}

	protected override void StartAppearAnimation()
	{
		_animation.ChangeEndValue(1f, true).Restart();
	}

	protected override void Update()
	{
	}

	private enum LayoutDirection
	{
		Vertical,
		Horizontal
	}
}
