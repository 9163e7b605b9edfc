/*
 * Adds a time limit to a strategy. StartAI records the start time. CheckDuration, called by
 * subclasses from UpdateAI, picks a new strategy once duration seconds have passed. Subclasses
 * overriding StartAI must call this one.
 */
using UnityEngine;

[System.Serializable()]
public class AITimedStrategy : AIStrategy
{
    public float duration = 1.5f;

    protected float startTime;

    // StartAI
    public override void StartAI()
    {
        startTime = Time.time;
    }

    // CheckDuration
    public virtual void CheckDuration()
    {
        // A strict comparison, so with duration 1.5 the switch happens on the first update after
        // 1.5 seconds.
        if (Time.time - startTime > duration)
            targetChar.RandomSelectAIStrategy();
    }
}
