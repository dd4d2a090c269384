using CalneNor;
using UnityEngine;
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
    }
}
