/*
 * Runs a feint against the player in two phases, using only horizontal distance. In the rush phase
 * the enemy moves toward the player until the gap is within 0.5 of rushDist. In the flee phase it
 * moves away until the gap is within 0.5 of fleeDist, then picks a new strategy. StartAI applies
 * speedUp and EndAI resets it to 1. CheckDuration can end the strategy in either phase.
 */
using UnityEngine;

// This class is a state to attack player
[System.Serializable()]
public class AIFakeAttack : AITimedStrategy
{
    public float rushDist = 0;
    public float fleeDist = 0;
    public float speedUp = 0;
    public string moveAnim = "";
    public float moveAnimSpeed = 0;

    protected bool rushState = false;

    // StartAI
    public override void StartAI()
    {
        // Every run begins in the approach phase.
        rushState = true;
        targetChar.speedUp = speedUp;

        // The base StartAI records the start time that CheckDuration measures against.
        base.StartAI();
    }

    // EndAI
    public override void EndAI()
    {
        targetChar.speedUp = 1;
    }

    // UpdateAI
    public override void UpdateAI()
    {
        Vector3 playerPos = PlayerChar.instance.GetTransform().position;
        float posX = TM.position.x;

        // Positive offset means the player is to the right, so Move(1) goes toward them and
        // Move(-1) goes away.
        float offset = playerPos.x - posX;
        float absOffset = Mathf.Abs(offset);

        // Switch state to decide if being attacked
        if (rushState == true)
        {
            // A 0.5 tolerance stops exact-position jitter. With rushDist 2 and a gap of 2.3, the
            // difference 0.3 is below 0.5, so the phase switches to flee.
            if (Mathf.Abs(absOffset - rushDist) < 0.5f)
            {
                rushState = false;
            }
            else
            {
                if (offset > 0)
                    targetChar.Move(1, moveAnim, moveAnimSpeed);
                else
                    targetChar.Move(-1, moveAnim, moveAnimSpeed);
            }
        }
        else
        {
            // Same tolerance on fleeDist. Reaching it ends the feint early by choosing another
            // strategy.
            if (Mathf.Abs(absOffset - fleeDist) < 0.5f)
            {
                targetChar.RandomSelectAIStrategy();
            }
            else
            {
                if (offset > 0)
                    targetChar.Move(-1, moveAnim, moveAnimSpeed);
                else
                    targetChar.Move(1, moveAnim, moveAnimSpeed);
            }
        }

        // Check if state has already completed
        CheckDuration();
    }
}
