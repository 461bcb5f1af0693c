/*
 * Handles a notice popup with a close button and an optional free-coins button. A rewarded video
 * adds 1000 coins and, when a weaponPanel is linked, updates its coin label. Update keeps the
 * button usable only while a video can be shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NoticePanel : MonoBehaviour
{
    private WeaponItem currentItem;
    public Button freeCoins;
    public WeaponPanel weaponPanel;

    private void Start()
    {
        transform.FindChild("CloseNotice").GetComponent<Button>().onClick.AddListener(OnCloseClick);
        // freeCoins may be unassigned, so the listener here and the toggling in Update are both
        // skipped in that case.
        if (freeCoins)
            freeCoins.onClick.AddListener(FreeCoinsClick);
    }

    private void FreeCoinsClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.ShowRewardBasedVideo(() =>
        {
            DataManager._instance.TotalCoins += 1000;
            if (weaponPanel)
                weaponPanel.TotalCoinsText.text = DataManager._instance.TotalCoins.ToString();
        });
    }

    private void OnCloseClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (freeCoins)
        {
            if (ManagerAds.Instance.CanShowRewardBasedVideo())
            {
                // Both the component and its interactable flag are switched together, so the
                // button neither responds nor shows as active while no video is available.
                freeCoins.enabled = true;
                freeCoins.interactable = true;
            }
            else
            {
                freeCoins.enabled = false;
                freeCoins.interactable = false;
            }
        }
    }
}
