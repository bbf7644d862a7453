/*
 * Drives the second mode end to end through its menu, play, loss, revive, store and back-button
 * flows. Each test sets saved preferences, clicks interface paths by name, advances simulated
 * time, then checks what is shown, what is saved and the runtime state. Every test reaches a known
 * screen through a shared setup call first, so the order of clicks and waits inside a test
 * matters. Most waits give an animation or delay time to finish before the next check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    using MODE_TWO;

    public class ModeTwoTests : GameTest
    {
        [Fact]
        public void MenuShowsTheSavedScoresAndSwitchesAndPulsesTheStore()
        {
            Start();
            // Preferences are written before the scene loads so the menu reads them on start. A
            // BGM value of 1 is the muted state, which is why the off icon is expected, while SUD
            // is left unset and shows as sound on.
            PlayerPrefs.SetInt("SCORE", 3);
            PlayerPrefs.SetInt("BEST", 9);
            PlayerPrefs.SetInt("BGM", 1);
            Host.Scene("SCENE_MODE_TWO_EN");
            Host.Wait(0.2f);
            Assert.Equal("3", Shown("MainPanel/ScoreNum"));
            Assert.Equal("9", Shown("MainPanel/BestNum"));
            Assert.NotNull(Shown("MainPanel/MusicBtn/MusicOffBtn"));
            Assert.Null(Shown("MainPanel/MusicBtn/MusicOnBtn"));
            Assert.NotNull(Shown("MainPanel/SoundBtn/SoundOnBtn"));
            // The store button pulses, so its x scale read at 0.2 s must differ from the value 0.4
            // s later.
            var store = Ui("MainPanel/StoreBtn");
            float before = store.localScale.x;
            Host.Wait(0.4f);
            Assert.NotEqual(before, store.localScale.x);
        }

        [Fact]
        public void SwitchesSaveMuteAndSwapIconsAndModeOneHearsTheSoundSwitch()
        {
            ModeTwoMenu();
            Click("MainPanel/SoundBtn/SoundOnBtn");
            Click("MainPanel/MusicBtn/MusicOnBtn");
            Host.Wait(0.3f);
            // A saved value of 1 for both SUD and BGM means muted, which matches the off icons
            // checked below.
            Assert.Equal(1, PlayerPrefs.GetInt("SUD"));
            Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
            Assert.True(AudioManager.Instance.sound.mute);
            Assert.True(AudioManager.Instance.BGM.mute);
            Assert.NotNull(Shown("MainPanel/SoundBtn/SoundOffBtn"));
            Assert.Null(Shown("MainPanel/SoundBtn/SoundOnBtn"));
            Assert.NotNull(Shown("MainPanel/MusicBtn/MusicOffBtn"));

            Click("MainPanel/SoundBtn/SoundOffBtn");
            Host.Wait(0.3f);
            Assert.Equal(0, PlayerPrefs.GetInt("SUD"));
            Assert.False(AudioManager.Instance.sound.mute);
            Assert.NotNull(Shown("MainPanel/SoundBtn/SoundOnBtn"));

            // Sound is muted again before going to mode one, so the check below shows that mode
            // one obeys the same saved switch.
            Click("MainPanel/SoundBtn/SoundOnBtn");
            Click("MainPanel/StartBtn");
            // The result is dropped, so the later check covers only output printed after the start
            // click.
            Printed();
            Host.Wait(3);
            Assert.DoesNotContain("[audio]", Printed());
        }

        [Fact]
        public void PlayScoresEachNewBlockRecyclesBlocksAndTurnsTheFloorToLava()
        {
            ModeTwoMenu();
            Click("MainPanel/ModeBtn");
            Assert.Equal(GameState.State.Play, GameState.state);
            // Each new block is worth one point, so eight blocks give a score of eight, and by
            // this score the floor has switched from plane to lava.
            int score = PlayModeTwo(8);
            Assert.Equal(8, score);
            Assert.Equal("8", Shown("ScorePanel/ScoreNum"));
            var game = GameManager.Instance;
            Assert.True(game.lava.gameObject.activeSelf);
            Assert.False(game.plane.gameObject.activeSelf);
            // The first block, passed long ago, has been moved behind the last.
            Assert.True(game.cube[game.result[0]].transform.position.z < game.cube[game.result[17]].transform.position.z);
        }

        [Fact]
        public void FallingEndsTheRunWithAShakeThenTheOverPanelSavingScoreAndBest()
        {
            ModeTwoMenu();
            // A stored best of 1 is below the score this run reaches, so the BEST check at the end
            // shows that the higher score replaces it.
            PlayerPrefs.SetInt("BEST", 1);
            Click("MainPanel/ModeBtn");
            PlayModeTwo(3);
            var eye = GameManager.Instance.Eye;
            // The camera height is taken during play so the shake can be measured against it.
            float y = eye.position.y;
            UntilTheRunEnds(600);
            Host.Wait(0.3f);
            // 0.3 s after the end the camera has moved and the over panel is not yet up, and 0.6 s
            // later the camera is back at the saved height to three decimals.
            Assert.NotEqual(y, eye.position.y);
            Assert.Null(Shown("OverPanel/RetryBtn"));
            Host.Wait(0.6f);
            Assert.Equal(eye.position.y, y, 3);
            int score = GameManager.Instance.index;
            // A score under six brings no revive offer, so the run goes straight to the over
            // panel.
            Assert.True(score < 6);
            Assert.Null(Shown("RevivePanel/ReviveBG/CtnBtn"));
            Assert.Equal(score.ToString(), Shown("OverPanel/ScoreNum"));
            Assert.Equal(score.ToString(), Shown("OverPanel/BestNum"));
            Assert.Equal(score, PlayerPrefs.GetInt("SCORE"));
            Assert.Equal(score, PlayerPrefs.GetInt("BEST"));
        }

        [Fact]
        public void ReviveFromSixPutsTheManBackAfterTheRewardAndCountsDown()
        {
            ModeTwoMenu();
            Click("MainPanel/ModeBtn");
            // Seven blocks put the score above the under-six case of the fall test, so the revive
            // offer appears.
            Assert.Equal(7, PlayModeTwo(7));
            UntilTheRunEnds(600);
            Host.Wait(1);
            int score = GameManager.Instance.index;
            Assert.NotNull(Shown("RevivePanel/ReviveBG/TimeNum"));
            Printed();
            Click("CtnBtn");
            Assert.Contains("[android] interShowRewardedVideo", Printed());
            // The reward string must be a whole number for the revive to go ahead. The man is then
            // placed back at z -1.8 and the countdown runs from 3 to GO! in about 2.65 s, after
            // which play resumes with the score unchanged.
            Host.Reward("1");
            Host.Wait(0.4f);
            Assert.Null(Shown("RevivePanel/ReviveBG/CtnBtn"));
            Assert.Equal("3", Shown("ScorePanel/CountDownTex"));
            var man = ManController.Instance.transform;
            Assert.True(man.gameObject.activeSelf);
            Assert.Equal(-1.8f, man.position.z, 2);
            Host.Wait(2.65f);
            Assert.Equal("GO!", Shown("ScorePanel/CountDownTex"));
            Host.Wait(0.3f);
            Assert.Equal(GameState.State.Play, GameState.state);
            Assert.Equal(score, GameManager.Instance.index);
        }

        [Fact]
        public void OverPanelRetryReloadsIntoPlayAndMainMenuReloadsToTheMenu()
        {
            ModeTwoMenu();
            Click("MainPanel/ModeBtn");
            // With no input the run ends and the over panel appears within these five seconds.
            Host.Wait(5);
            Click("RetryBtn");
            Host.Wait(0.5f);
            Assert.Equal(GameState.State.Play, GameState.state);
            Assert.NotNull(Shown("ScorePanel/ScoreNum"));
            Assert.Null(Shown("MainPanel/ModeBtn"));
            Host.Wait(5);
            Click("MainMenuBtn");
            Host.Wait(0.5f);
            // Main menu reloads into the Empty state rather than Play.
            Assert.Equal(GameState.State.Empty, GameState.state);
            Assert.NotNull(Shown("MainPanel/ModeBtn"));
        }

        [Fact]
        public void StoreBuysSelectsAndEarnsCoinsByVideo()
        {
            ModeTwoMenu();
            PlayerPrefs.SetInt("COIN", 250);
            Click("MainPanel/StoreBtn");
            Host.Wait(0.5f);
            Assert.Equal("250", Shown("StorePanel/MoneyPanel/CoinNum"));
            // Item2 costs 200, since buying it from 250 leaves 50, and a saved value of 1 marks it
            // owned.
            Click("Item2");
            Assert.Equal(1, PlayerPrefs.GetInt("ITEM2"));
            Assert.Equal("50", Shown("StorePanel/MoneyPanel/CoinNum"));
            // Clicking an owned item equips it. Its value becomes 2, the previously equipped ITEM0
            // drops to 1, SELECTED records index 2, and only child 2 of the player stays active.
            Click("Item2");
            Assert.Equal(2, PlayerPrefs.GetInt("ITEM2"));
            Assert.Equal(1, PlayerPrefs.GetInt("ITEM0"));
            Assert.Equal(2, PlayerPrefs.GetInt("SELECTED"));
            Assert.True(GameManager.Instance.Player.GetChild(2).gameObject.activeSelf);
            Assert.False(GameManager.Instance.Player.GetChild(0).gameObject.activeSelf);

            // With 50 coins Item3 is not bought, and the video offer opens instead.
            Click("Item3");
            Host.Wait(0.5f);
            Assert.Equal(0, PlayerPrefs.GetInt("ITEM3"));
            Assert.NotNull(Shown("VideoPanel/YesBtn"));
            Click("VideoPanel/YesBtn");
            Host.Reward("500");
            // The reward is saved at once (50 plus 500 gives 550), but the shown count still reads
            // 50 until about 1.2 s later, when the panel has closed.
            Assert.Equal(550, PlayerPrefs.GetInt("COIN"));
            Assert.Equal("50", Shown("StorePanel/MoneyPanel/CoinNum"));
            Host.Wait(1.2f);
            Assert.Equal("550", Shown("StorePanel/MoneyPanel/CoinNum"));
            Assert.Null(Shown("VideoPanel/YesBtn"));

            // The add button also earns by video, so 550 plus 50 shows as 600.
            Click("StorePanel/MoneyPanel/AddBtn");
            Host.Reward("50");
            Host.Wait(1.2f);
            Assert.Equal("600", Shown("StorePanel/MoneyPanel/CoinNum"));
            Click("StorePanel/BackBtn");
            Host.Wait(0.5f);
            Assert.NotNull(Shown("MainPanel/ModeBtn"));
            Assert.Null(Shown("StorePanel/BackBtn"));
        }

        [Fact]
        public void BackClosesEachScreenAndOnTheMenuAsksToQuit()
        {
            ModeTwoMenu();
            Click("MainPanel/StoreBtn");
            Host.Wait(0.5f);
            // Zero coins make Item5 open the video offer, which gives back one more screen to
            // close.
            PlayerPrefs.SetInt("COIN", 0);
            Click("Item5");
            Host.Wait(0.5f);
            // Back closes the top screen first: the video offer, then the store.
            Host.Back();
            Host.Wait(0.3f);
            Assert.Null(Shown("VideoPanel/NoBtn"));
            Host.Back();
            Host.Wait(0.3f);
            Assert.NotNull(Shown("MainPanel/ModeBtn"));

            // On the menu, back opens the quit panel and hides the menu, and a second back closes
            // it again.
            Host.Back();
            Host.Wait(0.4f);
            Assert.NotNull(Shown("QuitPanel/QuitBG/YesBtn"));
            Assert.Null(Shown("MainPanel/ModeBtn"));
            Host.Back();
            Host.Wait(0.4f);
            Assert.Null(Shown("QuitPanel/QuitBG/YesBtn"));
            Assert.NotNull(Shown("MainPanel/ModeBtn"));
            // The quit panel can also be closed with X, which returns UIState to MainUI, or
            // confirmed with Yes, which quits.
            Host.Back();
            Click("QuitPanel/QuitBG/XBtn");
            Host.Wait(0.4f);
            Assert.Equal(UIState.State.MainUI, UIState.state);
            Host.Back();
            Click("QuitPanel/QuitBG/YesBtn");
            Assert.True(Host.Quit);
        }

        [Fact]
        public void StartButtonLoadsModeOneStraightIntoPlay()
        {
            Start("zh_CN.UTF-8");
            // 3.2 s covers the three-second loading screen that comes before the menu.
            Host.Wait(3.2f);
            Click("MainPanel/StartBtn");
            // The Chinese locale carries over, so mode one loads its CN scene.
            Assert.Equal("SCENE_MODE_ONE_CN", Player.SceneName);
            Host.Wait(0.6f);
            Assert.Equal(global::GameState.State.Play, global::GameState.state);
            Assert.Null(Shown("MainPanel/StartBtn"));
        }
    }
}
