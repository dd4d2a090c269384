using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        static World EnterRoom()
        {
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
            egg.OnTouch(null);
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
            Assert.Single(world.babyAnimals).OnTouch(null);
            Host.Run(1f);
            WJUtils.rewardVideoReady = true;
            Tap(world.watchAdToSpeedupPopup.transform.Find("Button"));
            Host.Step();
            Assert.InRange(PlayerPrefs.GetFloat("EggSkipMinutes0", 0f), 29.5f, 30f);
            Assert.Empty(Host.Exceptions);
        }
    }
}
