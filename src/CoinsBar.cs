using System.Collections;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter. value is the player's coins, saved under "Coins"; text shows it.
/// </summary>
public class CoinsBar : MonoBehaviour
{
    public int value;
    public Text text;
    // The watch-ad button that earns coins; it goes away once ads are removed.
    public GameObject addCoinsButton;
    // Optional coin that flies from where coins were earned to the bar.
    public GameObject prefabCoin;
    public float coinFlyTime = 0.5f;
    public float shakeTime = 0.3f;
    public float shakeAmount = 8f;

    float shakeTimer;
    Vector3 shakeOrigin;

    void Awake()
    {
        // Scenes set value from "Coins" again when they start; this covers a bar that nobody sets.
        value = SavedData.GetInt("Coins", 0);
        ShowValue();
    }

    public void AddCoins(int amount, Vector3 worldPos)
    {
        value += amount;
        SaveValue();

        if (prefabCoin != null && isActiveAndEnabled)
        {
            StartCoroutine(FlyCoin(worldPos));
        }
    }

    public void RemoveCoins(int amount)
    {
        value = Mathf.Max(0, value - amount);
        SaveValue();
    }

    /// <summary>
    /// Shakes the bar sideways for shakeTime; a second call while shaking starts the shake again.
    /// </summary>
    public void CoinsNotEnough()
    {
        if (shakeTimer <= 0f)
        {
            shakeOrigin = transform.localPosition;
        }
        shakeTimer = shakeTime;
    }

    public void SetCoinbar(bool noAds)
    {
        if (addCoinsButton != null)
        {
            addCoinsButton.SetActive(!noAds);
        }
    }

    void SaveValue()
    {
        SavedData.SetInt("Coins", value);
        ShowValue();
    }

    void ShowValue()
    {
        if (text != null)
        {
            text.text = value.ToString();
        }
    }

    void Update()
    {
        if (shakeTimer > 0f)
        {
            shakeTimer -= Time.deltaTime;
            Vector3 pos = shakeOrigin;
            if (shakeTimer > 0f)
            {
                // The swing fades out as the timer runs down.
                pos.x += Mathf.Sin(shakeTimer * 60f) * shakeAmount * (shakeTimer / shakeTime);
            }
            transform.localPosition = pos;
        }
    }

    IEnumerator FlyCoin(Vector3 from)
    {
        GameObject coin = Instantiate(prefabCoin, from, Quaternion.identity);
        float t = 0f;
        while (t < coinFlyTime && coin != null)
        {
            t += Time.deltaTime;
            // The target is read every frame, as the camera may move while the coin flies.
            coin.transform.position = Vector3.Lerp(from, GetBarWorldPosition(from.z), t / coinFlyTime);
            yield return null;
        }

        if (coin != null)
        {
            Destroy(coin);
        }
    }

    /// <summary>
    /// The bar sits on a screen-space canvas, so its position is in pixels and is turned into a
    /// world point at depth z.
    /// </summary>
    Vector3 GetBarWorldPosition(float z)
    {
        Vector3 pos = transform.position;
        if (Camera.main != null)
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
        }
        pos.z = z;
        return pos;
    }
}
