/*
 * Animates a UI element into or out of an enclosing horizontal or vertical layout group. It grows
 * the element along the layout axis and then fades it in, and does the reverse when hiding. Awake
 * finds the layout group and records the axis, the collapsed size, and either a fixed size or
 * padding and spacing. SetActive measures the open size and starts the animation, which by default
 * Update drives through a shared 0..1 value. UpdateAnimationValue turns that value into size and
 * alpha, and OnAnimationCompleted finishes the transition and runs the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class AnimatedLayoutElement : MonoBehaviour
{
	public bool isActive { get; private set; } = true;
	/// <summary>
	/// Total length of one transition. Update divides deltaTime by it, so with the defaults (0.5 s)
	/// a 0.1 s frame moves the value by 0.2.
	/// </summary>
	protected float _animationDuration => _fadeDuration + _scaleDuration;

	private RectTransform _layoutParent;
	private LayoutDirection _layoutDirection;

	private CanvasGroup _canvasGroup;
	public CanvasGroup canvasGroup
	{
		get
		{
			if (_canvasGroup == null) _canvasGroup = GetComponent<CanvasGroup>();
			return _canvasGroup;
		}
	}

	private RectTransform _rectTransform;
	public RectTransform rectTransform
	{
		get
		{
			if (_rectTransform == null) _rectTransform = GetComponent<RectTransform>();
			return _rectTransform;
		}
	}

	private ContentSizeFitter _contentSizeFitter;
	public ContentSizeFitter contentSizeFitter
	{
		get
		{
			if (_contentSizeFitter == null) _contentSizeFitter = GetComponent<ContentSizeFitter>();
			return _contentSizeFitter;
		}
	}

	[SerializeField] protected float _fadeDuration = 0.25f;
	[SerializeField] protected float _scaleDuration = 0.25f;

	/// <summary>
	/// 0 means collapsed and transparent, and 1 means full size and opaque. Starting at 1 keeps
	/// Update idle for an element that begins visible.
	/// </summary>
	protected float _animationValue = 1;

	private Action _animationCallback;

	/// <summary>
	/// Nonzero only when the element has no layout group of its own on the axis. GetOpenedSize then
	/// reuses this size instead of summing children.
	/// </summary>
	private float _fixedSize;
	private float _margin;
	private float _spacing;

	private Vector2 _openedSize;
	/// <summary>
	/// Keeps the cross-axis size and zeroes the layout axis.
	/// </summary>
	private Vector2 _closedSize;

	protected virtual void Awake()
	{
		// The search starts at the parent, so a group on this element is not mistaken for the
		// container. Horizontal is checked first and wins if both kinds are found.
		var horizontalLayoutGroup = transform.parent.GetComponentInParent<HorizontalLayoutGroup>();
		var verticalLayoutGroup = transform.parent.GetComponentInParent<VerticalLayoutGroup>();

		if (horizontalLayoutGroup)
		{
			_layoutParent = horizontalLayoutGroup.GetComponent<RectTransform>();
			_layoutDirection = LayoutDirection.Horizontal;
			_closedSize = new Vector2(0, rectTransform.rect.height);

			var layoutGroup = GetComponent<HorizontalLayoutGroup>();
			if (layoutGroup)
			{
				_margin = layoutGroup.padding.left + layoutGroup.padding.right;
				_spacing = layoutGroup.spacing;
			}
			else _fixedSize = rectTransform.rect.width;
		}
		else if (verticalLayoutGroup)
		{
			_layoutParent = verticalLayoutGroup.GetComponent<RectTransform>();
			_layoutDirection = LayoutDirection.Vertical;
			_closedSize = new Vector2(rectTransform.rect.width, 0);

			var layoutGroup = GetComponent<VerticalLayoutGroup>();
			if (layoutGroup)
			{
				_margin = layoutGroup.padding.top + layoutGroup.padding.bottom;
				_spacing = layoutGroup.spacing;
			}
			else _fixedSize = rectTransform.rect.height;
		}
		else
		{
			// The fields keep their defaults here, and _layoutParent stays null.
			Debug.LogError("AnimatedLayoutElement.cs: There is no Layout Group in parent!");
		}
	}

	/// <summary>
	/// Any callback from an interrupted transition is replaced. The open size is re-measured on
	/// every call, so it reflects the current children.
	/// </summary>
	public void SetActive(bool newIsActive, Action callback = null)
	{
		_animationCallback = callback;
		_openedSize = GetOpenedSize();

		isActive = newIsActive;
		if (isActive)
		{
			// Activating first lets Update and the tween run on this object.
			gameObject.SetActive(true);
			StartAppearAnimation();
		}
		else
		{
			if (contentSizeFitter)
			{
				// Disabling the fitter stops it from resizing the element while sizeDelta is being
				// animated. OnAnimationCompleted re-enables it only after an appear.
				contentSizeFitter.enabled = false;
			}
			StartDisappearAnimation();
		}
	}

	protected virtual void StartDisappearAnimation()
	{

	}

	protected virtual void StartAppearAnimation()
	{

	}

	protected virtual void Update()
	{
		// Each branch clamps at its end and calls OnAnimationCompleted once, after which its
		// condition no longer holds.
		if (isActive && _animationValue < 1)
		{
			var newValue = Mathf.Min(_animationValue + Time.deltaTime / _animationDuration, 1);
			UpdateAnimationValue(newValue);
			if (newValue >= 1)
			{
				OnAnimationCompleted();
			}
		}
		else if (!isActive && _animationValue > 0)
		{
			var newValue = Mathf.Max(_animationValue - Time.deltaTime / _animationDuration, 0);
			UpdateAnimationValue(newValue);
			if (newValue <= 0)
			{
				OnAnimationCompleted();
			}
		}
	}

	protected void UpdateAnimationValue(float val)
	{
		_animationValue = val;

		// The scale phase comes first, then the fade. With 0.25/0.25, a value of 0.3 gives time
		// 0.15, which means 60% of the size and alpha 0. A value of 0.8 gives time 0.4, which
		// means full size and alpha 0.6. Hiding replays this in reverse.
		var currentTime = _animationValue * (_fadeDuration + _scaleDuration);
		if (currentTime <= _scaleDuration)
		{
			var t = currentTime / _scaleDuration;
			rectTransform.sizeDelta = Vector2.Lerp(_closedSize, _openedSize, t);
			canvasGroup.alpha = 0;
		}
		else
		{
			var t = (currentTime - _scaleDuration) / _fadeDuration;
			rectTransform.sizeDelta = _openedSize;
			canvasGroup.alpha = t;
		}

		// Forces the siblings to move in the same frame as the resize.
		LayoutRebuilder.ForceRebuildLayoutImmediate(_layoutParent);
	}

	protected void OnAnimationCompleted()
	{
		if (isActive)
		{
			if (contentSizeFitter)
			{
				contentSizeFitter.enabled = true;
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
		_animationCallback?.Invoke();
	}

	private Vector2 GetOpenedSize()
	{
		if (_fixedSize > 0)
		{
			return _layoutDirection == LayoutDirection.Horizontal
				? new Vector2(_fixedSize, rectTransform.rect.height)
				: new Vector2(rectTransform.rect.width, _fixedSize);
		}

		// Example: with padding 5+5, spacing 4 and active children of 20 and 30, the result is
		// 10+20+4+30=64. Inactive children add neither their size nor spacing.
		var size = _margin;
		var i = 0;
		foreach (RectTransform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				size += _layoutDirection == LayoutDirection.Horizontal
					? child.rect.width
					: child.rect.height;

				if (i > 0)
				{
					size += _spacing;
				}

				i++;
			}
		}

		return _layoutDirection == LayoutDirection.Horizontal
			? new Vector2(size, rectTransform.rect.height)
			: new Vector2(rectTransform.rect.width, size);
	}

	private enum LayoutDirection
	{
		Vertical,
		Horizontal
	}
}
