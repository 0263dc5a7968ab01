/*
 * Finite state machine over states of S and actions of A. Each state added with AddState maps
 * actions to a target state and an optional callback, and Action follows them from currentState.
 */
using System;
using System.Collections.Generic;

namespace Pelnelin {
    public class DalStateMachine<S, A> {
        public delegate void TransitionCallback(S from, S to);

        class State {
            public Dictionary<A, S> actions = new Dictionary<A, S>();
            public Dictionary<A, TransitionCallback> transitionCallbacks = new Dictionary<A, TransitionCallback>();
        }

        public S currentState;
        Dictionary<S, State> states = new Dictionary<S, State>();

        public void AddState(S s) => states.Add(s, new State());

        /// <summary>
        /// Throws if fromState was never added or if the action already exists for it.
        /// </summary>
        public void AddTransition(S fromState, S toState, A action, TransitionCallback OnTransition = null) {
            states[fromState].actions.Add(action, toState);
            states[fromState].transitionCallbacks.Add(action, OnTransition);
        }

        public bool Action(A action) {
            S newState;
            bool hasAction = states[currentState].actions.TryGetValue(action, out newState);
            if (hasAction) {
                // Runs the callback before currentState changes; unknown actions return false.
                if(states[currentState].transitionCallbacks[action] != null)
                    states[currentState].transitionCallbacks[action](currentState, newState);
                currentState = newState;
                return true;
            }
            return false;
        }


    }
}
