/*
 * Per-level dude counts: the starting number and the thresholds for one to three stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCore : MonoBehaviour
{
	public int nDudeInit = 30;
	public int nDude3Star = 20;
	public int nDude2Star = 10;
	public int nDude1Star = 5;
}
