// Stand-in for the social network SDK's app events: prints the events it would send.
using UnityEngine;

public static class FacebookSDKManager
{
    public static void TouchInstance()
    {
        Debug.Log("[Facebook] initialized");
    }

    public static void SendLevelStart()
    {
        Debug.Log("[Facebook] level_start " + CustomSceneManager.CurrentLevelData.LevelNo);
    }

    public static void SendInter()
    {
        Debug.Log("[Facebook] inter " + CustomSceneManager.CurrentLevelData.LevelNo);
    }

    public static void TrackLevel(int levelNo)
    {
        Debug.Log("[Facebook] track_level " + levelNo);
    }
}
