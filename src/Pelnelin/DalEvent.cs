/*
 * Static, typed events: each event is a subclass that names itself as T, and its listener lists
 * live on a single component of that type, added on first use to the shared DalEventContainer
 * object. Listeners are either plain actions, run synchronously when fired, or coroutine handlers,
 * which Fire starts on the container and FireAndWait waits for, together or one after another.
 * Both kinds stay sorted by an order value, so firing runs lower orders first. The second class
 * repeats the scheme with a parameter passed to every listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Pelnelin
{
    /// <summary>
    /// The self-referencing constraint makes each event subclass a distinct closed type, so each
    /// gets its own static instance and listener lists.
    /// </summary>
    public abstract class DalEvent<T> : MonoBehaviour
        where T : DalEvent<T>
    {
        public delegate IEnumerator EventHandler();

        /// <summary>
        /// Null until Instance is first read; the Unregister methods check it directly so they
        /// never create anything.
        /// </summary>
        private static DalEvent<T> instance;

        protected DalEvent() { }

        /// <summary>
        /// Parallel lists: the order at index i belongs to the handler at index i, so every insert
        /// or removal touches both.
        /// </summary>
        List<EventHandler> coroutineListeners = new List<EventHandler>();
        List<int> coroutineListenersOrders = new List<int>();
        List<System.Action> actionListeners = new List<System.Action>();
        List<int> actionOrders = new List<int>();


        private static DalEvent<T> Instance
        {
            get 
            {
                if(instance == null)
                {
                    // Created lazily on the container object, so the first register or fire of any
                    // event also creates the container.
                    instance = DalEventContainer.Instance.gameObject.AddComponent<T>();
                }
                return instance;
            }
        }

        public static void Fire()
        {
            // Walks backward so the descending list runs lowest order first. It also lets a
            // listener unregister itself while being called, as WaitForEvent does, without
            // skipping the listeners still to run.
            for (int i = Instance.actionListeners.Count - 1; i >= 0; i--)
            {
                Instance.actionListeners[i]();
            }
            for (int i = Instance.coroutineListeners.Count - 1; i >= 0; i--)
            {
                // Handlers run on the container rather than on the caller, and Fire returns
                // without waiting for them.
                DalEventContainer.Instance.StartCoroutine(Instance.coroutineListeners[i]());
            }
        }

        /// <summary>
        /// Actions run first and synchronously. Coroutine handlers then either all start under one
        /// WaitAll that ends when every one has finished, or, with oneByOne, run in turn inside the
        /// caller's coroutine.
        /// </summary>
        public static IEnumerator FireAndWait(bool oneByOne = false)
        {
            for (int i = Instance.actionListeners.Count - 1; i >= 0; i--)
            {
                Instance.actionListeners[i]();
            }
            if (!oneByOne)
            {
                WaitAll wait = new WaitAll(DalEventContainer.Instance);
                for (int i = Instance.coroutineListeners.Count - 1; i >= 0; i--)
                {
                    wait.Add(Instance.coroutineListeners[i]());
                }
                yield return wait;
            }
            else
            {
                for (int i = Instance.coroutineListeners.Count - 1; i >= 0; i--)
                {
                    // Each handler is yielded as a nested coroutine, so the next one starts only
                    // after the previous one ends.
                    yield return Instance.coroutineListeners[i]();
                }
            }
        }

        /// <summary>
        /// Inserts before the first entry whose order is less than or equal to the new one, keeping
        /// the list descending. Registering A(0), B(0), C(5), D(-1) gives [C, B, A, D], which
        /// firing runs as D, A, B, C: ascending order, with ties in registration order.
        /// </summary>
        public static void RegisterCoroutine(EventHandler handler, int order = 0)
        {
            for (int i = 0; i < Instance.coroutineListeners.Count; i++)
            {
                int o = Instance.coroutineListenersOrders[i];
                if(order >= o)
                {
                    Instance.coroutineListeners.Insert(i, handler);
                    Instance.coroutineListenersOrders.Insert(i, order);
                    return;
                }
            }
            Instance.coroutineListeners.Add(handler);
            Instance.coroutineListenersOrders.Add(order);
        }

        /// <summary>
        /// Same ordering rule as RegisterCoroutine; a handler registered twice is stored and called
        /// twice.
        /// </summary>
        public static void Register(System.Action handler, int order = 0)
        {
            for (int i = 0; i < Instance.actionListeners.Count; i++)
            {
                int o = Instance.actionOrders[i];
                if (order >= o)
                {
                    Instance.actionListeners.Insert(i, handler);
                    Instance.actionOrders.Insert(i, order);
                    return;
                }
            }
            Instance.actionListeners.Add(handler);
            Instance.actionOrders.Add(order);
        }

        /// <summary>
        /// Delegates compare equal when they share target and method, so a fresh method group for
        /// the same method matches. Only the first match is removed.
        /// </summary>
        public static void UnregisterCoroutine(EventHandler handler)
        {
            // Returns before touching Instance, so unregistering never creates the event component
            // or the container.
            if(instance == null)
            {
                return;
            }
            for (int i = 0; i < Instance.coroutineListeners.Count; i++)
            {
                if(Instance.coroutineListeners[i] == handler)
                {
                    Instance.coroutineListeners.RemoveAt(i);
                    Instance.coroutineListenersOrders.RemoveAt(i);
                    break;
                }
            }
        }
        public static void Unregister(System.Action handler)
        {
            if (instance == null)
            {
                return;
            }
            for (int i = 0; i < Instance.actionListeners.Count; i++)
            {
                if (Instance.actionListeners[i] == handler)
                {
                    Instance.actionListeners.RemoveAt(i);
                    Instance.actionOrders.RemoveAt(i);
                    break;
                }
            }
        }
        /// <summary>
        /// Yield instruction that registers itself when constructed and stops waiting on the next
        /// Fire, so it should be created at the point where listening should begin.
        /// </summary>
        public class WaitForEvent : CustomYieldInstruction
        {
            bool wait = true;

            public WaitForEvent()
            {
                Register(OnEventHappened);
            }

            public void OnEventHappened()
            {
                // Unregistering here means each instance catches a single fire and then drops out
                // of the listener list.
                Unregister(OnEventHappened);
                wait = false;
            }

            public override bool keepWaiting
            {
                get
                {
                    return wait;
                }
            }
        }
    }

    /// <summary>
    /// Same registry, ordering and firing rules as the class above, with every listener receiving
    /// the fired parameter.
    /// </summary>
    public abstract class DalEvent<T,P> : MonoBehaviour 
        where T : DalEvent<T,P>
    {
        public delegate IEnumerator EventHandler(P parameter);

        public class WaitForEvent : CustomYieldInstruction
        {
            bool wait = true;
            /// <summary>
            /// Holds the value from the fire that ended the wait, and stays default(P) until then.
            /// </summary>
            public P parameter;

            public WaitForEvent()
            {
                Register(OnEventHappened);
            }

            public void OnEventHappened(P p)
            {
                Unregister(OnEventHappened);
                parameter = p;
                wait = false;
            }

            public override bool keepWaiting
            {
                get
                {
                    return wait;
                }
            }
        }

        /// <summary>
        /// Kept separately per closed type, so events with the same P but different T never share
        /// listeners.
        /// </summary>
        private static DalEvent<T, P> instance;

        protected DalEvent() { }

        List<EventHandler> coroutineListeners = new List<EventHandler>();
        List<int> coroutineListenersOrders = new List<int>();
        List<System.Action<P>> actionListeners = new List<System.Action<P>>();
        List<int> actionOrders = new List<int>();

        private static DalEvent<T, P> Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = DalEventContainer.Instance.gameObject.AddComponent<T>();
                }
                return instance;
            }
        }

        public static void Fire(P parameter)
        {
            for (int i = Instance.actionListeners.Count - 1; i >= 0; i--)
            {
                Instance.actionListeners[i](parameter);
            }
            for (int i = Instance.coroutineListeners.Count - 1; i >= 0; i--)
            {
                DalEventContainer.Instance.StartCoroutine(Instance.coroutineListeners[i](parameter));
            }
        }

        /// <summary>
        /// Unless oneByOne is set, every handler's enumerator is created with the parameter and
        /// started before the wait begins.
        /// </summary>
        public static IEnumerator FireAndWait(P parameter, bool oneByOne = false)
        {
            for (int i = Instance.actionListeners.Count - 1; i >= 0; i--)
            {
                Instance.actionListeners[i](parameter);
            }
            if (!oneByOne)
            {
                WaitAll wait = new WaitAll(DalEventContainer.Instance);
                for (int i = Instance.coroutineListeners.Count - 1; i >= 0; i--)
                {
                    wait.Add(Instance.coroutineListeners[i](parameter));
                }
                yield return wait;
            }
            else
            {
                for (int i = Instance.coroutineListeners.Count - 1; i >= 0; i--)
                {
                    yield return Instance.coroutineListeners[i](parameter);
                }
            }
        }

        public static void RegisterCoroutine(EventHandler handler, int order = 0)
        {
            for (int i = 0; i < Instance.coroutineListeners.Count; i++)
            {
                int o = Instance.coroutineListenersOrders[i];
                if (order >= o)
                {
                    Instance.coroutineListeners.Insert(i, handler);
                    Instance.coroutineListenersOrders.Insert(i, order);
                    return;
                }
            }
            Instance.coroutineListeners.Add(handler);
            Instance.coroutineListenersOrders.Add(order);
        }

        public static void Register(System.Action<P> handler, int order = 0)
        {
            for (int i = 0; i < Instance.actionListeners.Count; i++)
            {
                int o = Instance.actionOrders[i];
                if (order >= o)
                {
                    Instance.actionListeners.Insert(i, handler);
                    Instance.actionOrders.Insert(i, order);
                    return;
                }
            }
            Instance.actionListeners.Add(handler);
            Instance.actionOrders.Add(order);
        }

        public static void UnregisterCoroutine(EventHandler handler)
        {
            if (instance == null)
            {
                return;
            }
            for (int i = 0; i < Instance.coroutineListeners.Count; i++)
            {
                if (Instance.coroutineListeners[i] == handler)
                {
                    Instance.coroutineListeners.RemoveAt(i);
                    Instance.coroutineListenersOrders.RemoveAt(i);
                    break;
                }
            }
        }

        public static void Unregister(System.Action<P> handler)
        {
            if (instance == null)
            {
                return;
            }
            for (int i = 0; i < Instance.actionListeners.Count; i++)
            {
                if (Instance.actionListeners[i] == handler)
                {
                    Instance.actionListeners.RemoveAt(i);
                    Instance.actionOrders.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
