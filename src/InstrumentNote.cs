/*
 * A playable instrument key: Play spawns a poof, plays the note clip and lights keySprite, then
 * Update counts playTime down and turns the sprite off again once the timer runs out.
 */
using UnityEngine;

public class InstrumentNote : MonoBehaviour
{

    public AudioClip                    clipNote;

    public Collider2D                   myCollider;
    public Transform                    snapPoint;
    public GameObject                   keySprite;

    public bool                         isPlaying;

    public float                        playTime;

    float                               timer;

    public void Play()
    {
        Instantiate(World.instance.poofFX, transform).transform.localPosition = new Vector3(0, 0, -0.5f);
        SoundController.instance.PlaySound(clipNote, true, transform.position.x);
        timer = playTime;
        isPlaying = true;
        keySprite.SetActive(true);
    }

    void Update()
    {
        if (isPlaying && !keySprite.activeSelf)
        {
            keySprite.SetActive(true);
        }
        else if (!isPlaying && keySprite.activeSelf)
        {
            keySprite.SetActive(false);
        }

        // isPlaying is cleared once the timer drops below zero, and the sprite check at the top of
        // Update hides keySprite on the next frame.
        if (timer < 0)
        {
            isPlaying = false;
            return;
        }

        timer -= Time.deltaTime;
    }
}
