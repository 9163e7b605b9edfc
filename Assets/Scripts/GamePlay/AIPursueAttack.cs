/*
 * Chases the player and attacks repeatedly while in reach, until the time limit passes. When
 * CanAttackPlayer allows, state 1 is stopped first. In state 0 the enemy faces the player and
 * attacks, and it can attack again on later frames. Out of reach, it closes in, or backs off when
 * closer than the character's minDist.
 */
using UnityEngine;

// This class is a state to attack player
[System.Serializable()]
public class AIPursueAttack : AITimedStrategy
{
    // UpdateAI
    public override void UpdateAI()
    {
        Vector3 playerPos = PlayerChar.instance.GetTransform().position;
        float posX = TM.position.x;

        float offset = playerPos.x - posX;
        float absOffset = Mathf.Abs(offset);
        int state = targetChar.GetCurState();

        if (CanAttackPlayer(offset, absOffset))
        {
            // Stopping takes this frame. The attack waits for a later update in state 0.
            if (state == 1)
                targetChar.StopMove();
            else if (state == 0)
            {
                // Passes true when the player is to the left.
                targetChar.SetCharDir(offset < 0);
                targetChar.Attack();
            }
        }
        else
        {
            // Out of attack reach. Too close means backing away, otherwise moving toward the
            // player.
            if (offset > 0)
            {
                if (absOffset < targetChar.minDist)
                    targetChar.Move(-1);
                else
                    targetChar.Move(1);
            }
            else
            {
                if (absOffset < targetChar.minDist)
                    targetChar.Move(1);
                else
                    targetChar.Move(-1);
            }
        }

        // Check if state has already completed
        CheckDuration();
    }
}
