/*
 * Static entry points for switching between the main menu, level menu and mission scenes through a
 * singleton loaded from resources. Each load runs a coroutine that raises TransitionFlag and shows
 * the loading popup. It then waits a frame before loading the scene, waits again, hides the popup
 * and clears the flag. LoadMission also records the previous and new level data.
 */
using UnityEngine;
using System.Collections;
using Pelnelin;
using UnityEngine.SceneManagement;

[UnitySingleton(UnitySingletonAttribute.Type.LoadedFromResources, false, "CustomSceneManager")]
public class CustomSceneManager : UnitySingleton<CustomSceneManager>
{
	const string MainMenuScene = "MainMenu";
	const string LevelMenuScene = "LevelMenu";
	static LevelData currentLevelData = null;
	public static LevelData CurrentLevelData
	{
		get
		{
			// If no mission has been loaded, a blank LevelData with order 999 is created and
			// cached, so later reads return the same object.
			if (currentLevelData == null)
			{
				Debug.LogWarning("TEST LEVEL");
				currentLevelData = ScriptableObject.CreateInstance<LevelData>();
				currentLevelData.order = 999;
			}
			return currentLevelData;
		}
		private set
		{
			currentLevelData = value;
		}
	}
	public static LevelData LastLevelData { get; private set; }
	public static bool TransitionFlag { get; private set; }

	public static void LoadMainMenu()
	{
		Instance.StartLoadScene(MainMenuScene);
	}

	public static void LoadLevelMenu()
	{
		Instance.StartLoadScene(LevelMenuScene);
	}

	public static void LoadMission(LevelData levelData)
	{
		// This reads the backing field rather than the property, so LastLevelData stays null
		// instead of creating the blank test level.
		LastLevelData = currentLevelData;
		CurrentLevelData = levelData;
		Instance.StartCoroutine(Instance.LoadMissionFirstTime(levelData.SceneName));
	}

	public static bool IsMissionScene()
	{
		var sceneName = SceneManager.GetActiveScene().name;
		// Any scene other than the main menu returns true, including the level menu.
		return sceneName != MainMenuScene;
	}

	IEnumerator LoadMissionFirstTime(string missionName)
	{
		TransitionFlag = true;
		LoadingPopup.Show();
		yield return null;

		SceneManager.LoadScene(missionName);

		// This coroutine waits two frames after loading before hiding the popup; LoadScene waits
		// one.
		yield return null;
		yield return null;

		LoadingPopup.Hide();
		TransitionFlag = false;
	}

	void StartLoadScene(string sceneName)
	{
		StartCoroutine(LoadScene(sceneName));
	}

	IEnumerator LoadScene(string sceneName)
	{
		TransitionFlag = true;
		LoadingPopup.Show();
		yield return null;

		SceneManager.LoadScene(sceneName);

		yield return null;

		LoadingPopup.Hide();
		TransitionFlag = false;
	}
}
