/*
 * Plays the game end to end through command strings handed to Play. Each test seeds a save with
 * Start (JSON keyed by Ints, Longs and IntLists), then taps, drags, waits and presses keys before
 * asserting on the text a "show" command returns and on the Saved JSON. A show's text begins with
 * "scene <name>" and then has one line per object, starting with the object's name and followed by
 * details such as position, sprite, colour, text, fill or audio. The static helpers at the end
 * pick lines by name prefix and pull positions, x values, rope points and bar fill out of them,
 * while Logged captures console output so analytics and ad messages can be checked. Start must run
 * before Play in every test.
 */
namespace ZipLine.Tests
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using UnityEngine;
    using Xunit;

    /// <summary>Each part of the game played as a user would, through typed commands, checked on the screen and the save.</summary>
    public class PlayTests : GameTest
    {
        /// <summary>
        /// Waits past the loader: the start test still sees scene Preload at 1.4 s and MainMenu 0.2
        /// s later, so 1.6 s always lands on the main menu.
        /// </summary>
        const string Menu = "wait 1.6";
        /// <summary>
        /// Drags the hook from its start at (1, -0.3) via (9, 0) to (15, -0.3), then holds at (20,
        /// 3) for 4 s to send the dudes across; used after Level(1), whose single cleared entry
        /// makes the play button open scene Level2.
        /// </summary>
        const string L2Leg1 = "down 1 -0.3;wait 0.1;move 9 0;wait 0.1;move 15 -0.3;wait 0.1;up;wait 0.1;down 20 3;wait 4;up;wait 2";
        /// <summary>
        /// First leg after Level(2): hook to (15.5, 0.8), release, then a 4 s hold at (5, 5).
        /// </summary>
        const string L3Leg1 = "down 1 -0.3;wait 0.1;move 15.5 0.8;wait 0.1;up;wait 0.1;down 5 5;wait 4;up;wait 1";
        /// <summary>
        /// Starts at (17, -0.3), where the hook sits after the first checkpoint (the checkpoint
        /// restart check finds the rope ending there), and drags it to (32.5, 0.8).
        /// </summary>
        const string L3Leg2 = "down 17 -0.3;wait 0.1;move 32.5 0.8;wait 0.1;up;wait 0.1;down 20 5;wait 4;up;wait 0.1";

        [Fact]
        public void StartMigratesTheSaveStartsTheServicesAndOpensTheMainMenuAfterTheLoader()
        {
            // Assigned inside the lambda so that both the start and the loader snapshot run while
            // console output is captured.
            string loader = null;
            var log = Logged(() =>
            {
                // The save has no install_version, so it is migrated: the star total is rebuilt
                // from the level list, 3 + 2 = 5, replacing 99, while the coin total of 7 is kept.
                Start("{\"IntLists\":{\"0\":[3,2]},\"Longs\":{\"coin\":7,\"star\":99}}");
                loader = Play("wait 1.4;show");
            });
            Assert.StartsWith("scene Preload", loader);
            Assert.NotNull(Line(loader, "Logo"));
            Assert.Contains("audio music", Line(loader, "SoundManager"));
            Assert.Contains("[Facebook] initialized", log);
            Assert.Contains("[GameAnalytics] initialized", log);
            // 0.2 s more, 1.6 s in all, and the loader has given way to the main menu.
            var menu = Play("wait 0.2;show");
            Assert.StartsWith("scene MainMenu", menu);
            Assert.EndsWith("text \"7\"", Line(menu, "CoinText"));
            Assert.EndsWith("text \"5\"", Line(menu, "StarText"));
            Assert.Contains("\"install_version\":1", Saved);
            Assert.Contains("\"star\":5", Saved);
            Assert.Contains("\"first_day\"", Saved);
        }

        [Fact]
        public void MainMenuShowsTotalsPlaysTheLastUnlockedLevelOrTheLevelMenuAndEscapeQuits()
        {
            // install_version is already 1, so there is no migration; with two entries in the
            // level list, the play button opens scene Level3, the last unlocked.
            Start("{\"Ints\":{\"install_version\":1},\"Longs\":{\"coin\":12,\"star\":4},\"IntLists\":{\"0\":[3,1]}}");
            var menu = Play(Menu + ";show");
            Assert.EndsWith("text \"12\"", Line(menu, "CoinText"));
            Assert.EndsWith("text \"4\"", Line(menu, "StarText"));
            Assert.StartsWith("scene Level3", Play("tap PlayButton;wait 0.1;show Main"));

            // With all three levels cleared, the play button opens the level menu instead of a
            // level.
            Start("{\"IntLists\":{\"0\":[3,3,3]}}");
            Assert.StartsWith("scene LevelMenu", Play(Menu + ";tap PlayButton;wait 0.1;show Main"));
            Assert.StartsWith("scene LevelMenu", Play("tap BackButton;wait 0.1;tap LevelMenuButton;wait 0.1;show Main"));
            Play("tap BackButton;wait 0.1");
            // Checked before the key press, to show that returning to the main menu with the back
            // button does not quit.
            Assert.False(Engine.QuitRequested);
            Play("key escape");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void SoundAndMusicButtonsToggleTheirIconAndTheMusicAndAreSaved()
        {
            Start();
            var show = Play(Menu + ";tap MusicButton;tap SoundButton;show");
            Assert.Contains("image music-off", Line(show, "MusicButton"));
            Assert.Contains("image sound-off", Line(show, "SoundButton"));
            Assert.DoesNotContain("audio", Line(show, "SoundManager"));
            Assert.Contains("\"music_on\":0", Saved);
            Assert.Contains("\"sound_on\":0", Saved);

            // Start without a save string still shows both buttons off, so the toggles come back
            // from the stored save.
            Start();
            show = Play(Menu + ";show");
            Assert.Contains("image music-off", Line(show, "MusicButton"));
            Assert.Contains("image sound-off", Line(show, "SoundButton"));
            Assert.DoesNotContain("audio", Line(show, "SoundManager"));
            show = Play("tap MusicButton;tap SoundButton;show");
            Assert.Contains("image music-on", Line(show, "MusicButton"));
            Assert.Contains("image sound-on", Line(show, "SoundButton"));
            Assert.Contains("audio music 1.00", Line(show, "SoundManager"));
            Assert.Contains("\"music_on\":1", Saved);
        }

        [Fact]
        public void LevelMenuShowsEachLevelWithItsBestStarsAndOpensOnlyUnlockedOnes()
        {
            // Only level 0 is cleared, with 2 stars: it shows two star-on icons, level 1 is
            // unlocked and shows none, and level 2 is locked.
            Start("{\"IntLists\":{\"0\":[2]}}");
            var show = Play(Menu + ";tap LevelMenuButton;wait 0.1;show");
            // Bare drops positions and colours, so the list compares only names, images and texts;
            // the prefixes filter out every other object.
            var buttons = Bare(show).Where(l => l.StartsWith("LevelButton") || l.StartsWith("Star") || l.StartsWith("LevelNoText"));
            Assert.Equal(new[]
            {
                "LevelButton(Clone) image level-unlocked", "Star1 image star-on", "Star2 image star-on", "LevelNoText text \"0\"",
                "LevelButton(Clone) image level-unlocked", "LevelNoText text \"1\"",
                "LevelButton(Clone) image level-locked", "LevelNoText text \"2\"",
            }, buttons);
            // Index 2 is the locked button, so tapping it leaves the level menu in place.
            Assert.StartsWith("scene LevelMenu", Play("tap LevelButton(Clone) 2;wait 0.1;show Main"));
            Assert.StartsWith("scene MainMenu", Play("tap BackButton;wait 0.1;show Main"));
            // The button labelled 1 opens scene Level2: labels count from 0, scene names from 1.
            Assert.StartsWith("scene Level2", Play("tap LevelMenuButton;wait 0.1;tap LevelButton(Clone) 1;wait 0.1;show Main"));
        }

        [Fact]
        public void ScenesChangeBehindTheLoadingPopup()
        {
            Start();
            Play(Menu);
            // Shown without a wait: the scene has already switched, with the loading popup over
            // it.
            var show = Play("tap LevelMenuButton;show Loading");
            Assert.StartsWith("scene LevelMenu", show);
            Assert.EndsWith("text \"LOADING\"", Line(show, "LoadingText"));
            // 0.1 s later the popup is gone.
            Assert.Null(Line(Play("wait 0.1;show Loading"), "LoadingPopup"));
            show = Play("tap LevelButton(Clone) 0;show Loading");
            Assert.StartsWith("scene Level1", show);
            Assert.NotNull(Line(show, "LoadingPopup(Clone)"));
            Assert.Null(Line(Play("wait 0.1;show Loading"), "LoadingPopup"));
            // After two scene changes there is exactly one SoundManager line, and it still plays
            // music.
            Assert.Contains("audio music 1.00", Assert.Single(Lines(Play("show SoundManager"), "SoundManager")));
        }

        [Fact]
        public void RopeIsDraggedByItsHookAroundTheRockAndWrapsUnwrapsAndShowsItsState()
        {
            Level(1);
            // A press at (3, -3), away from the hook, drags nothing: the hook stays at its start,
            // (1, -0.3).
            Assert.Equal("(1.00, -0.30)", Pos(Play("down 3 -3;wait 0.1;move 5 -3;wait 0.1;up;wait 0.1;show Hook"), "Hook"));
            // Dragging toward (6.5, 0.5) leaves the hook between x 5.5 and 5.9, short of the
            // pointer.
            var hook = Line(Play("down 1 -0.3;wait 0.1;move 6.5 0.5;wait 0.1;show Hook"), "Hook");
            Assert.InRange(X(hook), 5.5f, 5.9f);
            // Past the rock, the rope bends through the corner points (6, -1) and (8, -1) between
            // its anchor at (1.2, 0.3) and the hook.
            Assert.Equal("line #FFFFFFFF (1.20, 0.30) (6.00, -1.00) (8.00, -1.00) (9.00, 0.00)", Rope(Play("move 9 0;wait 0.1;show Rope")));
            // Dragging down to (9, -3) unwraps the rope into a straight line again.
            Assert.Equal("line #FFFFFFFF (1.20, 0.30) (9.00, -3.00)", Rope(Play("move 9 -3;wait 0.1;show Rope")));
            // At (15, -0.3) the rope, still with both corners, turns green, and the hook sprite
            // takes a translucent green tint.
            Assert.Equal("line #00FF00FF (1.20, 0.30) (6.00, -1.00) (8.00, -1.00) (15.00, -0.30)", Rope(Play("move 15 -0.3;wait 0.1;show Rope")));
            Assert.Contains("sprite hook #00FF00BF", Line(Play("show Hook"), "Hook"));
            // After release, holding at (20, 3) for 0.2 s turns the rope red.
            Assert.StartsWith("line #FF0000FF", Rope(Play("up;wait 0.1;down 20 3;wait 0.2;show Rope")));
        }

        [Fact]
        public void HoldingAwaySendsTheDudesOverWhoArriveAndTheCheckpointAdvancesToTheEnd()
        {
            Start();
            // A fresh save opens scene Level1 from the play button; after 3 s the tutorial finger
            // is gone, as the tutorial test shows.
            Play(Menu + ";tap PlayButton;wait 3");
            var level = UnityEngine.Object.FindObjectOfType<LevelController>();
            // Private fields are read through Get; the count of dudes that have arrived at the
            // targeted checkpoint is sampled at the moment SendingComplete fires.
            var middle = Get<CheckPointSystem>(level, "checkPointSystem").targetCheckPoint;
            int completes = 0, arrivedAtComplete = -1;
            Get<DudeSendingSystem>(level, "dudeSendingSystem").SendingComplete += () => { completes++; arrivedAtComplete = middle.arrivedDudeNumber; };
            // A press on the pause button's spot is the UI's, not the level's.
            Assert.All(Dudes(Play("down -6.1 5.1;wait 0.5;up;wait 0.1;show")), d => Assert.InRange(X(d), -1.1f, 1.3f));
            // Holding at (3, -5) for 0.3 s makes the start play its exit sound and puts sliding
            // dudes on the rope.
            var show = Play("down 3 -5;wait 0.3;show");
            Assert.Contains("audio dude-exit", Line(show, "Start"));
            Assert.Contains(Dudes(show), d => d.Contains("-slide"));
            // Releasing stops the sending: 1.3 s later, 1 to 8 dudes still wait at the start and
            // the rest wait past x 8, 10 in all; the camera has not moved and SendingComplete has
            // not fired.
            show = Play("up;wait 1.3;show");
            Assert.Contains("audio dude-enter", Line(show, "Middle"));
            int waiting = Dudes(show).Count(d => X(d) < 2 && d.Contains("-wait")), over = Dudes(show).Count(d => X(d) > 8 && d.Contains("-wait"));
            Assert.InRange(waiting, 1, 8);
            Assert.Equal(10, waiting + over);
            Assert.Equal("(5.00, -1.00)", Pos(show, "Main Camera"));
            Assert.Equal(0, completes);

            // Holding 2 s more sends the rest: SendingComplete fires once, when all 10 have
            // arrived, the camera moves on to (15, -3) and a new rope waits at the next anchor.
            show = Play("down 3 -5;wait 2;up;wait 1;show");
            Assert.Equal(1, completes);
            Assert.Equal(10, arrivedAtComplete);
            Assert.Equal(10, Dudes(show).Count(d => X(d) > 8 && d.Contains("-wait")));
            Assert.Equal("(15.00, -3.00)", Pos(show, "Main Camera"));
            Assert.Equal("line #FFFFFFFF (11.20, -1.70) (11.00, -2.30)", Rope(show));
            Assert.Null(Line(show, "LevelCompletePopup"));
            // The second leg ends the level: the complete popup appears, with all 10 dudes past x
            // 18.
            show = Play("down 11 -2.3;wait 0.1;move 21 -4.3;wait 0.1;up;wait 0.1;down 15 1;wait 2;up;wait 1;show");
            Assert.NotNull(Line(show, "LevelCompletePopup(Clone)"));
            Assert.Equal(10, Dudes(show).Count(d => X(d) > 18));
        }

        [Fact]
        public void HazardsKillTheDudesThatTouchThemAndEachDropsItsPartWithADeathSound()
        {
            Level(2);
            // Each dude type has its own colour and its sex's screams.
            var sexOf = Dudes(Play("show Dude")).Select(l => Regex.Match(l, @"dude-(\w+)-\d-wait (#\w{8})"))
                .GroupBy(m => m.Groups[2].Value).ToDictionary(g => g.Key, g => g.First().Groups[1].Value);
            // Four runs over different routes, with checkpoint restarts between some, each
            // followed by ten DudePart snapshots 0.5 s apart; the texts of all four are
            // concatenated.
            var parts = Watch("down 1 -0.3;wait 0.1;move 16 0;wait 0.1;up;wait 0.1;down 5 5", 10);
            Play("up;wait 0.1;tap RestartFromCheckPointButton;wait 0.5");
            parts += Watch("down 1 -0.3;wait 0.1;move 15.5 0.8;wait 0.1;up;wait 0.1;down 5 5", 10);
            parts += Watch("up;wait 1;down 17 -0.3;wait 0.1;move 32.5 0.5;wait 0.1;up;wait 0.1;down 20 5", 10);
            Play("up;wait 0.1;tap RestartFromCheckPointButton;wait 0.5");
            parts += Watch("down 17 -0.3;wait 0.1;move 32 0;wait 0.1;up;wait 0.1;down 20 5", 10);
            var lines = Lines(parts, "DudePart");
            Assert.All(lines, l =>
            {
                // Each part carries its dude's colour and a scream; the sex looked up for that
                // colour in sexOf must match the scream's.
                var m = Regex.Match(l, @"sprite dude-part (#\w{8}) audio scream-(\w+)-\d");
                Assert.Equal(sexOf[m.Groups[1].Value], m.Groups[2].Value);
            });
            // The shooter's arrows go back to the pool and are shot again.
            Assert.InRange(Engine.LiveObjects.Count(g => g.name == "Arrow(Clone)"), 1, 3);
            // Spikes, arrows, patrol saw, periodic fence, rotating laser, drop saw, steady fence.
            foreach (var x in new[] { 13.6f, 5f, 10f, 21f, 25f, 28f, 29.8f })
            {
                // Every listed hazard position has at least one part within 0.8 of it on x.
                Assert.Contains(lines, l => Math.Abs(X(l) - x) < 0.8f);
            }
        }

        [Fact]
        public void CoinsArePickedCommittedAtCheckpointsRestoredOnRestartAddedOnCompletionAndHiddenOnReplays()
        {
            Level(1);
            // After the first leg, only the coin at (21.1, -2) is left of the three the level
            // starts with.
            Assert.Equal(new[] { "(21.10, -2.00)" }, Lines(Play(L2Leg1 + ";show CoinSprite"), "CoinSprite").Select(l => Pos(l, "CoinSprite")));
            // The second leg picks that coin up.
            Assert.Empty(Lines(Play("down 15 -0.3;wait 0.1;move 27 -4.3;wait 0.1;up;wait 0.1;down 20 3;wait 0.3;up;wait 1.5;show CoinSprite"), "CoinSprite"));
            // Restarting from the checkpoint brings back the coin picked after it, because it was
            // not yet committed.
            Assert.Single(Lines(Play("tap RestartButton;wait 0.1;tap RestartFromCheckPointButton;wait 0.5;show CoinSprite"), "CoinSprite"));
            // Finishing the level adds its coins: the main menu then shows 3, and the save holds
            // 3.
            var show = Play("down 15 -0.3;wait 0.1;move 27 -4.3;wait 0.1;up;wait 0.1;down 20 3;wait 5;up;wait 2;tap MainMenuButton;wait 0.2;show CoinText");
            Assert.EndsWith("text \"3\"", Line(show, "CoinText"));
            Assert.Contains("\"coin\":3", Saved);
            // Replaying the already cleared level shows no coins.
            Assert.Empty(Lines(Play("tap LevelMenuButton;wait 0.2;tap LevelButton(Clone) 1;wait 0.2;show CoinSprite"), "CoinSprite"));
        }

        [Fact]
        public void TheFirstDudeThroughThePowerUpBringsItsTenDudesAlong()
        {
            Level(1);
            // Ten standing dudes wait between x 10.3 and 11.6.
            var standing = Lines(Play("show StandingDude"), "StandingDude(Clone)");
            Assert.Equal(10, standing.Length);
            Assert.All(standing, l => Assert.InRange(X(l), 10.3f, 11.6f));
            // A 0.05 s hold sends a single dude; the standing group joins it when it passes
            // through.
            var show = Play("down 1 -0.3;wait 0.1;move 9 0;wait 0.1;move 15 -0.3;wait 0.1;up;wait 0.1;down 20 3;wait 0.05;up;wait 3;show");
            Assert.Empty(Lines(show, "StandingDude"));
            // 9 of the 10 remain at the start, and 11 wait beyond x 12: the one sent plus the ten
            // it brought.
            Assert.Equal(9, Dudes(show).Count(d => X(d) < 2));
            Assert.Equal(11, Dudes(show).Count(d => X(d) > 12 && d.Contains("-wait")));
        }

        [Fact]
        public void StarsAndBarFollowTheSurvivorsAndBelowOneStarTheLevelFailsAndRestartsFromTheCheckpoint()
        {
            Level(2);
            var show = Play(L3Leg1 + ";show");
            // The star markers sit on the bar at x -225, -125 and -25.
            Assert.Equal(new[] { -225f, -125f, -25f }, new[] { "Star1", "Star2", "Star3" }.Select(s => X(Line(show, s))));
            // A fill of 0.90 of 30 means 27 survivors after the first leg.
            Assert.EndsWith("fill 0.90", Line(show, "StarBar"));
            Assert.Equal(3, Lines(show, "Star").Count(l => l.Contains("star-on")));
            var dudes = UnityEngine.Object.FindObjectOfType<DudeController>();
            // Kills down to each count in turn: 15 keeps 3 stars, 14 and 10 keep 2, and 9 drops to
            // 1, matching the thresholds of 15, 10 and 5.
            foreach (var (alive, stars) in new[] { (15, 3), (14, 2), (10, 2), (9, 1) })
            {
                while (dudes.dudes.Count > alive) dudes.KillDude(dudes.dudes.First.Value);
                show = Play("wait 0.1;show Star");
                Assert.Equal(alive, Fill(Line(show, "StarBar")));
                Assert.Equal(stars, Lines(show, "Star").Count(l => l.Contains("star-on")));
            }
            Play("tap RestartButton;wait 0.1;tap RestartFromCheckPointButton;wait 0.5");
            // Takes sixteen snapshots 0.25 s apart while the hazards kill; splitting on "scene "
            // gives one piece per show, and Skip(1) drops the text before the first.
            var seen = Watch("down 17 -0.3;wait 0.1;move 32 0;wait 0.1;up;wait 0.1;down 20 5", 16, "Star", 0.25f)
                .Split("scene ").Skip(1).Select(s => (fill: Fill(Line(s, "StarBar")), stars: Lines(s, "Star").Count(l => l.Contains("star-on")))).ToList();
            // Every snapshot's stars follow the fill thresholds; for example, a fill of 12 gives
            // 2.
            Assert.All(seen, s => Assert.Equal(s.fill >= 15 ? 3 : s.fill >= 10 ? 2 : s.fill >= 5 ? 1 : 0, s.stars));
            // The stars pass through 3, 2, 1 and 0, first seen in that order.
            Assert.Equal(new[] { 3, 2, 1, 0 }, seen.Select(s => s.stars).Distinct());
            // With fewer than 5 left, the level has failed: the game-over popup appears and the
            // failure sound plays.
            show = Play("up;wait 0.1;show");
            Assert.Single(Lines(show, "GameOverPopup(Clone)"));
            Assert.Contains("audio level-failed", Line(show, "SoundManager"));
            // Restarting from the checkpoint restores the 27 survivors and 3 stars, with the rope
            // back at the second leg's anchor.
            show = Play("tap RestartFromCheckPointButton;wait 0.5;show");
            Assert.Null(Line(show, "GameOverPopup"));
            Assert.EndsWith("fill 0.90", Line(show, "StarBar"));
            Assert.Equal(3, Lines(show, "Star").Count(l => l.Contains("star-on")));
            Assert.Equal("line #FFFFFFFF (17.20, 0.30) (17.00, -0.30)", Rope(show));
        }

        [Fact]
        public void CompletionSavesStarsUnlocksAnimatesTheStarsAndOffersRestartAndContinue()
        {
            Level(2);
            // Both legs finish scene Level3, whose popup labels it LEVEL #2; the stars end at
            // their raised positions.
            var show = Play(L3Leg1 + ";" + L3Leg2 + ";show");
            Assert.Contains("audio level-complete", Line(show, "SoundManager"));
            Assert.EndsWith("text \"LEVEL #2\"", Line(show, "LevelNoText"));
            Assert.Equal(new[] { "(-150.00, 50.00)", "(0.00, 80.00)", "(150.00, 50.00)" }, new[] { "Star1", "Star2", "Star3" }.Select(s => Pos(show, s)));
            // 3 stars are added to the 6 from the seeded [3,3], giving 9, and the list gains a
            // third entry.
            Assert.Contains("\"star\":9", Saved);
            Assert.Contains("\"0\":[3,3,3]", Saved);
            // Restart from the complete popup starts the whole level over, with all 30 dudes at
            // the start.
            show = Play("tap RestartButton;wait 0.5;show");
            Assert.Null(Line(show, "LevelCompletePopup"));
            Assert.Equal(30, Dudes(show).Count(d => X(d) < 2));
            // Finishing again and continuing leads to the main menu, and the total stays 9, so a
            // replay with the same stars adds nothing.
            show = Play(L3Leg1 + ";" + L3Leg2 + ";tap ContinueButton;wait 0.2;show StarText");
            Assert.StartsWith("scene MainMenu", show);
            Assert.EndsWith("text \"9\"", Line(show, "StarText"));
        }

        [Fact]
        public void PauseStopsTheLevelAndResumesRestartsOrLeaves()
        {
            Level(2);
            var show = Play("tap PauseButton;show");
            Assert.NotNull(Line(show, "PausePopup(Clone)"));
            Assert.EndsWith("text \"LEVEL #2\"", Line(show, "LevelNameText"));
            var saw = Pos(Play("show PatrolSaw"), "PatrolSaw");
            // While paused, a drag leaves the hook at its start and the saw where it was before.
            show = Play("down 1 -0.3;wait 0.1;move 5 -3;wait 0.5;up;wait 0.1;show");
            Assert.Equal("(1.00, -0.30)", Pos(show, "Hook"));
            Assert.Equal(saw, Pos(show, "PatrolSaw"));
            show = Play("tap ResumeButton;wait 0.5;show");
            Assert.Null(Line(show, "PausePopup"));
            // After resuming, the saw moves again between two shows taken 0.1 s apart.
            Assert.NotEqual(Pos(show, "PatrolSaw"), Pos(Play("wait 0.1;show PatrolSaw"), "PatrolSaw"));
            Play("down 1 -0.3;wait 0.1;move 5 -3;wait 0.1;up;wait 0.1");
            // Two escape presses leave exactly one pause popup.
            Assert.Single(Lines(Play("key escape;key escape;wait 0.1;show"), "PausePopup"));
            show = Play("tap RestartButton;wait 0.5;show");
            Assert.Null(Line(show, "PausePopup"));
            Assert.Equal("(1.00, -0.30)", Pos(show, "Hook"));
            // From the pause popup, one button leads to the level menu; after reopening level 2
            // and pausing again, the other leads to the main menu.
            Assert.StartsWith("scene LevelMenu", Play("tap PauseButton;tap LevelMenuButton;wait 0.2;show Main"));
            Assert.StartsWith("scene MainMenu", Play("tap LevelButton(Clone) 2;wait 0.2;tap PauseButton;tap MainMenuButton;wait 0.2;show Main"));
        }

        [Fact]
        public void RestartPopupRestartsFromTheCheckpointOrTheStartOrCloses()
        {
            Level(1);
            Assert.NotNull(Line(Play("tap RestartButton;wait 0.1;show"), "RestartPopup(Clone)"));
            Assert.Null(Line(Play("tap CloseButton;wait 0.5;show"), "RestartPopup"));
            // Reaches the checkpoint at x 15 and then drags the new rope without holding, so no
            // dude crosses it.
            Play(L2Leg1 + ";down 15 -0.3;wait 0.1;move 22 -3;wait 0.1;up;wait 0.1");
            // A checkpoint restart puts the hook at (15, -0.3) and the camera at (20, -2), and the
            // 20 dudes past x 12 (10 plus the 10 picked up) stay.
            var show = Play("tap RestartButton;wait 0.1;tap RestartFromCheckPointButton;wait 0.5;show");
            Assert.Null(Line(show, "RestartPopup"));
            Assert.Equal("(15.00, -0.30)", Pos(show, "Hook"));
            Assert.Equal("(20.00, -2.00)", Pos(show, "Main Camera"));
            Assert.Equal(20, Dudes(show).Count(d => X(d) > 12));
            // Restarting from the start resets the hook, the camera, the 10 dudes at the start,
            // all 3 coins and the 10 standing dudes.
            show = Play("tap RestartButton;wait 0.1;tap RestartFromStartButton;wait 0.5;show");
            Assert.Equal("(1.00, -0.30)", Pos(show, "Hook"));
            Assert.Equal("(7.00, 0.00)", Pos(show, "Main Camera"));
            Assert.Equal(10, Dudes(show).Count(d => X(d) < 2));
            Assert.Equal(3, Lines(show, "CoinSprite").Length);
            Assert.Equal(10, Lines(show, "StandingDude").Length);
        }

        [Fact]
        public void TutorialFingerDragsTheHookThenTheTapAndHoldHintShowsUntilTheMiddleIsReached()
        {
            Start();
            // 0.5 s into level 1, the tutorial finger is mid-drag and the hook has moved with it.
            var show = Play(Menu + ";tap PlayButton;wait 0.5;show");
            Assert.InRange(X(Line(show, "TutorialFinger")), 1.5f, 10f);
            Assert.InRange(X(Line(show, "Hook")), 1.5f, 10f);
            Assert.Null(Line(show, "TapAndHold"));
            // By 3 s the finger is gone, it has left the hook at (11, -2.3) with a green rope, and
            // the tap-and-hold hint shows.
            show = Play("wait 2.5;show");
            Assert.Null(Line(show, "TutorialFinger"));
            Assert.NotNull(Line(show, "TapAndHold"));
            Assert.Equal("line #00FF00FF (1.20, 0.30) (11.00, -2.30)", Rope(show));
            // Holding does not clear the hint; it goes only after the dudes have crossed.
            Assert.NotNull(Line(Play("down 3 -5;wait 0.5;show"), "TapAndHold"));
            Assert.Null(Line(Play("wait 1.5;up;wait 2;show"), "TapAndHold"));
            // Restarting from the start replays the tutorial, with the camera back at (5, -1).
            show = Play("tap RestartButton;wait 0.1;tap RestartFromStartButton;wait 0.5;show");
            Assert.NotNull(Line(show, "TutorialFinger"));
            Assert.Equal("(5.00, -1.00)", Pos(show, "Main Camera"));
        }

        [Fact]
        public void LevelStartsSendEventsAndInterstitialsShowAfterLevelZeroOnlyWithoutRemoveAds()
        {
            var log = Logged(() =>
            {
                Start();
                // Plays the whole of level 0; no interstitial is shown at any point in it.
                Play(Menu + ";tap PlayButton;wait 3;down 3 -5;wait 2;up;wait 2.5;down 11 -2.3;wait 0.1;move 21 -4.3;wait 0.1;up;wait 0.1;down 15 1;wait 2;up;wait 1");
            });
            Assert.Contains("[Facebook] level_start 0", log);
            Assert.Contains("[Firebase] level_start 0", log);
            Assert.DoesNotContain("interstitial shown", log);
            string next = null;
            // Continuing to level 1 logs the interstitial event and shows exactly one
            // interstitial.
            log = Logged(() => next = Play("tap ContinueButton;wait 0.5;show Main"));
            Assert.StartsWith("scene Level2", next);
            Assert.Contains("[Firebase] inter 1", log);
            Assert.Contains("[Facebook] level_start 1", log);
            Assert.Single(Regex.Matches(log, "interstitial shown"));

            const string cleared = "{\"IntLists\":{\"0\":[3]}}";
            // With level 0 cleared, starting level 1 from the menu shows an Admob interstitial.
            log = Logged(() => { Start(cleared); Play(Menu + ";tap PlayButton;wait 0.5"); });
            Assert.Contains("[Firebase] level_start 1", log);
            Assert.Contains("[Admob] interstitial shown", log);
            try
            {
                // With ads removed through the test hook, level 1 still logs level_start but shows
                // no interstitial; the finally block resets the static flag for later tests.
                AdmobSDKManager.SetAdsRemovedForTest(true);
                log = Logged(() => { Start(cleared); Play(Menu + ";tap PlayButton;wait 0.5"); });
            }
            finally
            {
                AdmobSDKManager.SetAdsRemovedForTest(false);
            }
            Assert.Contains("[Firebase] level_start 1", log);
            Assert.DoesNotContain("interstitial shown", log);

            // A timer saved under one language still reads under another.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // The timer is saved under en-US formatting and read under de-DE, whose date and
                // number formats differ; about 20 days must remain.
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                DalTimer.SetupTimer("timer", DateTime.Now.AddDays(20));
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.InRange(DalTimer.GetRemainingTime("timer").TotalDays, 19.9, 20);
            }
            finally
            {
                // CurrentCulture is per thread, so it is restored to keep the German culture from
                // reaching later tests on this thread.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CameraFitsEachCheckpointParallaxFollowsItAndPathsAreDrawn()
        {
            Start();
            var show = Play(Menu + ";tap PlayButton;wait 0.1;show");
            // Level 1 starts with the camera at (5, -1) and size 7.
            Assert.EndsWith("(5.00, -1.00) size 7.00", Line(show, "Main Camera"));
            Assert.Equal("(12.50, -8.00)", Pos(show, "Hills"));
            Assert.Equal("(12.50, 5.00)", Pos(show, "Clouds"));
            show = Play("wait 3;down 3 -5;wait 2;up;wait 2;show");
            // After the middle, the camera is at (15, -3) and the hills have shifted from x 12.5
            // to 7.5: 5 back for the camera's 10 forward.
            Assert.EndsWith("(15.00, -3.00) size 7.00", Line(show, "Main Camera"));
            Assert.Equal("(7.50, -8.00)", Pos(show, "Hills"));

            Level(2);
            show = Play("show");
            // Scene Level3 uses a larger camera size of 8.
            Assert.EndsWith("(8.00, -1.00) size 8.00", Line(show, "Main Camera"));
            // The drop saw's path is drawn from its anchor through (28, 3) to the saw's current
            // position.
            Assert.EndsWith("line #FFFFFFFF (28.00, -0.30) (28.00, 3.00) " + Pos(show, "DropSaw"), Line(show, "DropSaw"));
            show = Play("wait 2;show");
            // 2 s later, only the anchor point is left in the line.
            Assert.EndsWith("line #FFFFFFFF (28.00, -0.30)", Line(show, "DropSaw"));
            // The patrol saw's path runs from (10, -6) to (10, 6), and the saw keeps moving along
            // it.
            Assert.EndsWith("line #FFFFFFFF (10.00, -6.00) (10.00, 6.00)", Line(show, "PatrolSaw"));
            Assert.NotEqual(Pos(show, "PatrolSaw"), Pos(Play("wait 0.3;show PatrolSaw"), "PatrolSaw"));
            // After the first leg, the camera is at (24, -1).
            Assert.EndsWith("(24.00, -1.00) size 8.00", Line(Play(L3Leg1 + ";show Main"), "Main Camera"));
            // A looping path with its way points at one spot stays there.
            var saw = UnityEngine.Object.FindObjectsOfType<PathFollower>().Single(f => f.name == "PatrolSaw");
            saw.movementType = PathFollower.MovementType.Loop;
            saw.wayPoints = new Vector2[] { saw.transform.position, saw.transform.position };
            // Runs on a task with a 5 s limit, so a loop that never ends fails the test instead of
            // hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => Play("wait 0.1")).Wait(5000));
        }

        /// <summary>Starts with levels before <paramref name="no"/> cleared and plays the last unlocked one.</summary>
        void Level(int no)
        {
            // Builds a list of no threes; for example, Level(2) gives {"IntLists":{"0":[3,3]}},
            // and the play button then opens scene Level3, the last unlocked.
            Start("{\"IntLists\":{\"0\":[" + string.Join(",", Enumerable.Repeat(3, no)) + "]}}");
            Play(Menu + ";tap PlayButton;wait 0.2");
        }

        /// <summary>Plays the commands, then shows objects named by prefix every step seconds, n times.</summary>
        static string Watch(string commands, int n, string prefix = "DudePart", float step = 0.5f)
        {
            // For example, n = 2 with the default step appends ";wait 0.5;show DudePart" twice;
            // the invariant culture keeps 0.25 from printing as 0,25 when a test has changed the
            // culture.
            return Play(commands + string.Concat(Enumerable.Repeat(";wait " + step.ToString(CultureInfo.InvariantCulture) + ";show " + prefix, n)));
        }

        static string Logged(Action play)
        {
            // Console output is redirected to a StringWriter and restored in finally, even if play
            // throws, so later tests write to the real console again.
            var old = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { play(); }
            finally { Console.SetOut(old); }
            return log.ToString();
        }

        static string[] Lines(string show, string prefix)
        {
            // Splits on \n and trims \r for CRLF output; because this is a prefix match, asking
            // for "LoadingPopup" also finds "LoadingPopup(Clone)".
            return show.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(prefix)).ToArray();
        }

        /// <summary>The newest object's line of that name (or prefix).</summary>
        static string Line(string show, string prefix) { return Lines(show, prefix).LastOrDefault(); }

        /// <summary>
        /// The trailing space keeps DudePart lines out.
        /// </summary>
        static string[] Dudes(string show) { return Lines(show, "Dude "); }

        /// <summary>
        /// Takes the first "(x, y)" in the line; for example, "Main Camera (5.00, -1.00) size 7.00"
        /// gives "(5.00, -1.00)". A missing line makes Regex.Match throw on null.
        /// </summary>
        static string Pos(string show, string prefix) { return Regex.Match(Line(show, prefix), @"\(-?[\d.]+, -?[\d.]+\)").Value; }

        /// <summary>
        /// Parses the first coordinate with the invariant culture, so "(5.50, -1.00)" gives 5.5.
        /// </summary>
        static float X(string line) { return float.Parse(Regex.Match(line, @"\((-?[\d.]+),").Groups[1].Value, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Keeps the text from "line" onward, dropping the rope's name and position.
        /// </summary>
        static string Rope(string show) { return Line(show, "Rope").Substring(Line(show, "Rope").IndexOf("line")); }

        /// <summary>Survivors of Level3's 30 shown by the bar's fill.</summary>
        static int Fill(string bar) { return (int)Math.Round(float.Parse(bar.Substring(bar.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture) * 30); }

        /// <summary>Show lines without positions and colours.</summary>
        static string[] Bare(string show)
        {
            // Removes every " (x, y)" and " #RRGGBBAA" from each line, leaving names, images and
            // texts.
            return show.Split('\n').Select(l => Regex.Replace(l.TrimEnd('\r'), @" \(-?[\d.]+, -?[\d.]+\)| #[0-9A-F]{8}", "")).ToArray();
        }
    }
}
