/*
 * Configures one level select button: a locked or unlocked icon, the first starNumber star objects
 * shown and the rest hidden, and the level number as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenuButton : MonoBehaviour
{
	public Button button;

	[SerializeField]
	Image buttonIcon;
	[SerializeField]
	GameObject[] stars;
	[SerializeField]
	Sprite unlockedButtonImage;
	[SerializeField]
	Sprite lockedButtonImage;
	[SerializeField]
	Text levelNoText;

	public void Setup(int levelNo, bool unlocked, int starNumber)
	{
		if (unlocked)
		{
			buttonIcon.sprite = unlockedButtonImage;
		}
		else
		{
			buttonIcon.sprite = lockedButtonImage;
		}
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].gameObject.SetActive(i < starNumber);
		}

		// The number is shown as received; LevelMenu passes a zero-based index.
		levelNoText.text = levelNo + string.Empty;
	}
}
