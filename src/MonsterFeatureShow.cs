/*
 * Shows a monster's feature description while its card is pressed. Init caches widgets from the
 * parent: child 3 and its child 1 are the two description texts, and children 5 and 6 are anchor
 * points. It writes the description into both texts and places the text by the monster's position.
 * Pressing shows the anchor and text and brings the card to the front; releasing hides them. Init
 * must run before any pointer event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MonsterFeatureShow : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    MonsterCardProperties monsterCardProperties;
    Transform Parent;
    Transform Feature;
    Text FeatureText;
    Text MessageText;
    Transform Point1;
    Transform Point2;
    MonsterPosition monsterPosition;
    string message;
    public void Init(NewMonsterCard newMonsterCard)
    {
        monsterCardProperties = newMonsterCard.Properties;
        monsterPosition = newMonsterCard.position;
        Parent = transform.parent;
        Feature = Parent.GetChild(3);
        FeatureText = Feature.GetComponent<Text>();
        MessageText = Feature.GetChild(1).GetComponent<Text>();
        Point1 = Parent.GetChild(5);
        Point2 = Parent.GetChild(6);

        ShowMessage(monsterCardProperties);
        MoveMessageTransform(monsterPosition);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("按下  :" + transform.name);
        MoveMessageSetActive(true);
        Feature.gameObject.SetActive(true);
        // Moving the parent to the last sibling makes the UI draw it above the other cards.
        Parent.SetSiblingIndex(Parent.parent.childCount - 1);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("松开  :" + transform.name);
        MoveMessageSetActive(false);
        Feature.gameObject.SetActive(false);
    }
    void MoveMessageSetActive(bool isOpen)
    {
        // ReturnMoveMessageTransform also repositions the text and resets its rotation before its
        // anchor is toggled.
        ReturnMoveMessageTransform(monsterPosition).gameObject.SetActive(isOpen);
    }
    void ShowMessage(MonsterCardProperties monsterCardProperties)
    {
        // An empty description leaves both texts as they were.
        if (string.IsNullOrEmpty(monsterCardProperties.monsterFeatureDescription))
        {
            Debug.Log("monsterFeatureDescription数据为NULL");
            return;
        }
        // Turns literal backslash-n pairs from the data into real line breaks.
        message = monsterCardProperties.monsterFeatureDescription.Replace("\\n", "\n");
        FeatureText.text = message;
        MessageText.text = message;
    }
    void MoveMessageTransform(MonsterPosition monsterPosition)
    {
        // Pos1 and Pos4 use Point1; Pos2, Pos3, Pos5 and Pos6 use Point2; None leaves the text
        // where it is.
        switch (monsterPosition)
        {
            case MonsterPosition.None:
                break;
            case MonsterPosition.Pos1:
                Feature.localPosition = Point1.localPosition;
                break;
            case MonsterPosition.Pos2:
                Feature.localPosition = Point2.localPosition;
                break;
            case MonsterPosition.Pos3:
                Feature.localPosition = Point2.localPosition;
                break;
            case MonsterPosition.Pos4:
                Feature.localPosition = Point1.localPosition;
                break;
            case MonsterPosition.Pos5:
                Feature.localPosition = Point2.localPosition;
                break;
            case MonsterPosition.Pos6:
                Feature.localPosition = Point2.localPosition;
                break;
            default:
                break;
        }
    }

    Transform ReturnMoveMessageTransform(MonsterPosition monsterPosition)
    {
        // Uses the same position-to-anchor mapping as MoveMessageTransform, also resets rotation,
        // and returns the chosen anchor; None returns null.
        switch (monsterPosition)
        {
            case MonsterPosition.None:
                return null;
            case MonsterPosition.Pos1:
                Feature.localPosition = Point1.localPosition;
                Feature.rotation = Quaternion.identity;
                return Point1;
            case MonsterPosition.Pos2:
                Feature.localPosition = Point2.localPosition;
                Feature.rotation = Quaternion.identity;
                return Point2;
            case MonsterPosition.Pos3:
                Feature.localPosition = Point2.localPosition;
                Feature.rotation = Quaternion.identity;
                return Point2;
            case MonsterPosition.Pos4:
                Feature.localPosition = Point1.localPosition;
                Feature.rotation = Quaternion.identity;
                return Point1;
            case MonsterPosition.Pos5:
                Feature.localPosition = Point2.localPosition;
                Feature.rotation = Quaternion.identity;
                return Point2;
            case MonsterPosition.Pos6:
                Feature.localPosition = Point2.localPosition;
                Feature.rotation = Quaternion.identity;
                return Point2;
            default:
                return null;
        }
    }
}
