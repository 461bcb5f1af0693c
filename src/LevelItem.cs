using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button of the level list. LevelPanel numbers it; a click plays the chosen level on the map
/// MapPanel picked.
/// </summary>
public class LevelItem : MonoBehaviour
{
    public int LevelIndex;
    public Text levelText;
    public Image LockImage;
    public Button ItemButton;

    private void OnEnable()
    {
        // LevelPanel's OnEnable runs first and has set LevelIndex.
        var locked = DataManager._instance.GetLevelLockState(LevelIndex);
        LockImage.gameObject.SetActive(locked);
        ItemButton.enabled = !locked;
    }

    private void Start()
    {
        ItemButton.onClick.AddListener(OnItemClick);
    }

    private void OnItemClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        DataManager._instance.LastSelectLevel = LevelIndex;
        GameObject.Find("Loading").transform.FindChild("LoadingPanel").gameObject.SetActive(true);
    }
}
