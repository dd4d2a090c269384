/*
 * Goes from the room into the postcard scene (index 5), opens the watch-ad popup from the coin
 * bar's add button and, with a video ready, checks that Watch adds the popup's watchAdCoinReward
 * to the bar and its text. The scroll view must be disabled while the popup is open and enabled
 * again after Close, and Back must return to the Game scene with the in-game UI showing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PostcardTests : GameTest
    {
        [Fact]
        public void AWatchedVideoPaysIntoThePostcardCoinBarAndBackReturnsToTheRoom()
        {
            Host.LoadScene(1);
            Host.Step();
            World.instance.StartGame();
            Host.Run(1f);
            World.instance.PlayPostcard();
            Assert.True(Host.RunUntil(() => Host.ActiveSceneIndex == 5, 3f));
            Host.Step();
            PostcardController postcard = PostcardController.instance;
            // The postcard scene opens in hat selection.
            Assert.Equal(PostcardGameState.HatSelection, postcard.state);

            int coins = postcard.coinsBar.value;
            Host.Tap(UIRaycast.ScreenCenter(postcard.coinsBar.addCoinsButton.transform));
            PopupController popup = postcard.watchAdPopup;
            Assert.True(popup.gameObject.activeSelf);
            Host.Run(1f);
            WJUtils.rewardVideoReady = true;
            Host.Tap(UIRaycast.ScreenCenter(popup.transform.Find("Watch")));
            // Scrolling is disabled while the popup is open.
            Assert.False(postcard.scrollRect.enabled);
            // The coin bar value and text are checked only after one more frame.
            Host.Step();
            Assert.Equal(coins + popup.watchAdCoinReward, postcard.coinsBar.value);
            Assert.Equal(postcard.coinsBar.value.ToString(), postcard.coinsBar.text.text);

            Host.Tap(UIRaycast.ScreenCenter(popup.transform.Find("Close")));
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(postcard.scrollRect.enabled);

            // The Back button is found by GameObject name and tapped at its screen centre.
            Host.Tap(UIRaycast.ScreenCenter(GameObject.Find("Back").transform));
            Assert.True(Host.RunUntil(() => Host.ActiveSceneName == "Game", 1f));
            Host.Step();
            Assert.True(World.instance.uiGame.activeSelf);
            Assert.Empty(Host.Exceptions);
        }
    }
}
