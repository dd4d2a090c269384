using UnityEngine;

/// <summary>
/// A piece of trash or a coin lying in the room. A tap cleans it up, or for a coin adds its amount
/// to the coins bar, and drops its entry from the saved trash list.
/// </summary>
public class TrashBehaviour : MonoBehaviour, ITouchable
{
    public TrashData trashData;

    bool pickedUp;

    public void OnTouch(DorvaraTouch touch)
    {
        if (pickedUp)
        {
            return;
        }
        pickedUp = true;

        Sounds sound = Sounds.PickUpWetTrash;
        if (trashData != null)
        {
            if (trashData.type == (byte)TrashType.Coin)
            {
                sound = Sounds.CoinPickUp;
                World.coinsBar.AddCoins(trashData.amount, transform.position);
            }
            else if (trashData.type >= (byte)TrashType.Paper)
            {
                sound = Sounds.PickUpPaperTrash;
            }

            World.instance.listTrash.list.Remove(trashData);
            World.instance.SaveTrash();
        }

        if (SoundController.instance != null)
        {
            SoundController.instance.PlaySound(sound, 1f, true, transform.position.x);
        }

        Destroy(gameObject);
    }
}
