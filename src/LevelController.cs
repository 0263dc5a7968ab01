/*
 * Runs one level: finds the scene objects in Awake, wires them into the gameplay systems, and
 * steps those systems itself each FixedUpdate while LevelState.runSimulation is true. Update reads
 * input, recomputes stars from the living dude count, and fails the mission at zero stars. The
 * rope state machine in LevelState decides whether the hook can move and dudes can be sent. When a
 * sending round ends, the level either completes or moves the camera and rope to the reached
 * checkpoint. Restarts go through StartGame, either fresh or from the current checkpoint with the
 * dudes that arrived there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelnelin;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class LevelController : MonoBehaviour
{
    private Player player;
    private DudeController dudeController;
    private GameUIController gameUiController;

    private LevelCore levelCore;
    private MissionCamera missionCamera;
    private TutorialFinger tutorialFinger;
    private Rope[] ropes;

    /// <summary>
    /// Written in Update and consumed by Step in FixedUpdate, so several physics steps can use the
    /// same reading.
    /// </summary>
    private PlayerController.PlayerInput input;

    public PlayerController playerController;

    public GameObject gameOverPopupPrefab;
    public GameObject pausePopupPrefab;
    public GameObject missionCompletePopupPrefab;
    public GameObject restartPopupPrefab;

    /// <summary>
    /// The systems live as long as the controller. StartGame resets only the dude path follower,
    /// dude sending, coin and power-up systems.
    /// </summary>
    readonly DudePathFollowerSystem dudePathFollowerSystem = new DudePathFollowerSystem();
    readonly DudeSendingSystem dudeSendingSystem = new DudeSendingSystem();
    readonly PathFollowerSystem pathFollowerSystem = new PathFollowerSystem();
    readonly RotatorSystem rotatorSystem = new RotatorSystem();
    readonly DudeKillerSystem dudeKillerSystem = new DudeKillerSystem();
    readonly ArrowShooterSystem arrowShooterSystem = new ArrowShooterSystem();
    readonly ElectricFenceSystem electricFenceSystem = new ElectricFenceSystem();
    readonly LaserSystem laserSystem = new LaserSystem();
    readonly CheckPointSystem checkPointSystem = new CheckPointSystem();
    readonly CoinSystem coinSystem = new CoinSystem();
    readonly ExtraDudePowerUpSystem extraDudePowerUpSystem=new ExtraDudePowerUpSystem();

    /// <summary>
    /// StartGame replaces this on a fresh start and keeps it on a checkpoint restart, then clears
    /// its flags either way.
    /// </summary>
    private LevelState levelState = new LevelState();
    

    /// <summary>
    /// Order matters: references and systems must be set up before the UI setup and StartGame read
    /// them. The last Setup argument is at least nDude3Star; for example, nDudeInit 8 and
    /// nDude3Star 10 pass 10.
    /// </summary>
    private void Awake()
    {
        SolveDependencies();
        SetupRopesNodeLists(ropes);
        gameUiController.Setup(levelCore.nDude1Star, levelCore.nDude2Star, levelCore.nDude3Star, Mathf.Max(levelCore.nDudeInit,levelCore.nDude3Star));
        gameUiController.pauseButton.onClick.AddListener(OnPauseButtonClicked);
        gameUiController.restartButton.onClick.AddListener(OnRestartButtonClicked);
        StartGame(checkPointSystem.checkPointStart, levelCore.nDudeInit, false);
        if (tutorialFinger != null)
        {
            StartCoroutine(Tutorial());
        }
        dudeSendingSystem.SendingComplete += OnDudeSendingComplete;
    }


    /// <summary>
    /// Raised by the sending system when a round ends, and ignored after a failure. Reaching the
    /// end checkpoint completes the mission. Any other target is first recorded by the coin and
    /// power-up systems, then becomes the current checkpoint, so a later restart resumes there.
    /// </summary>
    private void OnDudeSendingComplete()
    {
        if (!levelState.missionFailed)
        {
            if (checkPointSystem.targetCheckPoint == checkPointSystem.checkPointEnd)
            {
                MissionComplete();
            }
            else
            {
                coinSystem.CheckPointReached();
                extraDudePowerUpSystem.CheckPointReached();
                SetCurrentCheckpoint(checkPointSystem.targetCheckPoint, true);
            }
        }
    }


    /// <summary>
    /// Each button removes the popup after acting. Restarting from the checkpoint keeps levelState,
    /// while restarting from the start reloads the scene in tutorials.
    /// </summary>
    private void OnRestartButtonClicked()
    {
        var restartPopup = Instantiate(restartPopupPrefab).GetComponent<RestartPopup>();

        restartPopup.restartFromCheckPointButton.onClick.AddListener(() =>
        {
            RestartFromCheckPoint();
            restartPopup.GetComponent<DalPopup>().Remove();
        });

        restartPopup.restartFromStartButton.onClick.AddListener(() =>
        {
            RestartMission();
            restartPopup.GetComponent<DalPopup>().Remove();

        });

        restartPopup.closeButton.onClick.AddListener(() => restartPopup.GetComponent<DalPopup>().Remove());
    }

    /// <summary>
    /// The dude controller must be found before the systems that take it, and the dude path
    /// follower is shared by the power-up and sending systems.
    /// </summary>
    private void SolveDependencies()
    {
        this.levelCore = FindObjectOfType<LevelCore>();
        this.ropes = FindObjectsOfType<Rope>();
        this.checkPointSystem.Init();
        this.dudeController = FindObjectOfType<DudeController>();
        this.tutorialFinger = FindObjectOfType<TutorialFinger>();
        this.player = FindObjectOfType<Player>();
        this.missionCamera = FindObjectOfType<MissionCamera>();
        this.gameUiController = FindObjectOfType<GameUIController>();
        this.coinSystem.Init();
        this.extraDudePowerUpSystem.Init(dudeController,dudePathFollowerSystem);
        this.dudeSendingSystem.Init(dudeController,dudePathFollowerSystem, checkPointSystem,player);
        this.dudeKillerSystem.Init(dudeController);
        this.arrowShooterSystem.Init(dudeController);
        this.electricFenceSystem.Init(dudeController);
        this.laserSystem.Init(dudeController);
        this.pathFollowerSystem.Init();
        this.rotatorSystem.Init();
    }

    /// <summary>
    /// Passing oldLevelState keeps that state object and uses the checkpoint resets for coins and
    /// power-ups; null builds a new state and does full resets. Every checkpoint's arrival count is
    /// cleared before nDudes new dudes are created at startCheckpoint.
    /// </summary>
    private void StartGame(CheckPoint startCheckpoint, int nDudes, bool animateCamera,
        LevelState oldLevelState = null)
    {
        // Coins are hidden when replaying a level that was already completed.
        if (LevelDataManager.IsLevelCompleted(LevelListData.Type.ZipLine,
            CustomSceneManager.CurrentLevelData.LevelNo))
            coinSystem.HideCoins();

        foreach (var checkPoint in checkPointSystem.checkPoints)
        {
            checkPoint.arrivedDudeNumber = 0;
        }

        if (oldLevelState == null)
        {
            oldLevelState = new LevelState();
            coinSystem.Reset();
            extraDudePowerUpSystem.Reset();
        }
        else
        {
            coinSystem.ResetToCheckpoint();
            extraDudePowerUpSystem.ResetToCheckpoint(startCheckpoint);
        }

        levelState = oldLevelState;
        // The state machine and flags are forced back, since a restart can follow a failure or
        // completion that froze them.
        levelState.ropeStateMachine.currentState = RopeStateMachine.RopeState.CanMove;
        levelState.runSimulation = true;
        levelState.missionFailed = false;
        levelState.missionCompleted = false;
        dudeController.ResetAndCreateDudes(nDudes, startCheckpoint);
        dudePathFollowerSystem.Reset();
        dudeSendingSystem.Reset();
        SetCurrentCheckpoint(startCheckpoint, animateCamera);
        
        AdsAndAnalyticsLevelStart();
    }

    /// <summary>
    /// Points the camera at the checkpoint's bounds and reattaches the player's rope to its anchor
    /// and hook positions.
    /// </summary>
    private void SetCurrentCheckpoint(CheckPoint checkPoint, bool animateCamera)
    {
        checkPointSystem.currentCheckPoint = checkPoint;
        missionCamera.Setup(checkPointSystem.currentCheckPoint.Bounds, animateCamera);
        player.SetupRope(checkPointSystem.currentCheckPoint.RopeAnchorPos, checkPointSystem.currentCheckPoint.RopeHookPos);
    }

    /// <summary>
    /// No interstitial is shown on level number 0 or before the ad timer completes.
    /// </summary>
    private void AdsAndAnalyticsLevelStart()
    {
        FacebookSDKManager.SendLevelStart();
        FirebaseSDKManager.Instance.SendLevelStart();
        AdmobSDKManager.Instance.CheckAdInventory();

        if (CustomSceneManager.CurrentLevelData.LevelNo != 0 && AdmobSDKManager.Instance.IsInterTimerCompleted())
            ShowInter();
    }

    private void ShowInter()
    {
        if (AdmobSDKManager.AdsRemoved) return;

        if (AdmobSDKManager.Instance.HasInterstitial())
        {
            FirebaseSDKManager.Instance.SendInter();
            FacebookSDKManager.SendInter();
            AdmobSDKManager.Instance.ShowInterstitial();
            AdmobSDKManager.Instance.ResetInterTimer();
        }
    }

    /// <summary>
    /// Returns early while the simulation is stopped, so the game cannot be paused twice or paused
    /// over an end-of-level popup.
    /// </summary>
    private void OnPauseButtonClicked()
    {
        if (!levelState.runSimulation) return;

        levelState.runSimulation = false;
        var popup = Instantiate(pausePopupPrefab).GetComponent<PausePopup>();
        // Resume is the only button that restarts the simulation directly; restart does it through
        // StartGame.
        popup.restartButton.onClick.AddListener(() =>
        {
            popup.Remove();
            RestartMission();
        });
        popup.levelMenuButton.onClick.AddListener(CustomSceneManager.LoadLevelMenu);
        popup.mainMenuButton.onClick.AddListener(CustomSceneManager.LoadMainMenu);
        popup.resumeButton.onClick.AddListener(() =>
        {
            popup.Remove();
            levelState.runSimulation = true;
        });
    }


    /// <summary>
    /// Builds one node list from every Shape2D in the scene, and each rope receives its own Copy of
    /// it.
    /// </summary>
    private static void SetupRopesNodeLists(Rope[] ropes)
    {
        var shapes = FindObjectsOfType<Shape2D>();
        var nodeList = NodeList.CreateNodeList(shapes);
        foreach (var rope in ropes)
        {
            rope.nodeList = nodeList.Copy();
        }
    }

    /// <summary>
    /// Input and the rope line refresh only while the simulation runs, but stars and the bar update
    /// every frame. MissionFailed guards itself, so repeated zero-star frames fail the mission
    /// once.
    /// </summary>
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            OnPauseButtonClicked();
        
        if (levelState.runSimulation)
        {
            // The tutorial finger supplies input until its scripted movement completes, and then
            // the player controller takes over.
            if (tutorialFinger != null && !tutorialFinger.FingerMovementCompleted)
            {
                input = tutorialFinger.ReadInput();
            }
            else
            {
                input = playerController.ReadInput();
            }

            player.rope.UpdateLineRenderer(player.hookTransform.position);
        }

        levelState.nStars = GetNumberOfStars();
        gameUiController.UpdateBar(dudeController.dudes.Count, levelState.nStars);

        if (levelState.nStars == 0)
        {
            MissionFailed();
        }
    }

    /// <summary>
    /// Example: with thresholds 3, 5 and 8, six dudes give 2 stars, and fewer than 3 dudes give 0,
    /// which fails the mission.
    /// </summary>
    private int GetNumberOfStars()
    {
        var dudeNumber = dudeController.dudes.Count;
        if (dudeNumber >= levelCore.nDude3Star) return 3;
        if (dudeNumber >= levelCore.nDude2Star) return 2;
        if (dudeNumber >= levelCore.nDude1Star) return 1;
        else return 0;
    }

    /// <summary>
    /// While paused or finished, neither the systems nor the Physics2D.Simulate call in Step
    /// advance.
    /// </summary>
    private void FixedUpdate()
    {
        if (!levelState.runSimulation)
            return;
        Step(Time.fixedDeltaTime);
    }


    /// <summary>
    /// Runs at most once per run. Progress, coins and stars are saved before the popup coroutine
    /// starts.
    /// </summary>
    private void MissionComplete()
    {
        if (levelState.missionCompleted || levelState.missionFailed) return;
        levelState.runSimulation = false;
        levelState.missionCompleted = true;

        // This check runs before LevelComplete, so it tells whether this is the level's first
        // clear.
        if (!LevelDataManager.IsLevelCompleted(LevelListData.Type.ZipLine,
            CustomSceneManager.CurrentLevelData.LevelNo))
            FacebookSDKManager.TrackLevel(CustomSceneManager.CurrentLevelData.LevelNo);

        var currentLevel = CustomSceneManager.CurrentLevelData.LevelNo;

        // Stores the best star count for the level and adds only the improvement to the global
        // star total.
        LevelDataManager.LevelComplete(LevelListData.Type.ZipLine, currentLevel, levelState.nStars);
        CurrencyManager.CoinNumber += coinSystem.NumberOfCollectedCoins;
        DalDataManager.Save();
        StartCoroutine(CMissionComplete(currentLevel, levelState.nStars));
    }

    /// <summary>
    /// Continue loads the next level by index, or the main menu after the last one. For example,
    /// index 4 of 5 levels gives next 5, which is not below 5, so the menu loads.
    /// </summary>
    IEnumerator CMissionComplete(int currentLevel, int nStars)
    {
        SoundManager.PlayLevelComplete();
        var completePopup = Instantiate(missionCompletePopupPrefab).GetComponent<LevelCompletePopup>();
        completePopup.continueButton.onClick.AddListener(() =>
        {
            var next = currentLevel + 1;
            var numberOfLevels = LevelDataManager.GetNumberOfLevels(LevelListData.Type.ZipLine);
            if (next < numberOfLevels)
            {
                var nextLevel = LevelDataManager.GetLevelData(LevelListData.Type.ZipLine, currentLevel + 1);
                CustomSceneManager.LoadMission(nextLevel);
            }
            else
                CustomSceneManager.LoadMainMenu();
            if(AdmobSDKManager.Instance.IsInterTimerCompleted())
                ShowInter();
        });
        completePopup.restartButton.onClick.AddListener(() =>
        {
            completePopup.GetComponent<DalPopup>().Remove();
            RestartMission();
        });
        completePopup.mainMenuButton.onClick.AddListener(CustomSceneManager.LoadMainMenu);
        yield return completePopup.PlayAnimation(currentLevel, nStars);
    }


    /// <summary>
    /// Does nothing once either outcome is set. The popup's only action restarts from the current
    /// checkpoint.
    /// </summary>
    private void MissionFailed()
    {
        if (levelState.missionCompleted || levelState.missionFailed) return;

        SoundManager.PlayLevelFailed();
        levelState.runSimulation = false;
        levelState.missionFailed = true;
        var gameOverPopup = Instantiate(gameOverPopupPrefab).GetComponent<GameOverPopup>();

        gameOverPopup.restartButton.onClick.AddListener(() =>
        {
            gameOverPopup.GetComponent<DalPopup>().Remove();
            RestartFromCheckPoint();
        });
    }

    /// <summary>
    /// The dudes that reached the current checkpoint become the new starting count. The argument is
    /// read before StartGame clears the counts, and the existing levelState is reused.
    /// </summary>
    private void RestartFromCheckPoint()
    {
        StartGame(checkPointSystem.currentCheckPoint, checkPointSystem.currentCheckPoint.arrivedDudeNumber, true,
            levelState);
    }

    /// <summary>
    /// Per step, input and rope state come first, then moving parts and hazards, then sending, and
    /// physics last. Sending is told to go when the finger is down outside the player's radius,
    /// using the rope state from this step.
    /// </summary>
    private void Step(float deltaTime)
    {
        bool insideRadius;
        HandleInput(out insideRadius);
        rotatorSystem.Step(deltaTime);
        pathFollowerSystem.Step(deltaTime);
        dudePathFollowerSystem.Step(deltaTime);
        dudeKillerSystem.Step(deltaTime);
        arrowShooterSystem.Step(deltaTime);
        electricFenceSystem.Step(deltaTime);
        laserSystem.Step(deltaTime);
        extraDudePowerUpSystem.Step(deltaTime);
        coinSystem.Step(deltaTime);
        dudeSendingSystem.Step(deltaTime, input.fingerDown && !insideRadius, levelState.ropeStateMachine.currentState);
        player.SetRopeState(levelState.ropeStateMachine.currentState);
        Physics2D.Simulate(deltaTime);
    }

    /// <summary>
    /// Updates the rope state twice: first by whether any dude is still on a path, then by whether
    /// the hook is in a checkpoint other than the current one. Example: while dudes travel,
    /// CanMoveAndCanSend becomes Stopped. When they finish, Stopped becomes Temp, and in the same
    /// call Temp becomes CanMoveAndCanSend or CanMove depending on the hook.
    /// </summary>
    private void HandleInput(out bool insideRadius)
    {
        if (dudePathFollowerSystem.AllFollowersCompleted())
        {
            levelState.ropeStateMachine.Action(RopeStateMachine.RopeAction.EmptyDudePathFollower);
        }
        else
        {
            levelState.ropeStateMachine.Action(RopeStateMachine.RopeAction.NonEmptyDudePathFollower);
        }

        // The player handles input only in the two movable states; in Stopped or Temp,
        // insideRadius stays false.
        insideRadius = false;
        switch (levelState.ropeStateMachine.currentState)
        {
            case RopeStateMachine.RopeState.CanMove:
            case RopeStateMachine.RopeState.CanMoveAndCanSend:
                player.HandleInput(input, out insideRadius);
                break;
        }

        var hookPosition = (Vector2) player.hookTransform.position;
        bool bInsideCheckPoint = false;
        // If the hook lies in several checkpoints, the last one in array order becomes the target.
        for (int i = 0; i < checkPointSystem.checkPoints.Length; i++)
        {
            if (checkPointSystem.checkPoints[i] != checkPointSystem.currentCheckPoint &&
                checkPointSystem.checkPoints[i].InsideCheckPoint(hookPosition))
            {
                checkPointSystem.targetCheckPoint = checkPointSystem.checkPoints[i];
                bInsideCheckPoint = true;
            }
        }

        if (bInsideCheckPoint)
        {
            levelState.ropeStateMachine.Action(RopeStateMachine.RopeAction.InsideCheckPoint);
        }
        else
        {
            levelState.ropeStateMachine.Action(RopeStateMachine.RopeAction.OutSideCheckPoint);
        }
    }

    /// <summary>
    /// Tutorial levels reload the whole scene so the tutorial starts over. Other levels restart in
    /// place and save.
    /// </summary>
    private void RestartMission()
    {
        if (tutorialFinger)
        {
            CustomSceneManager.LoadMission(CustomSceneManager.CurrentLevelData);
        }
        else
        {
            StartGame(checkPointSystem.checkPointStart, levelCore.nDudeInit, true);
            DalDataManager.Save();
        }
    }

    /// <summary>
    /// Shows the tap-and-hold hint once the finger's scripted move is done and sending is allowed.
    /// It hides the hint after any sending in progress ends and the current checkpoint has moved
    /// off the start.
    /// </summary>
    IEnumerator Tutorial()
    {
        tutorialFinger.tapAndHold.SetActive(false);
        while (levelState.ropeStateMachine.currentState != RopeStateMachine.RopeState.CanMoveAndCanSend ||
               !tutorialFinger.FingerMovementCompleted)
        {
            yield return null;
        }

        tutorialFinger.tapAndHold.SetActive(true);
        while (dudeSendingSystem.sending)
        {
            yield return null;
        }

        while (checkPointSystem.currentCheckPoint == checkPointSystem.checkPointStart)
        {
            yield return null;
        }

        tutorialFinger.tapAndHold.SetActive(false);
    }
}

/// <summary>
/// Per-run flags plus the rope state machine. Inside a checkpoint CanMove goes to
/// CanMoveAndCanSend, and outside it goes back. Dudes on a path move CanMoveAndCanSend to Stopped,
/// and Stopped goes to Temp when the paths empty. Temp then moves to either movable state by the
/// hook's position.
/// </summary>
public class LevelState
{
    public readonly RopeStateMachine ropeStateMachine;
    public bool runSimulation;
    public bool missionCompleted;
    public bool missionFailed;
    public int nStars;

    public LevelState()
    {
        ropeStateMachine = new RopeStateMachine();
        ropeStateMachine.AddState(RopeStateMachine.RopeState.CanMove);
        ropeStateMachine.AddState(RopeStateMachine.RopeState.CanMoveAndCanSend);
        ropeStateMachine.AddState(RopeStateMachine.RopeState.Temp);
        ropeStateMachine.AddState(RopeStateMachine.RopeState.Stopped);
        ropeStateMachine.AddTransition(RopeStateMachine.RopeState.CanMove, RopeStateMachine.RopeState.CanMoveAndCanSend,
            RopeStateMachine.RopeAction.InsideCheckPoint, null);
        ropeStateMachine.AddTransition(RopeStateMachine.RopeState.CanMoveAndCanSend, RopeStateMachine.RopeState.CanMove,
            RopeStateMachine.RopeAction.OutSideCheckPoint, null);
        ropeStateMachine.AddTransition(RopeStateMachine.RopeState.CanMoveAndCanSend, RopeStateMachine.RopeState.Stopped,
            RopeStateMachine.RopeAction.NonEmptyDudePathFollower, null);
        ropeStateMachine.AddTransition(RopeStateMachine.RopeState.Stopped, RopeStateMachine.RopeState.Temp,
            RopeStateMachine.RopeAction.EmptyDudePathFollower, null);
        ropeStateMachine.AddTransition(RopeStateMachine.RopeState.Temp,
            RopeStateMachine.RopeState.CanMoveAndCanSend, RopeStateMachine.RopeAction.InsideCheckPoint, null);
        ropeStateMachine.AddTransition(RopeStateMachine.RopeState.Temp, RopeStateMachine.RopeState.CanMove,
            RopeStateMachine.RopeAction.OutSideCheckPoint, null);
    }
}
