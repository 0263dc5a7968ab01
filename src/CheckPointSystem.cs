using UnityEngine;

/// <summary>
/// Holds the level's checkpoints: the start and end by type, the one the dudes wait at and the one
/// the hook is in.
/// </summary>
public class CheckPointSystem
{
	public CheckPoint[] checkPoints;
	public CheckPoint checkPointStart;
	public CheckPoint checkPointEnd;
	public CheckPoint currentCheckPoint;
	public CheckPoint targetCheckPoint;

	public void Init()
	{
		checkPoints = Object.FindObjectsOfType<CheckPoint>();
		foreach (var checkPoint in checkPoints)
		{
			if (checkPoint.type == CheckPoint.Type.Start)
			{
				checkPointStart = checkPoint;
			}
			else if (checkPoint.type == CheckPoint.Type.End)
			{
				checkPointEnd = checkPoint;
			}
		}
	}
}
