/*
 * Base class for the enemy AI strategies. It holds the controlled EnemyChar, a cached transform
 * and a weight, and provides empty StartAI, EndAI and UpdateAI hooks for subclasses. SetTargetChar
 * must be called before any hook or CanAttackPlayer runs, because they use targetChar.
 * CanAttackPlayer is the shared test for whether the enemy may attack from its current position.
 */
using UnityEngine;
[System.Serializable()]
public class AIStrategy : MonoBehaviour
{
    public float weight = 0;

    protected EnemyChar targetChar;

    protected Transform TM;

    public virtual void SetTargetChar(EnemyChar target)
    {
        targetChar = target;
    }
    
    // Awake
    public virtual void Awake()
    {
        // Caches the transform in TM so subclasses read positions through it.
        TM = transform;
    }

    // StartAI
    public virtual void StartAI()
    {
    }

    // EndAI
    public virtual void EndAI()
    {
    }

    // UpdateAI
    public virtual void UpdateAI()
    {
    }

    // CanAttackPlayer
    protected virtual bool CanAttackPlayer(float offset, float dist)
    {
        // In range and at least minDist away allows an attack. Closer than minDist still allows
        // one if the enemy cannot back away further.
        if (dist <= targetChar.attackRange)
        {
            float posX = TM.position.x;

            if (dist >= targetChar.minDist)
                return true;
            else
            {
                // Negative offset means the player is to the left, so backing away goes right. At
                // or past GetMaxX there is no room. Example: minDist 1, gap 0.5, posX at the
                // maximum returns true.
                if (offset < 0)
                {
                    if (posX >= targetChar.GetMaxX())
                        return true;
                }
                else
                {
                    if (posX <= targetChar.GetMinX())
                        return true;
                }
            }
        }

        return false;
    }
}
