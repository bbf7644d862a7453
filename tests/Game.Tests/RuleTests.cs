/*
 * Checks the rules behind scoring, records, coins, the screen-size ratio, store prices, revive
 * offers and reward parsing for both modes. Some tests call the data helpers directly. Others
 * reach a rule through the interface by clicking and waiting, then read saved preferences to
 * confirm the effect.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RuleTests : GameTest
    {
        [Fact]
        public void RecordKeepsTheHigherScoreAndCoinsAddUpBothWays()
        {
            Start();
            // updateRecord returns the higher of the stored record and the new score: 5 stays
            // above 3, and 9 replaces 5.
            Assert.Equal(5, GameData.updateRecord(5));
            Assert.Equal(5, GameData.updateRecord(3));
            Assert.Equal(9, GameData.updateRecord(9));
            // Coin changes add to the saved total, so +30 then -12 leaves 18.
            GameData.updateCoins(30);
            GameData.updateCoins(-12);
            Assert.Equal(18, GameData.readCoins());
            GameData.Score = 0;
            // Starting from zero, the two calls together add 3.
            GameData.updateScore(true);
            GameData.updateScore(false);
            Assert.Equal(3, GameData.Score);
        }

        /// <summary>
        /// The value is height over width times 100 with the fraction dropped: 1920/1080 is 1.777…,
        /// so 177, 1920/1440 gives 133, and 2160/1080 gives exactly 200.
        /// </summary>
        [Theory]
        [InlineData(1080, 1920, 177)]
        [InlineData(1440, 1920, 133)]
        [InlineData(1080, 2160, 200)]
        public void ScreenSizeIsHeightOverWidthTimesAHundredTruncated(int width, int height, int size)
        {
            Start(width: width, height: height);
            Assert.Equal(size, GameData.GetScreenSize());
        }

        [Fact]
        public void ModeOneBottleCostsItsPriceOrOpensTheGetMoneyPanel()
        {
            Start();
            Host.Scene("SCENE_MODE_ONE_EN");
            Host.Wait(0.5f);
            // 599 is one coin short of Item4's price of 600, so the get-money panel opens instead
            // of the buy confirmation.
            PlayerPrefs.SetInt(GameData.COINS, 599);
            Click("MainPanel/StoreBtn");
            Host.Wait(0.5f);
            Click("Item4");
            Assert.NotNull(Shown("GetMoneyPanel/CancelBtn"));
            Assert.Null(Shown("StorePanel/SureToBuyImg/BuyBtn"));
            Click("CancelBtn");
            // After one more coin the confirmation shows, and declining it buys nothing and leaves
            // the 600 coins.
            GameData.updateCoins(1);
            Click("Item4");
            Host.Wait(0.4f);
            Assert.NotNull(Shown("StorePanel/SureToBuyImg/BuyBtn"));
            Click("StorePanel/SureToBuyImg/NoBtn");
            Host.Wait(0.4f);
            Assert.Null(Shown("StorePanel/SureToBuyImg/BuyBtn"));
            Assert.Equal(0, PlayerPrefs.GetInt("Item4"));
            Assert.Equal(600, GameData.readCoins());
        }

        [Fact]
        public void ModeTwoCharacterCostsItsPriceOrOpensTheVideoOffer()
        {
            ModeTwoMenu();
            // One coin below the shown price of 300 opens the video offer and keeps ITEM3 at 0.
            PlayerPrefs.SetInt("COIN", 299);
            Click("MainPanel/StoreBtn");
            Host.Wait(0.5f);
            Assert.Equal("300", Shown("StorePanel/ScrollView/Viewport/Content/Item3/PriceBG/PriceText"));
            Click("Item3");
            Host.Wait(0.5f);
            Assert.NotNull(Shown("VideoPanel/NoBtn"));
            Assert.Equal(0, PlayerPrefs.GetInt("ITEM3"));
            Click("VideoPanel/NoBtn");
            Host.Wait(0.2f);
            // At exactly 300 the purchase goes through and spends every coin. ITEM3 becomes 1
            // while ITEM0 stays 2, so buying does not equip.
            PlayerPrefs.SetInt("COIN", 300);
            Click("Item3");
            Assert.Equal(1, PlayerPrefs.GetInt("ITEM3"));
            Assert.Equal(0, PlayerPrefs.GetInt("COIN"));
            Assert.Equal(2, PlayerPrefs.GetInt("ITEM0"));
            Assert.NotNull(Shown("StorePanel/ScrollView/Viewport/Content/Item3/EquipBG/Text"));
        }

        [Fact]
        public void ModeOneOffersNoReviveBelowFive()
        {
            ModeOneInPlay();
            // The jump calls end the run at a score of 4, under five, which goes straight to the
            // over panel with no revive offer.
            Jump();
            Jump();
            Jump(3);
            Assert.Equal(4, GameData.Score);
            Assert.Null(Shown("RevivePanel/ReviveBtn"));
            Assert.NotNull(Shown("OverPanel/RetryBtn"));
        }

        [Fact]
        public void ModeTwoOffersTheReviveOnlyOnceARun()
        {
            ModeTwoMenu();
            Click("MainPanel/ModeBtn");
            Assert.Equal(7, PlayModeTwo(7));
            UntilTheRunEnds(900);
            Host.Wait(1);
            Click("CtnBtn");
            Host.Reward("1");
            Host.Wait(3.5f);
            Assert.Equal(MODE_TWO.GameState.State.Play, MODE_TWO.GameState.state);
            // After one revive, a second fall in the same run offers no revive and shows the over
            // panel.
            UntilTheRunEnds(900);
            Host.Wait(1.5f);
            Assert.Null(Shown("RevivePanel/ReviveBG/CtnBtn"));
            Assert.NotNull(Shown("OverPanel/RetryBtn"));
        }

        [Fact]
        public void ModeTwoReviveOfferRunsOutAfterFiveSecondsOrOnX()
        {
            ModeTwoMenu();
            Click("MainPanel/ModeBtn");
            Assert.Equal(7, PlayModeTwo(7));
            UntilTheRunEnds(900);
            // Five seconds in, the offer is still shown, and by 6.5 s it has timed out to the over
            // panel.
            Host.Wait(5);
            Assert.NotNull(Shown("RevivePanel/ReviveBG/XBtn"));
            Host.Wait(1.5f);
            Assert.Null(Shown("RevivePanel/ReviveBG/XBtn"));
            Assert.NotNull(Shown("OverPanel/RetryBtn"));

            Click("RetryBtn");
            Host.Wait(0.5f);
            Assert.Equal(7, PlayModeTwo(7));
            UntilTheRunEnds(900);
            Host.Wait(1);
            // Retrying starts a fresh run, and that run's offer can also be dismissed at once with
            // X.
            Click("RevivePanel/ReviveBG/XBtn");
            Host.Wait(1);
            Assert.NotNull(Shown("OverPanel/RetryBtn"));
        }

        [Fact]
        public void ARewardThatIsNotAWholeNumberGrantsNothing()
        {
            ModeOneInPlay();
            Jump(3);
            Click("OverPanel/VideoBtn");
            // 1.5 is not a whole number, so no coins are added.
            Host.Reward("1.5");
            Assert.Equal(0, GameData.readCoins());

            Host.Scene("SCENE_MODE_TWO_EN");
            Host.Wait(0.5f);
            Click("MainPanel/StoreBtn");
            Host.Wait(0.5f);
            Click("StorePanel/MoneyPanel/AddBtn");
            // The second mode rejects a non-numeric reward too, leaving COIN at 0 and printing the
            // expected log line.
            Host.Reward("ten");
            Host.Wait(1);
            Assert.Equal(0, PlayerPrefs.GetInt("COIN"));
            Assert.Contains("[log] 广告信息有误！", Printed());
        }
    }
}
