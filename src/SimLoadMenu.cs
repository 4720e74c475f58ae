/*
 * Drives one falling character on the load menu. It is dropped from a random point with random
 * gravity and plays a random pose. Once below y -12 it stops falling, which frees it for
 * SimLoadMenu_Controller to drop again.
 */
using UnityEngine;

public class SimLoadMenu : BaseComponentCacheBehaviour {

    public Rigidbody2D rigid;
    public bool isFalling = false;

    public Animator anim;

    public Vector2 leftSide;
    public Vector2 rightSide;

    float end;

    public SpriteRenderer[] censor; 

    protected virtual void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        rigid.gravityScale = UnityEngine.Random.Range(0.36f, 0.5f);
        randAnim();
        end = -12;
    }

    public void randAnim()
    {
        // Values run from 0 to 4: 0, 1 and 2 each pick their own trigger, while 3 and 4 both give
        // Screaming, so Screaming comes up two times in five.
        int rand = UnityEngine.Random.Range(0, 5);
        if (rand == 0)
        {
            anim.SetTrigger("Planking");
        }
        else if (rand == 1)
        {
            anim.SetTrigger("HeadDown");
        }
        else if (rand == 2)
        {
            anim.SetTrigger("FallOnAss");
        }
        else
        {
            anim.SetTrigger("Screaming");
        }
        
    }

    private void Update()
    {
        if(transformCached.position.y < end && isFalling)
        {
            randAnim();
            isFalling = false;
            rigid.gravityScale = 0;
        }
    }

    public void setCensored(bool censored)
    {
        if(censored)
        {
            foreach (SpriteRenderer sr in censor)
            {
                sr.enabled = true;
            }
        }
        else
        {
            foreach (SpriteRenderer sr in censor)
            {
                sr.enabled = false;
            }
        }
    }

    /// <summary>
    /// With start set to true, the x range begins at -5 instead of leftSide.x. Velocity is reset so
    /// a reused sim does not keep its old speed.
    /// </summary>
    public void onSetStartPositionTrigger(bool start = false)
    {
        float x = UnityEngine.Random.Range(start ? -5 : leftSide.x, rightSide.x);
        float y = UnityEngine.Random.Range(leftSide.y, rightSide.y);
        transformCached.position = new Vector3(x, y, 0f);
        rigid.velocity = Vector3.zero;
        rigid.gravityScale = UnityEngine.Random.Range(0.36f, 0.5f);
        isFalling = true;
    }
}
