/*
 * Fires Activate on every listed element once, the first time an object tagged Player enters this
 * trigger collider.
 */
using UnityEngine;

public class ActivateTrigger : MonoBehaviour
{
    public BaseActivateElement[] elements;
    private bool isActivate = false;

    // Use this for initialization
    void Start()
    {

    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        // The flag is set before activating, so any later entry does nothing.
        if (isActivate)
            return;

        if (other.gameObject.tag == "Player")
        {
            isActivate = true;

            foreach (BaseActivateElement elem in elements)
            {
                elem.Activate();
            }
        }
        
    }

}
