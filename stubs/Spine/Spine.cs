// Stand-in for the Spine runtime (namespace Spine): AnimationState plays entries on tracks over time (queues,
// empty animations, time scales, Complete events), Skeleton keeps its skin, attachments, scale and colour.
// There is no art: an animation without data lasts one second (Duration) and holds the events (name and time) that a
// scene builder gives it, as skeleton data does; AnimationState sends each one as a track's time passes it.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration = 1f)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }
        public List<Event> Events { get; } = new List<Event>();
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public float Time { get; private set; }
        public EventData Data { get; private set; }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal float trackEnd = float.MaxValue;
        internal bool completed;

        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }
        public float Delay { get; set; }
        public float MixDuration { get; set; }

        public bool IsComplete
        {
            get { return TrackTime >= Animation.Duration; }
        }

        public override string ToString()
        {
            return Animation.Name;
        }
    }

    public class Skeleton
    {
        readonly Dictionary<string, string> attachments = new Dictionary<string, string>();

        public float ScaleX { get; set; } = 1f;
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;

        // The skin set last (read back by the host and tests).
        public string SkinName { get; private set; }

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }

        // A slot keeps the attachment set on it (null hides it) until the slots go back to the setup pose.
        public void SetAttachment(string slotName, string attachmentName)
        {
            attachments[slotName] = attachmentName;
        }

        // Host read-back: the attachment set on a slot, or null when none is set (setup pose) or it is hidden.
        public string GetAttachmentName(string slotName)
        {
            string a;
            return attachments.TryGetValue(slotName, out a) ? a : null;
        }

        public void SetSlotsToSetupPose()
        {
            attachments.Clear();
        }

        public void SetToSetupPose()
        {
            SetSlotsToSetupPose();
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        // The animation of that name (the skeleton data is missing, so every name exists and lasts one second).
        public Animation FindAnimation(string name)
        {
            Animation a;
            if (!animations.TryGetValue(name, out a))
            {
                a = new Animation(name);
                animations[name] = a;
            }
            return a;
        }

        // The entry playing on a track, or null.
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, FindAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, FindAnimation(animationName), loop, delay);
        }

        // Queues after the track's last entry; a delay <= 0 counts from the end of that entry (its current loop
        // if it loops), a positive delay from its start.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            while (last != null && last.next != null)
            {
                last = last.next;
            }
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
            }
            else
            {
                last.next = entry;
                if (delay <= 0f)
                {
                    float duration = last.Animation.Duration;
                    if (duration != 0f)
                    {
                        delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : System.Math.Max(duration, last.TrackTime);
                    }
                    else
                    {
                        delay = last.TrackTime;
                    }
                }
            }
            entry.Delay = delay;
            return entry;
        }

        // Queues an empty animation, which leaves the track empty once it has played for mixDuration.
        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            if (delay <= 0f)
            {
                delay -= mixDuration;
            }
            TrackEntry entry = AddAnimation(trackIndex, EmptyAnimation, false, delay);
            entry.MixDuration = mixDuration;
            entry.trackEnd = mixDuration;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count)
            {
                tracks[trackIndex] = null;
            }
        }

        public bool Apply(Skeleton skeleton)
        {
            foreach (TrackEntry t in tracks)
            {
                if (t != null && t.Delay <= 0f)
                {
                    return true;
                }
            }
            return false;
        }

        // Advances every track; the events that an entry's time passes (again on each loop) and then the entries
        // that reach the end of their animation (each loop, for looping ones) are sent after all tracks have moved,
        // so handlers may set new animations.
        public void Update(float delta)
        {
            delta *= TimeScale;
            List<TrackEntry> completed = null;
            List<KeyValuePair<TrackEntry, Event>> events = null;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                {
                    continue;
                }
                float d = delta * current.TimeScale;
                if (current.Delay > 0f)
                {
                    current.Delay -= d;
                    if (current.Delay > 0f)
                    {
                        continue;
                    }
                    d = -current.Delay;
                    current.Delay = 0f;
                }
                float before = current.TrackTime;
                current.TrackTime += d;
                Passed(current, before, ref events);
                float duration = current.Animation.Duration;
                bool complete = current.Loop && duration > 0f
                    ? System.Math.Floor(current.TrackTime / duration) > System.Math.Floor(before / duration)
                    : !current.completed && current.TrackTime >= duration;
                if (complete)
                {
                    current.completed = true;
                    (completed = completed ?? new List<TrackEntry>()).Add(current);
                }
                TrackEntry next = current.next;
                if (next != null)
                {
                    if (current.TrackTime >= next.Delay)
                    {
                        float left = current.TimeScale == 0f ? 0f : (current.TrackTime - next.Delay) / current.TimeScale;
                        next.Delay = 0f;
                        next.TrackTime += left * next.TimeScale;
                        Passed(next, 0f, ref events);
                        tracks[i] = next;
                    }
                }
                else if (current.TrackTime >= current.trackEnd)
                {
                    tracks[i] = null;
                }
            }
            if (events != null)
            {
                foreach (KeyValuePair<TrackEntry, Event> e in events)
                {
                    Event?.Invoke(e.Key, e.Value);
                }
            }
            if (completed != null)
            {
                foreach (TrackEntry e in completed)
                {
                    Complete?.Invoke(e);
                }
            }
        }

        // The events of the entry's animation at times in [before, TrackTime), on every loop that range covers.
        static void Passed(TrackEntry entry, float before, ref List<KeyValuePair<TrackEntry, Event>> events)
        {
            float duration = entry.Animation.Duration;
            int loops = entry.Loop && duration > 0f ? (int)(entry.TrackTime / duration) : 0;
            for (int loop = entry.Loop && duration > 0f ? (int)(before / duration) : 0; loop <= loops; loop++)
            {
                foreach (Event e in entry.Animation.Events)
                {
                    float t = loop * duration + e.Time;
                    if (t >= before && t < entry.TrackTime)
                    {
                        (events = events ?? new List<KeyValuePair<TrackEntry, Event>>()).Add(new KeyValuePair<TrackEntry, Event>(entry, e));
                    }
                }
            }
        }

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            return new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop };
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
        }
    }
}
