/*
 * Sometimes shows the share photo on the result board, cropped to a square.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultPicController : MonoBehaviour
{
    protected MainController _main;
    protected Image _img;

    public void Init()
    {
        _main = MainController.Instance;
        _img = transform.Find("ImgTex").GetComponent<Image>();
    }

    public void SetTexture()
    {
        // Without a new best, the photo is shown only when Random.Range(0, 3) returns 0, a
        // one-in-three chance.
        if(!_main.Score.IsNewBest && Random.Range(0, 3) != 0)
        {
            gameObject.SetActive(false);
            return;
        }

        if(_main.SnsManager.Texture == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        Texture2D texture = _main.SnsManager.Texture;

        // Crops a square 98% of the texture width, inset 1% from the bottom-left. A width of 1000
        // gives x = y = 10 and a 980 by 980 rect. The height is taken from the width.
        int texSize = Mathf.RoundToInt(texture.width * 0.98f);
        int width = texSize;
        int height = texSize;
        int x = Mathf.RoundToInt(texture.width * 0.01f);
        int y = x;

        _img.sprite = Sprite.Create(texture, new Rect(x, y, width, height), Vector2.zero);
    }
}
