/*
 * Fades the alpha of the attached SpriteRenderer down and up forever in a coroutine started in
 * Start, flipping direction at From and To. The RGB channels are carried over unchanged on each
 * step.
 */
using System.Collections;
using UnityEngine;

public class BlinkingLight : MonoBehaviour
{
    [Range(0.9f, 1f)] [SerializeField] private float speed;
    [Range(0f, 0.5f)] [SerializeField] private float amount;

    [Range(0.01f, 0.5f)] [SerializeField] private float From;
    [Range(0.5f, 0.99f)] [SerializeField] private float To;

    SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        StartCoroutine(BlinkingCo());
    }

    private IEnumerator BlinkingCo()
    {
        bool goingDown = true;

        while (true)
        {
            if (goingDown)
            {
                // The flip is tested after the step, so alpha can pass From. For example, from 1.0
                // with amount 0.2 and From 0.3 it goes 0.8, 0.6, 0.4, 0.2 and then turns.
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - amount);
                if (sprite.color.a <= From)
                {
                    goingDown = false;
                }
            }
            else
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + amount);
                if (sprite.color.a >= To)
                {
                    goingDown = true;
                }
            }

            // The wait per step is 1 - speed seconds, so speed 0.9 gives 0.1 s.
            yield return new WaitForSeconds(1 - speed);
        }
    }
}
