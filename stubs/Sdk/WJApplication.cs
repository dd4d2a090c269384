// Stand-in for the vendor SDK's WJApplication: the app's root behaviour; Awake hands over to SuperOnAwake.
using UnityEngine;

public class WJApplication : MonoBehaviour
{
    void Awake()
    {
        SuperOnAwake();
    }

    protected virtual void SuperOnAwake()
    {
    }
}
