/*
 * Tests of locked content groups and how they are unlocked. Header tabs pick which group's items
 * are listed. Tapping a locked item opens the IAP panel. A rewarded video that finishes unlocks
 * one item, and a store-approved purchase unlocks a whole group and saves it in PlayerPrefs. The
 * shop lists only the groups still locked. Advertisement.finishVideos and
 * UnityPurchasing.approvePurchases are switched on to let the ad or the purchase succeed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PurchaseTests : SceneTest {
	/// <summary>
	/// Read afresh on each access, because switching tabs replaces the listed items.
	/// </summary>
	GameObject[] colors { get { return Scene.Shown(s.m_Resources.m_ColorsContentPanel); } }

	/// <summary>
	/// An item counts as locked when its Toggle is not interactable.
	/// </summary>
	static bool Locked(GameObject pItem) { return !pItem.GetComponent<Toggle>().interactable; }

	/// <summary>
	/// Enters the work view, opens colors, taps the second header tab, the "Pastel" group, and
	/// returns its three items.
	/// </summary>
	GameObject[] PastelItems() {
		Create();
		Open(s.m_Menu.OnColorsClicked);
		Scene.Tap(Scene.Shown(s.m_Resources.m_ColorsHeadersPanel)[1]);
		Scene.Run(0.1f);
		return colors;
	}

	[Fact]
	public void EachGroupHasATabAndTheCheckedTabShowsItsOwnItems() {
		TALTADORResourceManager res = s.m_Resources;
		Assert.Equal(2, Scene.Shown(res.m_MaterialsHeadersPanel).Length);
		Assert.Equal(2, Scene.Shown(res.m_BrushesHeadersPanel).Length);
		GameObject[] tabs = Scene.Shown(res.m_ColorsHeadersPanel);
		Assert.Equal(new[] { "Earth", "Pastel" }, tabs.Select(t => t.transform.FindChild("Label").GetComponent<Text>().text));
		Assert.True(tabs[0].GetComponent<Toggle>().isOn);
		Create();
		Open(s.m_Menu.OnColorsClicked);
		Assert.All(colors, g => Assert.Same(s.m_Colors[0], g.GetComponent<TALTADORColorToggle>().m_Resource));

		Scene.Tap(tabs[1]);
		Scene.Run(0.1f);
		Assert.Equal(3, colors.Length);
		Assert.All(colors, g => Assert.Same(s.m_Colors[1], g.GetComponent<TALTADORColorToggle>().m_Resource));
		// RefreshList switches the listed group back to the first one without a tap.
		res.RefreshList(s.m_Colors[0]);
		Scene.Run(0.1f);
		Assert.All(colors, g => Assert.Same(s.m_Colors[0], g.GetComponent<TALTADORColorToggle>().m_Resource));
	}

	[Fact]
	public void LockedItemsOpenTheIAPPanelAndOnlyAFinishedVideoUnlocksOne() {
		GameObject[] items = PastelItems();
		// Every Pastel item is locked and has an active child image whose sprite is named "lock".
		Assert.All(items, g => Assert.True(Locked(g) && g.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf && t.GetComponent<Image>().sprite?.name == "lock")));
		Scene.Tap(items[0]);
		Assert.False(items[0].GetComponent<Toggle>().isOn);
		Assert.True(s.m_IAPPanel.gameObject.activeSelf);
		Assert.Equal("Pastel", s.m_IAPPanel.m_Title.text);

		// The first video unlocks nothing. Once videos finish, the id ending in _1 unlocks only
		// the middle item, giving {true, false, true}.
		s.m_Ads.ShowRewardedVideo("clay.colors.pastel_1");
		Assert.True(items.All(Locked));
		Advertisement.finishVideos = true;
		s.m_Ads.ShowRewardedVideo("clay.colors.pastel_1");
		Assert.Equal(new[] { true, false, true }, items.Select(Locked));
	}

	[Fact]
	public void ABuyIsDeclinedUnlessTheStoreApproves() {
		GameObject[] items = PastelItems();
		Scene.Tap(items[0]);
		// Buying without store approval leaves the group and all of its items locked.
		s.m_IAPPanel.OnBuyClicked();
		Scene.Run(0.1f);
		Assert.True(s.m_Colors[1].IsLocked && colors.All(Locked));

		UnityPurchasing.approvePurchases = true;
		Assert.Contains("PurchaseOneGroup Product=clay.colors.pastel", Logged(s.m_IAPPanel.OnBuyClicked));
		Scene.Run(0.1f);
		// After approval, the group's product id is saved with the value 99 and every item
		// unlocks. The brushes group stays locked because it is a separate product.
		Assert.Equal(99, PlayerPrefs.GetInt("clay.colors.pastel"));
		Assert.DoesNotContain(colors, Locked);
		Assert.True(s.m_Brushes[1].IsLocked);

		// BuyAllProducts unlocks the groups that are left.
		s.m_IAP.BuyAllProducts();
		Assert.False(s.m_Brushes[1].IsLocked || s.m_Materials[1].IsLocked);
	}

	[Fact]
	public void TheShopOffersLockedGroupsAndHidesBoughtOnes() {
		Open(s.m_Menu.OnOpenShop);
		GameObject[] offers = Scene.Shown(s.m_Shop.m_ContentPanel);
		// The shop offers three locked groups; after Pastel is bought and the shop reopened, two
		// remain.
		Assert.Equal(new[] { "Ornaments", "Glazes", "Pastel" }, offers.Select(g => g.GetComponent<ENKIAPPanel>().m_Title.text));
		Assert.Equal("PURCHASE ALL $4.99", s.m_Shop.m_PurchaseAllButton.text);

		UnityPurchasing.approvePurchases = true;
		offers[2].GetComponent<ENKIAPPanel>().OnBuyClicked();
		Open(s.m_Menu.OnCloseShop);
		Open(s.m_Menu.OnOpenShop);
		Assert.Equal(2, Scene.Shown(s.m_Shop.m_ContentPanel).Length);
	}
}
