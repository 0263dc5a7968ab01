/*
 * Builds the level select list for the ZipLine levels: one button per level showing its stars and
 * lock state. Only unlocked buttons are wired to load their mission. The back button returns to
 * the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenu : MonoBehaviour
{
	public GameObject levelMenuButtonPrefab;
	// Level Menu elements
	public RectTransform container;
	public Button backButton;

	void Awake()
	{
		backButton.onClick.AddListener(OnBackButtonClicked);
	}

	void Start()
	{
		var nLevels = LevelDataManager.GetNumberOfLevels(LevelListData.Type.ZipLine);
		int lastUnlockedLevelNo = LevelDataManager.GetLastUnlockedLevelNo(LevelListData.Type.ZipLine);

		for (int levelNo = 0; levelNo < nLevels; levelNo++)
		{
			var item = Instantiate(levelMenuButtonPrefab).GetComponent<LevelMenuButton>();
			item.transform.SetParent(container, false);

			int starNumber = LevelDataManager.GetStarNumber(LevelListData.Type.ZipLine, levelNo);
			// The copy gives each lambda its own level number; capturing the shared for-loop
			// variable would make every button load nLevels.
			int thisLevelNo = levelNo;
			// Levels up to and including the last unlocked one are open; if the last unlocked is
			// 3, levels 0 to 3 are unlocked.
			bool unlocked = lastUnlockedLevelNo >= thisLevelNo;
			item.Setup(thisLevelNo, unlocked, starNumber);
			if (unlocked)
			{
				item.button.onClick.AddListener(()=>
				{
					CustomSceneManager.LoadMission(LevelDataManager.GetLevelData(LevelListData.Type.ZipLine, thisLevelNo));
				});
			}
		}
	}

	void OnBackButtonClicked()
	{
		CustomSceneManager.LoadMainMenu();
	}

}
