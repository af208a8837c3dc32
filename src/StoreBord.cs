/*
 * Shows the purchase panel for a store item and routes its two buttons. Init finds the title,
 * description and price texts and the Buy and Return buttons under contents by child name, then
 * hides the panel. StartRun fills the panel from the product's store metadata, then locks game
 * input and hides the in-game UI while the panel is open. Return unlocks at once; Buy leaves
 * unlocking to the purchase's completion action.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StoreBord : MonoBehaviour {
	protected MainController _main;
	public GameObject contents;

	protected StoreType _type;
	protected Text _textTitle;
	protected Text _textDescript;
	protected Text _textPrice;

	protected void LockPermit(){
		_main.Input.InputPermit = false;
		_main.InGameUI.Hide ();
	}

	protected void UnlockPermit(){
		_main.Input.InputPermit = true;
		_main.InGameUI.StartRun (true);
	}

	public void Init(){
		_main = MainController.Instance;

		_textTitle = contents.transform.Find ("Text1").GetComponent<Text> ();
		_textDescript = contents.transform.Find ("Text2").GetComponent<Text> ();
		_textPrice = contents.transform.Find ("Buys").GetComponentInChildren<Text> ();
		contents.transform.Find ("Buys").GetComponentInChildren<Button> ().onClick.AddListener(ClickBuy);
		contents.transform.Find ("Returns").GetComponentInChildren<Button> ().onClick.AddListener(ClickReturn);

		Die ();
	}

	protected void Die(){
		contents.gameObject.SetActive (false);
	}

	public void StartRun(StoreType type){
		_type = type;
		Product product = _main.Buy.Purchaser.GetProduct (_type);

		// If the store is not ready or the product is unavailable, the failure dialog shows and
		// the method returns before input is locked.
		if (product == null || product.metadata == null || !product.availableToPurchase) {
			_main.Dialog.StartRun ("FAILED", null, true);
			return;
		}
		_main.PlayButtonSE ();
		LockPermit ();

		string title = string.Empty;
		switch (type) {
		case StoreType.BIG_COIN:
			title = "BIG COIN";
			break;
		}
		_textTitle.text = title;
		_textDescript.text = product.metadata.localizedDescription;
		_textPrice.text = product.metadata.localizedPriceString;
		contents.gameObject.SetActive (true);
	}

	protected void ClickBuy(){
		// Input stays locked after the panel closes, until Purchaser's EndWork runs this action.
		_main.Buy.Purchaser.BuyProductID (_type, () => {
			UnlockPermit ();
		});
		_main.PlayButtonSE ();
		Die ();
	}

	protected void ClickReturn(){
		UnlockPermit ();
		_main.PlayButtonSE ();
		Die ();
	}
}
