/*
 * Drives the options screen through its buttons. The sound toggle flips mute and swaps the on/off
 * labels. Each web link is expected to reach the host as one OpenURL call, and the mail button as
 * a single feedback call carrying the support address and the app version. The saved mute is read
 * back after a restart.
 */
using System.Linq;
using jp.co.lanvivia.bakabonq.save;
using UnityEngine;
using Xunit;
using MainLayer = LayerManagerScript.MainLayer;

namespace Game.Tests
{
	public class OptionTests : EngineTest
	{
		[Fact]
		public void SoundFlipsAndIsSavedLinksOpenAndTheMailGoesThroughSNSManager()
		{
			Screens.Booted();
			LayerManagerScript layers = Player.Boot.BuildMainScene();
			Host.Step(10);
			Screens.Press("Menu");
			Screens.CurtainIn();
			// Once the curtain has closed, the active main layer script is the option layer, so
			// this cast only holds after CurtainIn has run.
			OptionLayerScript option = (OptionLayerScript)layers.MainLayerScript;
			Transform button = option.transform.Find("SoundButton");
			Assert.True(button.Find("OnLabel").gameObject.activeSelf);
			Assert.False(button.Find("OffLabel").gameObject.activeSelf);

			Screens.Press("SoundButton");
			Assert.True(SoundManagerScript.Instance.Mute);
			Assert.False(button.Find("OnLabel").gameObject.activeSelf);
			Assert.True(button.Find("OffThumb").gameObject.activeSelf);

			foreach (string link in new[] { "OfficialHomePage", "Twitter", "Lanvivia", "DalreNix", "Mail" }) Screens.Press(link);
			Host.Step(3);
			// Only the four web links produce OpenURL calls, in press order. Mail is left out
			// because it goes through SendFeedBack instead.
			Assert.Equal(new[] { OptionLayerScript.URL_OFFCIAL, OptionLayerScript.URL_TWITTER, OptionLayerScript.URL_LANVIVIA, OptionLayerScript.URL_D_TECHNO }.Select(u => "Application.OpenURL(\"" + u + "\")"),
				Host.DeviceCalls.Where(c => c.StartsWith("Application.OpenURL")));
			string mail = Host.DeviceCalls.Single(c => c.Contains("SendFeedBack"));
			Assert.StartsWith("com.example.requestreviewdialog.RequestReview.SendFeedBack(", mail);
			Assert.Contains("support@contact.example", mail);
			Assert.Contains("App Version : " + jp.co.zenvelia.multibuilder.BuildInformation.APP_VERSION, mail);

			// Sound back on plays the current stage's menu music; off again.
			Screens.Press("SoundButton");
			// Turning sound back on clears mute in the in-memory system data at once.
			Assert.False(SaveDataManaged.systemData.mute);
			Assert.True(SoundManagerScript.Instance.m_BGMSource.isPlaying);
			Assert.Equal("bgm_menu1", SoundManagerScript.Instance.m_BGMSource.clip.name);
			Screens.Press("SoundButton");
			Assert.False(SoundManagerScript.Instance.m_BGMSource.isPlaying);

			// Leaving the screen flushes the mute; after a restart it is still on.
			Screens.Press("Back");
			Screens.CurtainIn();
			Assert.Equal(MainLayer.QUESTION_SELECT, layers.ActiveLayer);
			Screens.NoErrors();
			// Restart drops in-memory state, so LoadSystemData has to read the flushed value back.
			// Mute is true because the last press turned sound off again.
			Restart();
			SaveDataManaged.LoadSystemData();
			Assert.True(SaveDataManaged.systemData.mute);
		}
	}
}
