/*
 * Raises the event system's pixel drag threshold in proportion to screen DPI, and never lowers it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// 仅用于ipad，解决拖拽时没有注意到的图片穿透问题
public class DragThresholdUtil : MonoBehaviour {
    [SerializeField]
    [Range(5, 320)]
    private float offset = 30f; // ipad比较顺手的dpi区间在30~100

    void Start() {
        int old = EventSystem.current.pixelDragThreshold;
        // For example, 10 pixels at 264 dpi with offset 30 becomes 10*264/30 = 88.
        EventSystem.current.pixelDragThreshold = 
                Mathf.Max(old, (int)(old * Screen.dpi / offset));
    }
}
