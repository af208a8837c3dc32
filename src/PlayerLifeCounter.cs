/*
 * Shows a count on a TextMesh. A negative count blanks the text, a count of 1 tints the sprite red
 * and any other count tints it black.
 */
using UnityEngine;

/// <summary>
/// 3Dプレイヤーの残り人数をカウントする
/// </summary>
public class PlayerLifeCounter : MonoBehaviour {

    public TextMesh textMesh;
    public SpriteRenderer sprite;


    /// <summary>
    /// 表示する数値をセット
    /// </summary>
    /// <param name="count"></param>
    public void SetText( int count ) {

        // For a negative count the sprite keeps whatever colour it had before.
        if( count < 0 ) {
            textMesh.text = string.Empty;
        }
        else {

            if( count == 1 ) {
                sprite.color = MainController.Instance.UIColor.RED;
            }
            else {
                sprite.color = MainController.Instance.UIColor.BLACK;
            }

            textMesh.text = count.ToString();
        }
    }
}
