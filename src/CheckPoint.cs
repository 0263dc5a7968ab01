/*
 * Marks a start, intermediate or end stop on the course. Awake picks the cabin sprite by type, and
 * the properties expose world-space bounds and the rope anchor and hook points. GetDudePos lines
 * waiting dudes up leftward from the anchor. StartScaleEffect restarts a short ping-pong scale
 * pulse on the cabin and, when sound is on, plays an enter or exit clip whose pitch steps on each
 * call. arrivedDudeNumber is a plain counter that DudeController increments.
 */
using UnityEngine;
using System;
using System.Collections;
using Pelnelin;


public class CheckPoint : MonoBehaviour
{
	static DalEasing.Function fc;
	public enum Type { Start, CheckPoint, End };
	public Type type;

	[SerializeField]
	Rect bounds = new Rect(new Vector2(7, -26), new Vector2(14, 26));
	public Rect Bounds
	{
		get
		{
			var r = bounds;
			// Only the centre is moved into world space; the size stays in local units, so
			// transform scale and rotation do not affect it.
			r.center = transform.TransformPoint(r.center);
			return r;
		}
	}

	[SerializeField]
	Transform ropeAnchorPos;
	[SerializeField]
	Transform ropeHookPos;
	public Vector2 RopeAnchorPos { get { return ropeAnchorPos.transform.position; } }
	public Vector2 RopeHookPos { get { return ropeHookPos.transform.position; } }

	[SerializeField]
	Sprite cabinSprite;
	[SerializeField]
	Sprite finalCabinSprite;
	[SerializeField]
	SpriteRenderer cabinSpriteRenderer;
	[SerializeField]
	AudioSource audioSource;
	[SerializeField]
	AudioClip dudeEnterClip;
	[SerializeField]
	AudioClip dudeExitClip;

	void Awake()
	{
		if (type == Type.End)
		{
			cabinSpriteRenderer.sprite = finalCabinSprite;
		}
		else
		{
			cabinSpriteRenderer.sprite = cabinSprite;
		}
	}

	public bool InsideCheckPoint(Vector2 pos)
	{
		return cabinSpriteRenderer.bounds.Contains(pos);
	}

	Coroutine scaleEffect;
	[NonSerialized]
	public int arrivedDudeNumber;

	public void StartScaleEffect(bool dudeEnter)
	{
		if (scaleEffect != null)
		{
			StopCoroutine(scaleEffect);
			// ScaleEffect uses the current scale as its base, so resetting here keeps a cut-off
			// pulse from leaving the cabin enlarged and compounding on the next pulse.
			cabinSpriteRenderer.transform.localScale = Vector3.one;
		}

		scaleEffect = StartCoroutine(ScaleEffect());
		if (SoundManager.SoundOn)
		{
			if (dudeEnter)
			{
				audioSource.clip = dudeEnterClip;
				// Enter pitch counts down. Starting from 0 it gives 0.8, the counter drops to -1
				// and wraps to 50, so the next call gives 1.3, then 1.29, and so on.
				audioSource.pitch = 0.8f + (pitchCounter--) * 0.01f;
				if (pitchCounter < 0) pitchCounter = 50;
				audioSource.Play();
			}
			else
			{
				audioSource.clip = dudeExitClip;
				// Exit pitch counts up modulo 50, cycling 0.8 to 1.29, and shares its counter with
				// the enter branch.
				audioSource.pitch = 0.8f + (pitchCounter++ % 50) * 0.01f;
				audioSource.Play();
			}
		}
	}

	int pitchCounter;

	IEnumerator ScaleEffect()
	{
		var cScale = (Vector2)cabinSpriteRenderer.transform.localScale;
		var scaleInter = new DalInterpolationV2(cScale, cScale * 1.1f, DalEasing.SmoothStop2);
		yield return DalCoroutines.PlayAnimationLoop(0.3f, (nTime) =>
		{
			// Doubling nTime makes the ping-pong go out to 1.1 times and back once within the
			// loop.
			cabinSpriteRenderer.transform.localScale = scaleInter.InterpolatePingPong(nTime * 2);
			return true;
		});
	}

	public Vector2 GetDudePos(int dudeIdx, int nDude)
	{
		// The row spans 2.5 units and holds at most 25 slots. With 10 dudes, index 3 sits 0.75
		// left of the anchor; beyond 25, indices wrap and positions repeat.
		nDude = Mathf.Min(nDude, 25);
		return RopeAnchorPos - new Vector2(2.5f / nDude, 0) * (dudeIdx % nDude);
	}

	void OnDrawGizmos()
	{
		switch (type)
		{
			case Type.Start:
				Gizmos.color = Color.red;
				break;
			case Type.CheckPoint:
				Gizmos.color = Color.yellow;
				break;
			case Type.End:
				Gizmos.color = Color.green;
				break;
		}

		Vector2 center = transform.TransformPoint(bounds.center);
		Gizmos.DrawWireCube(center, bounds.size);
	}
}
