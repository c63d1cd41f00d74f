/*
 * Shows the rate prompt only when the game is not yet rated, GameTimes is exactly 2, the Rate
 * cooldown is over and TJCfg.adOpen is set. Closing starts that cooldown, and confirming requests
 * a rating for the current channel and records HasRate.
 */
using UnityEngine;
using DG.Tweening;
using BelviNia.Rate;
public class RateManager : MonoBehaviour {

    public void ShowRate()
    {
        if (GameManager.instance.HasRate)
            return;

        if (GameManager.instance.GameTimes != 2)
            return;

        if (!Singleton<AdsTimeManager>.instance.CdOver("Rate",10))
            return;

        if (!TJCfg.adOpen)
        {
            return;
        }

        gameObject.SetActive(true);
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        GetComponent<CanvasGroup>().alpha = 0;
        Singleton<AdsTimeManager>.instance.SetTimer("Rate");
    }

    public void OnConfirmBtnClick()
    {
        // Enum.Parse throws if TJApp.channel is not a name in RateApp.Channel.
        TJSDKBase.Instance.RateGame((RateApp.Channel)System.Enum.Parse(typeof(RateApp.Channel), TJApp.channel));
        GameManager.instance.HasRate = true;
        gameObject.SetActive(false);
        GetComponent<CanvasGroup>().alpha = 0;
    }
}
