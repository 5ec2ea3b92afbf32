/*
 * Drives one shop entry for a range power, the same way as the melee button, but it stores
 * ownership under the separate prefix "PowerRange" plus the enum name, where 1 means owned. Start
 * shows one sprite: buy with the price, equip when the power is owned but not equipped, or active
 * when PowerUpsManager has it equipped. A successful purchase saves the flag, refreshes the coin
 * label and equips straight away.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ButtonBuyPowerRange : MonoBehaviour {

	[Header("ButtonConfig")]
	[Range(0,1000)]
	public int cost;
	public PowerUpsManager.RangePower myRangePower;

	[Header("Labels")]
	public UILabel lblMyCoins;
	public UILabel lblPrice;

	[Header("Sprites")]
	public GameObject sprtButtonBuy;
	public GameObject sprtButtonEquip;
	public GameObject sprtButtonActive;

	public UIGrid grdButtons;

	UIButton btnRangePower;

	void Start () {

		if (ObscuredPrefs.GetInt("PowerRange" + myRangePower.ToString()) == 1)
		{
			if (PowerUpsManager.instance.currentRangePower != myRangePower)
			{
				HideButtons();
				sprtButtonEquip.SetActive(true);
				btnRangePower = sprtButtonEquip.GetComponent<UIButton>();
			}
			else if (PowerUpsManager.instance.currentRangePower == myRangePower)
			{
				// The active range entry is registered with MarketManager, but unlike the melee
				// button no market centering is called here.
				MarketManager.instance.btnRangeActive = gameObject;
				HideButtons();
				sprtButtonActive.SetActive(true);
			}
		}
		else
		{
			HideButtons();
			sprtButtonBuy.SetActive(true);
			lblPrice.text = "B$ " + cost.ToString();
			btnRangePower = sprtButtonBuy.GetComponent<UIButton>();
			// Equal coins are enough; only a cost greater than myCoins greys the button out.
			if (cost > ManagerPrefs.instance.myCoins)
			{
				btnRangePower.isEnabled = false;
			}
			else
			{
				btnRangePower.isEnabled = true;
			}
		}
	}

	public void ButtonBuyClick()
	{
		if (MarketManager.instance.Buy(cost))
		{
			ObscuredPrefs.SetInt("PowerRange" + myRangePower.ToString(), 1);
			ObscuredPrefs.Save();
			lblMyCoins.text = ManagerPrefs.instance.myCoins.ToString();
			sprtButtonBuy.SetActive(false);
			// This relies on the flag saved just above, since ButtonEquipClick checks it before
			// equipping.
			ButtonEquipClick();
		}
	}

	public void ButtonEquipClick()
	{
		if (ObscuredPrefs.GetInt("PowerRange" + myRangePower.ToString()) == 1)
		{
			UnEquipAll();
			// This must come before CenterButtonView, whose check compares currentRangePower with
			// this button's power.
			PowerUpsManager.instance.currentRangePower = myRangePower;
			CenterButtonView();
			MarketManager.instance.btnRangeActive = gameObject;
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
		MarketManager.instance.UnEquipAllRange();
	}

	void CenterButtonView()
	{
		if (PowerUpsManager.instance.currentRangePower == myRangePower)
		{
			UICenterOnChild cc = NGUITools.FindInParents<UICenterOnChild>(gameObject);
			cc.CenterOn(this.transform);
		}
	}

}
