using UnityEngine;

public class BaseActivateElement : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// ActivateTrigger calls this when the player enters. The base does nothing.
    /// </summary>
    public virtual void Activate()
    {
    }
}
