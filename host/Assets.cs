using System.Collections.Generic;
using Pelnelin;
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The project's assets: the Resources prefabs and the prefabs that scripts instantiate.
/// </summary>
static class Assets
{
    public static GameObject Dude, StandingDude, Arrow, LevelButton, GameOverPopup, PausePopup, LevelCompletePopup, RestartPopup;

    public static void Build()
    {
        Register("LevelDataManager", Go("LevelDataManager").Add<LevelDataManager>().Set("levelListDatas", new[] { LevelList() }));
        Register("CustomSceneManager", Go("CustomSceneManager").Add<CustomSceneManager>());
        Register("LoadingPopup", Loading());
        var sound = Go("SoundManager").Add<SoundManager>();
        sound.musicSource = Audio(sound.gameObject, "music", true);
        sound.sfxSource = Audio(sound.gameObject, null);
        sound.levelCompleteClip = new AudioClip("level-complete", 2);
        sound.levelFailedClip = new AudioClip("level-failed", 2);
        Register("SoundManager", sound);
        Arrow = MakeArrow();
        Register("ArrowPool", Go("ArrowPool").Add<ArrowPool>().Set("arrowPrefab", Arrow));
        Register("DudeTypeList", DudeTypes());
        Dude = MakeDude();
        StandingDude = Go("StandingDude");
        StandingDude.Add<StandingDudeView>().spriteRenderer = StandingDude.Add<SpriteRenderer>();
        LevelButton = MakeLevelButton();
        Popups();
    }

    static void Register(string name, Component c) { Engine.RegisterResource(name, c.gameObject); }

    static LevelListData LevelList()
    {
        var levels = new List<LevelData>();
        for (int i = 1; i <= 3; i++)
        {
            var level = ScriptableObject.CreateInstance<LevelData>().Set("sceneName", "Level" + i);
            level.name = "Level" + i;
            levels.Add(level);
        }
        var list = ScriptableObject.CreateInstance<LevelListData>().Set("type", LevelListData.Type.ZipLine).Set("levels", levels);
        list.name = "ZipLine";
        return list;
    }

    static LoadingPopup Loading()
    {
        var go = Canvas("LoadingPopup");
        Img("LoadingBackground", go.transform, 0, 0, null, 1920, 1080).color = Color.black;
        Txt("LoadingText", go.transform, 0, 0, "LOADING");
        var spin = Img("LoadingSpinner", go.transform, 0, -150, "spinner").gameObject.Add<DalRotationEffect>();
        spin.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        spin.endRotZ = -360;
        return go.Add<LoadingPopup>();
    }

    static DudeTypeList DudeTypes()
    {
        var types = new DudeType[12];
        for (int i = 0; i < 12; i++)
        {
            string sex = i < 6 ? "female" : "male", id = sex + "-" + (i % 6 + 1);
            var t = types[i] = ScriptableObject.CreateInstance<DudeType>();
            t.name = id;
            t.dudeSlidingModeSprite = Spr("dude-" + id + "-slide", 0.5f, 0.8f);
            t.dudeWaitingModeSprite = Spr("dude-" + id + "-wait", 0.5f, 0.8f);
            t.dudeColor = Color.HSVToRGB(i / 12f, 0.7f, 0.9f);
            t.deathSounds = new[] { new AudioClip("scream-" + sex + "-1"), new AudioClip("scream-" + sex + "-2") };
        }
        var list = Go("DudeTypeList").Add<DudeTypeList>();
        list.values = types;
        return list;
    }

    static GameObject MakeDude()
    {
        var go = Go("Dude", null, 0, 0, LayerMask.NameToLayer("Dude"));
        var dude = go.Add<Dude>();
        dude.view = go.Add<DudeView>();
        dude.view.spriteRenderer = go.Add<SpriteRenderer>();
        dude.pathFollower = go.Add<DudePathFollower>();
        Collider<BoxCollider2D>(go, true, 0.4f, 0.6f);
        var part = Sprite("DudePart", go.transform, 0, 0.2f, "dude-part", 0.4f, 0.4f).gameObject;
        part.SetActive(false);
        dude.dudeDetachablePart = part.Add<DudeDetachablePart>();
        dude.dudeDetachablePart.spriteRenderer = part.GetComponent<SpriteRenderer>();
        dude.dudeDetachablePart.audioSource = Audio(part, null);
        dude.dudeDetachablePart.destroyLater = part.Add<DestroyLater>();
        dude.dudeDetachablePart.destroyLater.lifeTime = 1;
        return go;
    }

    static GameObject MakeArrow()
    {
        var go = Go("Arrow");
        var arrow = go.Add<Arrow>();
        arrow.mask = LayerMask.GetMask("Dude", "Ground");
        arrow.arrowSpriteTransform = Sprite("ArrowSprite", go.transform, 0, 0, "arrow", 0.2f, 1).transform;
        var dust = Sprite("Dust", go.transform, 0, 0.5f, "dust-1");
        dust.gameObject.Add<DalSpriteAnimation>().sprites = new[] { Spr("dust-1"), Spr("dust-2"), Spr("dust-3") };
        dust.gameObject.SetActive(false);
        arrow.dustParticle = dust.gameObject;
        return go;
    }

    static GameObject MakeLevelButton()
    {
        var button = Btn("LevelButton", null, 0, 0, "level-unlocked");
        var stars = new GameObject[3];
        for (int i = 0; i < 3; i++) stars[i] = Img("Star" + (i + 1), button.transform, -60 + 60 * i, -70, "star-on", 50, 50).gameObject;
        button.gameObject.Add<LevelMenuButton>().Set("button", button).Set("buttonIcon", button.GetComponent<Image>()).Set("stars", stars)
            .Set("unlockedButtonImage", Spr("level-unlocked")).Set("lockedButtonImage", Spr("level-locked"))
            .Set("levelNoText", Txt("LevelNoText", button.transform, 0, 0, "0"));
        return button.gameObject;
    }

    static void Popups()
    {
        var over = Popup<GameOverPopup>("GameOverPopup", out var box, "LEVEL FAILED");
        over.backgroundImage = Img("Background", over.transform, 0, 0, null, 1920, 1080);
        over.backgroundImage.color = new Color(0, 0, 0, 0.6f);
        over.restartButton = Btn("RestartFromCheckPointButton", box, 0, -150);
        GameOverPopup = over.gameObject;

        var pause = Popup<PausePopup>("PausePopup", out box, "PAUSED");
        pause.Set("levelNameText", Txt("LevelNameText", box, 0, 150, "LEVEL"));
        pause.resumeButton = Btn("ResumeButton", box, 0, 50);
        pause.restartButton = Btn("RestartButton", box, 0, -50);
        pause.levelMenuButton = Btn("LevelMenuButton", box, 0, -150);
        pause.mainMenuButton = Btn("MainMenuButton", box, 0, -250);
        PausePopup = pause.gameObject;

        var done = Popup<LevelCompletePopup>("LevelCompletePopup", out box, "LEVEL COMPLETE");
        done.levelNoText = Txt("LevelNoText", box, 0, 160, "");
        done.starImages = new Image[3];
        done.starEndPositions = new RectTransform[3];
        for (int i = 0; i < 3; i++)
        {
            float x = -150 + 150 * i, y = i == 1 ? 80 : 50;
            done.starEndPositions[i] = (RectTransform)Img("StarSlot" + (i + 1), box, x, y, "star-off").transform;
            done.starImages[i] = Img("Star" + (i + 1), box, x, -600, "star-on");
        }
        done.continueButton = Btn("ContinueButton", box, 0, -100);
        done.restartButton = Btn("RestartButton", box, -220, -220);
        done.mainMenuButton = Btn("MainMenuButton", box, 220, -220);
        done.GetComponent<DalPopup>().Set("animationType", DalPopup.AnimationType.SlideFromTop);
        LevelCompletePopup = done.gameObject;

        var restart = Popup<RestartPopup>("RestartPopup", out box, "RESTART");
        restart.restartFromCheckPointButton = Btn("RestartFromCheckPointButton", box, 0, 50);
        restart.restartFromStartButton = Btn("RestartFromStartButton", box, 0, -70);
        restart.closeButton = Btn("CloseButton", box, 300, 220, "close");
        restart.GetComponent<DalPopup>().Set("animationType", DalPopup.AnimationType.Scale);
        RestartPopup = restart.gameObject;
    }
}
