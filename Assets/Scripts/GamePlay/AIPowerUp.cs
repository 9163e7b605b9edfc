using UnityEngine;

[System.Serializable()]
public class AIPowerUp : MonoBehaviour
{
    // Update
    public virtual void Update()
    {
    }
}
