/*
 * Plays mode one, where holding charges the bottle's jump and releasing sends it toward the next
 * platform, by driving the GameHost: Press and Release for the touch, Click for a button by path,
 * Back for the back key, and Reward to finish a video with an amount. Each test checks the game's
 * static state, PlayerPrefs and what the host lists on screen. Together the tests cover the menu,
 * scoring, gems, game over, revive, the over panel, the store and the back key.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ModeOneTests : GameTest
    {
        /// <summary>
        /// The bottle's children are the pieces that are checked for falling and for which skin is
        /// shown.
        /// </summary>
        static Transform Bottle => GameController.Instance.Bottle.transform;

        [Fact]
        public void MenuSlidesInBlinksAndStartsPlayHalfASecondAfterStart()
        {
            Start();
            // Clears the loading scene's output so the banner check below sees only what mode one
            // printed.
            Printed();
            Host.Scene("SCENE_MODE_ONE_EN");
            // At 0.1 s the home button is not yet on screen; by 0.6 s the menu has slid in.
            Host.Wait(0.1f);
            Assert.Null(Shown("MainPanel/HomeBtn"));
            Host.Wait(0.5f);
            Assert.NotNull(Shown("MainPanel/HomeBtn"));
            Assert.Equal(UIState.State.MainUI, UIState.state);
            Assert.Contains("[android] internalShowAdmob", Printed());
            var label = Ui("MainPanel/StartBtn").GetComponent<Text>();
            Host.Wait(0.4f);
            // The label's alpha read here is higher than its alpha one second later, which is the
            // blink.
            float lit = label.color.a;
            Host.Wait(1);
            Assert.True(label.color.a < lit);

            Click("MainPanel/StartBtn");
            // 0.4 s after Start the state is still Load, and by 0.6 s it is Play.
            Host.Wait(0.4f);
            Assert.Null(Shown("MainPanel/HomeBtn"));
            Assert.Null(Shown("MainPanel/StartBtn"));
            Assert.Equal(GameState.State.Load, GameState.state);
            Host.Wait(0.2f);
            Assert.Equal(GameState.State.Play, GameState.state);

            Host.Scene("SCENE_MODE_ONE_EN");
            Host.Wait(0.5f);
            Click("MainPanel/SoundBtn/SoundOnBtn");
            Assert.Equal(1, PlayerPrefs.GetInt("SUD"));
            Click("MainPanel/HomeBtn");
            Assert.Equal("SCENE_MODE_TWO_EN", Player.SceneName);
        }

        [Fact]
        public void HoldingChargesAndReleasingJumpsScoringTwoNearTheCentreAndOneElsewhere()
        {
            ModeOneInPlay();
            var game = GameController.Instance;
            // Index 10 is the source whose pitch the test watches rise while the touch is held.
            var charge = AudioManager.Instance.audioSourceList[10];
            Host.Press();
            Host.Wait(0.05f);
            float pitch = charge.pitch;
            Assert.True(pitch > 0.8f);
            // Holding squashes the bottle below a y scale of 3 and the platform under it below a z
            // scale of 1.
            Assert.True(Bottle.localScale.y < 3);
            Assert.True(game.firCube.transform.localScale.z < 1);
            Host.Wait(0.05f);
            Assert.True(charge.pitch > pitch);
            Host.Release();
            Host.Wait(1.2f);
            // A short hop lands back on the same platform: no score, and play goes on.
            Assert.Equal(0, GameData.Score);
            Assert.Equal(GameState.State.Play, GameState.state);

            // After a centre landing, the old target becomes firCube, a new secCube is placed and
            // the camera has moved.
            var target = game.secCube;
            var camera = game.Camera.transform.position;
            Jump();
            Assert.Equal(2, GameData.Score);
            Assert.Equal("2", Shown("ScorePanel/ScoreText"));
            Assert.Same(target, game.firCube);
            Assert.NotSame(target, game.secCube);
            Assert.NotEqual(camera, game.Camera.transform.position);

            var d = game.secCube.transform.position - Bottle.position;
            Host.Press();
            // Summing both axes and adding 0.4 holds longer than Jump, which divides the larger
            // axis distance by 4: for a gap of 2 on one axis this gives 0.6 s instead of 0.5 s, a
            // landing off centre worth one point.
            Host.Wait((Mathf.Abs(d.x) + Mathf.Abs(d.z) + 0.4f) / 4);
            Host.Release();
            Host.Wait(0.6f);
            Assert.Equal(3, GameData.Score);
            Assert.Equal("+1", Shown("ScorePanel/MessageOne"));
            Assert.Null(Shown("ScorePanel/MessageTwo"));
        }

        [Fact]
        public void GemOnTheNewPlatformAddsAGemAndACoin()
        {
            ModeOneInPlay();
            var diamond = GameController.Instance.Diamond;
            // Makes centre jumps, at most 40, until the gem shows; the next jump lands on its
            // platform.
            for (int i = 0; i < 40 && !diamond.activeSelf; i++) Jump();
            Assert.True(diamond.activeSelf);
            Jump();
            Assert.False(diamond.activeSelf);
            Assert.Equal(1, GameData.gemNum);
            Assert.Equal(1, GameData.readCoins());
        }

        [Fact]
        public void MissingFallsGrowsTheGroundAndShowsScoreRecordAndCoins()
        {
            ModeOneInPlay();
            // With 12 coins stored, one two-point jump followed by a jump that overshoots by 3
            // ends the run, and the over panel shows 12 in GemText.
            PlayerPrefs.SetInt(GameData.COINS, 12);
            Jump();
            Jump(3);
            // The bottle's first child is handed to physics and has dropped below the ground.
            var piece = Bottle.GetChild(0);
            Assert.False(piece.GetComponent<Rigidbody>().isKinematic);
            Assert.True(piece.position.y < 0);
            Assert.True(GameController.Instance.Plane.transform.localScale.x > 5);
            Assert.Equal(GameState.State.Over, GameState.state);
            Assert.Equal("2", Shown("OverPanel/ScoreText"));
            Assert.Equal("2", Shown("OverPanel/RecordText"));
            Assert.Equal("12", Shown("OverPanel/GemText"));
            Assert.Equal(2, PlayerPrefs.GetInt(GameData.RECORD));
        }

        [Fact]
        public void ReviveFromFiveShowsTheCoinsAndPutsTheBottleBackOnceARun()
        {
            ModeOneInPlay();
            PlayerPrefs.SetInt(GameData.COINS, 7);
            // Three centre jumps score 6, enough for the revive panel when Jump(3) then misses;
            // revive puts the bottle back on the platform saved here, at height 1.01.
            for (int i = 0; i < 3; i++) Jump();
            var platform = GameController.Instance.firCube.transform.position;
            Jump(3);
            Assert.Equal("7", Shown("RevivePanel/DiamNum"));
            Click("ReviveBtn");
            Host.Reward("1");
            Host.Wait(1);
            Assert.Null(Shown("RevivePanel/ReviveBtn"));
            Assert.Equal(GameState.State.Play, GameState.state);
            Assert.Equal(new Vector3(platform.x, 1.01f, platform.z).ToString(), Bottle.position.ToString());
            Jump();
            // 6 from before the miss plus 2 for this centre landing.
            Assert.Equal(8, GameData.Score);
            Jump(3);
            // A second miss in the same run skips the revive panel and goes straight to the over
            // panel.
            Assert.Null(Shown("RevivePanel/ReviveBtn"));
            Assert.NotNull(Shown("OverPanel/RetryBtn"));
        }

        [Fact]
        public void OverPanelEarnsCoinsOpensTheStoreRetriesAndGoesToTheMenu()
        {
            ModeOneInPlay();
            Jump(3);
            Click("OverPanel/VideoBtn");
            // The coins rise to 30 at once, but GemText still reads 0 and shows 30 only after 0.9
            // s.
            Host.Reward("30");
            Assert.Equal(30, GameData.readCoins());
            Assert.Equal("0", Shown("OverPanel/GemText"));
            Host.Wait(0.9f);
            Assert.Equal("30", Shown("OverPanel/GemText"));

            // The store hides the over panel, and the store's back button brings it back within
            // 0.7 s.
            Click("OverPanel/StoreBtn");
            Host.Wait(0.5f);
            Assert.Equal(UIState.State.StoreUI, UIState.state);
            Assert.NotNull(Shown("StorePanel/BackBtn"));
            Assert.Null(Shown("OverPanel/RetryBtn"));
            Click("StorePanel/BackBtn");
            Host.Wait(0.7f);
            Assert.NotNull(Shown("OverPanel/RetryBtn"));

            Click("RetryBtn");
            Host.Wait(0.3f);
            // Retry passes through Load within 0.3 s and reaches Play by 0.9 s without showing the
            // menu.
            Assert.Equal(GameState.State.Load, GameState.state);
            Host.Wait(0.6f);
            Assert.Equal(GameState.State.Play, GameState.state);
            Assert.Null(Shown("MainPanel/StartBtn"));
            Jump(3);
            Click("MenuBtn");
            Host.Wait(0.3f);
            Assert.Equal("SCENE_MODE_TWO_EN", Player.SceneName);
        }

        [Fact]
        public void StoreBuysEquipsAndTheNextRunPlaysWithTheBottle()
        {
            Start();
            Host.Scene("SCENE_MODE_ONE_EN");
            Host.Wait(0.5f);
            PlayerPrefs.SetInt(GameData.COINS, 450);
            Click("MainPanel/StoreBtn");
            Host.Wait(0.5f);
            Assert.Equal("450", Shown("StorePanel/MoneyPanel/CoinLab"));
            // With 450 coins, clicking Item3 only selects it; BuyBtn then spends 400, marks Item3
            // as owned and equips it as choice 2, while Item1 is choice 0.
            Click("Item3");
            Host.Wait(0.4f);
            Assert.Equal(0, PlayerPrefs.GetInt("Item3"));
            Click("BuyBtn");
            Host.Wait(0.4f);
            Assert.Equal(50, GameData.readCoins());
            Assert.Equal("50", Shown("StorePanel/MoneyPanel/CoinLab"));
            Assert.Equal(1, PlayerPrefs.GetInt("Item3"));
            Assert.Equal(2, PlayerPrefs.GetInt(GameData.CHOOSE));
            Assert.NotNull(Shown("StorePanel/ScrollView/Viewport/Content/Item3/choose/Text"));
            Assert.Null(Shown("StorePanel/ScrollView/Viewport/Content/Item1/choose/Text"));
            Click("Item1");
            Assert.Equal(0, PlayerPrefs.GetInt(GameData.CHOOSE));
            Click("Item3");
            Assert.Equal(2, PlayerPrefs.GetInt(GameData.CHOOSE));

            // At 50 coins Item2 opens the get-money panel; its video adds 100 and the add button
            // adds 50 more, so 50 + 100 + 50 = 200.
            Click("Item2");
            Assert.NotNull(Shown("GetMoneyPanel/CancelBtn"));
            Click("GetMoneyPanel/VideoBtn");
            Host.Reward("100");
            Assert.Equal(150, GameData.readCoins());
            Click("CancelBtn");
            Assert.Null(Shown("GetMoneyPanel/CancelBtn"));
            Click("StorePanel/MoneyPanel/AddBtn");
            Host.Reward("50");
            Assert.Equal(200, GameData.readCoins());
            Click("StorePanel/BackBtn");
            Host.Wait(0.5f);
            Assert.NotNull(Shown("MainPanel/StartBtn"));

            Click("MainPanel/StartBtn");
            Host.Wait(1);
            Jump(3);
            Click("RetryBtn");
            Host.Wait(1);
            // The equipped choice 2 shows as the bottle's child 2 on the run after retry, with
            // child 0 hidden.
            Assert.True(Bottle.GetChild(2).gameObject.activeSelf);
            Assert.False(Bottle.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void BackClosesEachScreenAndOnTheMenuAsksToQuit()
        {
            Start();
            Host.Scene("SCENE_MODE_ONE_EN");
            Host.Wait(0.5f);
            // On the menu, Back opens the quit panel, and pressing it again closes the panel and
            // returns to the main menu.
            Host.Back();
            Host.Wait(0.6f);
            Assert.Equal(UIState.State.QuitUI, UIState.state);
            Assert.NotNull(Shown("QuitPanel/YesBtn"));
            Host.Back();
            Host.Wait(0.4f);
            Assert.Null(Shown("QuitPanel/YesBtn"));
            Assert.Equal(UIState.State.MainUI, UIState.state);

            Click("MainPanel/StoreBtn");
            Host.Wait(0.6f);
            Click("Item2");
            Host.Wait(0.3f);
            // Back closes the get-money panel at once, which is checked before any wait.
            Host.Back();
            Assert.Null(Shown("GetMoneyPanel/CancelBtn"));
            Host.Wait(0.3f);
            Click("StorePanel/MoneyPanel/AddBtn");
            // 500 coins cover the 400 that Item3 cost in the store test, so the purchase goes
            // through; Back then leaves the store for the menu.
            Host.Reward("500");
            Click("Item3");
            Host.Wait(0.4f);
            Click("BuyBtn");
            Host.Wait(0.4f);
            Host.Back();
            Host.Wait(0.8f);
            Assert.Null(Shown("StorePanel/BackBtn"));
            Assert.NotNull(Shown("MainPanel/StoreBtn"));

            Host.Back();
            Host.Wait(0.6f);
            Click("QuitPanel/YesBtn");
            Assert.True(Host.Quit);
        }
    }
}
