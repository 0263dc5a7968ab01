/*
 * Plays the end-of-level popup. It sets the level label, then moves each earned star image from
 * its current anchored position to its end position over 0.25 s. Stars snap one after another.
 * Each scale pulse is started without waiting, so it overlaps the next star's snap.
 */
using System.Collections;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletePopup : MonoBehaviour
{
	public Button restartButton;
	public Button continueButton;
	public Button mainMenuButton;
	public Text levelNoText;
	public Image[] starImages;
	public RectTransform[] starEndPositions;
	static DalEasing.Function fd;
	static DalEasing.Function fe;

	public IEnumerator PlayAnimation(int levelNo, int nStars)
	{
		levelNoText.text = "LEVEL #" + levelNo;

		for (int i = 0; i < nStars; i++)
		{
			yield return SnapStar(0.25f, i);
			StartCoroutine(ScaleAnim(starImages[i].rectTransform, 0.1f, 1.1f));
		}

		yield return null;
	}

	IEnumerator SnapStar(float duration, int starIdx)
	{
		var posInter = new DalInterpolationV2(starImages[starIdx].rectTransform.anchoredPosition, starEndPositions[starIdx].anchoredPosition, DalEasing.SmoothStart2);
		yield return DalCoroutines.PlayAnimationLoop(duration, (nTime) =>
		{
			starImages[starIdx].rectTransform.anchoredPosition = posInter.Interpolate(nTime);
			return true;
		});
	}

	IEnumerator ScaleAnim(RectTransform rectTransform, float duration, float scale)
	{
		var inter = new DalInterpolation(rectTransform.localScale.x, scale, DalEasing.SmoothStart2Stop2);
		yield return DalCoroutines.PlayAnimationLoop(duration, (nTime) =>
		{
			// Doubling nTime makes the scale rise to 1.1 and return once within the 0.1 s
			// duration.
			var value = inter.InterpolatePingPong(nTime * 2);
			rectTransform.localScale = Vector3.one * value;
			return true;
		});
	}
}
