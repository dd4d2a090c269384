// Stand-in for UnityEngine.Animator: it plays states by name; there is no clip data, so a state lasts one
// second and the animator then leaves it (its state becomes empty).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    public class Animator : Behaviour
    {
        public const float StateLength = 1f;
        [SerializeField] string state = "";
        float stateTime;
        bool stopped;

        public float speed = 1f;

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0f;
            stopped = false;
        }

        public void StopPlayback()
        {
            stopped = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = state };
        }

        void Update()
        {
            if (stopped || state == "")
            {
                return;
            }
            stateTime += Time.deltaTime * speed;
            if (stateTime >= StateLength)
            {
                state = "";
            }
        }
    }

    public class AnimationClip : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
