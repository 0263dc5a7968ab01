/*
 * Loading overlay kept as a UnitySingleton: Show calls TouchInstance, Hide destroys the instance's
 * GameObject if one exists, and Visible reports whether one exists.
 */
using Pelnelin;
using UnityEngine;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "LoadingPopup")]
public class LoadingPopup : UnitySingleton<LoadingPopup>
{
	void Awake()
	{
		GetComponent<Canvas> ().sortingOrder = 3;
	}

    public static void Show()
    {
        TouchInstance();
    }

    public static void Hide()
	{
        if (InstanceExists)
        {
            Destroy(Instance.gameObject);
        }
	}

    public static bool Visible
    {
        get { return InstanceExists; }
    }
}
