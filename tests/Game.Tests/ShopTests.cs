using System;
using System.Collections.Generic;
using System.IO;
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
		/// <summary>
		/// The store item of the paid stage that PAID_STAGE names.
		/// </summary>
		private const string SKU = "jp.co.lanvivia.physics.stage4";
		private const string PAID_STAGE = "Stage4";

		/// <summary>The shop layer opened; its list and descriptions come from the server at the root (its stand-in unless given).</summary>
		private ShopListScript OpenShop(string _serverRoot = null)
		{
			// Purchase state is static and would otherwise carry over from an earlier test.
			PurchaseManager.ResetPurchases();
			ServiceScene.Boot();
			NetworkManagerScript network = Player.Boot.Network();
			// The network manager's private m_ApiRoot is overwritten, so the answers are read from
			// the given root.
			if (_serverRoot != null) network.Set("m_ApiRoot", _serverRoot);
			ShopLayerScript layer = new GameObject("ShopLayer").AddComponent<ShopLayerScript>();
			layer.Initialize();
			// Before any frame runs, no buttons exist and a request is in flight.
			Assert.Empty(Object.FindObjectsOfType<ShopButtonScript>());
			Assert.True(network.IsConnecting);

			// The list's answer, then the details' one.
			Host.Step(2);
			Assert.False(network.IsConnecting);
			// Once both answers are in, the input block set during the request is lifted.
			Assert.False(InputManagerScript.Instance.IsInvalidMode);
			return Object.FindObjectOfType<ShopListScript>();
		}

		/// <summary>The common dialog's text, then its OK pressed and its close played out.</summary>
		private static string CloseDialog()
		{
			CommonDialogScript dialog = Object.FindObjectOfType<CommonDialogScript>();
			string text = dialog.transform.Find("Text").GetComponent<Text>().text;
			Screens.Press("OK");
			// Fifteen frames play out the dialog's close, after which it must be gone.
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

			// One button per listed stage, in list order.
			Assert.Equal(new[] { "Stage2", "Stage3", "Stage4" }, shop.transform.Find("Content").GetComponentsInChildren<ShopButtonScript>().Select(b => b.GetShopData.StageLabel));
			ShopDetailWindowScript window = Object.FindObjectOfType<ShopDetailWindowScript>();
			Assert.Equal("Stage4の20問", window.transform.Find("Title").GetComponent<Text>().text);
			Assert.Equal("120円", window.transform.Find("Price").GetComponent<Text>().text);
			Assert.True(window.transform.Find("Purchase").gameObject.activeSelf);
			Assert.Equal(new[] { "Stage4が遊べます", "新しい20問" }, rows.GetComponentsInChildren<Text>().Select(t => t.text));

			// With nothing made purchasable, the purchase fails with the shop's error text and the
			// stage stays locked.
			Screens.Press("Purchase");
			Assert.Equal(SystemLanguageManager.GetText(SystemLanguageManager.TextIndex.uil_shop_purchase_error), CloseDialog());
			Assert.False(GameData.CheckUnlockQuestion(PAID_STAGE));

			int open = SaveDataManaged.questionOpenData.Count(q => q.QuestionOpen());
			// Restoring with nothing owned opens no question.
			Screens.Press("Restore");
			Assert.Equal(open, SaveDataManaged.questionOpenData.Count(q => q.QuestionOpen()));

			PurchaseManager.MakePurchasable(SKU);
			Screens.Press("Purchase");
			Assert.Equal("Stage4の20問を購入しました", CloseDialog());
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
			// A bought stage swaps the Purchase button for Play. The flush and reload that follow
			// show the unlock was saved.
			Assert.False(window.transform.Find("Purchase").gameObject.activeSelf);
			Assert.True(window.transform.Find("Play").gameObject.activeSelf);
			GameData.Flush();
			SaveDataManaged.Load();
			Assert.True(GameData.CheckUnlockQuestion(PAID_STAGE));
		}

		/// <summary>The server's stand-in copied into the save folder, with one text of an answer replaced; its root.</summary>
		private string Server(string _answer, string _from, string _to)
		{
			string root = Path.Combine(SaveFolder, "server");
			Directory.CreateDirectory(root);
			foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "..", "stubs", "Server")))
			{
				if (!File.Exists(Path.Combine(root, Path.GetFileName(file)))) File.Copy(file, Path.Combine(root, Path.GetFileName(file)));
			}
			string path = Path.Combine(root, _answer);
			// The text to replace must be present, so an outdated stub fails here rather than
			// passing unchanged.
			Assert.Contains(_from, File.ReadAllText(path));
			File.WriteAllText(path, File.ReadAllText(path).Replace(_from, _to));
			// The trailing slash matters because answer names such as shop_list are appended to
			// the root.
			return "file://" + root + "/";
		}

		[Fact]
		public void ATagInsideATextStaysInTheTextAfterItsHeader()
		{
			Server("shop_list", "\"<d>Stage4\"", "\"<d><b>Stage4</b>\"");
			ShopListScript shop = OpenShop(Server("shop_detail", "<d>Stage4が遊べます", "<d>Stage4が<b>遊べます</b>"));
			Host.Step(3);

			// The list label keeps the inner tag once its <d> header is removed.
			Assert.Equal("<b>Stage4</b>", shop.transform.Find("Content").GetComponentsInChildren<ShopButtonScript>().Last().transform.Find("Text").GetComponent<Text>().text);
			Assert.Equal(new[] { "Stage4が<b>遊べます</b>", "新しい20問" }, Object.FindObjectOfType<ShopDetailListScript>().GetComponentsInChildren<Text>().Select(t => t.text));
			// The same split done directly: "<d>" is the description's header and the inner <b>
			// tag stays in the main text. The "desctiption" key is spelled as the parser reads it.
			QuestionSelectShopData data = new QuestionSelectShopData(MiniJSON.Json.Deserialize("{\"contents\": \"<d>Stage4\", \"is_gold_frame\": 0, \"label\": \"Stage4\", \"shop_item_id\": 3, \"shop_display_id\": 13, "
				+ "\"stage_label\": \"Stage4\", \"frame_rgb\": \"0000FF\", \"shop_item_info\": null, \"description_list\": [{\"display_order\": 1, \"desctiption\": \"<d>Stage4が<b>遊べます</b>\"}]}"));
			Assert.Equal("<d>", data.GetDescriptionHeader(0));
			Assert.Equal("Stage4が<b>遊べます</b>", data.GetDescriptionMainText(0));
			Screens.NoErrors();
		}

		[Fact]
		public void AnImageWhoseDownloadFailsStaysHidden()
		{
			// The Stage2 label becomes an image header with a URL that cannot be fetched, so its
			// button keeps no sprite.
			OpenShop(Server("shop_list", "<d>Stage2", "<u>file:///no-such-server/stage2.png"));
			Host.Step(2);
			Assert.Null(Object.FindObjectsOfType<ShopButtonScript>().Single(b => b.GetShopData.StageLabel == "Stage2").transform.Find("Image").GetComponent<Image>().sprite);

			// A detail row of an image from its URL.
			GameObject row = new GameObject("ImageRow");
			Image image = Child(row, "Image").AddComponent<Image>();
			// The image starts inactive and must stay inactive with no sprite after the failed
			// download.
			image.gameObject.SetActive(false);
			ListItemImageFromWWW item = row.AddComponent<ListItemImageFromWWW>().Set("m_Image", image);
			item.StartCoroutine(item.Create("file:///no-such-server/banner.png"));
			Host.Step(2);
			Assert.False(image.gameObject.activeSelf);
			Assert.Null(image.sprite);
			Screens.NoErrors();
		}

		[Fact]
		public void HidingTheConnectionViewLiftsNoInputBlockItDidNotAdd()
		{
			ServiceScene.Boot();
			NetworkManagerScript network = Player.Boot.Network();
			// A purchase waits for its answer.
			InputManagerScript.Instance.ChangeInvalidMode(true);

			// The block was set by a pending purchase, not by the connection view, so hiding the
			// view must leave it in place.
			network.HideConnectAll();
			Assert.True(InputManagerScript.Instance.IsInvalidMode);
		}

		[Fact]
		public void AnUnreachableServerLeavesTheShopEmpty()
		{
			OpenShop("file:///no-such-server/");

			Assert.Empty(Object.FindObjectsOfType<ShopButtonScript>());
			// An unreachable server logs a warning naming the list request, builds no buttons and
			// logs no error.
			Assert.Contains(Host.Log, l => l.StartsWith("Warning") && l.Contains("no-such-server/shop_list"));
			Screens.NoErrors();
		}

		[Fact]
		public void AnItemBoughtBeforeIsRefusedAsOwnedAndRestoringAppliesIt()
		{
			ShopListScript shop = OpenShop();
			// Owned beforehand: buying is refused with the registered-item text, and only Restore
			// applies the unlock and sets RestoreFlag.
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
