/*
 * Checks the menu shop lists for skins, melee powers and range powers. It covers prices, buy
 * buttons enabled only when the wallet covers the price, buying taking the coins, ownership and
 * the equipped choice saved in ObscuredPrefs, and the list centring on the new item. Part reaches
 * a named child of an item's button, and Centered reads which item a list is centred on.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ShopJobs : GameTest
{
	static GameObject Part(string button, string child) { return Find(button).transform.Find(child).gameObject; }
	static GameObject Centered(string list) { return Find(list + "Center").GetComponent<UICenterOnChild>().centeredObject; }

	[Fact]
	public void Skins_BuyTakesTheCoinsSavesAndEquipsAndTheHeroAndPigsWearIt()
	{
		// currentSkin is static, so it outlives Host.Reset. It is reset here so an earlier test's
		// choice doesn't carry over.
		PigSkin.currentSkin = PigSkin.skinsTypes.normal;
		Menu(() => PlayerPrefs.SetInt("Wallet", 120));
		Assert.Equal("B$ 100", Part("skin_sheep", "lblPrice").GetComponent<UILabel>().text);
		Assert.True(Part("skin_sheep", "sprtButtonBuy").GetComponent<UIButton>().isEnabled);
		Assert.False(Part("skin_ninja", "sprtButtonBuy").GetComponent<UIButton>().isEnabled);
		Assert.True(Part("skin_normal", "sprtButtonActive").activeSelf);

		// 120 coins cover the 100-coin sheep but not ninja. Buying leaves 20, saves ownership and
		// the equip, and turns normal's button into Equip.
		Click("skin_sheep", "ButtonBuyClick");
		Assert.Equal(20, ManagerPrefs.instance.myCoins);
		Assert.Equal("20", Text("lblMyCoins"));
		Assert.Equal((1, (int)PigSkin.skinsTypes.sheep), (ObscuredPrefs.GetInt("Skinsheep"), ObscuredPrefs.GetInt("currentSkin")));
		Assert.True(Part("skin_sheep", "sprtButtonActive").activeSelf);
		Assert.True(Part("skin_normal", "sprtButtonEquip").activeSelf);
		Assert.False(Part("skin_normal", "sprtButtonActive").activeSelf);
		Assert.Equal(Find("skin_sheep"), Centered("Skins"));
		// Clicking the disabled buy changes nothing: coins stay 20 and ninja stays unowned.
		Click("skin_ninja", "ButtonBuyClick");
		Assert.Equal(20, ManagerPrefs.instance.myCoins);
		Assert.Equal(0, ObscuredPrefs.GetInt("Skinninja"));

		Click("MenuGUI", "ButtonPlayClick");
		Until(() => Host.loadedScene == "juego");
		Wait(1);
		// The bought skin carries into the game for both the hero and the first live victima pig.
		Assert.Equal("OvejaNormal", Skin(Hero.instance));
		Assert.Equal("LoboStupid", Skin(PoolBoss.PoolItemInfoByName("victima")._spawnedClones[0]));
	}

	[Fact]
	public void MeleePowers_BuyAndEquipTheSawThenTheHelmetAgain()
	{
		Menu(() => PlayerPrefs.SetInt("Wallet", 150));
		Assert.Equal(Find("melee_Helmet"), Centered("Melee"));
		Assert.Equal("B$ 150", Part("melee_Saw", "lblPrice").GetComponent<UILabel>().text);
		// Exactly 150 covers the 150 saw and leaves 0. The saw is equipped and centred.
		Click("melee_Saw", "ButtonBuyClick");
		Assert.Equal(0, ManagerPrefs.instance.myCoins);
		Assert.Equal(1, ObscuredPrefs.GetInt("PowerSaw"));
		Assert.Equal(PowerUpsManager.MeleePower.Saw, PowerUpsManager.instance.currentMeleePower);
		Assert.Equal(Find("melee_Saw"), Centered("Melee"));
		Assert.True(Part("melee_Helmet", "sprtButtonEquip").activeSelf);
		// Equipping the helmet again saves it as currentMelee and gives the saw an Equip button.
		Click("melee_Helmet", "ButtonEquipClick");
		Assert.Equal((int)PowerUpsManager.MeleePower.Helmet, ObscuredPrefs.GetInt("currentMelee"));
		Assert.True(Part("melee_Saw", "sprtButtonEquip").activeSelf);
	}

	[Fact]
	public void RangePowers_BuyAndEquipFireThenBurpAgain()
	{
		// 149 is one short, so fire's button is disabled and a click buys nothing. Setting 150 in
		// memory then buys and equips it.
		Menu(() => PlayerPrefs.SetInt("Wallet", 149));
		Assert.False(Part("range_Fire", "sprtButtonBuy").GetComponent<UIButton>().isEnabled);
		Click("range_Fire", "ButtonBuyClick");
		Assert.Equal(0, ObscuredPrefs.GetInt("PowerRangeFire"));
		ManagerPrefs.instance.myCoins = 150;
		Click("range_Fire", "ButtonBuyClick");
		Assert.Equal(PowerUpsManager.RangePower.Fire, PowerUpsManager.instance.currentRangePower);
		Assert.Equal(Find("range_Fire"), Centered("Range"));
		Assert.True(Part("range_Burp", "sprtButtonEquip").activeSelf);
		Click("range_Burp", "ButtonEquipClick");
		Assert.Equal((int)PowerUpsManager.RangePower.Burp, ObscuredPrefs.GetInt("currentRange"));
	}
}
