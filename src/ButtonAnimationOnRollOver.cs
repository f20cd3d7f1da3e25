/*
 * Fills an Image from empty to full over 0.2 s when the pointer enters and drains it back when the
 * pointer leaves, using DOTween with an OutCubic ease; Start empties it first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonAnimationOnRollOver : UnityEngine.EventSystems.UIBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Image FillImage;

    protected override void Start()
    {
        base.Start();
        FillImage.fillAmount = 0.0f;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        FillImage.DOFillAmount(1.0f, 0.2f).SetEase(Ease.OutCubic).Play();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FillImage.DOFillAmount(0f, 0.2f).SetEase(Ease.OutCubic).Play();
    }
}
