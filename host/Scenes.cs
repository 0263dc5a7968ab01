using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The menu scenes: Preload, MainMenu and LevelMenu.
/// </summary>
static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Preload", Preload);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("LevelMenu", LevelMenu);
    }

    static void Preload()
    {
        SceneBase();
        Img("Logo", Canvas("PreloadCanvas").transform, 0, 0, "logo", 600, 300);
        Go("Preload").Add<Preload>();
    }

    static void MainMenu()
    {
        SceneBase();
        var canvas = Canvas("MainMenuCanvas");
        var c = canvas.transform;
        Txt("Title", c, 0, 350, "ZIP LINE");
        Img("CoinIcon", c, -800, 470, "coin", 60, 60);
        Img("StarIcon", c, -800, 390, "star-on", 60, 60);
        var menu = canvas.Add<MainMenu>();
        menu.coinText = Txt("CoinText", c, -680, 470, "0");
        menu.starText = Txt("StarText", c, -680, 390, "0");
        menu.playButton = Btn("PlayButton", c, 0, 0, "play");
        menu.levelMenuButton = Btn("LevelMenuButton", c, 0, -150, "levels");
        var music = Btn("MusicButton", c, 760, 450, "music-on");
        var m = music.gameObject.Add<MusicButton>();
        m.musicButton = music;
        m.musicButtonIcon = music.GetComponent<Image>();
        m.musicOnSprite = Spr("music-on");
        m.musicOffSprite = Spr("music-off");
        var sound = Btn("SoundButton", c, 880, 450, "sound-on");
        var s = sound.gameObject.Add<SoundButton>();
        s.soundButton = sound;
        s.soundButtonIcon = sound.GetComponent<Image>();
        s.soundOnSprite = Spr("sound-on");
        s.soundOffSprite = Spr("sound-off");
    }

    static void LevelMenu()
    {
        SceneBase();
        var canvas = Canvas("LevelMenuCanvas");
        Txt("Title", canvas.transform, 0, 400, "LEVELS");
        var menu = canvas.Add<LevelMenu>();
        menu.levelMenuButtonPrefab = Assets.LevelButton;
        menu.container = (RectTransform)Ui("Container", canvas.transform, 0, 0, 1200, 600).transform;
        menu.backButton = Btn("BackButton", canvas.transform, -800, 450, "back");
    }
}
