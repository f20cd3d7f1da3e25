/*
 * After invokeTime seconds, eases this object to toMove with an exponential ease-out, either as a
 * world position or, for UI, as an anchored position, fading optional text to textcolor over the
 * same time.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Tweer : MonoBehaviour
{
    public bool UI;
    public float tweenTime = 1.0f;
    public Vector3 toMove;
    public float invokeTime;

    private Transform trans;
    private RectTransform recttrans;

    public Text messagetext;
    public Color textcolor;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("OnMove", invokeTime);
    }

    private void OnMove()
    {
        if (UI == false)
        {
            trans = GetComponent<Transform>();
            trans.DOMove(toMove, tweenTime).SetEase(Ease.OutExpo);
        }
        else
        {
            recttrans = GetComponent<RectTransform>();
            // DOAnchorPos takes a 2D position, so the z of toMove is dropped.
            recttrans.DOAnchorPos(toMove, tweenTime).SetEase(Ease.OutExpo);

            if(messagetext != null)
            {
                messagetext.DOColor(textcolor, tweenTime);
            }
        }
    }
}
