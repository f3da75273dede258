using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the Text on this object from one value to another over about a second.
/// </summary>
public class IncreaseTextValue : MonoBehaviour
{
    private Text text;
    private int fromValue;
    private int toValue;
    private float progress = 1;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    public void SetNeedValue(int from, int to, int delta)
    {
        fromValue = from;
        toValue = to;
        progress = 0;
        text.text = string.Empty + from;
    }

    void Update()
    {
        if (progress >= 1)
            return;

        progress = Mathf.Min(progress + Time.deltaTime, 1);
        text.text = string.Empty + (progress < 1 ? fromValue + (int)((toValue - fromValue) * progress) : toValue);
    }
}
