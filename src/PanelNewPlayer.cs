/*
 * One row of the multiplayer roster: a number label, a name field whose placeholder holds the
 * default name, and a delete button. The placeholder text identifies the row for deletion, while
 * GetPlayerName prefers what the user typed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PanelNewPlayer : MonoBehaviour
{
    public Text numberText;
    public InputField nameInputField;
    public Button deleteButton;
    public Text placeholderText;

    private int playerNumber;

    private void Start()
    {
        
    }

    public void SetPlayerInfo(int number, string name, bool needHideDeleteButton)
    {
        RefreshNumber(number);
        placeholderText.text = name;
        if (needHideDeleteButton)
        {
            // Once hidden, the button is not shown again by anything in this class.
            deleteButton.gameObject.SetActive(false);
        }
    }

    public string GetPlayerName()
    {
        // An empty input falls back to the placeholder, so an untouched row named "Player2"
        // returns "Player2".
        if (nameInputField.text.Length > 0)
            return nameInputField.text;
        return placeholderText.text;
    }
    public string GetPlayerPlaceholderName()
    {
        return placeholderText.text;
    }

    public void AddListenerToButtonDelete(UnityAction action)
    {
        deleteButton.onClick.AddListener(action);
    }

    public void RefreshNumber(int value)
    {
        playerNumber = value;
        numberText.text = string.Empty + playerNumber + ".";
    }

    public int GetPlayerNumber()
    {
        return playerNumber;
    }
}
