using UnityEngine;

public class DebugGameObject : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Read once at start; later changes to the debug flag are not followed.
        gameObject.SetActive(OthersManager.instance.isDebug);
    }
}
