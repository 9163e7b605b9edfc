/*
 * Charges the player and makes a single attack, then hands control to another strategy. While
 * approaching, speed rises to rushSpeedUp only within rushableDist and the rush animation plays.
 * Retreating from an enemy closer than minDist uses normal speed and the default animation. EndAI
 * restores speedUp to 1, and CheckDuration still caps the time spent.
 */
using UnityEngine;

// This class is a state to attack player
[System.Serializable()]
public class AIRushAttack : AITimedStrategy
{
    public float rushableDist = 0;
    public float rushSpeedUp = 0;
    public string rushAnim = "";
    public float rushAnimSpeed = 0;

    // EndAI
    public override void EndAI()
    {
        // The rush can leave speedUp raised, so it must be reset whenever the strategy ends.
        targetChar.speedUp = 1;

        base.EndAI();
    }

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
            if (state == 1)
                targetChar.StopMove();
            else if (state == 0)
            {
                targetChar.SetCharDir(offset < 0);
                targetChar.Attack();

                // Unlike AIPursueAttack, one attack ends the strategy.
                targetChar.RandomSelectAIStrategy();
            }
        }
        else
        {
            if (offset > 0)
            {
                if (absOffset < targetChar.minDist)
                {
                    // Backing off always uses normal speed, so a leftover rush boost does not
                    // carry into the retreat.
                    targetChar.speedUp = 1;
                    targetChar.Move(-1);
                }
                else
                {
                    // Example with rushableDist 4. A gap of 3 uses rushSpeedUp and a gap of 6 uses
                    // 1, so the enemy walks in and only speeds up near the player.
                    if (absOffset <= rushableDist)
                        targetChar.speedUp = rushSpeedUp;
                    else
                        targetChar.speedUp = 1;
                    targetChar.Move(1, rushAnim, rushAnimSpeed);
                }
            }
            else
            {
                if (absOffset < targetChar.minDist)
                {
                    targetChar.speedUp = 1;
                    targetChar.Move(1);
                }
                else
                {
                    if (absOffset <= rushableDist)
                        targetChar.speedUp = rushSpeedUp;
                    else
                        targetChar.speedUp = 1;
                    targetChar.Move(-1, rushAnim, rushAnimSpeed);
                }
            }
        }

        // Check if state has already completed
        CheckDuration();
    }
}
