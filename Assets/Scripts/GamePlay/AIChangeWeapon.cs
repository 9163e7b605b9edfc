/*
 * A MonoBehaviour whose only member, a virtual Update, does nothing.
 */
using UnityEngine;

[System.Serializable()]
public class AIChangeWeapon : MonoBehaviour
{
    // Update
    public virtual void Update()
    {
    }
}
