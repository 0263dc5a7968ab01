/*
 * Tests for the Pelnelin helpers running on the UnityEngine classes under stubs. Each test starts
 * from a reset engine, builds game objects, advances the clock with Frames or Run (Engine.Frame in
 * 1/60 s steps) and asserts what changed. Coroutines run on a Runner component, Then chains a wait
 * to a callback, and Set writes private fields by reflection. Parallel runs are switched off for
 * the assembly because the engine and the events are static state shared by every test.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ZipLine.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using Pelnelin;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using Xunit;

    public class PelnelinTests
    {
        public PelnelinTests()
        {
            // xUnit makes a new instance for every test, so this reset runs before each one and
            // keeps one test's static engine state out of the next.
            Engine.Reset();
        }

        [Fact]
        public void DalEventWaitForEventResumesOnFireAndListenersFireLowestOrderFirst()
        {
            var runner = NewRunner();
            bool resumed = false;
            var paramWait = new ParamEvent.WaitForEvent();
            int got = 0;
            // Then calls its callback only after the wait ends, so resumed and got show whether
            // each WaitForEvent has finished.
            runner.StartCoroutine(Then(new PlainEvent.WaitForEvent(), () => resumed = true));
            runner.StartCoroutine(Then(paramWait, () => got = paramWait.parameter));
            Run(0.1f);
            Assert.False(resumed);
            Assert.Equal(0, got);
            PlainEvent.Fire();
            ParamEvent.Fire(42);
            // One frame after the Fire calls, both routines have resumed, and paramWait.parameter
            // holds the int passed to Fire.
            Engine.Frame(1 / 60f);
            Assert.True(resumed);
            Assert.Equal(42, got);

            var order = new List<int>();
            foreach (int o in new[] { 5, 0, 3 })
            {
                // Each foreach pass has its own o, so the listeners add 5, 0 and 3. They are
                // registered in that order but must run sorted by the order argument.
                PlainEvent.Register(() => order.Add(o), o);
            }
            PlainEvent.Fire();
            Assert.Equal(new[] { 0, 3, 5 }, order);
        }

        [Fact]
        public void DalUpdateLoopRunsMembersInOrderWithNestedRoutinesAndItsOwnWait()
        {
            var log = new List<string>();
            bool waited = false;
            var loop = new DalUpdateLoop();
            // The orders 5, 1 and 3 make the first frame log a, then the waiter's c, then b.
            loop.Add(new Member(l => Log(log, "b")), 5);
            loop.Add(new Member(l => Log(log, "a")), 1);
            loop.Add(new Member(l => Waiter(l, log, () => waited = true)), 3);
            // The runner passes Time.deltaTime to loop.Update once per Engine.Frame.
            NewRunner().tick = () => loop.Update(Time.deltaTime);
            Engine.Frame(1 / 60f);
            Assert.Equal(new[] { "a", "c", "b" }, log);
            Engine.Frame(1 / 60f);
            // In the second frame a and b log again. The waiter is still inside its routine, so it
            // logs only its nested inner step and not a new c.
            Assert.Equal(new[] { "a", "c", "b", "a", "inner", "b" }, log);
            // After 14 frames, about 0.23 s, the 0.25 s wait has not ended. After 12 more, about
            // 0.43 s, it has.
            Run(0.2f);
            Assert.False(waited);
            Run(0.2f);
            Assert.True(waited);
        }

        [Fact]
        public void DalStateMachineTransitionsAndRefusesUnknownActions()
        {
            var sm = new DalStateMachine<string, string>();
            sm.AddState("idle");
            sm.AddState("drag");
            string seen = null;
            // The callback reads currentState when it runs, and the expected "in idle" shows it
            // runs before the state changes.
            sm.AddTransition("idle", "drag", "press", (from, to) => seen = from + ">" + to + " in " + sm.currentState);
            sm.AddTransition("drag", "idle", "release");
            sm.currentState = "idle";
            Assert.True(sm.Action("press"));
            Assert.Equal("drag", sm.currentState);
            Assert.Equal("idle>drag in idle", seen);
            // drag has no press transition, so Action returns false and leaves the state as it
            // was.
            Assert.False(sm.Action("press"));
            Assert.Equal("drag", sm.currentState);
            Assert.True(sm.Action("release"));
            Assert.Equal("idle", sm.currentState);
        }

        [Fact]
        public void CoroutineHelpersWaitAllAndTrackerFollowTheirRoutines()
        {
            var runner = NewRunner();
            bool all = false;
            // WaitAll ends only with its longest routine. At 0.2 s the 0.3 s delay is still
            // running; at 0.4 s it is done.
            runner.StartCoroutine(Then(new WaitAll(runner).Add(Delay(0.1f)).Add(Delay(0.3f)), () => all = true));
            Run(0.2f);
            Assert.False(all);
            Run(0.2f);
            Assert.True(all);

            int completes = 0;
            var tracker = new CoroutineTracker(runner);
            tracker.Start(Delay(0.1f), () => completes++);
            Assert.True(tracker.Executing);
            Run(0.2f);
            Assert.False(tracker.Executing);
            Assert.Equal(1, completes);
            tracker.Start(Delay(0.5f), () => completes++);
            // complete: true runs the callback at once, even though the 0.5 s delay was cut short.
            tracker.Stop(complete: true);
            Assert.False(tracker.Executing);
            Assert.Equal(2, completes);
            // A second Stop with nothing running adds no completion. The following second of
            // frames shows that the stopped delay never calls back.
            tracker.Stop(complete: true);
            Run(1f);
            Assert.Equal(2, completes);

            var values = new List<float>();
            // With timeScale at 0 the animation must still go from 0 to 1, so it cannot rely on
            // scaled time.
            Time.timeScale = 0f;
            runner.StartCoroutine(DalCoroutines.PlayAnimationLoop(0.1f, t => { values.Add(t); return true; }));
            Run(0.5f);
            Assert.Equal(0f, values[0]);
            Assert.Equal(1f, values[values.Count - 1]);
            // 0.1 s is six 1/60 s frames; the range 6 to 9 allows for extra calls at the ends.
            Assert.InRange(values.Count, 6, 9);
            for (int i = 1; i < values.Count; i++)
            {
                Assert.True(values[i] >= values[i - 1]);
            }
        }

        [Fact]
        public void DalPopupSlidesInAndOutOnCloseAndIsDestroyed()
        {
            var go = new GameObject("Popup", typeof(RectTransform));
            // The object stays inactive until the private fields below are set. Activating it must
            // raise ActivePopupNumber by one.
            go.SetActive(false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(800f, 600f);
            var popup = go.AddComponent<DalPopup>();
            var container = (RectTransform)new GameObject("Container", typeof(RectTransform)).transform;
            container.SetParent(go.transform, false);
            container.anchoredPosition = new Vector2(0f, 50f);
            var close = new GameObject("Close", typeof(RectTransform)).AddComponent<Button>();
            close.transform.SetParent(container, false);
            Set(popup, "closeButtons", new[] { close });
            Set(popup, "container", container);
            Set(popup, "animationInDuration", 0.25f);
            Set(popup, "animationOutDuration", 0.25f);
            Set(popup, "animationType", DalPopup.AnimationType.SlideFromLeft);
            int before = DalPopup.ActivePopupNumber;
            go.SetActive(true);
            Assert.Equal(before + 1, DalPopup.ActivePopupNumber);

            Engine.Frame(1 / 60f);
            // After one frame the container sits one popup width, 800, to the left, and y keeps
            // its 50.
            Assert.Equal(new Vector2(-800f, 50f), container.anchoredPosition);
            // 0.125 s is half the 0.25 s slide, so x lies between start and rest. The 0.2 s that
            // follows passes the end.
            Run(0.125f);
            Assert.InRange(container.anchoredPosition.x, -790f, -10f);
            Assert.Equal(50f, container.anchoredPosition.y);
            Run(0.2f);
            Assert.Equal(new Vector2(0f, 50f), container.anchoredPosition);

            // The close click starts the 0.25 s slide out. Halfway through, the object still
            // exists.
            close.onClick.Invoke();
            Run(0.125f);
            Assert.InRange(container.anchoredPosition.x, -790f, -10f);
            Assert.True(go);
            Run(0.3f);
            // The destroyed GameObject compares equal to null through UnityEngine.Object's
            // overloaded ==, and the popup count is back where it started.
            Assert.True(go == null);
            Assert.Equal(before, DalPopup.ActivePopupNumber);
        }

        [Fact]
        public void DalRotationEffectFollowsItsCurveOverTheCycle()
        {
            var effect = new GameObject("Spinner").AddComponent<DalRotationEffect>();
            effect.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            effect.cycleDuration = 1f;
            Run(0.5f);
            // A linear 0-to-1 curve over a 1 s cycle gives half a turn, 180 degrees, at 0.5 s.
            Assert.InRange(effect.transform.rotation.eulerAngles.z, 178f, 182f);
            Run(0.75f);
            // 1.25 s in all wraps to 0.25 of the cycle, which is 90 degrees.
            Assert.InRange(effect.transform.rotation.eulerAngles.z, 88f, 92f);
        }

        [Fact]
        public void DalSpriteAnimationStepsThroughSpritesAndWraps()
        {
            var sprites = new[] { new Sprite("s0", Vector2.one), new Sprite("s1", Vector2.one), new Sprite("s2", Vector2.one) };
            var anim = new GameObject("Anim").AddComponent<DalSpriteAnimation>();
            // No SpriteRenderer is added here, so the test relies on DalSpriteAnimation bringing
            // one.
            var sr = anim.GetComponent<SpriteRenderer>();
            sr.sprite = sprites[0];
            anim.sprites = sprites;
            anim.frameDuration = 0.105f;
            int[] expected = { 0, 1, 2, 0 };
            // The checks fall at 0.05, 0.167, 0.283 and 0.4 s. At 0.105 s per sprite these are
            // steps 0, 1, 2 and 3, and step 3 wraps to sprite 0.
            Frames(3);
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Same(sprites[expected[i]], sr.sprite);
                Frames(7);
            }
        }

        [Fact]
        public void ExtensionsAndHelpers()
        {
            var c = Color.red;
            var faded = c.ChangeAlpha(0.5f);
            Assert.Equal(new Color(1f, 0f, 0f, 0.5f), faded);

            object a = new object(), b = new object();
            var list = new List<object> { a, b };
            Assert.Same(b, list.Last());
            // Copy is a new list of the same objects: removing from the original leaves the copy
            // whole, and copy[0] is a itself.
            var copy = list.Copy();
            list.RemoveLast();
            Assert.Equal(new[] { a }, list);
            Assert.Equal(new[] { a, b }, copy);
            Assert.Same(a, copy[0]);

            var dict = new Dictionary<string, List<int>>();
            // On a missing key DalSafeGet stores a new list and returns it, and later calls return
            // that same list.
            dict.DalSafeGet("k").Add(1);
            Assert.Same(dict["k"], dict.DalSafeGet("k"));
            Assert.Equal(new[] { 1 }, dict["k"]);

            var parent = new GameObject("Parent").transform;
            parent.position = new Vector3(10f, 0f, 0f);
            var child = new GameObject("Child").transform;
            child.SetParent(parent, false);
            child.localPosition = new Vector3(1f, 2f, 3f);
            // The child starts at world (11, 2, 3). SetXY sets its world x and y to 4 and 5 and
            // keeps z at 3.
            child.SetXY(new Vector2(4f, 5f));
            Assert.Equal(new Vector3(4f, 5f, 3f), child.position);

            Assert.Equal(new Vector3(2f, 1.5f, 8f), new Vector3(2f, 3f, 4f).ElementWiseMultip(new Vector3(1f, 0.5f, 2f)));
            Assert.Equal(new Vector2(6f, -1f), new Vector2(2f, 1f).ElementWiseMultip(new Vector2(3f, -1f)));

            Screen.width = 1920;
            Screen.height = 1080;
            var cam = new GameObject("Camera").AddComponent<Camera>();
            cam.orthographicSize = 5f;
            cam.transform.position = new Vector3(3f, 4f, -10f);
            // Height is twice the orthographic size, 10. Width is that times the 1920/1080 aspect,
            // about 17.78, and the camera position plays no part.
            var size = cam.DalSize();
            Assert.Equal(17.78f, size.x, 0.01f);
            Assert.Equal(10f, size.y, 0.001f);
        }

        [Fact]
        public void ControllerButtonIsDownWhilePressedAndShrinksItsIcon()
        {
            var button = new GameObject("Gas", typeof(RectTransform)).AddComponent<ControllerButton>();
            button.buttonIcon = button.gameObject.AddComponent<Image>();
            ((IPointerDownHandler)button).OnPointerDown(new PointerEventData(EventSystem.current));
            Assert.True(button.Down);
            Assert.Equal(0.9f, button.transform.localScale.x, 3);
            ((IPointerUpHandler)button).OnPointerUp(new PointerEventData(EventSystem.current));
            Assert.False(button.Down);
            Assert.Equal(1f, button.transform.localScale.x, 3);
        }

        static Runner NewRunner()
        {
            return new GameObject("Runner").AddComponent<Runner>();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Frame(1 / 60f);
            }
        }

        static void Run(float seconds)
        {
            // Rounds to whole frames, so Run(0.2f) plays 12 frames.
            Frames(Mathf.RoundToInt(seconds * 60f));
        }

        static void Set(object target, string field, object value)
        {
            // Only non-public instance fields are found. For a public or misspelled name, GetField
            // returns null and SetValue throws NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static IEnumerator Then(IEnumerator wait, Action done)
        {
            yield return wait;
            done();
        }

        static IEnumerator Delay(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }

        static IEnumerator Log(List<string> log, string name)
        {
            log.Add(name);
            yield return null;
        }

        static IEnumerator Waiter(DalUpdateLoop loop, List<string> log, Action done)
        {
            log.Add("c");
            yield return Log(log, "inner");
            yield return loop.WaitForSeconds(0.25f);
            done();
        }

        public class Runner : MonoBehaviour
        {
            public Action tick;

            void Update()
            {
                tick?.Invoke();
            }
        }

        class Member : DalUpdateLoop.IMember
        {
            readonly Func<DalUpdateLoop, IEnumerator> body;

            public Member(Func<DalUpdateLoop, IEnumerator> body)
            {
                this.body = body;
            }

            public IEnumerator Update(DalUpdateLoop loop)
            {
                return body(loop);
            }
        }

        public class PlainEvent : DalEvent<PlainEvent> { }

        public class ParamEvent : DalEvent<ParamEvent, int> { }
    }
}
