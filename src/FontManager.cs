/*
 * Holds three fonts assigned in the inspector; Init does nothing.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
	public Font fontNumber;
	public Font fontNumberAnim;
	public Font fontTextAnim;

	public void Init()
	{

	}
}
