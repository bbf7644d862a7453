using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Theory]
        [InlineData("zh_CN.UTF-8", "LoadManager/LoadLab_CN", "SCENE_MODE_TWO_CN")]
        [InlineData("en_GB.UTF-8", "LoadManager/LoadLab_EN", "SCENE_MODE_TWO_EN")]
        public void LoadingScreenPicksTheLanguageThenOpensModeTwoAfterThreeSeconds(string lang, string label, string scene)
        {
            Start(lang);
            Assert.NotNull(Shown(label));
            Assert.Single(Host.Screen(), l => l.key.StartsWith("LoadManager/"));
            Host.Wait(2.9f);
            Assert.Equal("SCENE_LOAD", Player.SceneName);
            Host.Wait(0.2f);
            Assert.Equal(scene, Player.SceneName);
        }

        [Fact]
        public void ModeChoiceLoadsTheModeAndFitsTheScreen()
        {
            Start(width: 1080, height: 1920);
            Host.Scene("SCENE_MENU");
            Host.Wait(0.1f);
            Assert.Equal(0.85f, Ui("MainUI/ModeBG").localScale.y);
            Assert.Equal(0f, ((RectTransform)Ui("MainUI/TitleBG")).anchoredPosition.y);
            Click("ModeOneBtn");
            Assert.Equal("SCENE_MODE_ONE_EN", Player.SceneName);

            Start(width: 1080, height: 2160);
            Host.Scene("SCENE_MENU");
            Host.Wait(0.1f);
            Assert.Equal(1f, Ui("MainUI/ModeBG").localScale.y);
            Assert.Equal(20f, ((RectTransform)Ui("MainUI/TitleBG")).anchoredPosition.y);
            Click("ModeTwoBtn");
            Assert.Equal("SCENE_MODE_TWO_EN", Player.SceneName);
        }
    }
}
