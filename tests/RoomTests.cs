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
    }
}
