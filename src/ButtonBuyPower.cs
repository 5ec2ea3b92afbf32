/*
 * Drives one shop entry for a melee power. On start it shows exactly one of three sprites (buy,
 * equip or active), chosen from a saved ownership flag and the power PowerUpsManager currently has
 * equipped. Its click handlers then move the entry from buy to equip to active. Ownership is
 * stored in ObscuredPrefs under "Power" plus the enum name, and only the value 1 counts as owned.
 * MarketManager handles the coin purchase and keeps a reference to the active button.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonBuyPower : MonoBehaviour {

	[Header("ButtonConfig")]
	[Range(0,1000)]
	public int cost;
	public PowerUpsManager.MeleePower myMeleePower;

	[Header("Labels")]
	public UILabel lblMyCoins;
	public UILabel lblPrice;

	[Header("Sprites")]
	public GameObject sprtButtonBuy;
	public GameObject sprtButtonEquip;
	public GameObject sprtButtonActive;

	public UIGrid grdButtons;

	UIButton btnMeleePower;

	void Start () {

		// Any value other than 1 falls to the buy branch, which shows the price.
		if (ObscuredPrefs.GetInt("Power" + myMeleePower.ToString()) == 1)
		{
			if (PowerUpsManager.instance.currentMeleePower != myMeleePower)
			{
				HideButtons();
				sprtButtonEquip.SetActive(true);
				btnMeleePower = sprtButtonEquip.GetComponent<UIButton>();
			}
			else if (PowerUpsManager.instance.currentMeleePower == myMeleePower)
			{
				// The equipped entry registers itself as MarketManager's active melee button and
				// calls CenterMeleeMarket before switching its sprite.
				MarketManager.instance.btnMeleeActive = gameObject;
				MarketManager.instance.CenterMeleeMarket();
				HideButtons();
				sprtButtonActive.SetActive(true);
			}
		}
		else
		{
			HideButtons();
			sprtButtonBuy.SetActive(true);
			lblPrice.text = "B$ " + cost.ToString();
			btnMeleePower = sprtButtonBuy.GetComponent<UIButton>();
			// Only a price above the coin count disables the button; cost 300 with exactly 300
			// coins stays enabled.
			if (cost > ManagerPrefs.instance.myCoins)
			{
				btnMeleePower.isEnabled = false;
			}
			else
			{
				btnMeleePower.isEnabled = true;
			}
		}
	}

	public void ButtonBuyClick()
	{
		if (MarketManager.instance.Buy(cost))
		{
			// The flag must be written before ButtonEquipClick runs, because that method checks
			// ownership again and would do nothing without it.
			ObscuredPrefs.SetInt("Power" + myMeleePower.ToString(), 1);
			ObscuredPrefs.Save();
			lblMyCoins.text = ManagerPrefs.instance.myCoins.ToString();
			sprtButtonBuy.SetActive(false);
			ButtonEquipClick();
		}
	}

	public void ButtonEquipClick()
	{
		if (ObscuredPrefs.GetInt("Power" + myMeleePower.ToString()) == 1)
		{
			UnEquipAll();
			// This is set before CenterButtonView, which only centers when the current power
			// equals this button's power.
			PowerUpsManager.instance.currentMeleePower = myMeleePower;
			CenterButtonView();
			MarketManager.instance.btnMeleeActive = gameObject;
			sprtButtonEquip.SetActive(false);
			sprtButtonActive.SetActive(true);
			sprtButtonActive.GetComponent<Animation>().Play("buy");
			
			
		}
	}

	private void HideButtons()
	{
		sprtButtonBuy.SetActive(false);
		sprtButtonEquip.SetActive(false);
		sprtButtonActive.SetActive(false);
	}

	public void UnEquipAll()
	{
		MarketManager.instance.UnEquipAllMelee();
	}

	void CenterButtonView()
	{
		if (PowerUpsManager.instance.currentMeleePower == myMeleePower)
		{
			Debug.Log("centr en este");
			UICenterOnChild cc = NGUITools.FindInParents<UICenterOnChild>(gameObject);
			cc.CenterOn(this.transform);
		}
	}

}
