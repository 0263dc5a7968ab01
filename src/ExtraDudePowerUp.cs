/*
 * Power-up that shows a row of standing dudes. When something with a DudePathFollower in its
 * parents enters the trigger, it snapshots that follower's path state and makes nDudes extra dudes
 * available. Callers draw them one at a time with GetDudeType, which hides the matching view and
 * counts down to zero, then returns null. Setup builds the random types and views once; Reset
 * re-enables the trigger, zeroes the counter and shows every view again.
 */
using Pelnelin;
using UnityEngine;

public class ExtraDudePowerUp : MonoBehaviour
{
	DudeType[] dudeTypes;
	public GameObject standingDudePrefab;
	StandingDudeView[] views;
	public float timer;

	public int DudeCounter { get; private set; }
	public float FollowerSpeed { get; private set; }
	public Vector2[] FollowerPath { get; private set; }
	public Vector2 FollowerFinalPos { get; private set; }
	public int FollowerIdx { get; private set; }
	public Vector2 FollowerPos { get; private set; }
	public CheckPoint FollowerTargetCheckPoint { get; private set; }

	[SerializeField]
	BoxCollider2D boxCollider2D;
	public int nDudes = 10;

	void Awake()
	{
		Setup();
		Reset();
	}

	void Setup()
	{
		// This guard lets Reset call Setup again after Awake without duplicating the views.
		if (views != null)
			return;


		dudeTypes = new DudeType[nDudes];
		views = new StandingDudeView[nDudes];

		var itemWidth = boxCollider2D.bounds.size.x;
		for (int i = 0; i < nDudes; ++i)
		{
			var dudeType = DudeTypeList.RandomType();
			dudeTypes[i] = dudeType;

			views[i] = Instantiate(standingDudePrefab).GetComponent<StandingDudeView>();
			views[i].Setup(dudeType, i);

			// Views are spaced evenly from the collider's min corner. A width of 5 with 10 dudes
			// gives a step of 0.5, so view 3 sits at min.x + 1.5.
			Vector2 pos = boxCollider2D.bounds.min + new Vector3(itemWidth / nDudes,0,0)*i;
			views[i].transform.position = pos;

			views[i].transform.parent = transform;
		}
	}

	public void Reset()
	{
		Setup();

		boxCollider2D.enabled = true;
		DudeCounter = 0;
		foreach (var view in views)
			view.gameObject.SetActive(true);
	}

	public DudeType GetDudeType()
	{
		if (DudeCounter <= 0)
			return null;

		DudeCounter--;
		// Views are hidden from last to first, matching the type that is returned.
		views[DudeCounter].gameObject.SetActive(false);

		return dudeTypes[DudeCounter];
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Disabling the collider makes the trigger fire only once until Reset.
		boxCollider2D.enabled = false;
		var pathFollower = other.gameObject.GetComponentInParent<DudePathFollower>();

		FollowerSpeed = pathFollower.speed;
		FollowerPath = pathFollower.wayPoints;
		FollowerIdx = pathFollower.currentIdx;
		FollowerFinalPos = pathFollower.finalPos;
		FollowerPos = pathFollower.transform.position;
		FollowerTargetCheckPoint = pathFollower.targetCheckPoint;
		DudeCounter = nDudes;
	}

	void OnDrawGizmos()
	{
		if (Application.isPlaying)
			return;

		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, GetComponent<BoxCollider2D>().size);
	}

}
