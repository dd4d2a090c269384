/*
 * Destroys its game object a given number of seconds after DestroyIn is called; until then Update
 * does nothing.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
    float time;
    float timer;
    bool begin;

    public void DestroyIn(float _seconds)
    {
        time = _seconds;
        begin = true;
    }

    void Update()
    {
        if (begin)
        {
            timer += Time.deltaTime;
            if (timer>= time)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
