/*
 * Tests that load real level scenes through Level and then drive the game's classes directly: the
 * rope mover, the dude controller, the coin system, the extra-dude power-up and the level save
 * data. Fields are fetched by name through the inherited Get, and a non-public trigger handler is
 * called through reflection. The checkpoint tests follow one pattern: change state, commit with
 * CheckPointReached, then call ResetToCheckpoint or Reset and check what survived. The star tests
 * start from a fresh save, and the preload test starts from a given JSON save.
 */
namespace ZipLine.Tests
{
    using System.Linq;
    using System.Reflection;
    using UnityEngine;
    using Xunit;
    using Object = UnityEngine.Object;

    /// <summary>The rules the levels rest on, checked on the real level scenes through the game's own classes.</summary>
    public class RuleTests : GameTest
    {
        /// <summary>
        /// Shortens the level-list type passed to the LevelDataManager calls below.
        /// </summary>
        const LevelListData.Type ZipLine = LevelListData.Type.ZipLine;

        [Fact]
        public void RopeWrapsAndUnwrapsTheRockCornersAndARefusedMoveLeavesItAsItWas()
        {
            Level(1);
            var rope = Object.FindObjectOfType<Player>().rope;
            // The anchor is the rope's first node as the scene loads; low and high are the rock
            // corners the rope is expected to wrap, in that order.
            Vector2 anchor = rope.ropeData.nodes[0], low = new Vector2(6, -1), high = new Vector2(8, -1);
            Assert.True(rope.ropeMover.MoveRope(new Vector2(4, -3)));
            // The sweep wraps the rock's near corner, but the leg from it still cuts the rock.
            Assert.False(rope.ropeMover.MoveRope(new Vector2(10, 2)));
            AssertRope(rope, new Vector2(4, -3), anchor);
            // Swinging round below the rock is accepted, and the rope stays straight.
            Assert.True(rope.ropeMover.MoveRope(new Vector2(11, -3)));
            AssertRope(rope, new Vector2(11, -3), anchor);
            Assert.True(rope.ropeMover.MoveRope(new Vector2(15, -0.3f)));
            // Going on to (15, -0.3) wraps both corners, so the node list grows from [anchor] to
            // [anchor, low, high].
            AssertRope(rope, new Vector2(15, -0.3f), anchor, low, high);
            // From the last corner into the rock: refused, both corners kept with their sides.
            Assert.False(rope.ropeMover.MoveRope(new Vector2(7, 2)));
            AssertRope(rope, new Vector2(15, -0.3f), anchor, low, high);
            // Swinging back unwraps only the last corner (high), and a further step back unwraps
            // low too.
            Assert.True(rope.ropeMover.MoveRope(new Vector2(12, -1.5f)));
            AssertRope(rope, new Vector2(12, -1.5f), anchor, low);
            Assert.True(rope.ropeMover.MoveRope(new Vector2(11, -3)));
            AssertRope(rope, new Vector2(11, -3), anchor);
            rope.ropeMover.MoveRope(new Vector2(15, -0.3f));
            // SetupRope replaces the wrapped state: only the anchor is left, and AssertRope also
            // checks that no corner is still marked processed.
            rope.SetupRope(anchor, new Vector2(1, -0.3f));
            AssertRope(rope, new Vector2(1, -0.3f), anchor);

            // Corners an earlier shape holds are skipped; the others keep their own sides.
            var left = Shape(new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1));
            // Two unit squares share the edge x = 1. Right's corners 0 and 3 are left's corners 1
            // and 2, so only right's corners 1 and 2 get new ids, 4 and 5, with right's own
            // normals.
            var right = Shape(new Vector2(1, 0), new Vector2(2, 0), new Vector2(2, 1), new Vector2(1, 1));
            var shared = NodeList.CreateNodeList(new[] { left, right });
            Assert.Equal(right.normals[1], shared.GetNode(4).surfaceNormal);
            Assert.Equal(right.normals[2], shared.GetNode(5).surfaceNormal);
        }

        [Fact]
        public void KillDudeKillsADudeOnceAndIgnoresNull()
        {
            Level(2);
            var controller = Object.FindObjectOfType<DudeController>();
            // The first dude is killed twice and then null is passed. The count of 29 after this
            // means only one removal took effect.
            var other = controller.dudes.First.Value;
            controller.KillDude(other);
            controller.KillDude(other);
            controller.KillDude(null);
            Assert.Equal(29, controller.dudes.Count);
            Assert.True(other.killed);
        }

        [Fact]
        public void CoinsCommitAtACheckpointComeBackOnRestartsAndStayHiddenAfterHideCoins()
        {
            // Level(1) loads the scene whose LevelController holds the coin system; its three
            // coins are asserted next.
            var system = Get<CoinSystem>(Level(1), "coinSystem");
            var coins = Get<Coin[]>(system, "coins");
            Assert.Equal(3, coins.Length);
            // Coin 0 is picked before the checkpoint and so is committed; coin 1 is picked after
            // it and is not.
            Pick(system, coins[0]);
            system.CheckPointReached();
            Pick(system, coins[1]);
            system.Step(0); // a hidden coin is not counted again
            Assert.Equal(2, system.NumberOfCollectedCoins);
            // The second pickup plays at pitch 1.1, checked to three decimal places.
            Assert.Equal(1.1f, coins[1].GetComponent<AudioSource>().pitch, 3);
            AssertHidden(coins, true, true, false);

            // Going back to the checkpoint restores only the uncommitted coin 1 and clears its
            // picked flag.
            system.ResetToCheckpoint();
            Assert.Equal(1, system.NumberOfCollectedCoins);
            AssertHidden(coins, true, false, false);
            Assert.False(coins[1].picked);

            // A full reset clears every pickup and also the commit, as the following
            // ResetToCheckpoint shows.
            system.Reset();
            Assert.Equal(0, system.NumberOfCollectedCoins);
            AssertHidden(coins, false, false, false);
            Pick(system, coins[0]);
            system.ResetToCheckpoint(); // Reset dropped the commit too
            Assert.Equal(0, system.NumberOfCollectedCoins);
            AssertHidden(coins, false, false, false);

            // HideCoins survives Reset: all three coins stay hidden, and picking a hidden coin
            // adds nothing to the count.
            system.HideCoins();
            system.Reset();
            AssertHidden(coins, true, true, true);
            Pick(system, coins[2]);
            Assert.Equal(0, system.NumberOfCollectedCoins);
        }

        [Fact]
        public void APowerUpHandsOutItsDudesWhoRideTheRouteOnAndArriveAndResetRearmsIt()
        {
            var level = Level(1);
            var power = Object.FindObjectOfType<ExtraDudePowerUp>();
            var system = Get<ExtraDudePowerUpSystem>(level, "extraDudePowerUpSystem");
            var views = Get<StandingDudeView[]>(power, "views");
            var trigger = power.GetComponent<BoxCollider2D>();
            // The one checkpoint of type CheckPoint serves as the middle of the route the rider
            // follows.
            var middle = Get<CheckPointSystem>(level, "checkPointSystem").checkPoints.Single(c => c.type == CheckPoint.Type.CheckPoint);
            var dudes = Object.FindObjectOfType<DudeController>().dudes;
            var rider = dudes.Last.Value;
            // The rider follows a two-point route ending at (13, 0.3). Setting currentIdx to 1
            // starts it on the second point.
            rider.pathFollower.Setup(middle, new[] { new Vector2(8, -1), new Vector2(14, 0) }, new Vector2(13, 0.3f), 10);
            rider.pathFollower.currentIdx = 1;

            // Calls the non-public trigger handler with the rider's collider, so the power-up is
            // touched without the physics step.
            System.Action trip = () => typeof(ExtraDudePowerUp).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(power, new object[] { rider.GetComponent<Collider2D>() });

            Assert.Null(power.GetDudeType());
            // After the touch the trigger is off, GetDudeType hands out exactly nDudes types and
            // then null, and the standing views are hidden.
            trip();
            Assert.False(trigger.enabled);
            for (int i = 0; i < power.nDudes; i++)
            {
                Assert.NotNull(power.GetDudeType());
            }
            Assert.Null(power.GetDudeType());
            Assert.All(views, v => Assert.False(v.gameObject.activeSelf));
            // Reset re-enables the trigger and shows the views again, but it does not refill the
            // queue of dude types.
            system.Reset();
            Assert.True(trigger.enabled);
            Assert.All(views, v => Assert.True(v.gameObject.activeSelf));
            Assert.Null(power.GetDudeType());

            // Through the physics: the riders leave from where the rider met the power-up and follow its route.
            rider.transform.position = power.transform.position;
            // After 1.5 seconds of play the physics trigger has fired. The dudes grow to 20, 10
            // reach the middle checkpoint, and the dudes past the first 10 stand at the route end.
            Play("wait 1.5");
            Assert.Equal(20, dudes.Count);
            Assert.Equal(10, middle.arrivedDudeNumber);
            Assert.All(dudes.Skip(10), d => Assert.Equal(new Vector2(13, 0.3f), (Vector2)d.transform.position));
            // A pickup committed at the checkpoint keeps the trigger off after ResetToCheckpoint.
            system.CheckPointReached();
            system.ResetToCheckpoint(middle);
            Assert.False(trigger.enabled);
            system.Reset();
            Assert.True(trigger.enabled);
            trip();
            power.GetDudeType();
            system.ResetToCheckpoint(middle); // Reset dropped the commit: re-armed, riders not handed out dropped
            Assert.True(trigger.enabled);
            Assert.Null(power.GetDudeType());
            Assert.All(views, v => Assert.True(v.gameObject.activeSelf));
        }

        [Fact]
        public void AFirstClearPadsAndAddsAllStarsAndAReplayAddsOnlyTheImprovement()
        {
            // A fresh save unlocks only level 0, which is not yet completed.
            Start();
            Assert.Equal(0, LevelDataManager.GetLastUnlockedLevelNo(ZipLine));
            Assert.False(LevelDataManager.IsLevelCompleted(ZipLine, 0));
            // Clearing level 1 with 2 stars also marks level 0 completed with 0 stars. The total
            // becomes 2, and level 2 becomes the last unlocked level.
            LevelDataManager.LevelComplete(ZipLine, 1, 2);
            AssertStars(2, 0, 2);
            Assert.True(LevelDataManager.IsLevelCompleted(ZipLine, 0));
            Assert.True(LevelDataManager.IsLevelCompleted(ZipLine, 1));
            Assert.False(LevelDataManager.IsLevelCompleted(ZipLine, 2));
            Assert.Equal(2, LevelDataManager.GetLastUnlockedLevelNo(ZipLine));
            // Level 0 improves from 0 to 1 star, so the total goes from 2 to 3.
            LevelDataManager.LevelComplete(ZipLine, 0, 1);
            AssertStars(3, 1, 2);
            // Level 1 improves from 2 to 3 stars and adds 1, giving 4. The lower replays of level
            // 1 (1 star) and level 0 (0 stars) add nothing.
            LevelDataManager.LevelComplete(ZipLine, 1, 3);
            LevelDataManager.LevelComplete(ZipLine, 1, 1);
            LevelDataManager.LevelComplete(ZipLine, 0, 0);
            AssertStars(4, 1, 3);
            Assert.Equal(0, LevelDataManager.GetStarNumber(ZipLine, 2));
            Assert.Equal(LevelDataManager.GetLevelData(ZipLine, 2), LevelDataManager.GetLastUnlockedLevelData(ZipLine));
            // Completing level 2 leaves it as the last unlocked level.
            LevelDataManager.LevelComplete(ZipLine, 2, 3);
            Assert.Equal(LevelDataManager.GetLevelData(ZipLine, 2), LevelDataManager.GetLastUnlockedLevelData(ZipLine));
        }

        [Fact]
        public void PreloadKeepsTheStarTotalOfAMigratedSave()
        {
            // The save already stores a star total of 4; the preload must keep that total, both in
            // CurrencyManager and in the saved text.
            Start("{\"Ints\":{\"install_version\":1},\"Longs\":{\"star\":4},\"IntLists\":{\"0\":[3,1,2]}}");
            Play("wait 0.1");
            Assert.Equal(4, CurrencyManager.StarNumber);
            Assert.Contains("\"star\":4", Saved);
        }

        /// <summary>Starts the game, opens the main menu, then loads level no (0 is Level1).</summary>
        LevelController Level(int no)
        {
            Start();
            // Waits 1.6 seconds for the main menu to come up, then 0.1 seconds after the mission
            // load, before looking up the LevelController.
            Play("wait 1.6");
            CustomSceneManager.LoadMission(LevelDataManager.GetLevelData(ZipLine, no));
            Play("wait 0.1");
            return Object.FindObjectOfType<LevelController>();
        }

        /// <summary>The rope's end and nodes; its wrapped corners (and only they) processed with one side each.</summary>
        static void AssertRope(Rope rope, Vector2 end, params Vector2[] nodes)
        {
            Assert.Equal(end, rope.ropeData.end);
            Assert.Equal(nodes, rope.ropeData.nodes);
            // Checks ids 0 to 3. A wrapped id must be processed and hold exactly one normal, and
            // an unwrapped id must hold none.
            for (int id = 0; id < 4; id++)
            {
                bool wrapped = rope.ropeData.ids.Contains(id);
                Assert.Equal(wrapped, rope.nodeList.GetNode(id).processed);
                Assert.Equal(wrapped ? 1 : 0, rope.nodeList.GetNode(id).normals.Count);
            }
        }

        static Shape2D Shape(params Vector2[] points)
        {
            // Creates a Shape2D on a new GameObject with the given local points, listed in winding
            // order.
            var shape = new GameObject("Shape").AddComponent<Shape2D>();
            shape.localPoints = points;
            return shape;
        }

        static void Pick(CoinSystem system, Coin coin)
        {
            // Marking a coin picked has no effect until Step runs the system.
            coin.picked = true;
            system.Step(0);
        }

        static void AssertHidden(Coin[] coins, params bool[] hidden)
        {
            // Compares the hidden flags in the order of the coins array.
            Assert.Equal(hidden, coins.Select(c => c.IsHidden));
        }

        static void AssertStars(long total, params int[] best)
        {
            // Checks the star total first, then each level's best from level 0 upward.
            Assert.Equal(total, CurrencyManager.StarNumber);
            Assert.Equal(best, Enumerable.Range(0, best.Length).Select(i => LevelDataManager.GetStarNumber(ZipLine, i)));
        }
    }
}
