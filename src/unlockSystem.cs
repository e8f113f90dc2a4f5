/*
 * Drives one character entry in the selection panel. On enable it looks up the price by priceId,
 * shows the lock button with that price unless the PlayerPrefs key uniqueName is 1, and refreshes
 * the coin label. Pressing the lock spends the coins and stores the unlock when the balance covers
 * the price. SelectBtn stores the chosen id, tells GameManager, and switches back to the main play
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class unlockSystem : MonoBehaviour {

	public int priceId;
	int price;
	public string uniqueName;
	public GameObject selectBtn;
	public GameObject lockedBtn;
	public Text priceText;

	void OnEnable(){
		// The price must be set before checkLock writes it to the label.
		assignPrcies ();
		checkLock ();

        GamePlayUi.instance.coinsText.text = DataManager.instance.Coins.ToString();

    }
	//assigning price
	void assignPrcies(){
		price = GameManager.instance.charPrices [priceId];
	}
	//cheking the charcter buy or locked
	public void checkLock(){
		if (PlayerPrefs.GetInt (uniqueName) == 1) {
			lockedBtn.SetActive (false);
		} else {
			lockedBtn.SetActive (true);
			priceText.text = price.ToString ();
		}
	}

	
	//works when player have enough coins to unlock char
	public void lockedPressed(){
		// An exact balance is enough: 100 coins buy a price of 100 and leave 0.
		if (DataManager.instance.Coins >= price) {
			DataManager.instance.Coins = DataManager.instance.Coins - price;			
			PlayerPrefs.SetInt (uniqueName, 1);			
			lockedBtn.SetActive (false);

            GamePlayUi.instance.coinsText.text = DataManager.instance.Coins.ToString();
        }
		else {
			print("price not enough");
		}
	}

	//selct char btn
	public void SelectBtn(int id){
        DataManager.instance.playerId = id;

        GameManager.instance.characterSelected(id);
		GamePlayUi.instance.charSelectionPanel.SetActive (false);
		GamePlayUi.instance.mainPlayScreen.SetActive (true);
	}
}
