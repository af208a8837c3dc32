/*
 * Shows the tutorial caption in a TextMesh, picking the line by system language with English as
 * the fallback. SetEnable toggles the object and refreshes the text only when it turns on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrainingTextController : MonoBehaviour
{
    public TextMesh textMesh;
    
    
    public void SetEnable(bool val)
    {
        gameObject.SetActive(val);
        
        if(val)
        {
            SetText();
        }
    }

    
    
    protected void SetText()
    {
        string text = "TIME  STOPS\nWHEN YOU  STOP";
        
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            text = "あなたがとまると\n時間もとまる";
        }
        else if(Application.systemLanguage == SystemLanguage.Korean)
        {
            text = "당신이 멈 추면\n시간도 멈춘다";
        }
        else if(Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
        {
            text = "当你停止=停止时间";
        }
        
        textMesh.text = text;
    }
}
