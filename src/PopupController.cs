/*
 * Drives one configurable popup whose behaviour is chosen by popupType. Enabling it closes rival
 * World panels and marks a popup active. Update grows it toward full size and polls rewarded-ad
 * results, and ButtonPress routes the main button by type. Close restores World state, pays bonus
 * coins, and either hides or destroys the object. For ads, ShowAd sets adState to Show, and
 * UpdateAd then watches CalneNor's current get-free key for this popup's key before paying out.
 * Test-channel builds skip the video and reward at once.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the score values that InitPopupData writes into the popup's labels.
/// </summary>
[System.Serializable]
public class RewardData
{
    public int score;
    public int highscore;
    public int coinsCollected;
    public UnicornTypes skinName;
}

public class PopupController : MonoBehaviour
{
	public PostcardController postcardGame;

	public SpeedUpTimer speedUp;

	public Text score;
    public Text highscore;
    public Text coinsCollected;

    public SkeletonGraphic skeleton;

    public float smoothTime = 0.2f;
    private float scale;
    private float scaleTo = 0.85f;

    /// <summary>
    /// SmoothDamp's running velocity; it persists across frames and ResetScale does not clear it.
    /// </summary>
    private float velocity;

    public BaseBabyBehaviour abb;

    /// <summary>
    /// For WatchAdGetCoins popups, Update overwrites this every frame with 30 or 60 through
    /// SetWatchAdsCoinNum.
    /// </summary>
    public int watchAdCoinReward = 50;
    public int bonusCoinsReward = 10;
    public bool animateIn = true;

    public Machine machine;
    public Text priceText;

    public bool clickAnywhere;

    public Popups popupType;
    /// <summary>
    /// Tracks the rewarded-ad round trip: None on enable, Show once ShowAd starts a video, Complete
    /// after UpdateAd has paid out.
    /// </summary>
    AdState adState;
    bool multiPopUp;

	/// <summary>
	/// Ad placement keys; CalneNor must report back the same key for UpdateAd to grant the reward.
	/// </summary>
	string watchAdGetCoins = "WatchAdGetCoins";
    string watchToSkipEggHatching = "watchToSkipMatching";
    string watchAdToPortal = "watchAdToPortal";

    /// <summary>
    /// Run in test builds, just before Close, for popup types that have no reward path of their
    /// own.
    /// </summary>
    public Action OnWatchedAd { get; set; }

    public GameObject doubleTips;
    public GameObject doubleIcon;

    public GameObject discount;

    void OnEnable()
    {
        // Reset so a result from an earlier showing cannot pay out again.
        adState = AdState.None;

        if (animateIn)
        {
            transform.localScale = Vector3.one * scale;
        }

        // When World.instance is null, no other panel is touched and popupActive is not set.
        if(World.instance != null)
        {
            World.instance.DeactivateNoDecorateGroup();

            // Each check closes another World panel, so only this popup's kind stays open.
            if (popupType != Popups.Shop)
            {
                World.instance.ShopClose();
            }
			if (popupType != Popups.Games)
			{
				World.instance.uiGamesList.SetActive(false);
			}

			if (popupType != Popups.WatchAdGetCoins && World.instance.watchAdGetCoinsPopup != null)
			{
				World.instance.watchAdGetCoinsPopup.Close();
			}

			if (popupType != Popups.AdSkipEggHatching && World.instance.watchAdToSpeedupPopup != null)
			{
				World.instance.watchAdToSpeedupPopup.Close();
			}

			if (popupType != Popups.Store)
            {
                World.instance.HideStorePopup();
            }

            World.instance.popupActive = true;
        }

        if (popupType == Popups.BonusCoins)
        {
            // Writes the reward amount into the Text on the first child's first child.
            transform.GetChild(0).GetChild(0).GetComponent<Text>().text = bonusCoinsReward.ToString();
        }
        else if (popupType == Popups.Store)
        {
            scaleTo = 1f;
        }
        else if (popupType == Popups.MatchingMachine)
        {

        }
        else if (popupType == Popups.AdToSkipMatching)
        {

        }
        else if (popupType == Popups.AdSkipEggHatching)
        {

        }
        else if (popupType == Popups.WatchAdGetCoins)
        {

        }

        // Starting from zero scale lets Update grow the popup in from nothing.
        if (animateIn)
        {
            ResetScale();
        }
    }

    /// <summary>
    /// Each label is optional, and a null field is skipped.
    /// </summary>
    public virtual void InitPopupData(RewardData _data)
    {
        if(score != null)
        {
            score.text = _data.score.ToString();
        }
        if (highscore != null)
        {
            highscore.text = _data.highscore.ToString();
        }
        if (coinsCollected != null)
        {
            coinsCollected.text = _data.coinsCollected.ToString();
        }
    }

    public void ShowAd(string _adLocation)
    {

        // Test channel: grant the result at once, without any video.
        if (Common.CHANNEL_TEST)
        {
            switch (popupType)
            {
                case Popups.AdSkipEggHatching:
                    {
                        SkipEggHatchTimer();
                    }
                    break;

                case Popups.WatchAdGetCoins:
				{
					RewardCoins();
                }
                    break;

                default:
                    {
                        if (OnWatchedAd != null) OnWatchedAd();

                        Close();
                    }
                    break;
            }
            return;
        }

        // Real builds play the video and leave the reward to UpdateAd. If no video is ready, a
        // global message appears and adState stays as it was.
        if (Common.IsGetFreeRewardVideoReady())
        {
            WJUtils.PlayGetFreeRewardVideo(_adLocation, true);
            adState = AdState.Show;
        }
        else
        {
            GlobalMessage.Show(null);
        }
    }


    /// <summary>
    /// The postcard game credits its own coin bar at the popup's position. Otherwise the world bar
    /// receives the screen position converted through the game camera.
    /// </summary>
    public void RewardCoins()
    {
		if (postcardGame != null)
		{
			postcardGame.coinsBar.AddCoins(watchAdCoinReward, transform.position);
		}
		else
		{
            World.coinsBar.AddCoins(watchAdCoinReward, World.instance.gameCamera.ScreenToWorldPoint(transform.position));
		}
        VideoBox.AddDoubleRewardTimes();
	}

    public void ResetScale()
    {
        scale = 0f;

        transform.localScale = Vector3.one * scale;
    }

    // Update is called once per frame
    void Update()
    {
        // Grows toward 1 every frame while animateIn is set.
        if (animateIn)
        {
            scale = Mathf.SmoothDamp(scale, 1f, ref velocity, smoothTime);
            transform.localScale = Vector3.one * scale;
        }

        // When clickAnywhere is set, any left click closes the popup.
        if (clickAnywhere && Input.GetMouseButtonDown(0))
        {
            Close();
        }

        switch (popupType)
        {
            case Popups.AdSkipEggHatching:
                {
                    UpdateAd(() => { SkipEggHatchTimer(); }, watchToSkipEggHatching);
				}
                break;

            case Popups.WatchAdGetCoins:
			{
                // A double reward pays 60 coins instead of 30 and shows the double badges. This is
                // set every frame so the label follows VideoBox.
                if (VideoBox.IsDoubleReward())
                {
                    SetWatchAdsCoinNum(60);
                }
                else
                {
                    SetWatchAdsCoinNum(30);
                }

                UpdateAd(() => {
					RewardCoins();
				}, watchAdGetCoins);
			}
                break;

            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Polls each frame after ShowAd. When CalneNor's current key equals this popup's key, the
    /// callback runs, adState moves to Complete so it cannot repeat, and the key is cleared and
    /// relocked. A failure key is cleared without a reward, leaving adState at Show.
    /// </summary>
    void UpdateAd(Action _onComplete, string getFreeKey)
    {
        switch (adState)
        {
            case AdState.None:
                {

                }
                break;

            case AdState.Show:
                {
                    if(CalneNor.CalneNor.instance.currentGetFreeKey == getFreeKey)
                    {
                        adState = AdState.Complete;

                        if (_onComplete != null)
                        {
                            _onComplete();
                        }

                        CalneNor.CalneNor.instance.currentGetFreeKey = "";

                        WJUtils.SetGetFreeUnlocked(getFreeKey, false);
                    }
                    else if(CalneNor.CalneNor.instance.currentGetFreeKey == CalneNor.CalneNor.instance.getFreeFailed)
                    {
                        CalneNor.CalneNor.instance.currentGetFreeKey = "";
                    }
                }
                break;
        }
    }

    public void BuyTwoEggs()
    {
        // Starts the purchase for the Eggs template. A callback tag of -1 counts as success, which
        // spawns an animal, plays the buy sound and closes the popup.
        WJUtils.InAppPurchase(-1, StoreTemplate.Tem("Eggs").IapId, (int callbackTag, string callbackValue) =>
        {
            if (callbackTag == -1 || (callbackTag == -1 && callbackValue == "R"))
            {
                World.instance.SpanAnimal();

                SoundController.instance.PlaySound(Sounds.Buy);

                Close();
            }
        });
    }

    /// <summary>
    /// Adds skip minutes to the egg timer and saves them under the animal's id. The default is 20
    /// minutes, but when at least 67 minutes still remain, 30% of the remainder is skipped instead;
    /// 100 minutes left gives a 30-minute skip.
    /// </summary>
    void SkipEggHatchTimer(float _min = 20f)
    {
        if (abb != null)
        {
            // Time remaining is the target time minus now, shifted forward by the minutes already
            // skipped.
            System.TimeSpan diff = abb.timer.targetTime.Subtract(System.DateTime.Now.AddMinutes(abb.timer.skipMinutes));

            /// 66 + 1 = 67
            if (diff.TotalMinutes >= 67)
            {
                _min = (float)(diff.TotalMinutes * 0.3);
            }

            abb.timer.skipMinutes += _min;

            PlayerPrefs.SetFloat("EggSkipMinutes" + abb.animalData.id, abb.timer.skipMinutes);
        }

        // The popup closes even when no egg is set.
        Close();
    }

    public void ButtonPress()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        switch (popupType)
        {
            case Popups.AdSkipEggHatching:
                ShowAd(watchToSkipEggHatching);
                break;

            case Popups.AdToSkipMatching:
                if(machine != null)
                {
                    // The matching skip moves the machine's finish time 15 minutes earlier without
                    // any ad, then destroys the popup directly rather than through Close.
                    machine.timer.targetTime = machine.timer.targetTime.AddMinutes(-15);
                }
                if (JumperControllerV2.instance != null)
                {
                    JumperControllerV2.instance.goBack = true;
                }
                Destroy(gameObject);
                break;

            case Popups.BonusCoins:
				Close();
                break;

            case Popups.WatchAdGetCoins:
				ShowAd(watchAdGetCoins);
				break;

            case Popups.PrivacyPolicy:
				Close();
                break;

            case Popups.Store:
                BuyTwoEggs();
                break;

            // Other types flag the jumper controller and destroy the popup, bypassing Close's
            // World restore.
            default:
                {
                    if(JumperControllerV2.instance != null)
                    {
                        JumperControllerV2.instance.goBack = true;
                    }
                    Destroy(gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// Binds the egg: its timer drives the speed-up display, and the discount icon is set from the
    /// time remaining.
    /// </summary>
    public void SetAnimalBaby(BaseBabyBehaviour _egg)
    {
        abb = _egg;
        speedUp.Init(abb.timer);

        ActiveDiscountIcon();
    }

    public void Close()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        // popupActive is cleared only when multiPopUp is false, while the no-decorate group is
        // reactivated in every case.
        if (World.instance != null && multiPopUp == false)
        {
            World.instance.ActivateNoDecorateGroup();
            World.instance.popupActive = false;
        }

        if (World.instance != null)
        {
            World.instance.ActivateNoDecorateGroup();
        }

        switch (popupType)
        {
            case Popups.BonusCoins:
                {
                    if (World.instance != null)
                    {
                        // Bonus coins are paid on close, not on button press, and FirstBonusCoins
                        // is saved as 1 after the first payout.
                        World.coinsBar.AddCoins(bonusCoinsReward, World.instance.gameCamera.ScreenToWorldPoint(transform.position));
                        if (CalneNor.SavedData.GetInt("FirstBonusCoins", 0) == 0)
                        {
                            CalneNor.SavedData.SetInt("FirstBonusCoins", 1);
                        }
                    }
                    gameObject.SetActive(false);
                }
                break;

            case Popups.WatchAdGetCoins:
                {
					// The postcard game handles its own coin popup, and the early return skips the
					// destroy and jumper steps below.
					if (postcardGame != null)
					{
                        postcardGame.CloseWatchAddPopUp();
                        return;
					}
					else
					{
						gameObject.SetActive(false);
                    }
                }
                break;

            case Popups.Shop:
                {
                    // Closing Shop and Games is handed to World.
                    World.instance.ShopClose();
                }
                break;

			case Popups.Games:
				{
					World.instance.GamesClose();
				}
				break;


			case Popups.PrivacyPolicy:
                {
                    gameObject.SetActive(false);
                }
                break;

            case Popups.Store:
                {
                    gameObject.SetActive(false);
                }
                break;

            case Popups.MatchingMachine:
                {
                }
                break;

            case Popups.AdToSkipMatching:
                {

                }
                break;

            case Popups.AdSkipEggHatching:
                {

                }
                break;
        }

        // Store, Shop, Games, PrivacyPolicy and postcard popups are only hidden, and every other
        // type is destroyed.
        if (popupType != Popups.Store && popupType != Popups.Shop && popupType != Popups.Games
            && popupType != Popups.PrivacyPolicy && postcardGame == null)
        {
            Destroy(gameObject);
        }

        // Same go-back flag that ButtonPress sets on its direct-destroy paths.
        if (JumperControllerV2.instance != null)
        {
            JumperControllerV2.instance.goBack = true;
        }
    }

	public void SetWatchAdsCoinNum(int coinNumber)
	{
		watchAdCoinReward = coinNumber;
		// Only exactly 30 hides the double badges; any other amount shows them.
		if (coinNumber == 30)
		{
			doubleTips.SetActive(false);
            doubleIcon.SetActive(false);
        } else {
			doubleTips.SetActive(true);
            doubleIcon.SetActive(true);
        }
    }

    private void ActiveDiscountIcon()
    {
        // Shows the discount badge when at least 67 minutes remain, the same rule under which
        // SkipEggHatchTimer skips 30% instead of 20 minutes.
        System.TimeSpan diff = abb.timer.targetTime.Subtract(System.DateTime.Now.AddMinutes(abb.timer.skipMinutes));

        /// 66 + 1 = 67
        if (diff.TotalMinutes >= 67)
        {
            discount.SetActive(true);
        }
        else
        {
            discount.SetActive(false);
        }
	}
}
