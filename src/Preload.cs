/*
 * Boot script: in Start it runs save-data changes when the stored install version differs from
 * LastVersion, keeps the screen awake and loads data. It then starts the SDK managers, analytics
 * and sound, and loads the main menu after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using Pelnelin;

public class Preload : MonoBehaviour 
{
    public const int LastVersion = 1;

    public static int InstallVersion
    {
        get
        {
            // This is 0 when no version has been stored yet, which is the case ApplyChanges
            // handles.
            return DalDataManager.GetInt("install_version", 0);
        }
        set
        {
            DalDataManager.SetInt("install_version", value);
        }
    }

    IEnumerator Start()
    {
        int installVersion = InstallVersion;
        if(installVersion != LastVersion)
        {
            ApplyChanges(installVersion, LastVersion);
            // The new version is stored and saved right away, so the changes run only once per
            // version change.
            InstallVersion = LastVersion;
            DalDataManager.Save();
        }

        // NeverSleep keeps the screen awake for the session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        DalDay.Init();

        DalDataManager.Load();

        AdmobSDKManager.TouchInstance();
        FirebaseSDKManager.TouchInstance();
        FacebookSDKManager.TouchInstance();
        
        GameAnalytics.Initialize();
        SoundManager.TouchInstance();

        yield return new WaitForSeconds(1.5f);

        CustomSceneManager.LoadMainMenu();
    }

    private void ApplyChanges(int lastVersion, int newVersion)
    {
        Debug.Log("Apply Changes" + lastVersion + ", " + newVersion);
        if(lastVersion == 0)
        {
            int starNumber = 0;
            // Rebuilds the star total from the per-level stars of the ZipLine list: levels with 3,
            // 1 and 0 stars give StarNumber 4.
            int numberOfLevels = LevelDataManager.GetNumberOfLevels(LevelListData.Type.ZipLine);
            for (int i = 0; i < numberOfLevels; i++)
            {
                starNumber += LevelDataManager.GetStarNumber(LevelListData.Type.ZipLine, i);
            }
            CurrencyManager.StarNumber = starNumber;
        }
    }
}
