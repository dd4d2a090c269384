// Stand-in for spine-unity (namespace Spine.Unity): SkeletonRenderer, SkeletonAnimation and SkeletonGraphic
// hold a Skeleton and an AnimationState and advance it each frame by Time.deltaTime * timeScale;
// AnimationReferenceAsset names an animation (one second long, as there is no skeleton data).
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        Skeleton skeletonObject;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeletonObject;
            }
        }

        public Skeleton skeleton
        {
            get { return Skeleton; }
        }

        // Builds the skeleton (again, when overwrite is set).
        public virtual void Initialize(bool overwrite)
        {
            if (skeletonObject != null && !overwrite)
            {
                return;
            }
            // This builds an empty Skeleton with no skeleton data, unlike spine-unity, which
            // builds it from the renderer's SkeletonDataAsset.
            skeletonObject = new Skeleton();
        }

        void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] protected string _animationName;
        public bool loop;
        public float timeScale = 1f;
        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        // The animation on track 0; set (as the inspector's starting animation is) it plays with loop.
        public string AnimationName
        {
            get
            {
                if (state == null)
                {
                    return _animationName;
                }
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                _animationName = value;
                if (state == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(value))
                {
                    state.ClearTrack(0);
                }
                else
                {
                    state.SetAnimation(0, value, loop);
                }
            }
        }

        // Builds the skeleton and a new AnimationState, which starts the starting animation if one is set.
        public override void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
            {
                return;
            }
            base.Initialize(true);
            state = new AnimationState();
            if (!string.IsNullOrEmpty(_animationName))
            {
                state.SetAnimation(0, _animationName, loop);
            }
        }

        void Update()
        {
            Update(Time.deltaTime);
        }

        public void Update(float deltaTime)
        {
            if (state == null)
            {
                return;
            }
            state.Update(deltaTime * timeScale);
            state.Apply(Skeleton);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public float timeScale = 1f;
        Skeleton skeletonObject;
        AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeletonObject;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
            {
                return;
            }
            // As in SkeletonRenderer, the skeleton and state are built without skeleton data,
            // unlike spine-unity, which takes them from the SkeletonDataAsset.
            skeletonObject = new Skeleton();
            state = new AnimationState();
        }

        void Update()
        {
            if (state == null)
            {
                return;
            }
            state.Update(Time.deltaTime * timeScale);
            state.Apply(skeletonObject);
        }
    }

    public class AnimationReferenceAsset : ScriptableObject
    {
        [SerializeField] protected string animationName;
        Animation animation;

        public AnimationReferenceAsset()
        {
        }

        // For scene builders: an asset naming the animation.
        public AnimationReferenceAsset(string animationName)
        {
            this.animationName = animationName;
            name = animationName;
        }

        public Animation Animation
        {
            // The animation is made from the name alone and lasts one second, unlike spine-unity,
            // which looks it up in the asset's skeleton data.
            get { return animation ?? (animation = new Animation(animationName)); }
        }

        public static implicit operator Animation(AnimationReferenceAsset asset)
        {
            return asset.Animation;
        }
    }
}
