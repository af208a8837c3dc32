/*
 * One badge per item type, showing its icon and a count, which slides in from the right.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResultTextController : MonoBehaviour
{
    protected MainController _main;

    protected ItemType _itemType;
    protected RectTransform _rectTrans;
    protected Text _textCount;
    protected int _count;

    protected Sequence _seq;

    protected bool _isShow;

    public ItemType Type
    {
        get { return _itemType; }
    }

    public bool IsShow
    {
        get { return _isShow; }
    }

    public void Init(ItemType itemType)
    {
        _main = MainController.Instance;
        _itemType = itemType;

        _rectTrans = GetComponent<RectTransform>();
        Image img = transform.Find("Img").GetComponent<Image>();
        img.sprite = _main.ItemManager.GetItemIcon(_itemType);
        _textCount = transform.Find("Number").GetComponent<Text>();

        Die();
    }

    /// <summary>
    /// Resets the count to zero so that the next Show displays 1.
    /// </summary>
    public void Die()
    {
        KillSeq();

        _isShow = false;
        _count = 0;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops any running slide, applies the caller's anchors, resets the scale, raises the count,
    /// then starts 500 units to the right of pos and slides there in 0.1 s with OutCubic.
    /// </summary>
    public void Show(Vector2 anchorMin, Vector2 anchorMax, Vector3 pos)
    {
        KillSeq();

        _isShow = true;

        gameObject.SetActive(true);

        _rectTrans.anchorMin = anchorMin;
        _rectTrans.anchorMax = anchorMax;

        _rectTrans.localScale = Vector3.one;

        CountNumber();

        Vector3 hidePos = pos;
        hidePos.x += 500;
        _rectTrans.anchoredPosition3D = hidePos;

        Sequence s = DOTween.Sequence();
        s.Append(_rectTrans.DOAnchorPos3D(pos, 0.1f).SetEase(Ease.OutCubic));
        _seq = s;
        _seq.Play();
    }

    /// <summary>
    /// Each call adds one to the count and updates the text; ResultTextMaker calls it for every
    /// repeat of the item.
    /// </summary>
    public void CountNumber()
    {
        _count++;
        _textCount.text = _count.ToString();
    }

    protected void KillSeq()
    {
        if (_seq != null)
        {
            _seq.Kill(false);
        }
    }
}
