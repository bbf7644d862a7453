/*
 * Checks behaviour that both game modes share by driving the host: ad calls that the engine prints
 * as "[android]" lines, the zoom and rock effects on buttons, and how panel positions and scales
 * follow the screen size. Each test starts on mode two's menu through the GameTest helpers, and
 * reaches mode one either with Host.Scene or through mode two's start button.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BothModesTests : GameTest
    {
        /// <summary>Waits, without a tap, for the run to end on the over panel.</summary>
        void UntilOver()
        {
            // Waits at most 1 + 60 × 0.25 + 0.5 = 16.5 seconds: one second first, then
            // quarter-second polls until the retry button shows, then half a second more for the
            // panel to settle.
            Host.Wait(1);
            for (int i = 0; i < 60 && Shown("OverPanel/RetryBtn") == null; i++) Host.Wait(0.25f);
            Host.Wait(0.5f);
        }

        [Fact]
        public void BannerFollowsTheScreensAndTheInterstitialWaitsFiftySeconds()
        {
            ModeTwoMenu();
            Assert.Contains("[android] internalShowAdmob", Printed());
            Click("MainPanel/ModeBtn");
            UntilOver();
            var printed = Printed();
            Assert.Contains("[android] internalHideAdmob", printed);
            Assert.Contains("[android] interShowInterstitial", printed);

            // This retry comes soon after the first interstitial, so the second run's end brings
            // the banner back but shows no interstitial.
            Click("RetryBtn");
            UntilOver();
            printed = Printed();
            Assert.Contains("[android] internalShowAdmob", printed);
            Assert.DoesNotContain("interShowInterstitial", printed);

            // After this 45-second wait and the third run, another interstitial is expected, in
            // line with the fifty seconds in the test's name.
            Host.Wait(45);
            Click("RetryBtn");
            UntilOver();
            Assert.Contains("[android] interShowInterstitial", Printed());

            Host.Scene("SCENE_MODE_ONE_EN");
            Host.Wait(0.5f);
            Printed();
            Click("MainPanel/StoreBtn");
            Assert.Contains("[android] internalHideAdmob", Printed());
        }

        [Fact]
        public void ButtonEffectsZoomAndRock()
        {
            ModeTwoMenu();
            // With zero coins, clicking Item1 below brings up the video panel whose Yes button is
            // checked.
            PlayerPrefs.SetInt("COIN", 0);
            Click("MainPanel/StoreBtn");
            Host.Wait(0.5f);
            var add = Ui("StorePanel/MoneyPanel/AddBtn");
            Click("StorePanel/MoneyPanel/AddBtn");
            // The scale is read straight after the click, while the effect is running; 0.8 s later
            // it is back at exactly 1, as the rotation below is back at 0.
            Assert.True(add.localScale.x > 1);
            Host.Wait(0.8f);
            Assert.Equal(1f, add.localScale.x);

            Click("Item1");
            Host.Wait(0.5f);
            var yes = Ui("VideoPanel/YesBtn");
            Click("VideoPanel/YesBtn");
            Assert.NotEqual(0f, yes.localRotation.eulerAngles.z);
            Host.Wait(0.8f);
            Assert.Equal(0f, yes.localRotation.eulerAngles.z);
        }

        [Fact]
        public void TallScreensMoveTheStoresParts()
        {
            ModeTwoMenu(1080, 2300);
            Click("MainPanel/StoreBtn");
            Assert.Equal(-120f, ((RectTransform)Ui("StorePanel/TitleLab")).anchoredPosition.y);
            Assert.Equal(190f, ((RectTransform)Ui("StorePanel/BackBtn")).anchoredPosition.y);

            Host.Scene("SCENE_MODE_ONE_EN");
            Host.Wait(0.5f);
            Click("MainPanel/StoreBtn");
            Host.Wait(0.3f);
            Assert.Equal(-120f, ((RectTransform)Ui("StorePanel/TitleText")).anchoredPosition.y);
            Assert.Equal(-80f, ((RectTransform)Ui("StorePanel/MoneyPanel")).anchoredPosition.y);
            Assert.Equal(120f, ((RectTransform)Ui("StorePanel/BackBtn")).anchoredPosition.y);
        }

        [Fact]
        public void AFourByThreeScreenShowsModeOnesRevivePanelSmaller()
        {
            // 1440 × 1920 is a 3:4 screen; three centre jumps of two points each reach 6 before
            // Jump(3) overshoots, which brings up the revive panel at scale 0.8.
            ModeOneInPlay(1440, 1920);
            for (int i = 0; i < 3; i++) Jump();
            Jump(3);
            Assert.Equal(0.8f, Ui("RevivePanel").localScale.x);
        }

        [Theory]
        [InlineData(1920, 108f, 90f)]
        [InlineData(2160, 160f, 160f)]
        public void OverPanelButtonsFollowTheScreenSize(int height, float retry, float menu)
        {
            // Jump(3) from the first platform misses at score 0, so the over panel comes up; at
            // height 1920 the buttons sit at 108 and 90, and at 2160 both sit at 160.
            ModeOneInPlay(1080, height);
            Jump(3);
            Host.Wait(0.6f);
            Assert.Equal(retry, ((RectTransform)Ui("OverPanel/RetryBtn")).anchoredPosition.y);
            Assert.Equal(menu, ((RectTransform)Ui("OverPanel/MenuBtn")).anchoredPosition.y);
        }
    }
}
