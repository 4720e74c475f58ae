using UnityEngine;

/// <summary>
/// Sets the game back to normal speed whenever a scene with this component starts.
/// </summary>
public class ResetTimeScaleOnStart : MonoBehaviour
{
    [SerializeField]
    private HellSettings settings;

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1;
    }
}
