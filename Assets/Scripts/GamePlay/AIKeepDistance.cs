/*
 * Holds the enemy's horizontal gap to the player between minDist and maxDist. Each update it moves
 * away when too close, moves closer when too far, and otherwise stops and faces the player. The
 * strategy ends when CheckDuration's time limit passes.
 */
using UnityEngine;

[System.Serializable()]
public class AIKeepDistance : AITimedStrategy
{
    public float minDist = 0;
    public float maxDist = 0;

    // UpdateAI
    public override void UpdateAI()
    {
        Vector3 playerPos = PlayerChar.instance.GetTransform().position;
        float posX = TM.position.x;

        float offset = playerPos.x - posX;
        float absOffset = Mathf.Abs(offset);
        int state = targetChar.GetCurState();

        // The player is to the right, so moving -1 backs off and moving 1 closes in.
        if (offset > 0)
        {
            if (absOffset < minDist)
                targetChar.Move(-1);
            else if (absOffset > maxDist)
                targetChar.Move(1);
            else
            {
                targetChar.StopMove();
                // Passes false when the player is to the right. This matches AIPursueAttack, which
                // calls SetCharDir(offset < 0) to face the player.
                targetChar.SetCharDir(false);
            }
        }
        else
        {
            if (absOffset < minDist)
                targetChar.Move(1);
            else if (absOffset > maxDist)
                targetChar.Move(-1);
            else
            {
                targetChar.StopMove();
                targetChar.SetCharDir(true);
            }
        }

        // Check if state has already completed
        CheckDuration();
    }
}
