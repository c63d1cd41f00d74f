/*
 * Shows and hides the play-time reminder that GameManager raises every ten minutes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Hint : MonoBehaviour {

    public Text tip;

    public void ShowHint()
    {
        Debug.Log(GameManager.instance.HintTime);
        gameObject.SetActive(true);
        // HintTime times 10 gives the minutes shown, so the second reminder reads 20.
        tip.text = "已经游玩了" + GameManager.instance.HintTime * 10 + "分钟了，\n要注意保护宝宝的眼睛哦！";
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        transform.SetAsLastSibling();
    }

    public void Close()
    {
        // Restarting StartTime and clearing isHintShowing lets GameManager count another ten
        // minutes.
        GameManager.instance.StartTime = System.DateTime.Now;
        GetComponent<CanvasGroup>().alpha = 0;
        GameManager.instance.isHintShowing = false;
        transform.SetAsFirstSibling();
    }
}
