/*
 * Drives the in-game star progress bar. Setup places each of the three star icons along the bar at
 * the fraction of the maximum dude count that earns it. UpdateBar fills the bar by the ratio of
 * current to maximum dudes and lights the first nStars stars. Setup must run before UpdateBar,
 * because UpdateBar reads the thresholds and maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

public class GameUIController : MonoBehaviour
{
	// Game UI elements
	public Button pauseButton;
	public Button restartButton;
	[SerializeField]
	Sprite activeStarSprite;
	[SerializeField]
	Sprite inActiveStarSprite;
	[SerializeField]
	Image[] stars;
	[SerializeField]
	Image starBar;

	int[] nDudeStars;
	int nDudeMax;

	public void Setup(int nDude1Star, int nDude2Star, int nDude3Star, int nDudeMax)
	{
		nDudeStars = new int[] { nDude1Star, nDude2Star, nDude3Star };
		this.nDudeMax = nDudeMax;
		for (int i = 0; i < nDudeStars.Length; i++)
		{
			float starFraction = nDudeStars[i] / (float)nDudeMax;
			float width = starBar.rectTransform.sizeDelta.x;
			var pos = new Vector2(starFraction * width, 0);
			float starHalfWidth = stars[i].rectTransform.sizeDelta.x / 2;
			// With a 1-star threshold of 10 out of 30 on a bar 300 wide, the mark is at x = 100,
			// and the icon is offset left by half its own width.
			stars[i].rectTransform.anchoredPosition = pos - new Vector2(starHalfWidth, 0);
		}
	}

	public void UpdateBar(int nDudeCurrent, int nStars)
	{
		float value = nDudeCurrent / (float)nDudeMax;
		starBar.fillAmount = value;

		for (int i = 0; i < nDudeStars.Length; i++)
		{
			bool full = i < nStars;
			if (full)
			{
				stars[i].sprite = activeStarSprite;
			}
			else
			{
				stars[i].sprite = inActiveStarSprite;
			}
		}
	}
}
