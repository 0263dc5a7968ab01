/*
 * Writes the current level number into the title on Awake; Remove closes the popup through the
 * DalPopup on the same object.
 */
using Pelnelin;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PausePopup : MonoBehaviour
{
    public Button restartButton;
    public Button levelMenuButton;
    public Button mainMenuButton;
    public Button resumeButton;
	[SerializeField]
	private Text levelNameText;

    private void Awake()
    {
		levelNameText.text = "LEVEL #" + CustomSceneManager.CurrentLevelData.LevelNo;
    }

    public void Remove()
    {
        GetComponent<DalPopup>().Remove(null);
    }
}
