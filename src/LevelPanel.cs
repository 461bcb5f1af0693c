/*
 * Numbers the level buttons under this panel and pages through them twelve at a time. Awake
 * collects the LevelItem children once, and OnEnable sets their indices from 1 upward. The page
 * buttons rewrite each item's text, index and lock state from DataManager for the new page.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour
{
    private LevelItem[] levelItems;
    private Text[] levelsTexts;
    private int Page;

    // Use this for initialization
    private void Awake()
    {
        // GetComponentsInChildren returns items in hierarchy order, which decides which button
        // gets which number.
        levelItems = GetComponentsInChildren<LevelItem>();
    }

    private void OnEnable()
    {
        for (var i = 1; i <= levelItems.Length; i++)
        {
            levelItems[i - 1].LevelIndex = i;
        }
    }

    private void Start()
    {
        transform.FindChild("PrePage").GetComponent<Button>().onClick.AddListener(PrePageClick);
        transform.FindChild("NextPage").GetComponent<Button>().onClick.AddListener(NextPageClick);
    }

    private void NextPageClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        Page += 1;
        var j = 0;
        // Page 1 covers levels 13 to 24 and page 2 covers 25 to 36; twelve items are written, so
        // the panel needs at least twelve LevelItems.
        for (int i = 12 * Page + 1; i <= 12 * (Page + 1); i++)
        {
            levelItems[j].levelText.text = i.ToString();
            levelItems[j].LevelIndex = i;
            // A locked level shows LockImage and its button is disabled.
            var locked = DataManager._instance.GetLevelLockState(levelItems[j].LevelIndex);
            levelItems[j].LockImage.gameObject.SetActive(locked);
            levelItems[j].ItemButton.enabled = !locked;
            j++;
        }
    }

    private void PrePageClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        if (Page > 0)
        {
            Page -= 1;
            var j = 0;
            for (var i = 12 * Page + 1; i <= 12 * (Page + 1); i++)
            {
                levelItems[j].LevelIndex = i;
                levelItems[j].levelText.text = i.ToString();
                var locked = DataManager._instance.GetLevelLockState(levelItems[j].LevelIndex);
                levelItems[j].LockImage.gameObject.SetActive(locked);
                levelItems[j].ItemButton.enabled = !locked;
                j++;
            }
        }
        // On the first page, labels and indices are written for levels 1 to 12.
        if (Page == 0)
        {
            for (var i = 1; i < 13; i++)
            {
                levelItems[i - 1].levelText.text = i.ToString();
                levelItems[i - 1].LevelIndex = i;
            }
        }
    }

    private void Update()
    {
    }
}
