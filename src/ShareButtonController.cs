using UnityEngine;

/// <summary>
/// Swaps the share icon for its alternate at startup.
/// </summary>
public class ShareButtonController : MonoBehaviour
{
	void Awake()
	{
		var obj1 = transform.Find("ImgIcon").gameObject;
		var obj2 = transform.Find("ImgIcon2").gameObject;
		obj1.SetActive(false);
		obj2.SetActive(true);
	}
}
