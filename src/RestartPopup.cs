/*
 * Only holds the popup's three buttons; it wires no listeners itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestartPopup : MonoBehaviour
{
	public Button restartFromCheckPointButton;
	public Button restartFromStartButton;
	public Button closeButton;
}
