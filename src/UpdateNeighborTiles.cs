/*
 * A Unity component whose Awake and Start bodies are empty, so it adds no behaviour.
 */
using UnityEngine;

public class UpdateNeighborTiles : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }
}
