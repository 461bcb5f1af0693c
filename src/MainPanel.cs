/*
 * Drives the main menu. Start plays the menu music, looks up the exit, menu, map, settings and
 * weapon panels under their named roots, and binds each button to a handler. Most handlers either
 * open a panel or call ManagerAds for sharing, rating, promotion or external pages. The exit panel
 * appears only after an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : MonoBehaviour
{
    private Transform ExitPanel;
    private Transform MapPanel;
    private Transform MenuPanel;
    private Transform SettingPanel;
    private Transform WeaponPanel;

    private void Start()
    {
        SoundsManager.Instance.PlayBGaudio("CS");
        // GameObject.Find only returns active objects, so these roots must be active at Start,
        // while the panels under them are reached with FindChild and can start hidden.
        ExitPanel = GameObject.Find("Exit").transform.FindChild("ExitPanel");
        MenuPanel = GameObject.Find("Menu").transform.FindChild("MenuPanel");
        MapPanel = GameObject.Find("Map").transform.FindChild("MapPanel");
        SettingPanel = GameObject.Find("Set").transform.FindChild("SetPanel");
        WeaponPanel = GameObject.Find("Weapon").transform.FindChild("WeaponPanel");

        transform.FindChild("Play").GetComponent<Button>().onClick.AddListener(OnPlayClick);
        transform.FindChild("Setting").GetComponent<Button>().onClick.AddListener(OnSetClick);
        transform.FindChild("Exited").GetComponent<Button>().onClick.AddListener(OnExitClick);
        transform.FindChild("MoreGame").GetComponent<Button>().onClick.AddListener(OnMoreClick);
        transform.FindChild("Rate").GetComponent<Button>().onClick.AddListener(OnRateClick);
        transform.FindChild("Share").GetComponent<Button>().onClick.AddListener(OnShareClick);
        transform.FindChild("Privacy").GetComponent<Button>().onClick.AddListener(OnPrivacyClick);
        transform.FindChild("RenlaRix").GetComponent<Button>().onClick.AddListener(GameDevClick);
    }

    private void GameDevClick()
    {
        ManagerAds.Instance.OpenGameDev();
    }

    private void OnPrivacyClick()
    {
        ManagerAds.Instance.OpenPrivacyPolicy();
    }

    private void OnShareClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Share();
    }

    private void OnRateClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.Rate();
    }

    private void OnMoreClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        ManagerAds.Instance.PromotionGame(1);
    }

    private void OnExitClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        // The exit panel opens only when the interstitial callback fires.
        ManagerAds.Instance.ShowInterstitial(() =>
        {
            ExitPanel.gameObject.SetActive(true);
        });
    }

    private void Update()
    {
    }

    /// <summary>
    /// Swaps this panel out for the menu and weapon panels, starts a banner, and makes sure the map
    /// panel begins hidden.
    /// </summary>
    private void OnPlayClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        gameObject.SetActive(false);
        ManagerAds.Instance.ShowBanner();
        MenuPanel.gameObject.SetActive(true);
        WeaponPanel.gameObject.SetActive(true);
        MapPanel.gameObject.SetActive(false);
    }

    private void OnSetClick()
    {
        SoundsManager.Instance.PlayAudioEffect("mineBeep");
        SettingPanel.gameObject.SetActive(true);
    }
}
