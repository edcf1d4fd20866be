/*
 * Queues actions from any thread and runs them on Unity's main thread in the next LateUpdate. The
 * singleton persists across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FMod
{
    public class UnityThreadHelper : MonoBehaviour
    {
        public static UnityThreadHelper Instance { get; private set; }

        private List<Action> callbacks = new List<Action>();

        public void Awake()
        {
            if (UnityThreadHelper.Instance != null)
            {
                // Destroy is deferred to the end of the frame, so the duplicate still finishes
                // this Awake.
                Destroy(gameObject);
            }
            else
            {
                UnityThreadHelper.Instance = this;

                DontDestroyOnLoad(gameObject);
            }
        }

        public void DispatchToUnityThread(Action callback)
        {
            if (callback != null)
            {
                // Locks on the instance, so DispatchToUnityThread and the swap in LateUpdate never
                // touch the list at the same time.
                lock (this)
                {
                    callbacks.Add(callback);
                }
            }
        }

        public void LateUpdate()
        {
            List<Action> pending;
            lock (this)
            {
                // Copying and clearing under the lock lets callbacks run unlocked. Anything queued
                // while they run waits for the next frame.
                pending = new List<Action>(callbacks);
                callbacks.Clear();
            }

            foreach (var callback in pending)
            {
                // An exception here skips the remaining actions of this batch, which are already
                // out of the queue.
                callback();
            }
        }
    }
}
