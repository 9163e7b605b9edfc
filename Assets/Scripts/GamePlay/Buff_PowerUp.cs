/*
 * Raises a character's powerUp for a time and shows it by growing the character. Init resets the
 * scale to the original and then grows toward original times scaleUp over one second. After
 * duration, Destroy sets powerUp to 1 and starts a one-second shrink back. The owner is asked to
 * remove the buff only once the duration and the shrink are both done.
 */
using UnityEngine;
[System.Serializable()]
public class Buff_PowerUp : BuffDebuff
{
    protected float timeRemain = 0;

    protected Transform ownerTM;

    protected Vector3 scaleAnimDest;
    protected float scaleAnimTimeRemain;

    // Init
    public virtual void Init(Character owner, float duration, float powerUpValue, float scaleUp)
    {
        ownerChar = owner;

        ownerTM = ownerChar.GetTransform();

        timeRemain = duration;

        ownerChar.powerUp = powerUpValue;

        Vector3 oriScale = ownerChar.GetOriginalScale();
        ownerTM.localScale = oriScale;
        // Example: an original scale of 1 and scaleUp 1.5 target a scale of 1.5. It is always
        // computed from the original scale, so it does not compound on the current size.
        scaleAnimDest = oriScale * scaleUp;
        scaleAnimTimeRemain = 1;
    }

    // Update
    public override void Update()
    {
        // Update scale anim
        if (scaleAnimTimeRemain > 0)
        {
            scaleAnimTimeRemain -= Time.deltaTime;
            if (scaleAnimTimeRemain <= 0)
            {
                ownerTM.localScale = scaleAnimDest;
                scaleAnimTimeRemain = 0;
            }
            else
                ownerTM.localScale = Vector3.Lerp(ownerTM.localScale, scaleAnimDest, 4 * Time.deltaTime);
        }

        // Update duration
        if (timeRemain > 0)
        {
            timeRemain -= Time.deltaTime;
            if (timeRemain <= 0)
                Destroy();
        }
        else
        {
            if (scaleAnimTimeRemain <= 0)
                ownerChar.AddBuffToRemove(this);
        }
    }

    // Destroy
    public override void Destroy()
    {
        // Resets to 1, not 0, which differs from the armor buff.
        ownerChar.powerUp = 1;

        timeRemain = 0;

        scaleAnimDest = ownerChar.GetOriginalScale();
        scaleAnimTimeRemain = 1;
    }

    // GetTypeID
    public override int GetTypeID()
    {
        return 2;
    }
}
