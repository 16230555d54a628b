using System.Collections.Generic;
using System.Linq;
using jp.co.lanvivia.icloud;
using jp.co.lanvivia.bakabonq.save;
using jp.co.lanvivia.bakabonq.sns;
using jp.co.lanvivia.physics.data;
using jp.co.zenvelia.share;
using TwitterKit.Internal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The services around the play screen: reward videos, notifications, SNS and ads.</summary>
	public class ServiceTests : EngineTest
	{
		/// <summary>
		/// The Android activity as it appears in the recorded device calls, where it is the first
		/// argument of most bridge calls.
		/// </summary>
		private const string ACTIVITY = "com.unity3d.player.UnityPlayer.currentActivity";

		/// <summary>The question is cleared and the player taps on to the result.</summary>
		private static void ClearToResult(GameLayerScript _game)
		{
			// Clear, one frame for the clear to register, then a tap anywhere and two frames to
			// reach the result. Callers press the result buttons only after the state check that
			// follows.
			QuestionManagerScript.Instance.MainQuest.GameClear();
			Host.Step();
			Host.Tap(Vector2.zero);
			Host.Step(2);
			Assert.Equal(GameLayerScript.State.WAIT_RESULT_DIALOG, _game.CurrentState);
		}

		[Fact]
		public void HintVideoMarksTheHintWatchedAndOpensTheHintMovie()
		{
			ServiceScene.Boot();
			GameLayerScript game = ServiceScene.Game();
			// The question under play, found through the stage and item indices that loading the
			// play screen left in GameData.
			QuestionInformation question = GameData.CurrentStage.stage.questions[GameData.PlayMenuItemIdx];
			Host.Step();
			Assert.False(GameData.IsWatchHintMovie(question.questionUID));

			Screens.Press("HintButton");
			Screens.Press("HintWatchButton");
			// Three frames let the reward video finish and its callback mark the hint and start
			// the movie.
			Host.Step(3);

			Assert.True(GameData.IsWatchHintMovie(question.questionUID));
			// The call carries the activity and the question's hint movie ID in quotes.
			Assert.Contains("jp.co.lanvivia.youtube.YoutubeViewActivityBridge.ShowActivity(" + ACTIVITY + ", \"" + question.hintMovieID + "\")", Host.DeviceCalls);
		}

		[Fact]
		public void AHintMovieThatFailsToLoadEndsInError()
		{
			// A standalone manager with no boot. An unknown movie ID fails within two frames and
			// leaves a non-empty error code.
			HintMovieManagerScript movies = new GameObject("HintMovieManager").AddComponent<HintMovieManagerScript>();
			movies.StartMoveDownload("no_such_movie");
			Host.Step(2);

			Assert.Equal(HintMovieManagerScript.HINT_MOVE_STATE.ERROR, movies.GetState());
			Assert.NotEmpty(movies.ErrorCode);
		}

		[Fact]
		public void RecoverVideoRefillsStaminaAndSavesIt()
		{
			ServiceScene.Boot();
			GameLayerScript game = ServiceScene.Game();
			// Stamina drops from 50 to 20, so the refill is visible. Reloading system data from
			// the store afterwards proves the refill was saved and not only held in memory.
			SaveDataManaged.systemData.UseStamina(30);
			Host.Step();

			Screens.Press("RecoverButton");
			Screens.Press("RecoverWatchButton");
			Host.Step(3);

			Assert.Equal(GameData.DEFAULT_STAMINA, SaveDataManaged.systemData.stamina);
			SaveDataManaged.LoadSystemData();
			Assert.Equal(GameData.DEFAULT_STAMINA, SaveDataManaged.systemData.stamina);
		}

		[Fact]
		public void PausingBelowFullStaminaSchedulesTheFullNotificationAndResumingCancelsIt()
		{
			ServiceScene.Boot();
			// A bare layer object is added. With stamina still full, pausing registers no
			// notification.
			new GameObject("layer").AddComponent<LayerBaseScript>();
			Host.Step();
			Host.Pause(true);
			Assert.DoesNotContain(Host.DeviceCalls, c => c.Contains("RegisterLocalNotification"));
			Host.Pause(false);

			SaveDataManaged.systemData.UseStamina(3);
			Host.Step(2);
			int seconds = SaveDataManaged.recoverManager.GetFullRemainSec;
			// Three points are owed. The first is already counting down, so the total is two whole
			// periods plus what is left of the current one, which stays above 2 periods and at
			// most 3.
			Assert.InRange(seconds, 2 * GameData.ONE_RECOVER_STAMINA_SEC + 1, 3 * GameData.ONE_RECOVER_STAMINA_SEC);
			Host.Pause(true);
			// The registration carries those same seconds, two empty strings, the message and
			// notification ID 100.
			Assert.Equal(ACTIVITY + ".RegisterLocalNotification(" + seconds + ", \"\", \"\", \"描ける回数が回復しました\", 100)", Host.DeviceCalls.Last());

			Host.Pause(false);
			// Resuming cancels the notification by the same ID 100.
			Assert.Equal(ACTIVITY + ".UnregisterLocalNotification(100)", Host.DeviceCalls.Last());
		}

		[Fact]
		public void SharesPostTheTweetWithTheScreenshotReachTheDeviceAndTheFifthOpensTheSnsStage()
		{
			TwitterStandIn.Reset();
			ServiceScene.Boot();
			GameLayerScript game = ServiceScene.Game();
			ClearToResult(game);
			string text = game.CreateSNSMessage();
			int tweets = 0;
			SNSManager.Instance.EventTweetSuccess += () => tweets++;
			// The stage that the shipped composition unlocks on the SNS_5Posts condition.
			string snsStage = GameData.Composition.stageList.First(s => s.unlockCondition.extUnlockCondition != null
				&& s.unlockCondition.extUnlockCondition.condition == ExtUnlockCondition.Condition.SNS_5Posts).stage.displayedStageName;

			// Without a capture no tweet is posted (see the next test), so a screenshot is taken
			// first. Its file under persistentDataPath becomes the post's image URI.
			new GameObject("Capture").AddComponent<ScreenShotCapture>().Capture();
			Assert.True(Host.PressButton("TwitterButton"));
			Host.Step(2);
			Assert.Equal(1, tweets);
			// After the tweet the screen goes back to waiting on the result dialog.
			Assert.Equal(GameLayerScript.State.WAIT_RESULT_DIALOG, game.CurrentState);
			TwitterStandIn.Post post = Assert.Single(TwitterStandIn.Posts);
			Assert.Equal(text, post.Text);
			Assert.Equal("file://" + Application.persistentDataPath + "/screen_tmp.png", post.ImageUri);

			Assert.True(Host.PressButton("LineButton"));
			Assert.Equal(ACTIVITY + ".PostLine(\"" + text + "\")", Host.DeviceCalls.Last());
			Assert.True(Host.PressButton("MoreButton"));
			Assert.Equal("jp.co.zenvelia.share.DataShareManager.share(" + ACTIVITY + ", 1, \"" + text + "\", \"\")", Host.DeviceCalls.Last());
			// Shares so far are the tweet, the LINE button and the More button, which makes three.
			// This call is the fourth and leaves the stage shut; the next is the fifth and unlocks
			// it.
			game.OnPressLineButton();
			Assert.False(GameData.CheckUnlockQuestion(snsStage));
			game.OnPressMoreButton();
			Assert.True(GameData.CheckUnlockQuestion(snsStage));
		}

		[Fact]
		public void ATweetThatCannotGoOutCountsNoShareAndHandsTheResultBack()
		{
			TwitterStandIn.Reset();
			ServiceScene.Boot();
			GameLayerScript game = ServiceScene.Game();
			ClearToResult(game);

			// With no network, the press falls straight back to waiting on the result dialog.
			Host.InternetReachability = NetworkReachability.NotReachable;
			game.OnPressTwitterButton();
			Host.Step();
			Assert.Equal(GameLayerScript.State.WAIT_RESULT_DIALOG, game.CurrentState);

			Host.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			game.OnPressTwitterButton();
			// With a network but no capture, authorization succeeds after 59 frames and the screen
			// returns two frames later. Nothing is posted and no share is counted.
			Host.Step(59);
			Assert.Equal(GameLayerScript.State.SNS_OAUTH_SUCCESS, game.CurrentState);
			Host.Step(2);
			Assert.Equal(GameLayerScript.State.WAIT_RESULT_DIALOG, game.CurrentState);
			Assert.Empty(TwitterStandIn.Posts);
			Assert.Equal(0, GameData.SNSPostedNum);

			// Once a capture exists, the same press posts and counts one share.
			new GameObject("Capture").AddComponent<ScreenShotCapture>().Capture();
			game.OnPressTwitterButton();
			Host.Step();
			Assert.Single(TwitterStandIn.Posts);
			Assert.Equal(1, GameData.SNSPostedNum);
		}

		[Fact]
		public void ClosingTheResultShowsTheInterstitialAndItsCloseLeavesTheGame()
		{
			ServiceScene.Boot();
			GameLayerScript game = ServiceScene.Game();
			ClearToResult(game);

			Screens.Press("ResultCloseButton");
			// Closing the result shows the interstitial; its close leads to EXIT within 60 frames.
			// The curtain then brings in question select and hides the game layer.
			Assert.True(Host.StepUntil(() => game.CurrentState == GameLayerScript.State.EXIT, 60));
			Screens.CurtainIn();

			Assert.Equal(LayerManagerScript.MainLayer.QUESTION_SELECT, LayerManagerScript.Instance.ActiveLayer);
			Assert.False(game.gameObject.activeSelf);
		}

		[Fact]
		public void PlatformBridgesShareAPictureReadTheCloudPayloadAndOpenTheNoticeInTheWebView()
		{
			ServiceScene.Boot();
			DataShareManager.Instance.SharePictureFile("Look", "/sdcard/shot.png");
			Assert.Equal("jp.co.zenvelia.share.DataShareManager.share(" + ACTIVITY + ", 2, \"Look\", \"/sdcard/shot.png\")", Host.DeviceCalls.Last());

			List<iCloudUnityBridge.iCloudData> synced = null;
			iCloudUnityBridge.Instance.OnICWriteiCloudBeforeInitializeSync += _data => synced = _data;
			// Records in the payload are split by __<NL>__, and a key from its value by __<ND>__,
			// which gives the two pairs checked next.
			GameObject.Find("iCloudUnityBridge").SendMessage("SendMessage_OnICInitializeSync", "stamina__<ND>__12__<NL>__mute__<ND>__true");
			Assert.Equal(new[] { "stamina=12", "mute=true" }, synced.Select(d => d.Key + "=" + d.Value));

			// The notice popup prefab: the window, its close button and the web view.
			GameObject popup = new GameObject("CollaboPopupWindow");
			popup.SetActive(false);
			GameObject web = Scene.Child(popup, "WebView");
			UnityWebView view = web.AddComponent<UnityWebView>();
			view.url = string.Empty;
			ButtonScript close = Scene.Child(popup, "Close").AddComponent<ButtonScript>();
			close.m_ButtonLabel = ButtonScript.ButtonLabel.EVENT_CALLBACK_FUNC;
			CollaboPopupWindow window = popup.AddComponent<CollaboPopupWindow>();
			window.m_AnimController = popup.AddComponent<Animator>();
			window.m_CloseButton = close;
			window.m_WebView = view;
			Host.RegisterPrefab("UI/CollaboPopupWindow", popup);
			popup.SetActive(true);

			InfomationManagerScript notices = new GameObject("InfomationManager").AddComponent<InfomationManagerScript>();
			// Two notices with priorities 2 and 1. The one with priority 1 is the one expected to
			// load in the web view.
			notices.SetInfomationList((List<object>)MiniJSON.Json.Deserialize("[{\"priority\": 2, \"url\": \"https://b.example/\"}, {\"priority\": 1, \"url\": \"https://a.example/\"}]"));
			notices.InfomationNotificationPopup();
			Assert.Contains("jp.co.lanvivia.webviewplugin.WebViewPlugin.init(\"WebView\")", Host.DeviceCalls);
			Animator shown = Object.FindObjectOfType<CollaboPopupWindow>().m_AnimController;
			Host.Step(15);
			// After 15 frames the open animation is forced to its idle state, which is when the
			// web view loads the chosen notice.
			shown.Play("Open_Idle");
			Host.Step();
			Assert.Equal("jp.co.lanvivia.webviewplugin.WebViewPlugin.load(\"https://a.example/\")", Host.DeviceCalls.Last());
		}
	}
}
