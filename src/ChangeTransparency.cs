/*
 * Fades an Image or a Text to AlphaAmount with DOTween, then turns on Next so that several objects
 * fade in one after another. For images, inLoop fades back to zero and starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChangeTransparency : MonoBehaviour
{
    public float Duration;
    public float AlphaAmount;
    public bool isLast;
    public GameObject Next;
    public bool isText;
    public bool inLoop;

    void OnEnable()
    {
        if (!isText)
        {
            GetComponent<Image>().DOFade(AlphaAmount, Duration).OnComplete(() =>
            {
                if (!isLast)
                {
                    Next.SetActive(true);
                }
                if (inLoop)
                {
                    // Calling OnEnable again after fading to zero makes the fade repeat with no
                    // end until the object is disabled. The Text branch never loops.
                    GetComponent<Image>().DOFade(0, Duration).OnComplete(() =>
                    {
                        OnEnable();
                    });
                }
            });
        }
        else
        {
            GetComponent<Text>().DOFade(AlphaAmount, Duration).OnComplete(() =>
            {
                if (!isLast)
                {
                    Next.SetActive(true);
                }
            });
        }
    }
}
