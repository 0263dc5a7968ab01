using Pelnelin;
using UnityEngine;

/// <summary>
/// Plays the player's part at the start of the tutorial: presses on the hook, drags it to the
/// nearest other checkpoint over duration seconds and lets go. The finger is this object; it hides
/// when done. tapAndHold is shown by LevelController afterwards.
/// </summary>
public class TutorialFinger : MonoBehaviour
{
	public GameObject tapAndHold;
	[SerializeField]
	float duration = 2f;

	public bool FingerMovementCompleted { get; private set; }

	bool started;
	bool atEnd;
	float time;
	Vector2 startPos;
	Vector2 endPos;

	/// <summary>
	/// Called once a frame until FingerMovementCompleted.
	/// </summary>
	public PlayerController.PlayerInput ReadInput()
	{
		if (!started)
		{
			started = true;
			startPos = FindObjectOfType<Player>().hookTransform.position;
			endPos = GetNextCheckPoint().RopeHookPos;
		}

		time += Time.deltaTime;
		float t = Mathf.Clamp01(time / duration);
		Vector2 fingerPos = DalEasing.Interpolate(startPos, endPos, t, DalEasing.SmoothStart2Stop2);
		transform.position = fingerPos;

		// The frame after the finger reaches the end releases the hook there.
		var input = new PlayerController.PlayerInput()
		{
			fingerDown = !atEnd,
			fingerPos = fingerPos
		};
		if (atEnd)
		{
			FingerMovementCompleted = true;
			gameObject.SetActive(false);
		}
		atEnd = t >= 1;
		return input;
	}

	CheckPoint GetNextCheckPoint()
	{
		CheckPoint next = null;
		float minDistance = float.MaxValue;
		foreach (var checkPoint in FindObjectsOfType<CheckPoint>())
		{
			float distance = (checkPoint.RopeHookPos - startPos).magnitude;
			if (checkPoint.type != CheckPoint.Type.Start && distance < minDistance)
			{
				next = checkPoint;
				minDistance = distance;
			}
		}
		return next;
	}
}
