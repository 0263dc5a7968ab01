/*
 * Asset that describes one dude look: sliding and waiting sprites, a colour, and death sounds,
 * from which GetDeathSound picks one at random.
 */
using UnityEngine;
using Pelnelin;

[CreateAssetMenu(fileName = "DudeType", menuName = "ZipLine/DudeType")]
public class DudeType : ScriptableObject
{
	public Sprite dudeSlidingModeSprite;
	public Sprite dudeWaitingModeSprite;
	public Color dudeColor;

	public static Color RandomColor()
	{
		// Uses a random hue at full saturation and brightness 0.8.
		return Color.HSVToRGB(Random.value, 1, 0.8f);
	}

	public AudioClip[] deathSounds;

	public AudioClip GetDeathSound()
	{
		return deathSounds[Random.Range(0,deathSounds.Length)];
	}
}
