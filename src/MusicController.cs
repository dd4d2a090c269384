/*
 * Plays one AudioSource at a time and crossfades between tracks through a shared fade value.
 * Callers set the static targetTrack. Each frame, Update raises fade while track matches a
 * non-None target and lowers it otherwise. At zero, SwitchTrack starts the target, and fade then
 * climbs back to its 0.6 cap. The Main track hands playback to MainGameMusic and returns both
 * track fields to None.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController instance;

    public MainGameMusic mainMusic;

    public static Track track;
    public static Track targetTrack;
    public AudioSource sourceMusic;
    public AudioClip introMusic;
    public AudioClip[] basketball;
    public AudioClip jumper;
    public AudioClip drawing;
    private float fade;
    private int currentBasketballSound;

    private float nextSongTimer = 0f;

    void Start()
    {
        currentBasketballSound = 0;
        if (instance != null)
        {
            // Only the duplicate component is removed; its GameObject remains.
            Destroy(this);
            return;
        }

        instance = this;

        DontDestroyOnLoad(gameObject);
        mainMusic.gameObject.SetActive(false);
        instance.PlayIntroMusic();
    }

    public void ActivateMainTrack()
    {
        targetTrack = Track.Main;
    }

    public void ActivateIntroMusic()
    {
        targetTrack = Track.Intro;
    }
    public void DisableMainTrack()
    {
        targetTrack = Track.None;
        track = Track.None;
        // Both fields go to None so Update fades this source out, while MainGameMusic runs its own
        // fade-out.
        mainMusic.FadeOut();
    }
    public void PlayMaskSoundtrack()
    {
    }
    public void PlayDrawingSoundtrack()
    {
        targetTrack = Track.Drawing;
        // Each Play* method swaps the clip at once. If track differs from the new target, Update
        // then fades to zero and SwitchTrack calls the same method again, restarting the clip.
        sourceMusic.clip = drawing;
        sourceMusic.Play();
    }

    public void PlayJumperSoundtrack()
    {
        targetTrack = Track.Jumper;
        sourceMusic.clip = jumper;
        sourceMusic.Play();
    }
    public void PlayIntroMusic()
    {
        targetTrack = Track.Intro;
        sourceMusic.clip = introMusic;
        sourceMusic.Play();
    }
    public void PlayBasketballSoundtrack()
    {
        targetTrack = Track.Basketball;
        sourceMusic.clip = basketball[currentBasketballSound];
        sourceMusic.Play();
        // The index wraps, so with three clips the order is 0, 1, 2, 0.
        currentBasketballSound++;
        if (currentBasketballSound >= basketball.Length)
        {
            currentBasketballSound = 0;
        }
    }

    void Update()
    {
        nextSongTimer -= Time.deltaTime;
        if (nextSongTimer <= 0)
        {
            nextSongTimer = Random.Range(200f, 240f);

        }
        if (track == targetTrack && targetTrack != Track.None)
        {
            fade += Time.deltaTime;
        }
        else
        {
            fade -= Time.deltaTime;
            if (fade <= 0)
            {
                // With track and target both None, fade stays at zero and SwitchTrack(None) runs
                // each frame, keeping the source stopped.
                SwitchTrack(targetTrack);
            }
        }

        // Volume follows fade directly. From silence, matching tracks reach the 0.6 cap after 0.6
        // seconds.
        fade = Mathf.Clamp(fade, 0f, 0.6f);
        sourceMusic.volume = fade;
    }

    private void SwitchTrack(Track _track)
    {
        // track takes the target before the Play* call, so Update starts fading up on the next
        // frame.
        track = targetTrack;

        switch (_track)
        {
            case Track.Basketball:
                PlayBasketballSoundtrack();
                break;
            case Track.Jumper:
                PlayJumperSoundtrack();
                break;
            case Track.Drawing:
                PlayDrawingSoundtrack();
                break;
            case Track.Mask:
                PlayMaskSoundtrack();
                break;
            case Track.None:
                sourceMusic.Stop();
                sourceMusic.clip = null;
                break;
            case Track.Intro:
                PlayIntroMusic();
                break;
            case Track.Main:
                mainMusic.gameObject.SetActive(true);
                mainMusic.FadeIn();
                sourceMusic.Stop();
                sourceMusic.clip = null;
                // Resetting to None stops this controller from fading anything back in over
                // MainGameMusic.
                targetTrack = Track.None;
                track = Track.None;
                break;
        }
    }
}
