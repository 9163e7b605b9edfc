/*
 * Sends the enemy past the player to a point on the far side and lets the destination follow the
 * player. StartAI fixes a target offset from the player and applies speedUp. UpdateAI moves toward
 * the player's current position plus that offset. It picks a new strategy on arrival within 0.5,
 * or when the duration runs out. EndAI restores speedUp to 1.
 */
using UnityEngine;

[System.Serializable()]
public class AIMoveToOpposite : AITimedStrategy
{
    public float moveDist = 0;
    public float speedUp = 0;
    public string moveAnim = "";
    public float moveAnimSpeed = 0;

    /// <summary>
    /// Target position relative to the player, not an absolute x, so the destination moves with the
    /// player.
    /// </summary>
    protected float destOffsetPosX;

    // StartAI
    public override void StartAI()
    {
        Vector3 playerPos = PlayerChar.instance.GetTransform().position;
        float posX = TM.position.x;
        // Example, player at 0 with moveDist 2. An enemy at -3 gets offset -3 and destOffsetPosX 2
        // - (-3) = 5. An enemy at 3 gets -2 - 3 = -5. Either way the target is mirrored to the
        // other side, moveDist farther out.
        float offset = posX - playerPos.x;

        if (offset < 0)
            destOffsetPosX = moveDist - offset;
        else
            destOffsetPosX = -moveDist - offset;

        targetChar.speedUp = speedUp;

        // Must run so CheckDuration has a start time.
        base.StartAI();
    }

    // EndAI
    public override void EndAI()
    {
        targetChar.speedUp = 1;

        base.EndAI();
    }

    // UpdateAI
    public override void UpdateAI()
    {
        Vector3 playerPos = PlayerChar.instance.GetTransform().position;
        float posX = TM.position.x;

        float destPosX = playerPos.x + destOffsetPosX;
        float offset = destPosX - posX;

        // The 0.5 tolerance avoids overshooting back and forth around the exact point.
        if (Mathf.Abs(offset) < 0.5f)
        {
            targetChar.RandomSelectAIStrategy();
        }
        else
        {
            if (offset > 0)
                targetChar.Move(1, moveAnim, moveAnimSpeed);
            else
                targetChar.Move(-1, moveAnim, moveAnimSpeed);
        }

        // Check if state has already completed
        CheckDuration();
    }
}
