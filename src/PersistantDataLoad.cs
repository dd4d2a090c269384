/*
 * Carries level data into the next scene; Init destroys any earlier carrier and keeps this one
 * alive across scene loads.
 */
using UnityEngine;

public class PersistantDataLoad : MonoBehaviour
{
    public static PersistantDataLoad instance;
    public DancingLevelData data;
    public void Init(DancingLevelData data)
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        
        this.data = data;
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
