/*
 * Level menu: on start it greys out levels above the stored unlocked level and shows the saved
 * coin count. Choosing a level passes its data to a persistent carrier object and loads the dance
 * scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class DancingLevelDisplay : MonoBehaviour
{
    public static DancingLevelDisplay instance;
    public DancingLevelDisplayItem[] items;
    public GameObject persistantDataLoadPrefab;
    public TextMeshProUGUI coinText;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        DisableUnplayableLevels();
        coinText.text = CalneNor.SavedData.GetInt("Coins", 0).ToString();
    }
    void DisableUnplayableLevels()
    {
        int levelReached = GetCurrentLevel();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].data.level > levelReached)
            {
                items[i].Disable();
            }
        }
    }
    int GetCurrentLevel()
    {
        // -1 marks a missing key; it is replaced by 0 and saved, so on the first run only levels
        // numbered 0 or lower remain playable.
        int currentLevel = CalneNor.SavedData.GetInt("CurrentDancingLevel", -1);
        if (currentLevel != -1)
            return currentLevel;
        CalneNor.SavedData.SetInt("CurrentDancingLevel", 0);
        return 0;
    }
    public void StartLevel(DancingLevelData data)
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick, 1f);
        PersistantDataLoad dataLoad = Instantiate(persistantDataLoadPrefab, Vector3.zero, Quaternion.identity).
            GetComponent<PersistantDataLoad>();
        // The skin is randomized on the item's own data object before that object is carried over.
        data.playerSkin = UnityEngine.Random.Range(0, 11);
        dataLoad.Init(data);
        SceneManager.LoadScene("DancingPrototype");
    }
}
