/*
 * Runs a timed cast that gives an armor-up buff to one enemy. On the first update where the
 * caster's state is below 2, it stops any movement, loops the cast animation and records the start
 * time. After affectTime seconds it buffs one enemy, once per cast. After duration seconds, or as
 * soon as the state reaches 2 or more, it picks a new strategy.
 */
using UnityEngine;
[System.Serializable()]
public class AICastArmorUp : AIStrategy
{
    public float armorUp = 0;
    public float affectTime = 0;
    public string anim = "";
    public float animSpeed = 0;
    public float duration = 1.5f;

    /// <summary>
    /// Set by the first update that starts the cast and cleared by StartAI, so each run of this
    /// strategy starts one cast.
    /// </summary>
    protected bool castStarted = false;
    protected float castStartTime;
    /// <summary>
    /// Guards the buff so it is applied at most once per cast, even though UpdateAI keeps running
    /// until duration ends.
    /// </summary>
    protected bool affected = false;

    /// <summary>
    /// Tint passed to the armor-up buff.
    /// </summary>
    protected Color destColor = new Color(1, 0.5F, 0);

    // StartAI
    public override void StartAI()
    {
        base.StartAI();

        castStarted = false;
        affected = false;
    }
	
    // UpdateAI
    public override void UpdateAI()
    {
        // The cast can start only in state 0 or 1. Reaching state 2 or above at any point, before
        // or during the cast, drops this strategy.
        if (castStarted == false
            && targetChar.GetCurState() < 2)
        {
            if (targetChar.GetCurState() == 1)
                targetChar.StopMove();

            castStarted = true;

            // Switch anim
            targetChar.SetAnim(anim, WrapMode.Loop, animSpeed);

            castStartTime = Time.time;
            // Returning here means the buff check runs no earlier than the next frame.
            return;
        }

        else if (targetChar.GetCurState() >= 2)
        {
            // Break this state
            targetChar.RandomSelectAIStrategy();
            return;
        }

        if (affected == false && Time.time - castStartTime > affectTime)
        {
            // Buffs the first enemy in the array without a type-3 buff, which is the ID
            // Buff_ArmorUp returns. At most one enemy is buffed, and the caster itself can be that
            // enemy. If every enemy already has the buff, nothing is added but the cast still
            // counts as done.
            UnityScript.Lang.Array enemyArray = EnemyManager.instance.GetEnemyArray();
            foreach (EnemyChar anotherEnemy in enemyArray)
            {
                if (anotherEnemy.GetBuffOfType(3) == null)
                {
                    anotherEnemy.AddArmorUpBuff(10, armorUp, destColor);
                    break;
                }
            }

            affected = true;
        }

        // Check if state has already completed
        if (Time.time - castStartTime > duration)
            targetChar.RandomSelectAIStrategy();
    }
}
