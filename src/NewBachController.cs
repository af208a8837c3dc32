/*
 * Stores a NewBachType value and switches its own GameObject active or inactive.
 */
using UnityEngine;

public class NewBachController : MonoBehaviour
{
	protected NewBachType _type;

	public NewBachType BachType {
		get { return _type; }
		set { _type = value; }
	}

	public void SetActives(bool val)
	{
		gameObject.SetActive(val);
	}
}
