/*
 * Shows and hides the platform's native activity spinner, applying the Android style chosen in the
 * inspector once on Awake.
 */
using System.Collections;
using UnityEngine;

public class IndicatorController : MonoBehaviour
{
	[SerializeField]
	private AndroidActivityIndicatorStyle _androidStyle;

	void Awake()
	{
		Handheld.SetActivityIndicatorStyle(_androidStyle);
	}

	public void Show()
	{
		StartCoroutine(this.StartActivityIndicator());
	}

	private IEnumerator StartActivityIndicator()
	{
		Handheld.StartActivityIndicator();
		yield return new WaitForSeconds(0);
	}

	public void Hide()
	{
		Handheld.StopActivityIndicator();
	}
}
