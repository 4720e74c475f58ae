/*
 * Drops one free sim every 1 to 1.5 seconds by default, picking the first one in the list that is
 * not falling; if all are falling, that tick drops none.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimLoadMenu_Controller : MonoBehaviour
{
    public HellSettings sett;
    public List<SimLoadMenu> sims;

    public float minTimeNext = 1f;
    public float maxTimeNext = 1.5f;

    private float timer = 0;
    private float targetTimer;

    void Start()
    {
        // Turns on automatic 2D physics so the sims' rigidbodies fall.
        Physics2D.autoSimulation = true;
        addSim();
    }

    private void Update()
    {
        update(Time.deltaTime);
    }

    public void update(float delta)
    {
        timer += delta;

        if (timer >= targetTimer)
        {
            addSim();
            // Resetting to 0 discards any overshoot past the target.
            timer = 0;
            targetTimer = Random.Range(minTimeNext, maxTimeNext);
        }
    }

    private void addSim()
    {
        for (int i = 0; i < sims.Count; i++)
        {
            if(!sims[i].isFalling)
            {
                sims[i].setCensored(sett.isCensored);
                sims[i].onSetStartPositionTrigger(false);
                break;
            }
        }
    }
}
