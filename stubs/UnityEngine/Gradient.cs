// Stand-in for UnityEngine.Gradient and its keys: colour and alpha keys blended linearly, clamped outside their range.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])colors.Clone(); }
            set
            {
                GradientColorKey[] sorted = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone();
                Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
                colors = sorted;
            }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])alphas.Clone(); }
            set
            {
                GradientAlphaKey[] sorted = value == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])value.Clone();
                Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
                alphas = sorted;
            }
        }

        public Color Evaluate(float time)
        {
            Color result = Color.white;
            if (colors.Length > 0)
            {
                int i = Segment(colors.Length, k => colors[k].time, time, out float t);
                Color c = Color.Lerp(colors[i].color, colors[Math.Min(i + 1, colors.Length - 1)].color, t);
                result = new Color(c.r, c.g, c.b, 1f);
            }
            if (alphas.Length > 0)
            {
                int i = Segment(alphas.Length, k => alphas[k].time, time, out float t);
                result.a = Mathf.Lerp(alphas[i].alpha, alphas[Math.Min(i + 1, alphas.Length - 1)].alpha, t);
            }
            return result;
        }

        private static int Segment(int count, Func<int, float> timeOf, float time, out float t)
        {
            // Index of the key at or before time, and how far time is towards the next key.
            t = 0f;
            if (time <= timeOf(0))
            {
                return 0;
            }
            if (time >= timeOf(count - 1))
            {
                return count - 1;
            }
            int i = 0;
            while (time >= timeOf(i + 1))
            {
                i++;
            }
            float span = timeOf(i + 1) - timeOf(i);
            t = span > 0f ? (time - timeOf(i)) / span : 0f;
            return i;
        }
    }
}
