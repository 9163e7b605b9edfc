/*
 * Raises a character's armorUp for a time and shows it with a colour change on its material. Init
 * first resets the colour to the original and then tints toward destColor over one second. After
 * duration, Destroy clears the armor and starts a one-second fade back. The buff asks its owner to
 * remove it only when both the duration and the colour fade have finished.
 */
using UnityEngine;
[System.Serializable()]
public class Buff_ArmorUp : BuffDebuff
{
    protected float timeRemain = 0;

    protected Material charMaterial = null;

    protected Color colorAnimDest;
    protected float colorAnimTimeRemain;

    // Init
    public virtual void Init(Character owner, float duration, float armorUpValue, Color destColor)
    {
        ownerChar = owner;

        charMaterial = ownerChar.GetMaterial();

        ownerChar.armorUp = armorUpValue;

        timeRemain = duration;

        charMaterial.color = ownerChar.GetOriginalColor();
        colorAnimDest = destColor;
        // The colour animation always lasts one second, regardless of duration.
        colorAnimTimeRemain = 1;
    }

    // Update
    public override void Update()
    {
        // Update color anim
        if (colorAnimTimeRemain > 0)
        {
            colorAnimTimeRemain -= Time.deltaTime;
            if (colorAnimTimeRemain <= 0)
            {
                charMaterial.color = colorAnimDest;
                colorAnimTimeRemain = 0;
            }
            else
                charMaterial.color = Color.Lerp(charMaterial.color, colorAnimDest, 4 * Time.deltaTime);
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
            if (colorAnimTimeRemain <= 0)
                ownerChar.AddBuffToRemove(this);
        }
    }

    // Destroy
    public override void Destroy()
    {
        ownerChar.armorUp = 0;

        timeRemain = 0;

        // Reuses the colour animation to fade back to the original colour.
        colorAnimDest = ownerChar.GetOriginalColor();
        colorAnimTimeRemain = 1;
    }

    // GetTypeID
    public override int GetTypeID()
    {
        // AICastArmorUp checks for this ID to avoid stacking the buff.
        return 3;
    }
}
