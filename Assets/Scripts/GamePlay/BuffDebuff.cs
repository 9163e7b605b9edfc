/*
 * Base for timed effects held by a Character. Update runs per frame, Destroy begins ending the
 * effect, and GetTypeID returns -1 unless overridden.
 */
using UnityEngine;

[System.Serializable()]
public class BuffDebuff
{
    protected Character ownerChar;

    // Update
    public virtual void Update()
    {
    }

    // Destroy
    public virtual void Destroy()
    {
    }

    // GetTypeID
    public virtual int GetTypeID()
    {
        return -1;
    }
}
