/*
 * Looping tap-hint animation: the hand shrinks while the circle grows and fades over one second,
 * then all three reset and ShowAni calls itself again.
 */
using UnityEngine;
using DG.Tweening;
public class Point : MonoBehaviour {

    public GameObject hand;
    public GameObject circle;
    private void OnEnable()
    {
        
    }

    public void ShowAni()
    {
        hand.transform.DOScale(Vector3.one * 0.6f, 1f);
        circle.transform.DOScale(Vector3.one * 1.5f, 1f);
        // Restarting from the fade's completion keeps the loop going for as long as the object
        // lives.
        circle.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(()=> {
            hand.transform.localScale = Vector3.one;
            circle.transform.localScale = Vector3.one;
            circle.GetComponent<CanvasGroup>().alpha = 1;
            ShowAni();
        });
    }
}
