using System;
using System.Collections.Generic;
using UnityEngine;

namespace TelmeNo.Mob.Internal
{
    /// <summary>
    /// Runs actions queued from any thread on Unity's main thread, in its Update, in the order
    /// they were queued.
    /// </summary>
    public class UnityThreadDispatcher : MonoBehaviour
    {
        private static UnityThreadDispatcher s_instance;
        private static readonly Queue<Action> s_actions = new Queue<Action>();

        /// <summary>
        /// Creates the one instance on its own GameObject, kept across scene loads. Later calls do
        /// nothing. Call it from the main thread.
        /// </summary>
        public static void Init()
        {
            if (s_instance != null)
                return;

            var go = new GameObject(nameof(UnityThreadDispatcher));
            s_instance = go.AddComponent<UnityThreadDispatcher>();
            DontDestroyOnLoad(go);
        }

        /// <summary>
        /// Safe from any thread: only queues the action for the next Update.
        /// </summary>
        public static void DispatchInUnityThread(Action action)
        {
            lock (s_actions)
            {
                s_actions.Enqueue(action);
            }
        }

        /// <summary>
        /// The queue is emptied under the lock and the actions run outside it, so an action may
        /// queue another, which then runs in the next Update.
        /// </summary>
        void Update()
        {
            Action[] actions;
            lock (s_actions)
            {
                actions = s_actions.ToArray();
                s_actions.Clear();
            }

            foreach (var action in actions)
            {
                action();
            }
        }
    }
}
