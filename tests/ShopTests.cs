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
    }
}
