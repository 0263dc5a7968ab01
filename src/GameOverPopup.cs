/*
 * Fades the background image in when the popup starts: each callback of the DalCoroutines
 * animation loop sets the colour by lerping from the authored colour at zero alpha to the authored
 * colour by nTime.
 */
using Pelnelin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPopup : MonoBehaviour 
{
    public Button restartButton;

    public Image backgroundImage;

    IEnumerator Start()
    {
        Color bgInitColor = backgroundImage.color.ChangeAlpha(0f);
        Color bgEndColor = backgroundImage.color;

        yield return DalCoroutines.PlayAnimationLoop(0.2f, (nTime) => 
        {
            backgroundImage.color = Color.Lerp(bgInitColor, bgEndColor, nTime);
            return true;
        });
    }
}
