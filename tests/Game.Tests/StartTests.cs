/*
 * Covers startup. The loading screen shows one label matching the system language, then opens the
 * matching second-mode scene after three seconds. The mode menu scales its layout to the screen
 * ratio before loading the chosen mode.
 */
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
            // The loading scene is still active at 2.9 s and has switched by 3.1 s.
            Host.Wait(2.9f);
            Assert.Equal("SCENE_LOAD", Player.SceneName);
            Host.Wait(0.2f);
            Assert.Equal(scene, Player.SceneName);
        }

        [Theory]
        [InlineData(1920, 0.85f, 0f, "ModeOneBtn", "SCENE_MODE_ONE_EN")]
        [InlineData(2160, 1f, 20f, "ModeTwoBtn", "SCENE_MODE_TWO_EN")]
        public void ModeChoiceLoadsTheModeAndFitsTheScreen(int height, float modeHeight, float titleY, string button, string scene)
        {
            // Width 1080 with height 1920 or 2160 gives ratios of 177 and 200. These pick a ModeBG
            // y scale of 0.85 or 1 and a title y of 0 or 20.
            Start(width: 1080, height: height);
            Host.Scene("SCENE_MENU");
            Host.Wait(0.1f);
            Assert.Equal(modeHeight, Ui("MainUI/ModeBG").localScale.y);
            Assert.Equal(titleY, ((RectTransform)Ui("MainUI/TitleBG")).anchoredPosition.y);
            Click(button);
            Assert.Equal(scene, Player.SceneName);
        }
    }
}
