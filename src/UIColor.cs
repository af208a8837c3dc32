/*
 * Holds the UI palette as public opaque colors. Other classes read them through MainController,
 * for example BLACK and ORANGE.
 */
using UnityEngine;

/// <summary>
/// UIで使う色
/// </summary>
public class UIColor : MonoBehaviour
{
	public Color BLACK = new Color(0.2f, 0.2f, 0.2f, 1f);
	public Color BLUE = new Color(0.2f, 0.4f, 1f, 1f);
	public Color ORANGE = new Color(1f, 0.55f, 0.1f, 1f);
	public Color RED = new Color(1f, 0.2f, 0.2f, 1f);
	public Color SKY = new Color(0.35f, 0.8f, 1f, 1f);
}
