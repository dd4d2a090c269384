using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        // Saves adults of these types, as a session leaves them (two adults have brought the machine's
        // gift already), and enters the room.
        static World EnterRoom(params UnicornTypes[] adults)
        {
            SavedData.SetInt("MatchingMachineUnlocked", adults.Length >= 2 ? 1 : 0);
            for (int i = 0; i < adults.Length; i++)
            {
                SavedData.SetInt(adults[i].ToString(), (int)AnimalLifeTypes.Adult);
                SavedData.SetInt(adults[i] + "Number", i);
                SavedData.SetString(adults[i] + "x", (i * 2f - 4f).ToString("0.00"));
            }
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            return World.instance;
        }

        static void Tap(Component c)
        {
            Host.Tap(UIRaycast.ScreenCenter(c));
        }

        static int Eggs(World world, UnicornTypes type)
        {
            return world.babyAnimals.Count(b => b.animalData.type == (int)type && b.animalData.lifeType == AnimalLifeTypes.Egg);
        }

        [Fact]
        public void BuyingAnEggTakesItsPriceAndAnItemTooDearIsRefused()
        {
            SavedData.SetInt("Coins", 100);
            World world = EnterRoom();

            Tap(world.uiShopButton);
            Host.Run(1f);
            Assert.True(world.uiShop.activeSelf);
            Assert.Equal("40", world.uiShop.transform.Find("SmallPinky/Price/Text").GetComponent<Text>().text);
            Tap(world.uiShop.transform.Find("SmallPinky/Price"));
            Host.Step();

            Assert.Equal(60, world._coinsBar.value);
            Assert.Equal(60, SavedData.GetInt("Coins"));
            Assert.Equal(1, Eggs(world, UnicornTypes.SmallPinky));
            Assert.Equal(1, SavedData.GetInt("ShopSmallPinky"));
            Assert.False(world.uiShop.activeSelf);

            Tap(world.uiShopButton);
            Host.Run(1f);
            Tap(world.uiShop.transform.Find("SmallMint/Price"));
            Host.Step();
            Assert.Equal(60, world._coinsBar.value);
            Assert.Equal(0, Eggs(world, UnicornTypes.SmallMint));
            Assert.Equal(0, SavedData.GetInt("ShopSmallMint"));
            Assert.True(world.uiShop.activeSelf);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WatchingAnAdForCoinsPaysDoubleThreeTimesADay()
        {
            World world = EnterRoom();
            Tap(world._coinsBar.addCoinsButton.transform);
            Host.Run(1f);
            PopupController popup = world.watchAdGetCoinsPopup;
            Assert.NotNull(popup);
            Transform button = popup.transform.Find("Button");

            Tap(button);
            Assert.True(GlobalMessage.IsActive());
            Assert.Equal(0, world._coinsBar.value);

            WJUtils.rewardVideoReady = true;
            for (int i = 0; i < 4; i++)
            {
                Tap(button);
            }
            Assert.Equal(60 * 3 + 30, world._coinsBar.value);
            Assert.Equal(210, SavedData.GetInt("Coins"));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void WatchingAnAdCutsTwentyMinutesOffAnEgg()
        {
            World world = EnterRoom();
            BaseBabyBehaviour egg = Assert.Single(world.babyAnimals);
            Host.Tap(world.gameCamera.WorldToScreenPoint(egg.transform.position));
            Host.Run(1f);
            PopupController popup = world.watchAdToSpeedupPopup;
            Assert.NotNull(popup);
            Transform button = popup.transform.Find("Button");

            Tap(button);
            Assert.True(GlobalMessage.IsActive());
            Assert.Equal(0f, PlayerPrefs.GetFloat("EggSkipMinutes" + egg.animalData.id, 0f));

            WJUtils.rewardVideoReady = true;
            Tap(button);
            Host.Step();
            Assert.Equal(20f, PlayerPrefs.GetFloat("EggSkipMinutes" + egg.animalData.id, 0f));
            Assert.True(world.watchAdToSpeedupPopup == null);
            Assert.Equal((int)AnimalBabyState.CanGrow, SavedData.GetInt("babyState" + egg.animalData.id));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnEggWithOverAnHourLeftLosesThirtyPercentOfIt()
        {
            SavedData.SetInt(UnicornTypes.SmallBlue.ToString(), (int)AnimalLifeTypes.Egg);
            SavedData.SetInt("AnimalId", 1);
            SavedData.SetInt("EggHatching0", 1);
            SavedData.SetString("EggStart0", System.DateTime.Now.ToString());
            SavedData.SetString("Egg0", System.DateTime.Now.AddMinutes(100).ToString());
            World world = EnterRoom();
            Host.Tap(world.gameCamera.WorldToScreenPoint(Assert.Single(world.babyAnimals).transform.position));
            Host.Run(1f);
            WJUtils.rewardVideoReady = true;
            Tap(world.watchAdToSpeedupPopup.transform.Find("Button"));
            Host.Step();
            Assert.InRange(PlayerPrefs.GetFloat("EggSkipMinutes0", 0f), 29.5f, 30f);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AnAffordableNewEggShowsTheBadgeUntilTheShopIsOpened()
        {
            SavedData.SetInt("Coins", 40);
            World world = EnterRoom(UnicornTypes.SmallBlue);
            NewItemNotification badge = world.shopController.newItemNotification;
            Assert.True(Host.RunUntil(() => badge.state == NotificationState.Enabled, 61f, 0.1f));
            Assert.Equal("egg_SmallPinky", badge.placeholder.sprite.name);

            Tap(world.uiShopButton);
            Host.Run(1f);
            Assert.Equal(1, SavedData.GetInt("notif_egg_SmallPinky"));
            Tap(world.uiShop.transform.Find("Close"));
            Assert.False(world.uiShop.activeSelf);
            Assert.False(Host.RunUntil(() => badge.state == NotificationState.Enabled, 61f, 0.1f));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheGamesListUnlocksGamesByTheirAdultsAndLaunchesOne()
        {
            SavedData.SetInt("GamesUnlocked", 1);
            World world = EnterRoom(UnicornTypes.SmallBlue, UnicornTypes.SmallPinky);
            NewItemNotification badge = world.gamesManager.gamesNotification;
            Assert.Equal(NotificationState.Enabled, badge.state);
            Assert.Equal("game_Jumper", badge.placeholder.sprite.name);

            Tap(world.uiGames.transform.Find("GamesButton"));
            Host.Run(1f);
            Transform list = world.uiGamesList.transform;
            Assert.True(list.Find("Jumper/Animal").gameObject.activeSelf);
            Assert.True(list.Find("Drawing/Animal").gameObject.activeSelf);
            Assert.False(list.Find("Basketball/Animal").gameObject.activeSelf);
            Assert.Equal(1, SavedData.GetInt("notif_game_Jumper"));

            Tap(list.Find("Basketball/Locked"));
            Assert.Equal(LerpState.Lerp, list.Find("Basketball").GetComponent<LerpScale>().lerpState);

            Tap(list.Find("Jumper/Play"));
            Assert.Equal(1, SavedData.GetInt("Jumper_isPlayed"));
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == (int)Scenes.Jumper, 2f));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheTwoEggPackGivesNothingUnpaidAndBothBabiesOnceWhenPaid()
        {
            WJUtils.channelName = "HUAWEI";
            World world = EnterRoom();
            Assert.True(world.storeButton.activeInHierarchy);
            Tap(world.storeButton.transform);
            Assert.True(world.StorePopup.gameObject.activeSelf);
            Assert.Equal("6.00 元", world.storePrice.text);

            string eggs = StoreTemplate.Tem("Eggs").IapId;
            Tap(world.storePrice);
            Host.Run(1f);
            Assert.Equal(new[] { eggs }, WJUtils.purchaseRequests);
            Assert.Equal(0, Eggs(world, UnicornTypes.PegasieAmethyst) + Eggs(world, UnicornTypes.TallWavy));
            Assert.Equal(0, PlayerPrefs.GetInt("ShopPegasieAmethyst"));

            WJUtils.payPurchases = true;
            Tap(world.storePrice);
            Host.Run(1f);
            Assert.False(world.StorePopup.gameObject.activeSelf);
            Assert.Equal(1, Eggs(world, UnicornTypes.PegasieAmethyst));
            Assert.Equal(1, Eggs(world, UnicornTypes.TallWavy));
            Assert.Equal(1, PlayerPrefs.GetInt("ShopPegasieAmethyst"));
            Assert.Equal(1, PlayerPrefs.GetInt("ShopTallWavy"));
            Assert.False(world.storeButton.activeSelf);

            world.Back();
            Assert.True(Host.RunUntil(() => World.instance != null && World.instance.uiMenu.activeSelf && !World.inGame, 3f));
            World.instance.StartGame();
            Host.Run(2f);
            Assert.Equal(1, World.instance.babyAnimals.Count(b => b.animalData.type == (int)UnicornTypes.PegasieAmethyst));
            Assert.Equal(1, World.instance.babyAnimals.Count(b => b.animalData.type == (int)UnicornTypes.TallWavy));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheShopShowsAdultsOwnedItemsHalvedPricesAndPulsesWhatIsAffordable()
        {
            SavedData.SetInt("Coins", 50);
            SavedData.SetInt("ShopTallPinky", 1);
            World world = EnterRoom(UnicornTypes.SmallPinky);
            world.noAds = true;
            Tap(world.uiShopButton);
            Host.Run(1f);
            Transform shop = world.uiShop.transform;

            Assert.Equal("adult_SmallPinky", shop.Find("SmallPinky/Picture/SmallPinky").GetComponent<Image>().overrideSprite.name);
            Assert.False(shop.Find("SmallPinky/Price").gameObject.activeSelf);
            Assert.Equal("40", shop.Find("SmallMint/Price/Text").GetComponent<Text>().text);
            Assert.Equal(LerpState.Lerp, shop.Find("SmallMint/Price").GetComponent<LerpScale>().lerpState);
            Assert.False(shop.Find("TallPinky/Price").gameObject.activeSelf);
            Assert.Equal("egg_TallPinky", shop.Find("TallPinky/Picture/TallPinky").GetComponent<Image>().overrideSprite.name);

            Tap(world.uiShop.transform.Find("Close"));
            Tap(world.uiShopButton);
            Host.Run(1f);
            Assert.Equal("40", shop.Find("SmallMint/Price/Text").GetComponent<Text>().text);
            Assert.Empty(Host.Exceptions);
        }
    }
}
