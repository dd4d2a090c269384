/*
 * Moves an object left at the manager's live scrollingSpeed times its own multiplier, and destroys
 * it once timeUntilDestroy seconds have passed since Init.
 */
using UnityEngine;

public class ScrollAcrossScript : MonoBehaviour
{
    float multiplier;
    float timeUntilDestroy;
    bool initialized;

    public bool isCloud;

    public void Init(float multiplier, float timeUntilDestroy, Sprite sprite = null)
    {
        if (isCloud)
        {
            // Only cloud objects take the sprite; others keep their own.
            GetComponent<SpriteRenderer>().sprite = sprite;
        }
        this.multiplier = multiplier;
        this.timeUntilDestroy = timeUntilDestroy;
        initialized = true;
    }

    private void Update()
    {
        if (!initialized)
        {
            return;
        }
        transform.Translate(Vector2.left * FlyingGameManager.instance.scrollingSpeed * multiplier * Time.deltaTime);
        timeUntilDestroy -= Time.deltaTime;
        if (timeUntilDestroy <= 0)
        {
            Destroy(gameObject);
        }
    }
}
