/*
 * Video reward box that counts double-reward claims per day in PlayerPrefs and pulses its Tip
 * badge while claims remain under 3. The count resets whenever the stored date differs from today.
 * Its Spine animation cycles idle and special clips, each chained from the Complete callback. A
 * click plays a click clip and opens the watch-ad coins popup. The static IsDoubleReward and
 * AddDoubleRewardTimes read and advance the same counter.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class VideoBox : MonoBehaviour
{
    public GameObject Tip;

    private static string saveDate = "LastSaveDate";          // 保存的日期
    private static string saveDoubleReward = "WatctVideoDoubleReward";    // 已领取的双倍奖励次数
    private static int DoubleRewardTimes = 3;      // 双倍领取次数

    private SkeletonGraphic skeleton;          // 动画
    private bool isClicked;

    public int idle_play_count = 3;           // 待机动画循环次数
    public int special_play_count = 1;        // 特殊动画循环次数

    public float delay_play_click = 0.25f;    // 延迟播放动画

    private int idle_play;
    private int special_play;

    void Awake()
    {
        // 存储日期：每天存储的数据不一样
        int _YearInt = System.DateTime.Now.Year;
        int _MonthInt = System.DateTime.Now.Month;
        int _DayInt = System.DateTime.Now.Day;
        // Keys are unpadded year/month/day strings, and any change of date resets the count to 0.
        // A first run also resets, since a real date never equals the "0/0/0" default.
        string _LastDateKey = PlayerPrefs.GetString(saveDate, "0/0/0");
        string _ThisDateKey = _YearInt + "/" + _MonthInt + "/" + _DayInt;

        // 与前一天日期不同 重新存储
        if(_LastDateKey != _ThisDateKey)
        {
            PlayerPrefs.SetString(saveDate, _ThisDateKey);
            PlayerPrefs.SetInt(saveDoubleReward, 0);
        }

            // 红点升级特效
            if (Tip != null)
        {
            // Pulses the badge to 110% scale and back, 0.2 s each way, looping forever.
            SetActiveRetTip(VideoBox.IsDoubleReward());

            Vector3 scale = Tip.transform.localScale;
            Sequence pulse = DOTween.Sequence();
            pulse.Append(Tip.transform.DOScale(scale * 1.1f, 0.2f).SetEase(Ease.OutBack));
            pulse.Append(Tip.transform.DOScale(scale, 0.2f).SetEase(Ease.OutBack));
            pulse.SetLoops(-1);
        }

        // 注册点击
        gameObject.AddComponent<EventTriggerListener>().OnClick += (GameObject gameObject, UnityEngine.EventSystems.PointerEventData eventData) =>
        {
            // The clip ignores repeat clicks until the next cycle clears isClicked, but the popup
            // opens on every click.
            PlayAniClicked();

            World.instance.OpenWatchAdGetCoinsPopUp();
        };

        // Start subscribes through this component, so the object needs a SkeletonGraphic.
        skeleton = gameObject.GetComponent<SkeletonGraphic>();
    }

    void Start()
    {
        // 播放待机动画、特殊动画
        PlayAniIdleAndSpecial();

        // 回调
        skeleton.AnimationState.Complete += 
            (Spine.TrackEntry track) => 
            { 
                PlayAniIdleAndSpecial();
            };
    }

    // Update is called once per frame
    void Update()
    {
        // 甜蜜蜜看视频领取双倍奖励
        if (PlayerPrefs.GetInt(saveDoubleReward, 0) >= DoubleRewardTimes)
        {
            // Polled each frame so the badge hides once the stored count reaches 3, whichever
            // caller raised it.
            SetActiveRetTip(false);
        }
    }

    // 播放待机动画
    public void PlayAniIdleAndSpecial()
    {
        if(skeleton != null)
        {
            // 播放完一圈之后 开启点击
            isClicked = false;

            // With idle_play_count 3 the order is idle, idle, idle, special, after which idle_play
            // restarts from 0.
            if (idle_play < idle_play_count)
            {
                idle_play += 1;
                special_play = 0;
                skeleton.AnimationState.SetAnimation(0, "aniIdle", false);
            }
            else
            {
                special_play += 1;
                idle_play = 0;
                skeleton.AnimationState.SetAnimation(0, "aniSpecial", false);
            }
        }
    }

    // 点击
    public void PlayAniClicked()
    {
        // 点击 关闭 待机动画、特殊动画
        if (isClicked)
            return;

        isClicked = true;

        skeleton.AnimationState.ClearTrack(0);
        skeleton.AnimationState.SetAnimation(0, "aniClick", false);
    }

    // 设置红点是否显示
    public void SetActiveRetTip(bool active)
    {
        if(Tip != null)
        {
            Tip.SetActive(active);
        }
    }

    // 是否还有双倍奖励机会
    public static bool IsDoubleReward()
    {
        // 超过奖励
        if (PlayerPrefs.GetInt(saveDoubleReward, 0) >= DoubleRewardTimes)
            return false;

        return true;
    }

    // 增加双倍奖励机会累计
    public static void AddDoubleRewardTimes()
    {
        // 超过奖励
        int _doubleRewardTimes = PlayerPrefs.GetInt(saveDoubleReward, 0);
        _doubleRewardTimes++;
        // From a stored 3 the increment gives 4 and is dropped, so the count never passes 3.
        if (_doubleRewardTimes > DoubleRewardTimes)
            return;

        PlayerPrefs.SetInt(saveDoubleReward, _doubleRewardTimes);
    }
}
