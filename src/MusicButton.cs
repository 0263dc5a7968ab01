/*
 * Clicking flips SoundManager.MusicOn, saves it through DalDataManager and swaps the icon to the
 * matching sprite. Awake registers the click listener and shows the icon for the current setting.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : MonoBehaviour 
{
	public Button musicButton;
	public Image musicButtonIcon;
	public Sprite musicOnSprite;
	public Sprite musicOffSprite;

	// Use this for initialization
	private void Awake () 
	{
		musicButton.onClick.AddListener (OnMusicButtonClicked);
		UpdateIcon ();
	}

	private void UpdateIcon()
	{
		if (SoundManager.MusicOn)
		{
			musicButtonIcon.sprite = musicOnSprite;
		}
		else
		{
			musicButtonIcon.sprite = musicOffSprite;
		}
	}

	private void OnMusicButtonClicked()
	{
		SoundManager.MusicOn = !SoundManager.MusicOn;
		DalDataManager.Save ();
		UpdateIcon ();
	}
}
