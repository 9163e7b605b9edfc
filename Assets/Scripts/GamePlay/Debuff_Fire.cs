/*
 * Burns a character. It parents a fire effect to the owner and deals damage every half second
 * until the duration ends. Then it removes the effect and asks the owner to drop the debuff. Reset
 * refreshes the duration and damage of an existing burn, and Destroy shortens what is left to half
 * a second.
 */
using UnityEngine;
[System.Serializable()]
public class Debuff_Fire : BuffDebuff
{
    protected float timeRemain = 0;

    protected GameObject fireEffect;

    protected float damagePerSec;
    protected float damageTimeRemain;

    public Debuff_Fire()
    {
        // The first damage tick comes half a second after creation.
        damageTimeRemain = 0.5f;
    }

    // Init
    public virtual void Init(Character owner, GameObject fireEffectPrefab, float duration, float damagePerSec)
    {
        ownerChar = owner;

        // An owner already in the DEATH state gets only half a second, just enough to show the
        // effect.
        if (ownerChar.GetCurState() == CharacterState.DEATH)
            timeRemain = 0.5f;
        else
            timeRemain = duration;

        this.damagePerSec = damagePerSec;

        Transform ownerTM = ownerChar.GetTransform();

        // Instantiate debuff effect
        fireEffect = (GameObject)Object.Instantiate(fireEffectPrefab);

        // Link fire effect to owner char
        Transform effTM = fireEffect.transform;

        effTM.parent = ownerTM;

        Transform preTM = fireEffectPrefab.transform;
        // Copies the prefab's local offsets so the effect sits relative to the owner the way it
        // was placed in the prefab.
        effTM.localPosition = preTM.localPosition;
        effTM.localRotation = preTM.localRotation;
        effTM.localScale = preTM.localScale;
    }

    // Reset
    public virtual void Reset(float duration, float damagePerSec)
    {
        timeRemain = duration;
        this.damagePerSec = damagePerSec;
        // Restarts the tick timer, so the next damage comes half a second after the refresh.
        damageTimeRemain = 0.5f;
    }

    // Update
    public override void Update()
    {
        // Update damage
        damageTimeRemain -= Time.deltaTime;
        if (damageTimeRemain <= 0)
        {
            // Half of damagePerSec every half second keeps the per-second rate. For example, 10
            // per second gives 5 per tick.
            ownerChar.Damage(damagePerSec * 0.5f, 0, 0, 0);
            // Adds rather than resets, so leftover frame time carries over and ticks do not drift
            // later.
            damageTimeRemain += 0.5f;
        }

        // Update duration
        timeRemain -= Time.deltaTime;
        if (timeRemain <= 0)
        {
            // Unparented before destroying, so the owner's hierarchy no longer holds it during the
            // rest of this frame.
            fireEffect.transform.parent = null;
            Object.Destroy(fireEffect);
            fireEffect = null;

            ownerChar.AddBuffToRemove(this);
        }
    }

    // Destroy
    public override void Destroy()
    {
        // Ends the burn half a second later through Update, which removes the effect and queues
        // the debuff. One more damage tick may land first.
        timeRemain = 0.5f;
    }

    // GetTypeID
    public override int GetTypeID()
    {
        return 4;
    }
}
