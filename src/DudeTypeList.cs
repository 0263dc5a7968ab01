/*
 * Static access to the dude type list stored on a prefab in Resources, with fixed-index shortcuts
 * and a random pick. Every read of Instance loads the resource and fetches the component again.
 * The named shortcuts need at least twelve entries.
 */
using UnityEngine;

public class DudeTypeList : DalScriptableEnumList<DudeType>
{
	static DudeTypeList Instance { get { return (Resources.Load("DudeTypeList") as GameObject).GetComponent<DudeTypeList>(); } }

	// Female
	public static DudeType Female1 { get { return Instance.values[0]; } }
	public static DudeType Female2 { get { return Instance.values[1]; } }
	public static DudeType Female3 { get { return Instance.values[2]; } }
	public static DudeType Female4 { get { return Instance.values[3]; } }
	public static DudeType Female5 { get { return Instance.values[4]; } }
	public static DudeType Female6 { get { return Instance.values[5]; } }

	// Male
	public static DudeType Male1 { get { return Instance.values[6]; } }
	public static DudeType Male2 { get { return Instance.values[7]; } }
	public static DudeType Male3 { get { return Instance.values[8]; } }
	public static DudeType Male4 { get { return Instance.values[9]; } }
	public static DudeType Male5 { get { return Instance.values[10]; } }
	public static DudeType Male6 { get { return Instance.values[11]; } }

	public static DudeType[] Values { get { return Instance.values; } }

	static int lastIdx = 0;
	public static DudeType RandomType()
	{
		var n = Instance.values.Length;
		var idx = Random.Range(0,n);
		// An index equal to the previous pick is bumped to the next one, wrapping around; with 12
		// types, a repeated 11 becomes 0. Because lastIdx starts at 0, the first call never
		// returns index 0. With one type, (0+1)%1 is still 0.
		if (idx == lastIdx)
			idx = (idx + 1) % n;
		lastIdx = idx;
		return Instance.values[idx];
	}
}
