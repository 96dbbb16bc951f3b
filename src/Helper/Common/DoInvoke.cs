using System;
using System.Collections.Generic;
using UnityEngine;

namespace Helper.Common
{
    /// <summary>
    /// Runs an action once after a number of seconds of game time, unless killed first. A hidden
    /// runner kept across scenes counts the time, so a scene change does not cancel it.
    /// </summary>
    public class DoInvoke
    {
        private static Runner runner;
        private readonly float time;
        private readonly Action action;
        private bool killed;

        public DoInvoke(float seconds, Action action)
        {
            this.time = Time.time + seconds;
            this.action = action;
            if (!runner)
            {
                GameObject go = new GameObject("DoInvoke");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.pending.Add(this);
        }

        public void Kill()
        {
            killed = true;
        }

        private class Runner : MonoBehaviour
        {
            public List<DoInvoke> pending = new List<DoInvoke>();

            private void Update()
            {
                foreach (DoInvoke due in pending.FindAll(d => d.killed || d.time <= Time.time))
                {
                    pending.Remove(due);
                    if (!due.killed)
                    {
                        due.action();
                    }
                }
            }
        }
    }
}
