/*
 * On Awake, hides the ImgIcon child and shows ImgIcon2 instead.
 */
using UnityEngine;

public class ShareButtonController : MonoBehaviour
{
	void Awake()
	{
		var icon = transform.Find("ImgIcon").gameObject;
		var icon2 = transform.Find("ImgIcon2").gameObject;
		icon.SetActive(false);
		icon2.SetActive(true);
	}
}
