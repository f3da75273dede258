/*
 * Shows the coin count from OthersManager on Start and again whenever Refresh is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour
{
    public Text txt;

    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        txt.text = string.Empty + OthersManager.instance.info.coins;
    }
}
