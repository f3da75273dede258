using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes the Text on this object to its preferred width, so a centered text stays centered with its
/// icon.
/// </summary>
public class CenteredUIElement : MonoBehaviour
{
    public void Refresh()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(GetComponent<Text>().preferredWidth, rectTransform.sizeDelta.y);
    }
}
