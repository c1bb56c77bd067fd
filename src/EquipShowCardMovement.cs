/*
 * Gives an equipment card press feedback. On pointer down it plays a sound, grows to 1.7 over 0.2
 * s, straightens and becomes the last sibling so it draws on top. On pointer up it scales back and
 * restores rotation and sibling slot from EquipUI's lists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class EquipShowCardMovement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public void OnPointerDown(PointerEventData eventData)
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.CardSelect, 1f);
        transform.DOScale(new Vector3(1.7f, 1.7f, 1f), 0.2f);

        transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        transform.SetSiblingIndex(transform.parent.childCount - 1);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.CardReject, 1f);
        transform.DOScale(Vector3.one, 0.2f);

        // Needs a PlayerCardEquipShowUI on the same object whose index is within both EquipUI
        // lists.
        transform.localRotation = EquipUI.CardRotationList[gameObject.GetComponent<PlayerCardEquipShowUI>().index];
        transform.SetSiblingIndex(EquipUI.SiblingParentIndexList[gameObject.GetComponent<PlayerCardEquipShowUI>().index]);
    }
}
