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

		// The shop list as the shop-list API answers it, and the descriptions of the detail API.
		private const string SHOP_LIST = @"{""shop_button_list"": [
			{""contents"": ""<d>Stage2"", ""is_gold_frame"": 0, ""label"": ""Stage2"", ""shop_item_id"": 1, ""shop_display_id"": 11, ""stage_label"": ""Stage2"", ""frame_rgb"": ""FF8000"", ""updated_at"": 100, ""shop_item_info"": null},
			{""contents"": ""<d>Stage3"", ""is_gold_frame"": 0, ""label"": ""Stage3"", ""shop_item_id"": 2, ""shop_display_id"": 12, ""stage_label"": ""Stage3"", ""frame_rgb"": ""00FF00"", ""updated_at"": 100, ""shop_item_info"": null},
			{""contents"": ""<d>Stage4"", ""is_gold_frame"": 1, ""label"": ""Stage4の20問"", ""shop_item_id"": 3, ""shop_display_id"": 13, ""stage_label"": ""Stage4"", ""frame_rgb"": ""0000FF"", ""updated_at"": 100,
				""shop_item_info"": {""sku"": ""jp.co.lanvivia.physics.stage4"", ""consume_type"": ""NonConsumable"", ""is_sale"": 0, ""price_for_sale"": ""0"", ""price"": ""120円"", ""apply_type"": [""UnlockStage""]}}]}";
		private const string SHOP_DETAIL = @"{""shop_button_description_list"": [
			{""shop_display_id"": 13, ""display_order"": 2, ""desctiption"": ""<d>新しい20問""},
			{""shop_display_id"": 13, ""display_order"": 1, ""desctiption"": ""<d>Stage4が遊べます""}]}";

		private static object Json(string _text)
		{
			return MiniJSON.Json.Deserialize(_text);
		}

		/// <summary>The shop layer opened, and the server's answers as they arrive (no server here).</summary>
		private ShopListScript OpenShop()
		{
			PurchaseManager.ResetPurchases();
			ServiceScene.Boot();
			new GameObject("NetworkManager").AddComponent<NetworkManagerScript>();
			ShopLayerScript layer = new GameObject("ShopLayer").AddComponent<ShopLayerScript>();
			layer.Initialize();
			Assert.Empty(Object.FindObjectsOfType<ShopButtonScript>());

			// The descriptions as an earlier visit saved them from the detail API.
			Dictionary<string, object> answer = (Dictionary<string, object>)Json(SHOP_LIST);
			DetailStringManager.SaveDetailStringData((List<object>)answer["shop_button_list"], (Dictionary<string, object>)Json(SHOP_DETAIL));
			layer.SendMessage("OnGetShopList", answer);
			return Object.FindObjectOfType<ShopListScript>();
		}

		/// <summary>The common dialog's text, then its OK pressed and its close played out.</summary>
		private static string CloseDialog()
		{
			CommonDialogScript dialog = Object.FindObjectOfType<CommonDialogScript>();
			string text = dialog.transform.Find("Text").GetComponent<Text>().text;
			dialog.OnClickButton("ok");
			Host.Step(15);
			dialog.GetComponent<Animator>().Play("Close_Idle");
			Host.Step(2);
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

			shop.OnClickPurchase();
			Assert.Equal(SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_shop_purchase_error), CloseDialog());
			Assert.False(GameData.CheckUnlockQuestion(PAID_STAGE));

			int open = SaveDataManaged.questionOpenData.Count(q => q.QuestionOpen());
			shop.OnClickRestore();
			Assert.Equal(open, SaveDataManaged.questionOpenData.Count(q => q.QuestionOpen()));

			PurchaseManager.MakePurchasable(SKU);
			shop.OnClickPurchase();
			Assert.Equal("Stage4の20問を購入しました", CloseDialog());
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
			Assert.False(window.transform.Find("Purchase").gameObject.activeSelf);
			Assert.True(window.transform.Find("Play").gameObject.activeSelf);
			GameData.Flush();
			SaveDataManaged.Load();
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
		}

		[Fact]
		public void AnItemBoughtBeforeIsRefusedAsOwnedAndRestoringAppliesIt()
		{
			ShopListScript shop = OpenShop();
			PurchaseManager.MarkOwned(SKU);

			shop.OnClickPurchase();
			Assert.Equal(SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_shop_registered_error), CloseDialog());
			Assert.False(GameData.CheckUnlockQuestion(PAID_STAGE));

			shop.OnClickRestore();
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
			Assert.True(GameData.RestoreFlag);
		}
	}
}
