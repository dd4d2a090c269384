/*
 * Decides which mini-games in a list are unlocked and whether to announce one. Each LockedGames
 * entry ties a game to an unlock skin. ActivateGameList reads saved flags and World skin state to
 * enable or lock each display entry, and TryShowNotification picks the first unannounced playable
 * game. Update lets the shop notification take precedence over the games one.
 */
using UnityEngine;
using CalneNor;

[System.Serializable]
public class LockedGames
{
    public GamesList game;
    public UnicornTypes lockItem;
    public GameObject displayObject;
    public Sprite displaySprite;
    public bool isPlayed;
    public bool canBePlayed;
}

public class GamesManager : MonoBehaviour
{
    public LockedGames[]    lockData;
    public LockedGames[]    lockDataIAP;
    public LockedGames[]    selectedLockData;
    public NewItemNotification    gamesNotification;
    public NewItemNotification    shopNotification;

    void Start()
    {
        selectedLockData = lockData;
    }

    public void ActivateGameList()
    {
        foreach (LockedGames lockedGame in selectedLockData)
        {
            // A game counts as played once its "<game>_isPlayed" key is 1.
            if (SavedData.GetInt(lockedGame.game.ToString() + "_isPlayed", 0) == 1)
            {
                lockedGame.isPlayed = true;
            }
            if(World.instance.IsSkinActive(lockedGame.lockItem.ToString()))
            {
                if(lockedGame.canBePlayed){
                    ActivateGame(lockedGame.displayObject);
                    // Showing an unlocked game in the list marks it as announced, so
                    // TryShowNotification will not announce it again.
                    CalneNor.SavedData.SetInt("notif_"+lockedGame.displaySprite.name,1);
                }else{
                    DeActivateGame(lockedGame.displayObject,false);
                }
            }
            else
            {
                // Without the skin the entry is locked, and it shows its egg only if the game can
                // be played.
                DeActivateGame(lockedGame.displayObject,lockedGame.canBePlayed);
            }
        }
    }

    public void ActivateGame(GameObject _game)
    {
        _game.GetComponent<GameListGame>().Enable();
    }

    public void DeActivateGame(GameObject _game, bool showEgg = true)
    {
        _game.GetComponent<GameListGame>().Disable(showEgg);
    }

    public void TryShowNotification()
    {
        foreach (LockedGames lockedGame in selectedLockData)
        {
            // Only the first qualifying entry is announced; the loop returns after showing it, and
            // reaching the end hides the notification.
            if(lockedGame.canBePlayed && !lockedGame.isPlayed)
            {
                if (SavedData.GetInt(lockedGame.game.ToString() + "_isPlayed", 0) == 1)
                {
                    lockedGame.isPlayed = true;
                }
                else if (CalneNor.SavedData.GetInt("notif_"+ lockedGame.displaySprite.name, 0) == 1)
                {
                    lockedGame.isPlayed = true;
                }
                else
                {
                    if (World.instance.IsSkinActive(lockedGame.lockItem.ToString()) && shopNotification.state != NotificationState.Enabled)
                    {
                        // Needs two adult animals, or one adult and one baby.
                        if (World.instance.animals.Count >= 2 || (World.instance.babyAnimals.Count >= 1 && World.instance.animals.Count >= 1))
                        {
                            gamesNotification.Show(NotificationType.NewGame, lockedGame.displaySprite);
                            return;
                        }
                    }
                }
            }
        }
        gamesNotification.Hide();
    }

    void Update()
    {
        if (shopNotification.state == NotificationState.Enabled && gamesNotification.state == NotificationState.Enabled)
        {
            gamesNotification.Hide();
        }
    }

}
