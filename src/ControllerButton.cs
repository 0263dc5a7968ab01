/*
 * On-screen button that exposes whether a pointer is held on it through Down for polling, and
 * shrinks its icon to 90% while pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControllerButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Image buttonIcon;

	public bool Down { get; private set; }

	public void OnPointerDown(PointerEventData eventData)
	{
		buttonIcon.transform.localScale = Vector3.one * 0.9f;
		Down = true;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		buttonIcon.transform.localScale = Vector3.one;
		Down = false;
	}
}
