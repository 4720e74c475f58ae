/*
 * Fish decoration that swims back and forth across the water while active. Each unpaused frame it
 * moves along x at a speed picked on activation, turns at the two turn points, takes its height
 * from a curve over x and flips its x scale to face its direction. Deactivation stops movement at
 * once and hides the object after a delay.
 */
using System.Collections;
using UnityEngine;

public class SwimmingFishDecoration : WaterDecoration
{
    [SerializeField] private Animator _animator;
    [SerializeField] private Vector2 _swimmingSpeedMinMax = new Vector2(5,15);
    [SerializeField] private Vector2Int _turnPoints = new Vector2Int(-2, 102);
    [SerializeField] private float _deactivationDelay = 1;
    [SerializeField] private AnimationCurve _movementCurve = new();
    

    private float _swimmingSpeed = 10f;
    private bool _isSwimmingRight;
    private bool _isSelfDestructing;
    private float _originalY;

    public override void ActivateDecoration()
    {
        gameObject.SetActive(true);
        _isSelfDestructing = false;
        SwitchDirection();
        // Starting direction depends on x: a fish left of 50 swims right, otherwise left.
        if (transform.position.x < 50)
        {
            _isSwimmingRight = true;
        }
        else
        {
            _isSwimmingRight = false;
        }
        _swimmingSpeed = Random.Range(_swimmingSpeedMinMax.x, _swimmingSpeedMinMax.y);
        // Heights are measured from 7 units below the parent.
        _originalY = transform.parent.position.y - 7 ;
    }

    public override void DeactivateDecoration()
    {
        _isSelfDestructing = true;
        StartCoroutine(DeactivationRoutine());
    }

    private IEnumerator DeactivationRoutine()
    {
        yield return new WaitForSeconds(_deactivationDelay);
        gameObject.SetActive(false);
    }

    void Update()
    {
        // While paused the animation freezes and the fish does not move.
        if (GlobalDataContainer.It.timeController.isPaused)
        {
            _animator.speed = 0;
            return;
        }

        _animator.speed = 1;
        
        // Once deactivation starts the animation keeps running but the fish stops moving.
        if (_isSelfDestructing) return;
        
        Move();
        CheckToTurn();
        AdjustHeight();
        AdjustXScale();
    }

    void Move()
    {
        // Speed is in units per second; at 10 and a 0.02 s frame the fish moves 0.2 units.
        float speedForThisFrame = _isSwimmingRight ? _swimmingSpeed : -_swimmingSpeed;
        speedForThisFrame *= Time.deltaTime;
        transform.Translate(new Vector3(speedForThisFrame, 0, 0));
    }

    void AdjustXScale()
    {
        // A positive x scale faces right; the scale is flipped whenever it disagrees with the
        // direction.
        if ((_isSwimmingRight && transform.localScale.x < 0) ||
            (!_isSwimmingRight && transform.localScale.x > 0))
        {
            var newScale = transform.localScale;
            newScale = new Vector3(newScale.x * -1, newScale.y, newScale.z);
            transform.localScale = newScale;
        }
    }

    void CheckToTurn()
    {
        // With the default turn points the fish turns once past x 102 heading right or below x -2
        // heading left.
        if ((transform.position.x > _turnPoints.y && _isSwimmingRight) ||
            (transform.position.x < _turnPoints.x && !_isSwimmingRight))
        {
            SwitchDirection();
        }
    }

    void AdjustHeight()
    {
        // x is clamped to 0..100 and scaled to 0..1, so at x 25 the curve's value at 0.25 is added
        // to the base height.
        float referencePosValue = Mathf.Clamp(transform.position.x, 0, 100) / 100;
        float evaluatedTime = _movementCurve.Evaluate(referencePosValue);
        transform.position = new Vector3(transform.position.x, _originalY + evaluatedTime, transform.position.z);
    }
    
    void SwitchDirection()
    {
        _isSwimmingRight = !_isSwimmingRight;
    }
}
