/*
 * Sets a text value and places two icons beside it, measured from its preferred width. A width of
 * 100 puts the left icon at -80 and the right icon at 70. Both icons hide when isMax is true. The
 * text is white when isBuy is true and OthersManager's red otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLeftRightIcons : MonoBehaviour {

    public Text textValue;
    public RectTransform imageLeftIcon;
    public RectTransform imageRightIcon;

	// Use this for initialization
	void Start () {
	
	}

    public void SetValue(string txt, bool isMax, bool isBuy)
    {
        textValue.text = txt;

        imageLeftIcon.anchoredPosition = new Vector2(-textValue.preferredWidth * 0.5f - 30, 0);
        imageRightIcon.anchoredPosition = new Vector2(textValue.preferredWidth * 0.5f + 20, 0);
        imageLeftIcon.gameObject.SetActive(!isMax);
        imageRightIcon.gameObject.SetActive(!isMax);


        if (isBuy)
        {
            textValue.color = Color.white;
        }
        else
        {
            textValue.color = OthersManager.instance.colorRed;
        }
    }
}
