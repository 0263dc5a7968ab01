using System;
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The level scenes. A cabin is 3 x 2 around its checkpoint; the dudes wait left of the rope anchor
/// (1.2, 0.3) and the hook rests at (1, -0.3), both local. A checkpoint's bounds (local) hold the
/// next cabin, so the camera shows it.
/// </summary>
static class Levels
{
    public static void Register()
    {
        Engine.RegisterScene("Level1", () => Level(10, 8, 5, 2, Level1));
        Engine.RegisterScene("Level2", () => Level(10, 15, 8, 4, Level2));
        Engine.RegisterScene("Level3", () => Level(30, 15, 10, 5, Level3));
    }

    /// <summary>Tutorial: the finger drags the hook to the middle cabin over a coin; the player does the rest.</summary>
    static void Level1()
    {
        Station("Start", CheckPoint.Type.Start, 0, 0, new Rect(-3, -5, 16, 8));
        Station("Middle", CheckPoint.Type.CheckPoint, 10, -2, new Rect(-3, -5, 16, 8));
        Station("End", CheckPoint.Type.End, 20, -4, new Rect(-4, -3, 8, 6));
        Coin(6.1f, -1);
        var finger = Sprite("TutorialFinger", null, 1, -0.3f, "finger").gameObject.Add<TutorialFinger>();
        finger.tapAndHold = Sprite("TapAndHold", null, 5, 2, "tap-and-hold", 3, 1).gameObject;
        var parallax = Go("Parallax").Add<ParallaxLayer>();
        parallax.strength = 0.5f;
        parallax.transforms = new[] { Sprite("Hills", parallax.transform, 10, -8, "hills", 30, 4).transform, Sprite("Clouds", parallax.transform, 10, 5, "clouds", 20, 2).transform };
    }

    /// <summary>A rock stands across the straight way to the middle cabin: the hook goes under it and the rope wraps its corners.</summary>
    static void Level2()
    {
        Station("Start", CheckPoint.Type.Start, 0, 0, new Rect(-3, -5, 20, 10));
        Station("Middle", CheckPoint.Type.CheckPoint, 14, 0, new Rect(-3, -7, 18, 10));
        Station("End", CheckPoint.Type.End, 26, -4, new Rect(-4, -3, 8, 6));
        var rock = Sprite("Rock", null, 7, 1.5f, "rock", 2, 5).gameObject;
        rock.layer = LayerMask.NameToLayer("Shape");
        rock.Add<Shape2D>().localPoints = new[] { new Vector2(-1, -2.5f), new Vector2(1, -2.5f), new Vector2(1, 2.5f), new Vector2(-1, 2.5f) };
        Coin(3.6f, -0.35f);
        Coin(7, -1.45f);
        Coin(21.1f, -2);
        var power = Sprite("ExtraDudePowerUp", null, 11, -0.7f, "extra-dudes", 1.2f, 0.6f).gameObject.Add<ExtraDudePowerUp>();
        power.standingDudePrefab = Assets.StandingDude;
        power.Set("boxCollider2D", Collider<BoxCollider2D>(power.gameObject, true, 1.2f, 0.6f));
        var wall = Go("MissionWall", null, 29.5f, -4).Add<MissionWall>().Set("missionBounds", new Rect(-0.5f, -3, 1, 6));
        wall.missionCompleteArrow = Sprite("MissionCompleteArrow", wall.transform, 0, 2, "mission-arrow").gameObject;
        wall.playerBlock = Sprite("PlayerBlock", wall.transform, 0, 0, "wall", 1, 6).gameObject;
    }

    /// <summary>
    /// Hazards on both legs. Hooked low (the cabin's middle), the rope leads the dudes into the spikes, the
    /// drop saw and the steady fence; hooked high (y 0.8) only the arrows, the patrol saw, the periodic fence
    /// and the laser take a share.
    /// </summary>
    static void Level3()
    {
        Station("Start", CheckPoint.Type.Start, 0, 0, new Rect(-3, -6, 22, 10));
        Station("Middle", CheckPoint.Type.CheckPoint, 16, 0, new Rect(-3, -6, 22, 10));
        Station("End", CheckPoint.Type.End, 32, 0, new Rect(-4, -3, 8, 6));
        // First leg.
        Killer("Spikes", 13.6f, -0.9f, 0.8f, null);
        var shooter = Go("ArrowShooter", null, 5, -4).Add<ArrowShooter>();
        shooter.shootPeriod = 1.5f;
        shooter.arrowPoint = Go("ArrowPoint", shooter.transform, 0, 0.6f).transform;
        shooter.spriteTransform = Sprite("Bow", shooter.transform, 0, 0, "bow").transform;
        Ground("Ceiling", 5, 3.5f, 4, 0.5f);
        var patrol = Killer("PatrolSaw", 10, 0, 0.2f, new[] { new Vector2(0, -6), new Vector2(0, 6) });
        patrol.movementType = PathFollower.MovementType.Patrol;
        patrol.speed = 8;
        patrol.gameObject.Add<PathRenderer>();
        // Second leg.
        Fence("Fence", 29.8f, -1.5f, 29.8f, 0.2f, false);
        Fence("PeriodicFence", 21, -2, 21, 2.5f, true).Set("activePeriodDuration", 0.1f).Set("inactivePeriodDuration", 0.9f);
        var laser = Go("Laser", null, 25, -5).Add<Laser>();
        laser.gameObject.Add<Rotator>().speed = -360;
        laser.mask = LayerMask.GetMask("Dude", "Ground");
        laser.laserStartPoint = Go("LaserStart", laser.transform, 0, 0.5f).transform;
        laser.lineRenderer = laser.gameObject.Add<LineRenderer>();
        laser.lineRenderer.positionCount = 2;
        laser.lineRenderer.startColor = laser.lineRenderer.endColor = Color.red;
        laser.parSystem = Sprite("LaserSpark", laser.transform, 0, 1, "spark").gameObject.Add<ParticleSystem>();
        Ground("LaserWallLeft", 24.48f, -5, 0.4f, 3);
        Ground("LaserWallRight", 25.52f, -5, 0.4f, 3);
        Ground("LaserFloor", 25, -6.5f, 2, 0.5f);
        Ground("LaserCeiling", 25, 4, 6, 0.5f);
        var once = Killer("DropSaw", 28, 6, 0.3f, new[] { new Vector2(0, 0), new Vector2(0, -3), new Vector2(0, -6.3f) });
        once.movementType = PathFollower.MovementType.OneTime;
        once.gameObject.Add<PathRendererDynamic>().pathFollower = once;
    }

    /// <summary>What every level has; the LevelController comes last, when the rest of the scene is there.</summary>
    static void Level(int nDudes, int star3, int star2, int star1, Action content)
    {
        var cam = SceneBase();
        cam.gameObject.Add<MissionCamera>().cam = cam;
        var core = Go("LevelCore").Add<LevelCore>();
        core.nDudeInit = nDudes;
        core.nDude3Star = star3;
        core.nDude2Star = star2;
        core.nDude1Star = star1;
        var input = Go("PlayerController").Add<PlayerController>();

        var player = Go("Player").Add<Player>();
        player.rope = Go("Rope", player.transform).Add<Rope>();
        player.rope.lineRenderer = player.rope.gameObject.Add<LineRenderer>();
        var hook = Sprite("Hook", player.transform, 0, 0, "hook", 0.5f, 0.5f);
        player.hookTransform = hook.transform;
        player.shapeMask = LayerMask.GetMask("Shape");
        player.Set("hookSpriteRenderer", hook).Set("ropeCanMoveColor", Color.white)
            .Set("ropeCanMoveAndSendColor", Color.green).Set("ropeStoppedColor", Color.red);

        var dudes = Go("DudeController").Add<DudeController>().Set("dudePrefab", Assets.Dude);
        dudes.dudeContainer = Go("Dudes", dudes.transform).transform;

        var canvas = Canvas("GameUI");
        var ui = canvas.Add<GameUIController>();
        ui.pauseButton = Btn("PauseButton", canvas.transform, -860, 470, "pause");
        ui.restartButton = Btn("RestartButton", canvas.transform, -740, 470, "restart");
        var bar = Img("StarBar", canvas.transform, 0, 470, "bar", 600, 40);
        bar.type = Image.Type.Filled;
        var stars = Ui("Stars", canvas.transform, -300, 470).transform;
        ui.Set("starBar", bar).Set("activeStarSprite", Spr("star-on")).Set("inActiveStarSprite", Spr("star-off"))
            .Set("stars", new[] { Img("Star1", stars, 0, 0, "star-off", 50, 50), Img("Star2", stars, 0, 0, "star-off", 50, 50), Img("Star3", stars, 0, 0, "star-off", 50, 50) });

        content();

        var level = Go("LevelController").Add<LevelController>();
        level.playerController = input;
        level.gameOverPopupPrefab = Assets.GameOverPopup;
        level.pausePopupPrefab = Assets.PausePopup;
        level.missionCompletePopupPrefab = Assets.LevelCompletePopup;
        level.restartPopupPrefab = Assets.RestartPopup;
    }

    static CheckPoint Station(string name, CheckPoint.Type type, float x, float y, Rect bounds)
    {
        var go = Go(name, null, x, y);
        var cabin = Sprite("Cabin", go.transform, 0, 0, "cabin", 3, 2);
        var cp = go.Add<CheckPoint>();
        cp.type = type;
        return cp.Set("bounds", bounds).Set("cabinSprite", cabin.sprite).Set("finalCabinSprite", Spr("cabin-final", 3, 2))
            .Set("cabinSpriteRenderer", cabin).Set("audioSource", Audio(go, null))
            .Set("ropeAnchorPos", Go("Anchor", go.transform, 1.2f, 0.3f).transform).Set("ropeHookPos", Go("RestHook", go.transform, 1, -0.3f).transform)
            .Set("dudeEnterClip", new AudioClip("dude-enter", 0.3f)).Set("dudeExitClip", new AudioClip("dude-exit", 0.3f));
    }

    static void Coin(float x, float y)
    {
        var coin = Go("Coin", null, x, y).Add<Coin>();
        Collider<CircleCollider2D>(coin.gameObject, true, 0.25f);
        coin.Set("coinSprite", Sprite("CoinSprite", coin.transform, 0, 0, "coin", 0.5f, 0.5f)).Set("audioSource", Audio(coin.gameObject, "coin-pick", false));
    }

    static void Ground(string name, float x, float y, float w, float h)
    {
        var go = Sprite(name, null, x, y, "ground", w, h).gameObject;
        go.layer = LayerMask.NameToLayer("Ground");
        Collider<BoxCollider2D>(go, false, w, h);
    }

    /// <summary>A killer zone; with way points (local) it moves along them.</summary>
    static PathFollower Killer(string name, float x, float y, float radius, Vector2[] path)
    {
        var go = Sprite(name, null, x, y, "saw", radius * 2, radius * 2).gameObject;
        go.Add<DudeKiller>();
        Collider<CircleCollider2D>(go, true, radius);
        if (path == null) return null;
        var follower = go.Add<PathFollower>();
        follower.wayPoints = path;
        follower.speed = 4;
        return follower;
    }

    static ElectricFence Fence(string name, float x1, float y1, float x2, float y2, bool periodic)
    {
        var fence = Go(name).Add<ElectricFence>();
        fence.node1 = Sprite("Pole1", fence.transform, x1, y1, "fence-pole", 0.3f, 0.3f).transform;
        fence.node2 = Sprite("Pole2", fence.transform, x2, y2, "fence-pole", 0.3f, 0.3f).transform;
        fence.lineRenderer = fence.gameObject.Add<LineRenderer>();
        fence.dudeMask = LayerMask.GetMask("Dude");
        fence.periodic = periodic;
        fence.electricColor = Color.cyan;
        fence.periodicElectricColor = Color.yellow;
        return fence;
    }
}
