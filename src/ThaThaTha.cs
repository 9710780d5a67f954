/*
 * Plays a pop-in animation. It scales the object up to full size with the chosen ease, then shakes
 * Title and turns on Next, so several objects can play the animation in sequence.
 */
using UnityEngine;
using DG.Tweening;

public class ThaThaTha : MonoBehaviour
{
    public Ease EaseType;
    public float Duration = 0.5f;
    public bool IsLast;
    public GameObject Next;
    public Transform Title;

    void OnEnable()
    {
        transform.DOScale(Vector3.one, Duration).SetEase(EaseType).OnComplete(()=> 
        {
            // The shake runs for 1 s with strength 10 and vibrato 10, whatever Duration is.
            Title.DOShakePosition(1, 10, 10, 90);
            if (!IsLast)
            {
                Next.SetActive(true);
            }
        });
    }
}
