using UnityEngine;

/// <summary>
/// A dude standing on an extra-dude power-up until it is handed out.
/// </summary>
public class StandingDudeView : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	public void Setup(DudeType type, int sortingOrder)
	{
		spriteRenderer.sprite = type.dudeWaitingModeSprite;
		spriteRenderer.color = type.dudeColor;
		spriteRenderer.sortingOrder = sortingOrder;
	}
}
