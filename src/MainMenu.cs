/*
 * Main menu screen: shows the saved coin and star totals, touches the SoundManager singleton, and
 * routes its buttons and the Escape key.
 */
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Button playButton, levelMenuButton;

    public Text coinText, starText;

    private void Awake()
    {
        UnitySingleton<SoundManager>.TouchInstance();
        coinText.text = CurrencyManager.CoinNumber + "";
        starText.text = CurrencyManager.StarNumber + "";
        playButton.onClick.AddListener(OnPlayButtonClicked);
        levelMenuButton.onClick.AddListener(OnLevelMenuButtonClicked);
    }

    /// <summary>
    /// Play opens the first unfinished level. Once the last unlocked number reaches the level
    /// count, for example 10 of 10, every level is done and the level menu opens instead.
    /// </summary>
    private void OnPlayButtonClicked()
    {
        var lastUnlockedLevelNo = LevelDataManager.GetLastUnlockedLevelNo(LevelListData.Type.ZipLine);
        var totalLevelNumber = LevelDataManager.GetNumberOfLevels(LevelListData.Type.ZipLine);
        if (lastUnlockedLevelNo < totalLevelNumber)
        {
            CustomSceneManager.LoadMission(LevelDataManager.GetLastUnlockedLevelData(LevelListData.Type.ZipLine));
        }
        else
        {
            CustomSceneManager.LoadLevelMenu();
        }
    }

    private void OnLevelMenuButtonClicked()
    {
        CustomSceneManager.LoadLevelMenu();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
