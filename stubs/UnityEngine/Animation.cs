// Stand-in for Unity's Animator and Animation: they play clips that the host defines for an
// object (length, events sent with SendMessage at their times, an optional move of the object).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A clip the host defines; it starts on a trigger, on a bool set as "name=true", or, when
    /// its start is empty, as the default state whenever the component is enabled.
    /// </summary>
    [Serializable]
    public class HostClip
    {
        public string start;
        public float length;
        public Vector3 move;
        public List<string> eventNames = new List<string>();
        public List<float> eventTimes = new List<float>();
    }

    public abstract class Animated : MonoBehaviour
    {
        private static readonly List<Animated> playing = new List<Animated>();

        public List<HostClip> clips = new List<HostClip>();
        private HostClip current;
        private float elapsed;
        private int nextEvent;

        /// <summary>Host: defines a clip, its length, its move and its (time, message) events.</summary>
        public void AddClip(string start, float length, Vector3 move, params (float time, string message)[] events)
        {
            var clip = new HostClip { start = start, length = length, move = move };
            foreach (var e in events.OrderBy(e => e.time))
            {
                clip.eventTimes.Add(e.time);
                clip.eventNames.Add(e.message);
            }
            clips.Add(clip);
        }

        private void OnEnable()
        {
            PlayClip(string.Empty);
        }

        protected void PlayClip(string start)
        {
            HostClip clip = clips.FirstOrDefault(c => c.start == start);
            if (clip == null)
            {
                return;
            }
            current = clip;
            elapsed = 0;
            nextEvent = 0;
            if (!playing.Contains(this))
            {
                playing.Add(this);
            }
        }

        internal static void TickAll(float deltaTime)
        {
            foreach (Animated a in playing.ToList())
            {
                if (a.destroyed || a.current == null)
                {
                    playing.Remove(a);
                    continue;
                }
                if (!a.enabled || !a.gameObject.activeInHierarchy)
                {
                    continue;
                }
                a.Tick(deltaTime);
            }
        }

        private void Tick(float deltaTime)
        {
            HostClip clip = current;
            float step = Math.Min(deltaTime, clip.length - elapsed);
            elapsed += deltaTime;
            if (clip.length > 0 && step > 0)
            {
                transform.localPosition = transform.localPosition + clip.move * (step / clip.length);
            }
            while (current == clip && nextEvent < clip.eventTimes.Count && clip.eventTimes[nextEvent] <= elapsed)
            {
                gameObject.SendMessage(clip.eventNames[nextEvent++], null, SendMessageOptions.DontRequireReceiver);
            }
            if (current == clip && elapsed >= clip.length)
            {
                current = null;
                playing.Remove(this);
            }
        }
    }

    public class Animator : Animated
    {
        public void SetTrigger(string name)
        {
            PlayClip(name);
        }

        public void SetBool(string name, bool value)
        {
            PlayClip(name + "=" + (value ? "true" : "false"));
        }
    }

    public class Animation : Animated
    {
        public bool Play()
        {
            if (clips.Count == 0)
            {
                return false;
            }
            PlayClip(clips[0].start);
            return true;
        }
    }
}
