/*
 * Unlock prompt gated by a multiplication question. The player types a two-digit answer: a correct
 * one starts an in-app purchase, and three wrong ones bring a new question. A successful purchase
 * sets UnlockLevel and NoAD and runs the callback stored by ShowPay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pay : MonoBehaviour
{
    public Text answer;
    public Text question;

    int a;
    int b;

    public int failTimes;

    System.Action callback;
    public void ShowPay(System.Action act = null)
    {
        gameObject.SetActive(true);
        answer.text= "";
        question.text = "";
        GetRandomQuestion();
        if (act != null)
        {
            // A null act keeps whatever callback was stored before.
            callback = act;
        }
    }

    public void GetRandomQuestion()
    {
        failTimes = 0;
        // Random.Range with ints excludes the upper bound, so a and b are 4 to 9 and the product
        // is 16 to 81. The product always has two digits, which is why InputNum checks at length
        // 2.
        a = Random.Range(4, 10);
        b = Random.Range(4, 10);
        question.text = a.ToString() + " X " + b.ToString() + " =";
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void InputNum(int num)
    {
        answer.text += num.ToString();
        if(answer.text.Length == 2)
        {
            // For example, 7 X 8 needs the digits 5 then 6.
            if (answer.text.ToInt() == a * b)
            {
                TJIap.Param param = new TJIap.Param();
                param.product.price = 18f;
                param.product.name = "关卡全解锁";
                param.product.description = "关卡全解锁";
                // The purchase result arrives through these two event callbacks, and the panel
                // closes right after the request.
                param.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () => OnPayResult(true));
                param.cbi.Add(VELMENEX.DevKit.EventType.不发奖励, () => OnPayResult(false));
                TJIap.Purchase(param);
                Close();
            }
            else
            {
                // Six yoyo loops of 0.15 seconds flash the answer red for 0.9 seconds before it is
                // cleared. failTimes resets whenever a new question is drawn.
                answer.DOColor(Color.red, 0.15f).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
                 {
                     answer.text = "";
                     failTimes++;
                     if (failTimes == 3)
                         GetRandomQuestion();
                 });
            }
        }
    }
    public void OnPayResult(bool result)
    {
        if (result)
        {
            GameManager.instance.UnlockLevel = true;
            GameManager.instance.NoAD = true;
            TJSDKBase.Instance.ShowToast("购买成功");
            if (callback != null)
            {
                Debug.Log("执行回调----------------");
                callback();
            }
           
        }
            

        else
        {
            TJSDKBase.Instance.ShowToast("购买失败");
        }
    }
}
