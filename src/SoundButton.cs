/*
 * Clicking flips SoundManager.SoundOn, saves it through DalDataManager and swaps the icon to the
 * matching sprite. Awake registers the click listener and shows the icon for the current setting.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour 
{
	public Button soundButton;
	public Image soundButtonIcon;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;

	// Use this for initialization
	private void Awake () 
	{
		soundButton.onClick.AddListener (OnSoundButttonClicked);
		UpdateIcon ();
	}

	private void UpdateIcon()
	{
		if (SoundManager.SoundOn)
		{
			soundButtonIcon.sprite = soundOnSprite;
		}
		else
		{
			soundButtonIcon.sprite = soundOffSprite;
		}
	}

	private void OnSoundButttonClicked()
	{
		SoundManager.SoundOn = !SoundManager.SoundOn;
		DalDataManager.Save ();
		UpdateIcon ();
	}
}
