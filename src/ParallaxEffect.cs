/*
 * Each frame, moves the object away from its start position by the mouse's viewport position times
 * moveModifier. When inverted is set, it moves the opposite way.
 */
using System;
using UnityEngine;

public class ParallaxEffect : MonoBehaviour
{
    Vector3 pz;
    Vector3 startPos;

    [SerializeField] [Range(0, 1)] public float moveModifier;
    public bool inverted = false;
    // Start is called before the first frame update
    void Start()
    {
        startPos = this.transform.position;   
    }


    void Update()
    {
        // Viewport coordinates run from 0 to 1. With moveModifier 0.5, the bottom-left corner
        // gives no offset and the top-right corner gives 0.5 units on each axis.
        pz = Camera.main.ScreenToViewportPoint(Input.mousePosition); 
        pz.z = 0;
        this.transform.position = pz;

        if (inverted)
        {
            this.transform.position = new Vector3(startPos.x - pz.x * moveModifier, startPos.y - pz.y * moveModifier, 0);
            return;
        }
        this.transform.position = new Vector3(startPos.x + pz.x * moveModifier, startPos.y + pz.y * moveModifier, 0);
    }
}
