/*
 * Freezes a character and shows an ice effect on it. Init calls StateToFreeze on the owner unless
 * it is in DEATH, then parents a translucent effect at alpha 0.7. In the last half second the
 * effect fades out. At the end it is destroyed, the debuff is queued for removal, and a
 * still-NEUTRALIZED owner returns to idle. If the owner leaves NEUTRALIZED early, the remaining
 * time drops to half a second so the fade starts.
 */
using UnityEngine;
[System.Serializable()]
public class Debuff_Ice : BuffDebuff
{
    protected float timeRemain = 0;

    protected GameObject iceEffect;

    protected Material effectMaterial;

    // Init
    public virtual void Init(Character owner, GameObject iceEffectPrefab, float duration)
    {
        ownerChar = owner;

        // A dead owner is not frozen and only shows the effect for half a second.
        if (ownerChar.GetCurState() == CharacterState.DEATH)
            timeRemain = 0.5f;
        else
        {
            timeRemain = duration;

            ownerChar.StateToFreeze();
        }

        Transform ownerTM = ownerChar.GetTransform();

        // Instantiate debuff effect
        iceEffect = (GameObject)Object.Instantiate(iceEffectPrefab);

        // Link ice effect to owner char
        Transform effTM = iceEffect.transform;

        effTM.parent = ownerTM;
        effTM.localRotation = Quaternion.identity;
        effTM.localScale = new Vector3 (1, 1, 1);

        // This tests the y component of the owner's local rotation quaternion. It puts the effect
        // at z -1 or z 1, so it sits on the side that matches the owner's facing.
        if (ownerTM.localRotation.y == 0)
            effTM.localPosition = new Vector3 (0, 0.35F, -1);
        else
            effTM.localPosition = new Vector3(0, 0.35F, 1);

        // Alpha
        Renderer ownerRenderer = iceEffect.renderer;
        // Only the effect's own renderer is checked. Without one, no material is stored and the
        // alpha is not set.
        if (ownerRenderer)
        {
            effectMaterial = ownerRenderer.material;

            Color effectColor = effectMaterial.color;
            effectColor.a = 0.7F;
            effectMaterial.color = effectColor;
        }
    }

    // Reset
    public virtual void Reset(float duration)
    {
        // Refreshes the time and restores full alpha in case the effect had already started
        // fading.
        timeRemain = duration;

        // Alpha
        if (effectMaterial)
        {
            Color effectColor = effectMaterial.color;
            effectColor.a = 0.7F;
            effectMaterial.color = effectColor;
        }
    }

    // Update
    public override void Update()
    {
        // Update duration
        timeRemain -= Time.deltaTime;
        if (timeRemain <= 0)
        {
            iceEffect.transform.parent = null;
            Object.Destroy(iceEffect);
            iceEffect = null;

            ownerChar.AddBuffToRemove(this);

            // Returns the owner to idle only if it is still in NEUTRALIZED, so a state set
            // elsewhere meanwhile is kept.
            if (ownerChar.GetCurState() == CharacterState.NEUTRALIZED)
                ownerChar.StateToIdle();
        }
        else if (timeRemain <= 0.5f)
        {
            // Alpha
            float alpha = 0.7F * timeRemain / 0.5f;

            Color effectColor = effectMaterial.color;
            effectColor.a = alpha;
            effectMaterial.color = effectColor;
        }
        else
        {
            // Once the owner is in any other state, the freeze has ended, so the remaining time
            // drops to the half-second fade.
            if (ownerChar.GetCurState() != CharacterState.NEUTRALIZED)
                timeRemain = 0.5f;
        }
    }

    // Destroy
    public override void Destroy()
    {
        // Ending early means entering the half-second fade rather than vanishing at once.
        timeRemain = 0.5f;
    }

    // GetTypeID
    public override int GetTypeID()
    {
        return 5;
    }
}
