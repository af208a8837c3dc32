using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 距離ラインの表示
/// </summary>

public class YardLineController : MonoBehaviour
{
    protected MainController _main;
    
    protected TextMesh _text1;
    /// <summary>
    /// Example: after the start line, the next line sits 250 further on and shows 10, and the one
    /// after shows 20.
    /// </summary>
    protected float _targetZ;
    protected float _targetYard;
    /// <summary>
    /// False until the first, START line has been crossed.
    /// </summary>
    protected bool _isBegin;

    public Sprite spritePlus;
    public Sprite spriteAllow;
    protected SpriteRenderer _spriteIcon;
    
    
    /// <summary>
    /// While true, LateUpdate neither moves the line nor checks for crossing, so a line cannot
    /// trigger twice during its slide.
    /// </summary>
    protected bool _isAnimation;
    protected Sequence _seq;

    public void Init()
    {
        _main = MainController.Instance;
        
        _text1 = transform.Find("Text1").GetComponent<TextMesh>();

        _spriteIcon = transform.Find("SpriteIcon").GetComponent<SpriteRenderer>();
        
        
        Reset();
    }    
    
    
    
    public void Reset()
    {
        gameObject.SetActive(true);
        
        _isBegin = false;
        // The first line sits 25 past MaxGachaZ, or at the fixed z of 125 during training.
        _targetZ = _main.PlayerMaker.MaxGachaZ + 25;
        
        //ガイド中固定
        if(_main.IsTraining)
        {
            _targetZ = 125;
        }
        
        _targetYard = 0;
        
        
        _spriteIcon.sprite = spriteAllow;
        _text1.text = "START";
    }
    
    
    protected void SetPosition()
    {
        if(_seq != null)
        {
            _seq.Kill(false);
        }
        
        // Resets scale to one before the line reappears at its new distance.
        transform.localScale = Vector3.one;
        
        _targetZ += 250;
        _targetYard += 10;
        
        _spriteIcon.sprite = spritePlus;
        _text1.text = _targetYard.ToString();
    }
    
    
    /// <summary>
    /// スタービカから消えるアニメ
    /// </summary>
    public void HideAnimation(bool kill = false)
    {
        _isAnimation = true;
        
        if(_seq != null)
        {
            _seq.Kill(false);
        }
        
        Vector3 pos = transform.position;
        // Slides 40 units toward −x in world space over 0.12 s before the line is hidden or moved.
        pos.x -= 40;
        
        Sequence seq = DOTween.Sequence();
        seq.OnComplete(() => 
        {
            _isAnimation = false;
            
            if(kill)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // Moves the line ahead only after the slide, which is why LateUpdate stops
                // following the player meanwhile.
                SetPosition();
            }
        });
            
        seq.Append(transform.DOMove(pos, 0.12f).SetEase(Ease.InCubic));

        _seq = seq;
        _seq.Play();
    }

    
    void LateUpdate()
    {
        if(_isAnimation)
        {
            return;
        }
        
        Vector3 pos = _main.PlayerPos;
        pos.z = _targetZ;
        transform.position = pos;
        
        // A crossing is when the player's z passes the line's z.
        if(_main.PlayerPos.z > pos.z)
        {
            HideAnimation();
            _main.CameraShake(2);
            
            //音鳴らすよ
            _main.SoundMaker.PlaySE(_main.SoundMaker.seBonusLine, 0.2f, 1.3f, false);
            
            if(!_isBegin)
            {
                //スタート
                _isBegin = true;
                _main.BeginGame();
                // The first crossing scores nothing.
                return;
            }
            
            //得点加算
            _main.Score.AddScore(Mathf.RoundToInt(_targetYard), _main.UIColor.BLUE);
        }
    }
}
