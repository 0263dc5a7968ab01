/*
 * Singleton loaded from resources that hands out Arrow views from a pool, which Awake builds from
 * the serialized prefab under this object's transform.
 */
using UnityEngine;
using Pelnelin;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, true, "ArrowPool")]
public class ArrowPool : UnitySingleton<ArrowPool>
{
	ViewPool<Arrow> arrowPool;

	void Awake()
	{
		arrowPool = new ViewPool<Arrow>(arrowPrefab, transform);
	}

	[SerializeField]
	GameObject arrowPrefab;

	public Arrow CreateArrow()
	{
		return arrowPool.GetView();
	}

	public void ReleaseArrow(Arrow arrow)
	{
		arrowPool.ReleaseView(arrow);
	}

}
