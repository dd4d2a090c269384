using System;
using System.Linq;
using CalneNor;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RoomTests : GameTest
    {
        [Fact]
        public void PlayOpensTheRoomWithItsTutorialEgg()
        {
            Host.LoadScene(1);
            Host.Step();
            Host.Tap(UIRaycast.ScreenCenter(World.instance.transformPlayButton));
            Host.Run(1f);

            World world = World.instance;
            Assert.True(World.inGame);
            Assert.False(world.uiMenu.activeSelf);
            Assert.True(world.uiGame.activeSelf);
            BaseBabyBehaviour egg = Assert.Single(world.babyAnimals);
            Assert.Equal((int)UnicornTypes.SmallBlue, egg.animalData.type);
            Assert.Equal(1, SavedData.GetInt("AnimalId"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void BackToTheMenuAndPlayAgainLoadsTheSavedEggInsteadOfANewOne()
        {
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            World.instance.Back();
            Assert.True(Host.RunUntil(() => !World.inGame && World.instance != null && World.instance.uiMenu.activeSelf, 3f));

            World.instance.StartGame();
            Host.Run(1f);
            BaseBabyBehaviour egg = Assert.Single(World.instance.babyAnimals);
            Assert.Equal((int)UnicornTypes.SmallBlue, egg.animalData.type);
            Assert.Equal(AnimalLifeTypes.Egg, egg.animalData.lifeType);
            Assert.Equal(1, SavedData.GetInt("AnimalId"));
            Assert.Empty(Host.Exceptions);
        }

        static World Enter()
        {
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Assert.True(Host.RunUntil(() => World.inGame, 2f));
            Host.Step();
            return World.instance;
        }

        [Fact]
        public void PlayThenBackFadesToTheMenuOfAReloadedRoomAndSaves()
        {
            Host.LoadScene(1);
            Host.Step();
            Host.Tap(UIRaycast.ScreenCenter(World.instance.transformPlayButton));
            Host.Run(1.5f);
            Assert.True(World.inGame);
            Assert.True(MusicController.instance.mainMusic.gameObject.activeSelf);
            Assert.Equal(1, SavedData.GetInt("tracked ClickedPlay"));

            World room = World.instance;
            Host.Tap(UIRaycast.ScreenCenter(room.uiGame.transform.Find("Back")));
            Assert.True(Host.RunUntil(() => room == null, 2f));
            Host.Step();
            Assert.False(World.inGame);
            Assert.True(World.instance.uiMenu.activeSelf);
            Assert.False(World.instance.uiGame.activeSelf);
            Assert.Equal(0, SavedData.GetInt("SmallBlue", -1));
            Assert.True(SavedData.HasKey("LastTime"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void MusicTurnedOffStaysOffWhenTheGameStartsAgain()
        {
            Host.LoadScene(1);
            Host.Step();
            Host.Tap(UIRaycast.ScreenCenter(World.instance.toggleMusic));
            Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));

            Host.LoadScene(1);
            Host.Step();
            float volume;
            Assert.False(World.instance.toggleMusic.isOn);
            Assert.True(World.instance.mixer.GetFloat("MusicVolume", out volume));
            Assert.Equal(-80f, volume);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void ANewTrophyStandsInTheRoomAndTheCameraGoesToIt()
        {
            SavedData.SetInt("SmallBlue", (int)AnimalLifeTypes.Egg);
            SavedData.SetInt("trophieLevel", 2);
            SavedData.SetInt("scrollToTrophy", 1);
            World world = Enter();

            GameObject[] trophies = world.trophies.trophies;
            Assert.True(trophies[0].activeSelf && trophies[1].activeSelf);
            Assert.False(trophies[2].activeSelf);
            Assert.Equal(trophies[1].transform.position.x, world.gameCamera.transform.position.x, 3);
            Assert.Equal(0, SavedData.GetInt("scrollToTrophy"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void DraggingEmptyFloorMovesTheCameraWithTheFingerUpToTheWall()
        {
            World world = Enter();
            Transform cam = world.gameCamera.transform;
            float start = cam.position.x;
            float unitsPerPixel = world.gameCamera.orthographicSize * 2f / Screen.height;

            Host.Touch(new Vector2(1200f, 700f), TouchPhase.Began);
            Host.Step();
            Host.Touch(new Vector2(1000f, 700f), TouchPhase.Moved);
            Host.Step();
            Assert.Equal(start + 200f * unitsPerPixel, cam.position.x, 3);

            Host.Touch(new Vector2(0f, 700f), TouchPhase.Moved);
            Host.Step();
            Host.Touch(new Vector2(0f, 700f), TouchPhase.Ended);
            Host.Step();
            float camW = world.gameCamera.orthographicSize * world.gameCamera.aspect;
            Assert.Equal(world.roomWidthRight - camW, cam.position.x, 3);
            Assert.Equal(world.roomWidthRight - 1f, world.rightWall.localPosition.x, 3);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void EnteringTheRoomAsksForATopBannerAndMovesTheBarsBelowIt()
        {
            Host.LoadScene(1);
            Host.Step();
            World world = World.instance;
            RectTransform bar = (RectTransform)world._coinsBar.transform;
            float top = bar.anchoredPosition.y;
            world.StartGame();
            Host.Run(2f);

            Assert.Contains(Common.AdsPosition.Top, Common.bannerRequests);
            float height = Common.bannerHeight / Screen.height * world.canvas.GetComponent<CanvasScaler>().referenceResolution.y;
            Assert.InRange(top - bar.anchoredPosition.y, height, height * 1.06f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void DevMenuAddsTwentyCoins()
        {
            World world = Enter();
            world.devMenu = true;
            Host.ClickGUI("Add 20 coins");
            Host.Step();

            Assert.Equal("20", world._coinsBar.text.text);
            Assert.Equal(20, SavedData.GetInt("Coins"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void RatingGivesThirtyCoinsAndThePrivacyLinkFollowsTheChannelsLanguage()
        {
            WJUtils.channelName = "HUAWEI";
            Host.LoadScene(1);
            Host.Step();
            Object.FindObjectOfType<FiveStarRateScript>().OnFinishRate();
            Assert.Equal(30, SavedData.GetInt("Coins"));

            World world = World.instance;
            Host.Tap(UIRaycast.ScreenCenter(world.uiMenu.transform.Find("PrivacyPolicy")));
            Host.Run(1f);
            Assert.True(world.privacyPolicy.gameObject.activeSelf);
            Host.Tap(UIRaycast.ScreenCenter(world.privacyPolicy.transform.Find("Link")));
            Assert.Equal("https://www.privacy-notice.example/privacy_policy_zh.html", Assert.Single(WJUtils.openedURLs));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void NoAdsIsBoughtOnlyWhenPaidAndComesBackOnTheNextStart()
        {
            Host.LoadScene(1);
            Host.Step();
            World world = World.instance;
            int price = world.unicornShopItems[0].price;
            Assert.Equal(Common.GetIapPrice("GetAll"), world.noAdsPriceText.text);
            Host.Tap(UIRaycast.ScreenCenter(world.noAdsButton.transform));
            Assert.Equal(StoreTemplate.Tem("GetAll").IapId, Assert.Single(WJUtils.purchaseRequests));
            Assert.False(world.noAds);
            Assert.True(world.noAdsButton.activeSelf);

            WJUtils.payPurchases = true;
            Host.Tap(UIRaycast.ScreenCenter(world.noAdsButton.transform));
            Assert.True(world.noAds);
            Assert.False(world.noAdsButton.activeSelf || world.restorePurchase.activeSelf);
            world.OpenWatchAdGetCoinsPopUp();
            Assert.Null(world.watchAdGetCoinsPopup);
            world.Shop();
            Assert.Equal(price / 2, world.unicornShopItems[0].price);

            WJUtils.payPurchases = false;
            Host.LoadScene(1);
            Host.Step();
            Assert.True(World.instance.noAds);
            Assert.Empty(Host.Exceptions);
        }

        // An adult of this type at (x, z), as a session leaves it.
        static void SaveAdult(UnicornTypes type, float x, float z)
        {
            string key = type.ToString();
            SavedData.SetInt(key, (int)AnimalLifeTypes.Adult);
            SavedData.SetString(key + "x", x.ToString("0.00"));
            SavedData.SetString(key + "z", z.ToString("0.00"));
        }

        // The player scrolls to the point and taps it.
        static void TapWorld(World world, Vector3 pos)
        {
            world.camMovement.MovePosition(pos.x - world.gameCamera.transform.position.x);
            Vector3 screen = world.gameCamera.WorldToScreenPoint(pos);
            Host.Tap(new Vector2(screen.x, screen.y));
        }

        static Vector2[] FloorTrash(World world)
        {
            return world.gameParent.GetComponentsInChildren<TrashBehaviour>()
                .Select(t => new Vector2(t.transform.position.x, t.transform.position.z)).OrderBy(v => v.x).ToArray();
        }

        [Fact]
        public void TrashLeftWhileAwayIsCleanedByATapAndAFloorCoinIsPickedUp()
        {
            SaveAdult(UnicornTypes.SmallBlue, -8f, 0f);
            SavedData.SetString("LastTime", DateTime.Now.AddMinutes(-20).ToString());
            TrashList left = new TrashList();
            left.list.Add(new TrashData(2f, -2f, (byte)TrashType.Coin, 5) { y = World.GetYFromZ(-2f) });
            SavedData.SetJSON("TrashList", JsonUtility.ToJson(left));
            World world = Enter();

            // 20 minutes with one unicorn: four pieces on the floor, the coin among them.
            TrashBehaviour[] floor = world.gameParent.GetComponentsInChildren<TrashBehaviour>();
            Assert.Equal(4, floor.Length);
            TrashBehaviour trash = floor.First(t => t.trashData.type != (byte)TrashType.Coin);
            TapWorld(world, trash.transform.position);
            Assert.True(trash == null);
            TrashList saved = JsonUtility.FromJson<TrashList>(SavedData.GetJSON("TrashList"));
            Assert.Equal(3, saved.list.Count);

            TapWorld(world, floor.Single(t => t.trashData.type == (byte)TrashType.Coin).transform.position);
            Assert.Equal(5, SavedData.GetInt("Coins"));
            Assert.Equal("5", world._coinsBar.text.text);
            Assert.Equal(2, JsonUtility.FromJson<TrashList>(SavedData.GetJSON("TrashList")).list.Count);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnHourAwayGivesOneCoinGiftWhosePopupAddsItsCoins()
        {
            SavedData.SetInt("appExitTime", (int)DateTimeOffset.UtcNow.AddHours(-2).ToUnixTimeSeconds());
            World world = Enter();
            Host.Run(1f);

            Giftbox gift = Assert.Single(world.gameParent.GetComponentsInChildren<Giftbox>());
            Assert.Equal(GiftboxType.Coins, gift.type);
            Assert.Equal(1, SavedData.GetInt("CoinGiftActive"));
            TapWorld(world, gift.transform.position);
            PopupController popup = world.canvas.GetComponentsInChildren<PopupController>().Single(p => p.popupType == Popups.BonusCoins);
            Assert.Equal("10", popup.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
            popup.ButtonPress();

            Assert.Equal(10, SavedData.GetInt("Coins"));
            Assert.Empty(JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList")).list);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheRoomIsBackAsItWasLeft()
        {
            SaveAdult(UnicornTypes.SmallBlue, -8f, 0f);
            SavedData.SetString("LastTime", DateTime.Now.AddMinutes(-10).ToString());
            SavedData.SetInt("appExitTime", (int)DateTimeOffset.UtcNow.AddHours(-2).ToUnixTimeSeconds());
            World world = Enter();
            world.SpawnBaby(new SpawnData { animalType = (int)UnicornTypes.SmallPinky, spawnType = SpawnType.Animal, prefab = world.prefabSmallUnicornBaby });
            Host.Run(2f);
            BaseBabyBehaviour egg = Assert.Single(world.babyAnimals);
            Vector3 eggPos = egg.transform.position;
            DateTime hatch = egg.timer.targetTime;
            Vector2[] trash = FloorTrash(world);
            Assert.Equal(2, trash.Length);
            Vector3 giftPos = Assert.Single(world.gameParent.GetComponentsInChildren<Giftbox>()).transform.position;

            world.Back();
            Assert.True(Host.RunUntil(() => world == null, 2f));
            Vector3 adultPos = new Vector3(float.Parse(SavedData.GetString("SmallBluex")), 0f, float.Parse(SavedData.GetString("SmallBluez")));
            world = Enter();

            BaseAnimalBehaviour adult = Assert.Single(world.animals);
            Assert.Equal((int)UnicornTypes.SmallBlue, adult.animalData.type);
            Assert.Equal(AnimalLifeTypes.Adult, adult.lifeType);
            Assert.Equal(adultPos.x, adult.transform.position.x, 1);
            Assert.Equal(adultPos.z, adult.transform.position.z, 1);
            egg = Assert.Single(world.babyAnimals);
            Assert.Equal((int)UnicornTypes.SmallPinky, egg.animalData.type);
            Assert.Equal(AnimalLifeTypes.Egg, egg.animalData.lifeType);
            Assert.True(Vector3.Distance(eggPos, egg.transform.position) < 0.02f);
            Assert.True(Math.Abs((egg.timer.targetTime - hatch).TotalSeconds) < 1);
            Assert.Equal(trash, FloorTrash(world));
            Giftbox gift = Assert.Single(world.gameParent.GetComponentsInChildren<Giftbox>());
            Assert.Equal(giftPos.x, gift.transform.position.x, 3);
            Assert.Equal(giftPos.z, gift.transform.position.z, 3);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void OfTwoGiftHintsInViewOneShowsAtATime()
        {
            GiftList left = new GiftList();
            left.list.Add(new GiftData(-2f, -1f, (byte)GiftboxType.Coins, 10, 255));
            left.list.Add(new GiftData(2f, -1f, (byte)GiftboxType.Coins, 10, 255));
            SavedData.SetJSON("GiftList", JsonUtility.ToJson(left));
            World world = Enter();
            Animator[] hints = world.gameParent.GetComponentsInChildren<Hint>().Where(h => h.type == HintType.HintTapGift).Select(h => h.animator).ToArray();
            Assert.Equal(2, hints.Length);

            bool[] playing = new bool[2];
            var starts = new System.Collections.Generic.List<float>();
            for (int frame = 0; frame < 30 * 20; frame++)
            {
                Host.Step(0.05f);
                for (int i = 0; i < 2; i++)
                {
                    bool now = hints[i].GetCurrentAnimatorStateInfo(0).IsName("hint_tap");
                    if (now && !playing[i])
                    {
                        starts.Add(Time.time);
                    }
                    playing[i] = now;
                }
            }
            Assert.True(starts.Count >= 2);
            for (int i = 1; i < starts.Count; i++)
            {
                Assert.True(starts[i] - starts[i - 1] >= HintManager.instance.showTime);
            }
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheFirstAdultBringsTwoToyGiftsInsideTheRoomAndOneOpensItsToy()
        {
            SavedData.SetInt("SmallBlue", (int)AnimalLifeTypes.Newborn);
            SavedData.SetString("SmallBluex", "3.00");
            SavedData.SetString("SmallBluez", "-3.00");
            SavedData.SetString("babyType0", AnimalLifeTypes.Newborn.ToString());
            SavedData.SetInt("babyState0", (int)AnimalBabyState.CanGrow);
            SavedData.SetInt("babyStatus0", (int)AnimalBabyStatus.Idle);
            World world = Enter();
            TapWorld(world, Assert.Single(world.babyAnimals).transform.position);
            Host.Run(1f);

            Giftbox[] toys = world.gameParent.GetComponentsInChildren<Giftbox>().Where(g => g.type == GiftboxType.ItemLevel).ToArray();
            Assert.Equal(2, toys.Length);
            // Inside the usable strip, one unit in from each wall.
            Assert.All(toys, g => Assert.InRange(g.transform.position.x, world.leftWall.position.x + 1f, world.rightWall.position.x - 1f));

            Giftbox gift = toys.OrderBy(g => g.giftData.giftIndex).First();
            GameObject toy = ItemsDisplay.instance.sortedObjects[gift.giftData.giftIndex];
            Assert.False(toy.activeSelf);
            TapWorld(world, gift.transform.position);
            Assert.True(toy.activeSelf);
            Assert.Equal(1, SavedData.GetInt("SortedItemUnlocked" + gift.giftData.giftIndex));
            Assert.Equal(2, JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList")).list.Count);
            Assert.Empty(Host.Exceptions);
        }
    }
}
