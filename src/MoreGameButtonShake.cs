/*
 * Keeps the more-games button active only when showMoreGame and WJUtils both allow it,
 * initialising promotion first. From Start it then wiggles the button in an endless loop.
 */
using UnityEngine;
using DG.Tweening;

public class MoreGameButtonShake : MonoBehaviour
{
    public bool showMoreGame = true;
    private void Awake()
    {
        if (showMoreGame && WJUtils.IsMoreGameEnabled())
        {
            WJUtils.InitPromote();
            gameObject.SetActive(true);
        }
        else
            gameObject.SetActive(false);
    }

    void Start()
    {
        ShakeButton();
    }

    private void ShakeButton()
    {
        bool isFullVersion = true;
        float durationFactor = 1;
        float degreeFactor = 1;
        int loop = 4;
        float interval = 5;
        // Kills any tween still registered under the inner sequence's string id before a new one
        // is built.
        DOTween.Kill(gameObject.GetHashCode() + "PlayTipEx", false);
        Sequence s = DOTween.Sequence();
        s.SetId(gameObject.GetHashCode() + "PlayTipEx");
        float rz = transform.localEulerAngles.z;
        s.Append(transform.DOLocalRotate(new Vector3(0, 0, rz - 16 * degreeFactor), 0.11f * durationFactor, RotateMode.FastBeyond360));
        s.Append(transform.DOLocalRotate(new Vector3(0, 0, rz + 16 * degreeFactor), 0.11f * durationFactor, RotateMode.FastBeyond360));
        s.SetLoops(loop);
        // One cycle is a tilt to +8° in 0.06 s, the inner ±16° shake of 4 × 0.22 s, a tilt to −8°,
        // then a 5 s pause, about 6 s in all. The cycle repeats forever.
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, rz + 8 * degreeFactor), 0.06f * durationFactor, RotateMode.FastBeyond360));
        seq.Append(s);
        seq.Append(transform.DOLocalRotate(new Vector3(0, 0, rz - 8 * degreeFactor), 0.06f * durationFactor, RotateMode.FastBeyond360));
        seq.AppendInterval(interval);
        seq.SetId(this.gameObject);
        if (isFullVersion)
            seq.SetLoops(-1);
    }
}
