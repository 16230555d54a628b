using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.physics.newui.shop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Scene;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	public class ShopTests : EngineTest
	{
		private const string SKU = "jp.co.lanvivia.physics.stage4";
		private const string PAID_STAGE = "Stage4";

		/// <summary>The shop layer opened; its list and descriptions come from the server at the root (its stand-in unless given).</summary>
		private ShopListScript OpenShop(string _serverRoot = null)
		{
			PurchaseManager.ResetPurchases();
			ServiceScene.Boot();
			NetworkManagerScript network = Player.Boot.Network();
			if (_serverRoot != null) network.Set("m_ApiRoot", _serverRoot);
			ShopLayerScript layer = new GameObject("ShopLayer").AddComponent<ShopLayerScript>();
			layer.Initialize();
			Assert.Empty(Object.FindObjectsOfType<ShopButtonScript>());
			Assert.True(network.IsConnecting);

			// The list's answer, then the details' one.
			Host.Step(2);
			Assert.False(network.IsConnecting);
			Assert.False(InputManagerScript.Instance.IsInvalidMode);
			return Object.FindObjectOfType<ShopListScript>();
		}

		/// <summary>The common dialog's text, then its OK pressed and its close played out.</summary>
		private static string CloseDialog()
		{
			CommonDialogScript dialog = Object.FindObjectOfType<CommonDialogScript>();
			string text = dialog.transform.Find("Text").GetComponent<Text>().text;
			Screens.Press("OK");
			Host.Step(15);
			Assert.Null(Object.FindObjectOfType<CommonDialogScript>());
			return text;
		}

		[Fact]
		public void ShopBuildsFromTheListAndAPaidPurchaseUnlocksItsStage()
		{
			ShopListScript shop = OpenShop();
			ShopDetailListScript rows = Object.FindObjectOfType<ShopDetailListScript>();
			Host.Step(3);

			Assert.Equal(new[] { "Stage2", "Stage3", "Stage4" }, shop.transform.Find("Content").GetComponentsInChildren<ShopButtonScript>().Select(b => b.GetShopData.StageLabel));
			ShopDetailWindowScript window = Object.FindObjectOfType<ShopDetailWindowScript>();
			Assert.Equal("Stage4の20問", window.transform.Find("Title").GetComponent<Text>().text);
			Assert.Equal("120円", window.transform.Find("Price").GetComponent<Text>().text);
			Assert.True(window.transform.Find("Purchase").gameObject.activeSelf);
			Assert.Equal(new[] { "Stage4が遊べます", "新しい20問" }, rows.GetComponentsInChildren<Text>().Select(t => t.text));

			Screens.Press("Purchase");
			Assert.Equal(SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_shop_purchase_error), CloseDialog());
			Assert.False(GameData.CheckUnlockQuestion(PAID_STAGE));

			int open = SaveDataManaged.questionOpenData.Count(q => q.QuestionOpen());
			Screens.Press("Restore");
			Assert.Equal(open, SaveDataManaged.questionOpenData.Count(q => q.QuestionOpen()));

			PurchaseManager.MakePurchasable(SKU);
			Screens.Press("Purchase");
			Assert.Equal("Stage4の20問を購入しました", CloseDialog());
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
			Assert.False(window.transform.Find("Purchase").gameObject.activeSelf);
			Assert.True(window.transform.Find("Play").gameObject.activeSelf);
			GameData.Flush();
			SaveDataManaged.Load();
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
		}

		[Fact]
		public void AnUnreachableServerLeavesTheShopEmpty()
		{
			OpenShop("file:///no-such-server/");

			Assert.Empty(Object.FindObjectsOfType<ShopButtonScript>());
			Assert.Contains(Host.Log, l => l.StartsWith("Warning") && l.Contains("no-such-server/shop_list"));
			Screens.NoErrors();
		}

		[Fact]
		public void AnItemBoughtBeforeIsRefusedAsOwnedAndRestoringAppliesIt()
		{
			ShopListScript shop = OpenShop();
			PurchaseManager.MarkOwned(SKU);

			Screens.Press("Purchase");
			Assert.Equal(SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_shop_registered_error), CloseDialog());
			Assert.False(GameData.CheckUnlockQuestion(PAID_STAGE));

			Screens.Press("Restore");
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
			Assert.True(GameData.RestoreFlag);
		}
	}
}
