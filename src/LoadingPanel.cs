/*
 * Shows a percentage and a spinning image while the scene chosen in DataManager loads in the
 * background. Activation is held until the displayed value reaches 100% and an interstitial has
 * finished.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Application = UnityEngine.Application;

public class LoadingPanel : MonoBehaviour
{
    private AsyncOperation asyncOperation;
    public float CurrVale;
    private Image LoadingImage;
    private Text SliderText;

    private void Start()
    {
        SoundsManager.Instance.CloseBGaudio();
        LoadingImage = transform.FindChild("Image").GetComponent<Image>();
        SliderText = transform.FindChild("SliderText").GetComponent<Text>();
        asyncOperation = SceneManager.LoadSceneAsync(DataManager._instance.LastSelectScene);
        // With activation held, Unity stops reporting progress at 0.9, so Update finishes the
        // count on its own.
        asyncOperation.allowSceneActivation = false;
        ManagerAds.Instance.DestroyBanner();
    }

    private void Update()
    {
        if (asyncOperation == null)
            return;
        if (CurrVale > 1)
            return;

        // Above 0.9 the value climbs 0.008 per frame regardless of progress, which takes about 13
        // more frames to pass 1.
        if (CurrVale > 0.9)
        {
            CurrVale += 0.008f;
        }
        else if (CurrVale < asyncOperation.progress)
        {
            CurrVale += 0.008f;
        }

        SliderText.text = Math.Round(CurrVale * 100) + "%";
        LoadingImage.transform.Rotate(new Vector3(0, 0, -5), Space.World);
        if (CurrVale >= 1)
        {
            ManagerAds.Instance.ShowInterstitial(() =>
            {
                asyncOperation.allowSceneActivation = true;
            });
        }
    }
}
