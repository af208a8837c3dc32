/*
 * Drives the animated on-screen pointer used for tutorial hints. Init must run first, because it
 * caches the RectTransform, both images and the resting anchored position that every animation is
 * measured from. Each Move method returns if its animation is already active, which is tracked in
 * `_moveType`. Otherwise it kills the running DOTween sequence and starts a new looping one. UP
 * and RIGHT first wait 0.3 s in a one-shot sequence whose OnComplete builds the loop. ChangeColor
 * sets the tint and alpha, and Hide stops the motion and makes both images invisible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ガイドの指示ポイント
/// </summary>

public class GuidPointController : MonoBehaviour
{
    public enum MoveType
    {
        /// <summary>
        /// First member, so it is the default value of `_moveType`; the first call to any Move
        /// method therefore always starts its animation.
        /// </summary>
        HIDE,
        
        UP,
        UP_DOWN,
        RIGHT,
    }
    
    
    protected MoveType _moveType;
    protected RectTransform _rectTrans;
    protected Image _image;
    /// <summary>
    /// Only this image's alpha is ever changed; its RGB stays as set on the object.
    /// </summary>
    protected Image _allow;
    protected Vector3 _defaultPos;
    
    /// <summary>
    /// Holds whichever sequence is current, including the 0.3 s delay sequence, so KillSeq can also
    /// cancel a pending start.
    /// </summary>
    protected Sequence _seq;
    
    
    public void Init()
    {
        _rectTrans = GetComponent<RectTransform>();

        _defaultPos = _rectTrans.anchoredPosition3D;
        _image = transform.Find("Point").GetComponent<Image>();
        _allow = transform.Find("Allow").GetComponent<Image>();
        
        // Starts invisible until a Move method makes it visible.
        ChangeColor(false, 0);
    }    
    
    
    
    /*==============================================
    
    Run
    
    ==============================================*/
    
    public void StartRun()
    {
        gameObject.SetActive(true);
    }
    
    
    
    /*==============================================
    
    Up
    
    ==============================================*/
    
    public void MoveUps()
    {
        // Repeated calls, such as State2 calling this every frame, would otherwise restart the
        // animation each frame.
        if(_moveType == MoveType.UP)
        {
            return;
        }
        
        _moveType = MoveType.UP;

        KillSeq();
        ChangeColor(false, 0);
        
        Sequence seq = DOTween.Sequence();
        // The loop begins only after the 0.3 s delay, so rapid hint changes kill the delay before
        // anything shows.
        seq.OnComplete(MoveUps2);
            
        seq.AppendInterval(0.3f);
        _seq = seq;
        _seq.Play();
    }
    
    /// <summary>
    /// One cycle lasts 1.2 s: the pointer jumps to y = −400 and becomes visible, slides to −50 over
    /// 0.6 s, goes invisible, then waits 0.6 s. The callback at the start of the sequence resets
    /// the position and alpha on every repeat.
    /// </summary>
    protected void MoveUps2()
    {
        Vector3 startPos = _defaultPos;
        startPos.y = -400;

        Vector3 endPos = _defaultPos;
        endPos.y = -50;
        _rectTrans.anchoredPosition3D = startPos;
        
        ChangeColor(false, 1);
        
        
        Sequence seq = DOTween.Sequence();
        // −1 loops without end; only KillSeq stops it.
        seq.SetLoops(-1);
        seq.AppendCallback(() =>
        {
            ChangeColor(false, 1);
            _rectTrans.anchoredPosition3D = startPos;                    
        });
        seq.Append(_rectTrans.DOAnchorPos3D(endPos, 0.6f).SetEase(Ease.InOutCubic));
        seq.AppendCallback(() =>
        {
            ChangeColor(false, 0);
        });
        seq.AppendInterval(0.6f);
        _seq = seq;
            
        _seq.Play();
    }
    
    
    /*==============================================
    
    UpDown
    
    ==============================================*/
    
    public void MoveUpDowns()
    {
        // Bounces in orange between y = −300 and −100 with 0.15 s legs, a 0.3 s cycle with no
        // fading. It starts at once with no delay, unlike UP and RIGHT.
        if(_moveType == MoveType.UP_DOWN)
        {
            return;
        }
        
        _moveType = MoveType.UP_DOWN;
        KillSeq();
        
        Vector3 startPos = _defaultPos;
        startPos.y = -300;
        
        Vector3 endPos = startPos;
        endPos.y = -100;
        
        _rectTrans.anchoredPosition3D = startPos;
        
        ChangeColor(true, 1);
        
        
        Sequence seq = DOTween.Sequence();
        seq.SetLoops(-1);
        seq.Append(_rectTrans.DOAnchorPos3D(endPos, 0.15f).SetEase(Ease.InOutSine));
        seq.Append(_rectTrans.DOAnchorPos3D(startPos, 0.15f).SetEase(Ease.InOutSine));
        _seq = seq;
        
        _seq.Play();
    }
    
    
    /*==============================================
    
    Right
    
    ==============================================*/
    
    public void MoveRights()
    {
        if(_moveType == MoveType.RIGHT)
        {
            return;
        }
        
        _moveType = MoveType.RIGHT;

        KillSeq();
        ChangeColor(true, 0);
        
        Sequence seq = DOTween.Sequence();
        seq.OnComplete(MoveRights2);
            
        seq.AppendInterval(0.3f);
        _seq = seq;
        _seq.Play();
    }
    
    /// <summary>
    /// Starts 400 units left of the resting x at y = 200 and sweeps right to the resting x in 0.6
    /// s, then stays hidden for 0.4 s, a 1.0 s cycle. It is shown in the orange tint.
    /// </summary>
    protected void MoveRights2()
    {
        Vector3 startPos = _defaultPos;
        startPos.y = 200;
        startPos.x -= 400;

        Vector3 endPos = startPos;
        endPos.x += 400;        
        
        _rectTrans.anchoredPosition3D = startPos;
        
        ChangeColor(true, 1);
        
        
        Sequence seq = DOTween.Sequence();
        seq.SetLoops(-1);
        seq.AppendCallback(() =>
        {
            ChangeColor(true, 1);
            _rectTrans.anchoredPosition3D = startPos;                    
        });
        seq.Append(_rectTrans.DOAnchorPos3D(endPos, 0.6f).SetEase(Ease.InOutCubic));
        seq.AppendCallback(() =>
        {
            ChangeColor(true, 0);
        });
        seq.AppendInterval(0.4f);
        _seq = seq;
            
        _seq.Play();
    }

    
    
    public void Hide()
    {
        // Setting HIDE lets any later Move call start its animation again.
        _moveType = MoveType.HIDE;
        KillSeq();
        ChangeColor(false, 0);
    }

    
    
    /*==============================================
    
    Utility
    
    ==============================================*/
    
    protected void ChangeColor(bool isHigh, float alpha)
    {
        // The normal tint is SKY and the highlighted one ORANGE, both read from MainController, so
        // that instance must exist by Init.
        Color imageColor = MainController.Instance.UIColor.SKY;
        Color allowColor = _allow.color;
        
        if(isHigh)
        {
            imageColor = MainController.Instance.UIColor.ORANGE;
        }
        
        imageColor.a = alpha;
        allowColor.a = alpha;
        
        
        _image.color = imageColor;
        _allow.color = allowColor;
    }
    

    protected void KillSeq()
    {
        if(_seq == null)
        {
            return;
        }
        
        _seq.Kill();
    }
}
