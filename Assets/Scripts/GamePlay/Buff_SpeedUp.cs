/*
 * Sets a character's speed factor through SetSpeedUp for a time. When the timer runs out, Destroy
 * restores the factor to 1 and queues the buff for removal at once, since there is no animation to
 * wait for.
 */
using UnityEngine;
[System.Serializable()]
public class Buff_SpeedUp : BuffDebuff
{
    protected float timeRemain = 0;
    
    // Init
    public virtual void Init(Character owner, float duration, float speedUpValue)
    {
        ownerChar = owner;

        ownerChar.SetSpeedUp(speedUpValue);

        timeRemain = duration;
    }

    // Update
    public override void Update()
    {
        // With duration zero or below, Update never calls Destroy. Only an outside Destroy call
        // ends it then.
        if (timeRemain > 0)
        {
            timeRemain -= Time.deltaTime;
            if (timeRemain <= 0)
                Destroy();
        }
    }

    // Destroy
    public override void Destroy()
    {
        ownerChar.SetSpeedUp(1);

        timeRemain = 0;
        ownerChar.AddBuffToRemove(this);
    }

    // GetTypeID
    public override int GetTypeID()
    {
        return 1;
    }
}
