/*
 * Drives one shop button for a single pig skin in one of three states: buy, equip or active.
 * Ownership is an ObscuredPrefs flag keyed by "Skin" plus the enum name. The equipped skin lives
 * in PigSkin.currentSkin and the "currentSkin" key. Start picks the state. Buying goes through
 * MarketManager.Buy and then equips at once, and equipping has MarketManager clear the other
 * buttons before marking this one active.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonSkin : MonoBehaviour {
	[Range(0,1000)]
	[Header("ButtonConfig")]
	public int cost;
	public PigSkin.skinsTypes mySkin;
	[Header("Labels")]
	public UILabel lblMyCoins;
	public UILabel lblPrice;
	public UILabel lblAction;
	[Header("Sprites")]
	public GameObject sprtButtonBuy;
	public GameObject sprtButtonEquip;
	public GameObject sprtButtonActive;

	public UIGrid grdButtons;

	public UISprite sprtPrice;
	UIButton btnSkin;

	void Start(){
		if (ObscuredPrefs.GetInt ("Skin" + mySkin.ToString()) == 1) {
			if (PigSkin.currentSkin != mySkin) {
				HideButtons ();
				sprtButtonEquip.SetActive (true);
				btnSkin = sprtButtonEquip.GetComponent<UIButton>();
			} else if(PigSkin.currentSkin == mySkin){
				MarketManager.instance.btnSkinActive = gameObject;
				HideButtons ();
				sprtButtonActive.SetActive (true);
			}
		} else {
			HideButtons ();
			sprtButtonBuy.SetActive (true);
			lblPrice.text = "B$ " + cost.ToString ();
			btnSkin = sprtButtonBuy.GetComponent<UIButton>();
			// Affordability is judged against the coins held at Start; for example, a cost of 300
			// with 250 coins disables the button.
			if (cost > ManagerPrefs.instance.myCoins) {
				btnSkin.isEnabled = false;
			} else {
				btnSkin.isEnabled = true;
			}
		}
	}
	public void ButtonBuyClick() {
		if (MarketManager.instance.Buy (cost)) {
            // The ownership flag must be written before ButtonEquipClick runs, because that method
            // only equips owned skins.
            ObscuredPrefs.SetInt("Skin" + mySkin.ToString(), 1);
            ObscuredPrefs.Save();
            lblMyCoins.text = ManagerPrefs.instance.myCoins.ToString ();
			sprtButtonBuy.SetActive (false);
			ButtonEquipClick ();
		}
	}
	public void ButtonEquipClick() {
		if (ObscuredPrefs.GetInt ("Skin" + mySkin.ToString()) == 1) {
			UnEquipAll ();
			PigSkin.currentSkin = mySkin;
			ObscuredPrefs.SetInt("currentSkin", (int)mySkin);
            ObscuredPrefs.Save();
            CenterButtonView ();
			MarketManager.instance.btnSkinActive = gameObject;
			sprtButtonEquip.SetActive (false);
			sprtButtonActive.SetActive (true);
			sprtButtonActive.GetComponent<Animation> ().Play ("buy");
		}
	}
	void HideButtons()
	{
		sprtButtonBuy.SetActive (false);
		sprtButtonEquip.SetActive (false);
		sprtButtonActive.SetActive (false);
	}
	public void UnEquipAll() {
		MarketManager.instance.UnEquipAll ();
	}
	/// <summary>
	/// Centers the parent scroller on this button only when it holds the equipped skin.
	/// </summary>
	void CenterButtonView()
	{
		if (PigSkin.currentSkin == mySkin) {
			UICenterOnChild child = NGUITools.FindInParents<UICenterOnChild> (gameObject);
			child.CenterOn (transform);
		}
	}
}
