/*
 * Animates a water flow effect on a construction. The Animator is frozen while the game is paused.
 * The first time the shared water level rises above this object's y plus _yOffset, it fires
 * GoUnderwater once and starts an endless coroutine that picks a random FlowSpeed every
 * _flowSpeedChange seconds.
 */
using System.Collections;
using UnityEngine;

public class WaterFlowController : MonoBehaviour
{
    [SerializeField] private WaterLevelSO _waterLevel;
    [SerializeField] private float _yOffset;
    [SerializeField] private Animator _animator;

    [SerializeField] private float _flowSpeedChange = 5f;
    [SerializeField] private Vector2 _flowSpeedMinMax = new Vector2(0.8f, 1.2f);
    
    private int _flowSpeedHash = Animator.StringToHash("FlowSpeed");
    private bool _underwater;

    /// <summary>
    /// Removes the parent ConstructionObject from the construction manager, if there is one.
    /// </summary>
    public void OnFloodGateSpawned()
    {
        var constructionObject = GetComponentInParent<ConstructionObject>();
        if (constructionObject)
            GlobalDataContainer.It.constrMgr.removeConstruction(constructionObject);
    }

    void Update()
    {
        if (GlobalDataContainer.It.timeController.isPaused == true)
        {
            _animator.speed = 0;
            return;
        }
        else
        {
            _animator.speed = 1;
        }


        // For example, at y 3 with _yOffset 0.5, a water level of 3.6 triggers the change.
        // _underwater never resets, so the trigger and coroutine start only once.
        if (_waterLevel.WaterLevel > transform.position.y + _yOffset && !_underwater)
        {
            _underwater = true;
            _animator.SetTrigger("GoUnderwater");
            StartCoroutine(RandomizeFlowRoutine());
        }
    }

    /// <summary>
    /// The coroutine waits in scaled time, so a pause that only zeroes Animator.speed does not stop
    /// it from picking new values.
    /// </summary>
    private IEnumerator RandomizeFlowRoutine()
    {
        while (true)
        {
            _animator.SetFloat(_flowSpeedHash, Random.Range(_flowSpeedMinMax.x, _flowSpeedMinMax.y));
            yield return new WaitForSeconds(_flowSpeedChange);
        }
    }
}
