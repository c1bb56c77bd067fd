/*
 * Turns a click on an equipment object into an EquipmentBeUsed battle event carrying its id,
 * unless Init marked it as already used. Init must run first, because the id and flag are only set
 * there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EquipmentController : MonoBehaviour, IPointerClickHandler {

    private int equipmentId;
    private bool hasBeanUsed;

    public void Init(int equipmentId, bool hasBeanUsed) {
        this.equipmentId = equipmentId;
        this.hasBeanUsed = hasBeanUsed;
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
        if (!hasBeanUsed) {
            EquipmentUseEventArgs equipmentUseArgs = new EquipmentUseEventArgs(equipmentId, 0);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.EquipmentBeUsed.ToString(), null, equipmentUseArgs);
        }
    }
}
