/*
 * Holds the current level's reward, copying coin value and type from LevelData and picking the
 * sprite to show; the controller calls InitReward then Show at each level start.
 */
using UnityEngine;

public class BasketballReward : MonoBehaviour {

	public int coinValue;

	public RewardType rewardType;

	public Sprite coinSprite;

	public Sprite giftSprite;

	public SpriteRenderer spriteRenderer;

	public void InitReward(LevelData _levelData){

		coinValue = _levelData.coinValue;


		// Defaults to the coin sprite, so any type other than Gift shows coins.
		Sprite rewardImage = coinSprite;

		rewardType = _levelData.rewardType;

		switch (rewardType) {

		    case RewardType.Coin:
				rewardImage = coinSprite;
				break;

			case RewardType.Gift:
				rewardImage = giftSprite;
				break;
			
		}

		SetImage (rewardImage);

	}

	private void SetImage(Sprite _sprite){

		spriteRenderer.sprite = _sprite;

	}


	public void Show(){
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}
}
