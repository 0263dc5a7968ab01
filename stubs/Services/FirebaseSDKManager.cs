// Stand-in for the analytics SDK: prints the events it would send.
using UnityEngine;

public class FirebaseSDKManager
{
    static FirebaseSDKManager instance;

    public static FirebaseSDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FirebaseSDKManager();
            }
            return instance;
        }
    }

    public static void TouchInstance()
    {
        _ = Instance;
    }

    public void SendLevelStart()
    {
        Debug.Log("[Firebase] level_start " + CustomSceneManager.CurrentLevelData.LevelNo);
    }

    public void SendInter()
    {
        Debug.Log("[Firebase] inter " + CustomSceneManager.CurrentLevelData.LevelNo);
    }
}
