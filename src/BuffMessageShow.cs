/*
 * Shows this object's second child while a pointer presses it, and hides that child again when the
 * pointer is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


public class BuffMessageShow : MonoBehaviour,  IPointerDownHandler,  IPointerUpHandler{

	public void OnPointerDown(PointerEventData eventData){

		transform.GetChild(1).gameObject.SetActive(true);
	}
	
	public void OnPointerUp(PointerEventData eventData){

		transform.GetChild(1).gameObject.SetActive(false);
	}
}
