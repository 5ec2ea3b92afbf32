/*
 * Runs the shop screen as a scene singleton with three button grids: skins, melee power-ups and
 * range power-ups. Buy takes coins from ManagerPrefs only when the balance covers the price. The
 * UnEquip methods reset every button in one grid to its unequipped look. The Center methods scroll
 * to whichever button the matching btn*Active property holds, so that property must be set before
 * the call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarketManager : MonoBehaviour
{

	public UIGrid grdSkinsButtons;
	public UIGrid grdMeleePowerUps;
	public UIGrid grdRangePowerUps;
	/// <summary>
	/// Filled from the grid the first time the matching UnEquip method runs, then reused, so
	/// children added to a grid afterwards are not included.
	/// </summary>
	List<Transform> skinsButtons;
	List<Transform> meleeButtons;
	List<Transform> rangeButtons;

	GameObject _btnSkinActive;
	public GameObject btnSkinActive {
		get {
			return _btnSkinActive;
		}
		set {
			_btnSkinActive = value;
		}
	}

	GameObject _btnMeleeActive;
	public GameObject btnMeleeActive {
		get {
			return _btnMeleeActive;
		}
		set {
			_btnMeleeActive = value;
		}
	}

	GameObject _btnRangeActive;
	public GameObject btnRangeActive {
		get {
			return _btnRangeActive;
		}
		set {
			_btnRangeActive = value;
		}
	}

	static MarketManager _instance;

	/// <summary>
	/// Looked up with FindObjectOfType on first access and cached, so it is null if no
	/// MarketManager exists in the scene.
	/// </summary>
	public static MarketManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(MarketManager)) as MarketManager;
			}
			return _instance;
		}
	}

	/// <summary>
	/// A price equal to the balance is accepted: with 100 coins, Buy(100) leaves 0 and returns
	/// true, while Buy(150) changes nothing and returns false.
	/// </summary>
	public bool Buy (int amount) {
		if (ManagerPrefs.instance.myCoins >= amount) {
			ManagerPrefs.instance.myCoins -= amount;
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Each grid child needs "sprtButtonActive" and "sprtButtonEquip" children. Only shown active
	/// sprites are swapped for the equip sprite, and other buttons are left as they are.
	/// </summary>
	public void UnEquipAll() {
		if (skinsButtons == null) {
			skinsButtons = grdSkinsButtons.GetChildList();
		}
		foreach (Transform item in skinsButtons) {
			GameObject btnActive = item.FindChild ("sprtButtonActive").gameObject;
			if (btnActive.activeSelf) {
				btnActive.SetActive (false);
				item.FindChild ("sprtButtonEquip").gameObject.SetActive (true);
			} 
		}
	}

	public void UnEquipAllMelee() {
		if (meleeButtons == null) {
			meleeButtons = grdMeleePowerUps.GetChildList();
		}
		foreach (Transform item in meleeButtons) {
			GameObject btnActive = item.FindChild ("sprtButtonActive").gameObject;
			if (btnActive.activeSelf) {
				btnActive.SetActive (false);
				item.FindChild ("sprtButtonEquip").gameObject.SetActive (true);
			} 
		}
	}

	public void UnEquipAllRange() {
		if (rangeButtons == null) {
			rangeButtons = grdRangePowerUps.GetChildList();
		}
		foreach (Transform item in rangeButtons) {
			GameObject btnActive = item.FindChild ("sprtButtonActive").gameObject;
			if (btnActive.activeSelf) {
				btnActive.SetActive (false);
				item.FindChild ("sprtButtonEquip").gameObject.SetActive (true);
			} 
		}
	}

	public void CenterSkinsMarket  () {
		// FindInParents searches the button and its ancestors for the centering component that
		// scrolls the list.
		UICenterOnChild centerOnChild = NGUITools.FindInParents<UICenterOnChild> (btnSkinActive);

		centerOnChild.CenterOn (btnSkinActive.transform);
        
	}

	public void CenterMeleeMarket () {
        UICenterOnChild centerOnChild = NGUITools.FindInParents<UICenterOnChild> (btnMeleeActive);

		centerOnChild.CenterOn (btnMeleeActive.transform);
	}

	public void CenterRangeMarket () {
		UICenterOnChild centerOnChild = NGUITools.FindInParents<UICenterOnChild> (btnRangeActive);
		centerOnChild.CenterOn (btnRangeActive.transform);
	}

}
