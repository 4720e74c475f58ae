/*
 * Moves the water surface, which is this transform's y position. In Awake it starts at
 * _startingLevel and registers itself in GlobalDataContainer. Each unpaused frame it publishes the
 * level and a flooded flag to a shared WaterLevelSO, then moves by _levelRisingSpeed within
 * _minLevel and _maxLevel. Wave animation in the shader is switched off while paused. Save and
 * Load round-trip the level, speed and collected plant positions.
 */
using RavingBots.Water2D;
using UnityEngine;

public class WaterLevelController : MonoBehaviour
{
    [SerializeField] private Water2DMaterialScaler _waterScaler;
    [SerializeField] private WaterCollectiblesManager _collectiblesManager;

    [Header("Level rising params")]
    [Tooltip("Where do we start at?")]
    [SerializeField] private Vector3 _startingLevel;
    [Tooltip("How fast are we rising to the top?")]
    [SerializeField] private float _levelRisingSpeed = 1f;
    [Tooltip("At what level do we stop?")]
    [SerializeField] private float _maxLevel = 101f;
    [SerializeField] private float _minLevel = -1;
    [SerializeField] private WaterLevelSO _waterLevelSO;

    private Vector3 _position;

    public float GetWaterLevel()
    {
        return transform.position.y;
    }

    private void SetWaterLevel(float newLevel)
    {
        Vector3 newPosition = new Vector3(transform.position.x, newLevel, transform.position.z);
        transform.position = newPosition;
    }

    public void SetWaterRisingSpeed(float newSpeed)
    {
        _levelRisingSpeed = newSpeed;
    }

    private void Awake()
    {
        transform.position = _startingLevel;
        GlobalDataContainer.It.WaterLevelControllerInstance = this;
    }

    /// <summary>
    /// The WaterLevelSO is an asset that outlives the scene, so it is reset to its defaults here.
    /// The null check covers GlobalDataContainer being destroyed first.
    /// </summary>
    private void OnDestroy()
    {
        _waterLevelSO.WaterLevel = -1;
        _waterLevelSO.IsFlooded = false;

        if (GlobalDataContainer.It)
        {
            GlobalDataContainer.It.WaterLevelControllerInstance = null;
        }
    }

    private void Update()
    {
        // This runs before the pause check so that the waves stop as soon as the game pauses.
        HandleShaderWavesSpeed();

        if (GlobalDataContainer.It.timeController.isPaused)
            return;
        // The SO gets the level from before this frame's movement, so readers see a value one
        // frame behind.
        SetDataToSO();
        
        _position = transform.position;

        // Movement stops only after the limit is passed, so the level can overshoot by one step.
        // For example, at y 100.9 with speed 1 and deltaTime 0.2, the water reaches 101.1 and then
        // stops. A negative speed lowers the water toward _minLevel in the same way, and a speed
        // of 0 leaves it still.
        if (transform.position.y < _maxLevel && _levelRisingSpeed > 0)
        {
            _position.y += _levelRisingSpeed * Time.deltaTime;
        }
        else if (transform.position.y > _minLevel && _levelRisingSpeed < 0)
        {
            _position.y += _levelRisingSpeed * Time.deltaTime;
        }
        
        transform.position = _position;
    }

    private void SetDataToSO()
    {
        _waterLevelSO.WaterLevel = GetWaterLevel();
        // Any level above 0 counts as flooded.
        _waterLevelSO.IsFlooded = GetWaterLevel() > 0 ? true : false;
    }

    private void HandleShaderWavesSpeed()
    {
        if (GlobalDataContainer.It.timeController.isPaused == true && _waterScaler.DISABLE_WAVES == false)
        {
            _waterScaler.DISABLE_WAVES = true;
            _waterScaler.UpdateShader();
        }
        else if (GlobalDataContainer.It.timeController.isPaused == false && _waterScaler.DISABLE_WAVES == true)
        {
            _waterScaler.DISABLE_WAVES = false;
            _waterScaler.UpdateShader();
        }
    }

    public WaterInfo Save()
    {
        WaterInfo info = new WaterInfo();
        info.Position = transform.position.ToSerializable();
        info.WaterLevel = GetWaterLevel();
        info.WaterRisingSpeed = _levelRisingSpeed;
        info.CollectedPlantsPositions = _collectiblesManager.Save();
        return info;
    }

    /// <summary>
    /// Only the y level is restored through SetWaterLevel; the saved Position is not read, so x and
    /// z keep their current values. The SO is updated on the next unpaused Update.
    /// </summary>
    public void Load(WaterInfo info)
    {
        _levelRisingSpeed = info.WaterRisingSpeed;
        SetWaterLevel(info.WaterLevel);
        _collectiblesManager.Load(info.CollectedPlantsPositions);
    }
}
