/*
 * Animates a hint hand from a shape to its matching hole, then asks Game for the next hint and
 * destroys itself, so hints repeat while motion is paused.
 */
using UnityEngine;
using DG.Tweening;

public class Guide : MonoBehaviour
{
    public GameObject hand;
    public GameObject circle;
    private void OnEnable()
    {
        // Fixes the guide at child index 4 of its parent, which sets its draw order.
        gameObject.transform.SetSiblingIndex(4);
    }
    public void ShowAni(GameObject ori, GameObject end)
    {
        hand.transform.localScale = Vector3.one;
        circle.transform.localScale = Vector3.one;
        hand.transform.DOScale(Vector3.one * 0.8f, 0.5f);
        circle.transform.DOScale(Vector3.one * 1.2f, 0.5f).OnComplete(() =>
        {
            // After the opening pulse, moves over 2 seconds to the hole's local position.
            transform.DOLocalMove(end.transform.localPosition, 2).OnComplete(() =>
            {
                hand.transform.DOScale(Vector3.one, 0.5f);
                circle.GetComponent<CanvasGroup>().DOFade(0, 1);
                circle.transform.DOScale(Vector3.one * 10, 1).OnComplete(() =>
                {
                    // GetHintPos returns at once if play has resumed, which ends the loop.
                    UISingleton<Game>.instance.GetHintPos();
                    Destroy(gameObject);
                });
            });

        });


    }
}
