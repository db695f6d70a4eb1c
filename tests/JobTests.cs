// One test a job of ../shared/JOBS.md, through the scenes as the example builds them.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// Each fact calls Game.Start, which resets the engine, gives it a new save folder holding only the
/// given keys (one file per key) and runs one frame. A fact therefore begins with no state from
/// earlier facts, except static fields such as Scenes.diverBody that Start does not clear. Facts
/// cannot run in parallel because the engine, Time.timeScale and Scenes are shared statics.
/// </summary>
public class JobTests
{
    [Fact]
    public void Launch_first_run_starts_the_tutorial_on_a_pushed_pool()
    {
        // No tutorial_is_shown key is saved, so the scene takes its first-run path.
        var gm = Start();
        Assert.Equal("TUTORIAL", Text("LevelText"));
        Assert.True(gm.showTutorial);
        Assert.Equal(new Vector3(0, -10, 3.5f), gm.pool_cs.transform.position);
        Assert.Equal("HOLD TO CROUCH", Text("TutText"));
    }

    [Fact]
    public void Level_card_shrinks_the_previous_level_away_and_shows_the_bonus()
    {
        // With level=9 and show_start_screen set, the card opens on the level below (8) and then
        // changes to 9 over about three seconds. The Play button stays hidden until then.
        Start("level=9 show_start_screen=true tutorial_is_shown=true");
        Assert.Equal("LEVEL 8", Text("LevelCardText"));
        Assert.False(Active("ButtonPlay"));
        Engine.Wait(3);
        Assert.Equal("LEVEL 9", Text("LevelCardText"));
        Assert.Equal("DUCK", Text("LevelCardDescription"));
        Assert.True(Active("ButtonPlay") && Active("BonusText"));
        // The start-screen flag is written back as "false", so the card is shown once per request.
        Assert.Equal("false", Saved("show_start_screen"));
    }

    [Fact]
    public void Play_slides_the_start_screen_off_and_unlocks_the_diver()
    {
        var gm = Start("level=9 show_start_screen=true tutorial_is_shown=true");
        Engine.Wait(3);
        // The diver ignores input (dontUpdate) while the start screen is up, and about a second
        // after Play it no longer does.
        Assert.True(gm.diver_cs.dontUpdate);
        Engine.Click("ButtonPlay");
        Engine.Wait(1);
        Assert.False(gm.diver_cs.dontUpdate);
        // A goal label is the goal's name, a line break, a size tag and the target. Here it is the
        // single duck that level 9's first stage asks for.
        Assert.Equal("DUCK\n<size=5.5>1", Text("Goal1"));
        Assert.False(Active("ScorePanel") || Active("LevelCard") || Active("BonusText"));
        Assert.True(Active("ButtonPause"));
    }

    [Fact]
    public void Dive_with_a_tuck_counts_a_half_flip_scores_the_entry_and_tracks_depth()
    {
        // No level or sublevel key is saved, so stage 1-1 runs. Dive(tuck: 0.5f) crouches for 0.5
        // s, jumps, waits 0.2 s, tucks for 0.5 s and then waits 6 s for the dive to end.
        var gm = Start("tutorial_is_shown=true");
        Dive(tuck: 0.5f);
        // The tuck turns the body through one half flip only.
        Assert.Equal(0.5f, gm.diver_cs.flipCount);
        Assert.Equal("FLIPS\n<size=36>0.5", Text("StatFLIPS"));
        Assert.InRange(gm.diver_cs.entryScore, 5, 10);
        Assert.True(gm.diver_cs.depth <= -2);
        Assert.Equal($"DEPTH\n<size=36>{-gm.diver_cs.depth}m", Text("StatDEPTH"));
        Assert.StartsWith("<color=#00FF00>LEVEL UP!", Text("WellDoneText"));
        // The submitted score is gm.score, so the leaderboard line has to match it exactly.
        Assert.True(Logged("leaderboard LEADERBOARD_ID_PLACEHOLDER: " + gm.score));
        // A won stage raises the saved sublevel from 1 to 2.
        Assert.Equal("2", Saved("sublevel"));

        // The crouch tilts as far in the same time at half the frame step.
        gm = Start("tutorial_is_shown=true");
        Engine.Press(); Engine.Wait(0.5f);
        // The tilt after 0.5 s at normal speed is the reference. At timeScale 0.5, one second of
        // waiting gives the same game time, so the angles must agree within half a degree.
        float tilt = gm.diver_cs.girlPivot.eulerAngles.x;
        gm = Start("tutorial_is_shown=true");
        Time.timeScale = 0.5f;
        Engine.Press(); Engine.Wait(1);
        Assert.InRange(gm.diver_cs.girlPivot.eulerAngles.x, tilt - 0.5f, tilt + 0.5f);
    }

    [Fact]
    public void Game_over_on_a_failed_dive_offers_to_try_again()
    {
        // An untucked dive misses level 2's first goal. The default 10 attempts drop to 9, and the
        // score file is never written.
        var gm = Start("level=2 tutorial_is_shown=true");
        Dive();
        Assert.Equal("TRY AGAIN", Text("GoLabel"));
        Assert.True(Active("GoalCross1") && Active("ButtonRestartTry"));
        Assert.Equal("9", Saved("attempts"));
        Assert.Null(Saved("score"));

        // At the last attempt a miss gives LEVEL DOWN and shows a video through the activity log
        // instead of offering a retry.
        Start("level=2 sublevel=3 attempts=1 tutorial_is_shown=true");
        Dive();
        Assert.Equal("LEVEL DOWN", Text("GoLabel"));
        Assert.True(Logged("activity.showVideo"));
    }

    [Fact]
    public void Crash_past_the_pool_breaks_the_diver_apart()
    {
        // A 1.5 s crouch throws the diver past the pool. The body is hidden and the demolition
        // pieces are shown.
        var gm = Start("sublevel=3 tutorial_is_shown=true");
        Dive(hold: 1.5f, after: 4);
        Assert.True(Logged("error: 失败哦"));
        Assert.False(gm.diver_cs.diverBody.activeSelf);
        Assert.True(gm.diver_cs.demolition.activeInHierarchy);
        // The demolition object is detached from the diver, so its pieces no longer move with the
        // diver's transform.
        Assert.Null(gm.diver_cs.demolition.transform.parent);
        Assert.Equal("TRY AGAIN", Text("GoLabel"));
        // A crash still costs an attempt, 10 down to 9, like any failed dive.
        Assert.Equal("9", Saved("attempts"));
    }

    [Fact]
    public void Duck_hit_in_the_middle_is_held_and_its_depth_scored()
    {
        // On level 3 the stage goal is a duck. A 0.9 s crouch lands in the middle of it, which
        // counts as both a hit and a perfect hit (award 6).
        var gm = Start("level=3 tutorial_is_shown=true");
        Dive(hold: 0.9f);
        Assert.Equal(1, gm.diver_cs.ducksHit);
        Assert.Equal(1, gm.diver_cs.ducksHitPerfect);
        Assert.True(Active("Award6"));
        var duck = GameObject.Find("Duck").GetComponent<Duck>();
        Assert.True(duck.depth < 0);
        // The duck's depth is stored as a negative number and shown as positive metres.
        Assert.Equal($"DUCK\nDEPTH\n<size=36>{-duck.depth}m", Text("StatDUCKDEPTH"));
        Assert.StartsWith("<color=#00FF00>LEVEL UP!", Text("WellDoneText"));
    }

    [Fact]
    public void Ring_passed_from_level_7_gives_the_200_bonus()
    {
        // The saved 7-1_task_value key fixes the stage target, so the test does not depend on a
        // random draw. The ring clone is only found after a second frame.
        var gm = Start("level=7 tutorial_is_shown=true 7-1_task_value=30");
        Engine.Frame();
        Assert.True(Active("Ring0(Clone)"));
        Dive();
        Assert.True(Active("Award0"));
        Assert.Contains("LORD OF\nTHE RINGS\n\n+200", Text("WellDoneText"));
        // The ring bonus alone gives at least 200 points.
        Assert.True(gm.score >= 200);

        Start("level=7 tutorial_is_shown=true");
        // Without the fixed target, a 0.6 s crouch crashes, so no ring award is shown.
        Dive(hold: 0.6f);
        Assert.True(Logged("error: 失败哦"));
        Assert.False(Active("Award0"));
    }

    [Fact]
    public void Tutorial_pauses_at_each_step_and_is_done_once()
    {
        var gm = Start();
        // At each tutorial step time is frozen (timeScale 0) until the prompted press or release.
        // The waits still step frames, so each prompt is reached.
        Engine.Press(); Engine.Wait(1);
        Assert.Equal(("RELEASE TO JUMP", 0f), (Text("TutText"), Time.timeScale));
        Engine.Release(); Engine.Wait(1.5f);
        Assert.Equal(("HOLD TO FLIP", 0f), (Text("TutText"), Time.timeScale));
        Engine.Press(); Engine.Wait(2);
        Assert.Equal(("RELEASE TO OPEN", 0f), (Text("TutText"), Time.timeScale));
        Engine.Release(); Engine.Wait(6);
        Assert.False(Active("Tutorial"));
        // The finished tutorial is saved. After a restart the level label shows stage 1-1 instead
        // of TUTORIAL.
        Assert.Equal("true", Saved("tutorial_is_shown"));
        Engine.Click("ButtonRestartWin"); Engine.Frame();
        Assert.Equal("LEVEL\n<size=26>1-1", Text("LevelText"));
    }

    [Fact]
    public void Pause_stops_time_and_continue_resumes_it()
    {
        Start("tutorial_is_shown=true");
        // Pausing takes effect on the click itself, with no frame run, and the dialog stays
        // closed.
        Engine.Click("ButtonPause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("ButtonContinue") && !Active("ButtonPause") && !Active("Dialog"));
        Engine.Click("ButtonContinue");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("ButtonPause") && !Active("PausePanel"));
    }

    [Fact]
    public void Settings_open_button_by_button_and_close()
    {
        Start("tutorial_is_shown=true");
        Engine.Click("ButtonSettings");
        // The settings buttons appear one after another. After 0.1 s the sound button is up but
        // restore is not; after 0.6 s all of them are.
        Engine.Wait(0.1f);
        Assert.True(Active("ButtonSound") && !Active("ButtonRestore"));
        Engine.Wait(0.5f);
        Assert.True(Active("ButtonRestore"));
        // Engine.Click answers false for both names, so neither button can be clicked in this
        // settings panel.
        Assert.False(Engine.Click("ButtonNoAds") || Engine.Click("ButtonHighScores"));
        Engine.Click("ButtonSettings");
        Engine.Wait(1);
        Assert.False(Active("ButtonSound"));
    }

    /// <summary>
    /// One second is long enough for every settings button to have appeared (see the timing above).
    /// </summary>
    static void OpenSettings() { Engine.Click("ButtonSettings"); Engine.Wait(1); }

    [Fact]
    public void Sound_switch_is_saved_and_mutes_every_source()
    {
        var gm = Start("tutorial_is_shown=true");
        OpenSettings();
        // With no sound_on key sound starts off, so the first click turns it on and saves "true".
        Engine.Click("ButtonSound");
        Assert.Equal("true", Saved("sound_on"));
        gm = Start("tutorial_is_shown=true sound_on=true");
        // A save with sound on plays the street ambience as soon as the scene starts.
        Assert.True(gm.soundIsOn && Logged("sound: street"));
        OpenSettings();
        Engine.Click("ButtonSound");
        Assert.Equal("false", Saved("sound_on"));
        // Turning sound off mutes every source that GM collected, and button 0 shows the SoundOff
        // sprite.
        Assert.All(gm.allAudios, a => Assert.True(a.mute));
        Assert.Equal("SoundOff", gm.settings_cs.buttons[0].GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void Vibration_switch_is_saved_and_awards_vibrate()
    {
        var gm = Start("tutorial_is_shown=true");
        OpenSettings();
        Engine.Click("ButtonVibrate");
        Assert.Equal("true", Saved("vibrate_on"));
        Assert.True(gm.vibrateIsOn);
        // Logged matches substrings, so any logged line containing "vibrate" after award 4
        // satisfies it.
        gm.ShowAwards(4);
        Assert.True(Logged("vibrate"));

        gm = Start("tutorial_is_shown=true vibrate_on=true");
        gm.ShowAwards(4);
        Assert.True(Logged("vibrate"));
    }

    [Fact]
    public void Rate_share_facebook_and_credits()
    {
        Start("tutorial_is_shown=true");
        OpenSettings();
        Engine.Click("ButtonRate");
        Engine.Click("ButtonShare");
        Engine.Click("ButtonFacebook");
        // Rating is remembered, so the rate button does not have to be offered again.
        Assert.Equal("true", Saved("rated_already"));
        Assert.True(Logged("open url: http://play.google.com/store/apps/details?id=com.welraria.purplediver"));
        Assert.True(Logged("share: PURPLE DIVER game"));
        Assert.True(Logged("open url: https://facebook.com/WelraRia"));
        Engine.Click("ButtonCredits");
        // Credits is its own scene, and Back loads s0 again.
        Assert.Equal("sCredits", Engine.activeScene);
        Engine.Click("ButtonBack");
        Assert.Equal("s0", Engine.activeScene);
    }

    [Fact]
    public void Privacy_opens_once_and_restore_is_dimmed_for_premium()
    {
        Start("tutorial_is_shown=true");
        OpenSettings();
        Engine.Click("ButtonPrivacy");
        Engine.Click("ButtonPrivacy");
        // Assert.Single with exact equality shows that the second click on Privacy does not open
        // the consent screen again.
        Assert.Single(Engine.log, l => l == "VoodooSauce.ShowGDPRSettings");
        VoodooSauce.SetPremiumForTest(true);
        // Settings are closed and reopened after premium is set, so the panel is built again and
        // reads the new purchase state.
        Engine.Click("ButtonSettings"); Engine.Wait(1);
        OpenSettings();
        Engine.Click("ButtonRestore");
        Assert.False(Logged("VoodooSauce.RestorePurchases"));
        // For a premium player, Restore does nothing and Engine.Show reports its button faded to
        // alpha 0.15.
        Assert.Contains("button ButtonRestore: sprite ButtonRestore, alpha 0.15", Engine.Show());
    }

    [Fact]
    public void Restart_shows_an_interstitial_and_home_shows_the_start_screen()
    {
        Start("tutorial_is_shown=true level=2");
        Dive();
        // Clearing the log makes First() the first line written after the restart click: the
        // interstitial comes before anything else.
        Engine.log.Clear();
        Engine.Click("ButtonRestartTry");
        Engine.Frame();
        Assert.Equal("activity.showInters", Engine.log.First());
        // One failed dive has been used, so the second of 10 attempts is shown. Each later retry
        // raises it by one.
        Assert.Equal("ATTEMPT\n<size=26>2/10", Text("AttemptsText"));
        Dive();
        Engine.Click("ButtonTryAgainOK");
        Engine.Frame();
        Assert.Equal("ATTEMPT\n<size=26>3/10", Text("AttemptsText"));
        Dive();
        Engine.Click("ButtonHome");
        // Home brings back the start screen with the score and the level card.
        Assert.True(Active("ScoreText") && Active("LevelCard"));
    }

    [Fact]
    public void Replay_tutorial_after_a_dive_on_level_1()
    {
        // The second argument of Start is a comma-separated list of AB flags.
        Start("tutorial_is_shown=true sublevel=2", "AB_replayTutorial");
        Dive();
        Engine.Click("ButtonReplayTutorial");
        Assert.Equal("TUTORIAL", Text("LevelText"));
        // Replaying the tutorial sends the player back to sublevel 1 and saves it.
        Assert.Equal("1", Saved("sublevel"));
    }

    [Fact]
    public void Flip_style_is_bought_once_and_changes_the_jump()
    {
        var gm = Start("level=3 score=1500 show_start_screen=true tutorial_is_shown=true");
        // Flip 4 is refused on level 3 with 1500 points, so nothing is saved.
        Engine.Click("ButtonFlip4");
        Assert.Null(Saved("flip"));
        Engine.Click("ButtonFlip3");
        Engine.Frame();
        // Flip 3 costs 1000: 1500 − 1000 = 500 is saved, along with the choice and the purchase.
        Assert.Equal(("3", "500", "true"), (Saved("flip"), Saved("score"), Saved("flip_3_bought")));
        // Buying rebuilds the scene after a frame, so the GM is fetched again instead of reusing
        // the old reference.
        gm = CurrentGM;
        Assert.True(gm.handStand);
        Assert.Equal(new Vector3(0, 1.2f, 0), gm.diver_cs.diverBody.transform.localPosition);
        // Checkmark indices start at 0, so flip 3 uses index 2.
        Assert.True(gm.flipCheckmarks[2].activeSelf && !gm.flipCheckmarks[0].activeSelf);
        Assert.True(gm.diver_cs.animator.GetBool("idleHands"));
    }

    [Fact]
    public void Skip_a_failed_stage_with_a_rewarded_video()
    {
        var gm = Start("level=2 tutorial_is_shown=true");
        Engine.Wait(30);
        // The short wait after the dive leaves the game-over screen open so the skip button can be
        // clicked.
        Dive(after: 2.5f);
        Engine.Click("ButtonSkipLevel");
        Assert.True(Logged("VoodooSauce.ShowRewardedVideo"));
        // The rewarded video in use always reports that it finished, so the stage counts as won:
        // sublevel 1 becomes 2 and attempts go back to 10.
        Assert.Equal("LEVEL UP", Text("GoLabel"));
        Assert.Equal(("2", "10"), (Saved("sublevel"), Saved("attempts")));

        // The level card's effect is gone by then.
        Start("level=2 show_start_screen=true tutorial_is_shown=true");
        Engine.Wait(3);
        Engine.Click("ButtonPlay");
        Engine.Wait(30);
        Dive(after: 2.5f);
        Engine.Click("ButtonSkipLevel");
        Assert.Equal(("2", "2"), (Saved("level"), Saved("sublevel")));
    }

    [Fact]
    public void Tap_to_dive_deeper_pushes_the_diver_down()
    {
        int Depth(int taps)
        {
            // Each call plays its own game with AB_extraMoveUnderwater. The first wait brings the
            // diver underwater before the taps.
            var gm = Start("level=2 sublevel=3 tutorial_is_shown=true", "AB_extraMoveUnderwater");
            Engine.Press(); Engine.Wait(0.5f); Engine.Release(); Engine.Wait(2.75f);
            for (int i = 0; i < taps; i++) { Engine.Press(); Engine.Release(); }
            Engine.Wait(3);
            Assert.True(gm.tapDeeperIsPlaying);
            return gm.diver_cs.depth;
        }
        // Depth is negative, so more taps give a smaller (deeper) value.
        Assert.True(Depth(15) < Depth(0));
    }

    [Fact]
    public void Bulls_eye_arrows_move_to_the_landing_point_while_crouching()
    {
        var gm = Start("tutorial_is_shown=true", "AB_bullsEye");
        var arrows = gm.diver_cs.arrows;
        Assert.True(arrows.gameObject.activeSelf);
        // The arrows start 0.95 below the origin, compared to three decimals.
        Assert.Equal(-0.95f, arrows.position.y, 3);
        Engine.Press(); Engine.Wait(0.3f);
        float early = arrows.position.z;
        Engine.Wait(0.3f);
        // The arrows move forward (z grows) as the crouch lengthens the predicted jump.
        Assert.True(arrows.position.z > early);
    }

    [Fact]
    public void Other_ab_variants()
    {
        // Both flags choose a different pool: 4 on level 1 with AB_noOvershoot, 0 on level 5 with
        // AB_firstDuckDepth.
        Assert.Equal(4, Start("tutorial_is_shown=true", "AB_noOvershoot").poolIndex);
        Assert.Equal(0, Start("level=5 tutorial_is_shown=true", "AB_firstDuckDepth").poolIndex);
        Start("level=2 show_start_screen=true tutorial_is_shown=true", "AB_addShop");
        Assert.True(Active("ButtonShop") && !Active("FlipSelect"));

        // The target is fixed at 1, so a depth of 12 exceeds it and wins.
        var gm = Start("tutorial_is_shown=true 1-1_task_value=1", "AB_rewardingAnimationScore,AB_changeDiverColorOnWin,AB_particlesOnFinish");
        gm.ShowStats(3, 12);
        Assert.True(gm.psExceedGoal[1].gameObject.activeSelf);
        GameOver(gm, depth: -12);
        Engine.Wait(2);
        Assert.True(gm.psWin.gameObject.activeSelf);
        Assert.Equal(Color.green, gm.diver_cs.body_rd.materials[0].color);
        // The winning diver's own material turns green, but the shared shop colour in Scenes stays
        // white.
        Assert.Equal(Color.white, Scenes.diverBody.color);

        float RingMove(string ab)
        {
            // RingMove returns how far a level 7 ring moves along x during 0.3 s of crouching.
            Start("level=7 tutorial_is_shown=true", ab);
            Engine.Wait(0.1f);
            Engine.Press();
            var ring = GameObject.FindGameObjectWithTag("ring").transform;
            float x = ring.position.x;
            Engine.Wait(0.3f);
            return ring.position.x - x;
        }
        Assert.Equal(0, RingMove("AB_stopRedRings"));
        Assert.NotEqual(0, RingMove(""));

        gm = Start("level=2 tutorial_is_shown=true", "AB_skipDuration");
        Engine.Wait(30);
        GameOver(gm);
        // With AB_skipDuration the skip button's duration is 10, and the button is visible 9 s
        // after game over.
        Assert.Equal(10f, gm.skipLevelButton.GetComponent<On_SkipLevel>().skipDuration);
        Engine.Wait(9);
        Assert.True(Active("ButtonSkipLevel"));
    }

    [Fact]
    public void Street_with_cars_on_levels_7_to_12()
    {
        var gm = Start("level=8 tutorial_is_shown=true");
        // Level 8 uses the street location and its ground colour, index 1 in both lists.
        Assert.True(gm.locations[1].activeSelf);
        Assert.Equal(gm.groundColors[1], gm.groundMat.color);
        Engine.Wait(2.1f);
        // Cars keep being added: 6 after 2.1 s and 12 after 10 more seconds.
        Assert.Equal(6, Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name.StartsWith("Car")));
        Engine.Wait(10);
        Assert.Equal(12, Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name.StartsWith("Car")));
    }

    [Fact]
    public void Test_app_hides_moves_the_camera_and_keeps_it_across_restarts()
    {
        // The is_test_app key is what puts the test-app button in the scene.
        var gm = Start("tutorial_is_shown=true is_test_app=true");
        Engine.Click("ButtonTestApp");
        Assert.True(gm.ta_isShowingTestAppUI);
        Engine.Click("CheckClouds");
        Engine.Click("CheckUI");
        // Engine.Slide sets the slider's value. The slider clamps it to its range and raises
        // onValueChanged only when the value changes.
        Engine.Slide("SliderCamX", 5);
        Engine.Slide("SliderCamFov", 80);
        Engine.Click("ButtonFloor");
        Assert.False(Active("Clouds"));
        Assert.Equal((5f, 80f), (gm.diver_cs.cam_cs.deltaX, gm.diver_cs.cam_cs.GetComponent<Camera>().fieldOfView));
        Assert.Equal(gm.groundColors[1], gm.groundMat.color);
        Engine.Click("ButtonTestApp");
        Dive();
        Engine.Click("ButtonRestartWin");
        Engine.Frame();
        gm = CurrentGM;
        Assert.False(Active("Clouds"));
        // Turning UI off survives the restart as a canvas alpha of 0. The checkbox reads off, the
        // clouds stay hidden and the camera and floor settings are kept.
        Assert.Equal(0, gm.canvas.GetComponent<CanvasGroup>().alpha);
        Assert.Equal((5f, 80f), (gm.diver_cs.cam_cs.deltaX, gm.diver_cs.cam_cs.GetComponent<Camera>().fieldOfView));
        Assert.Equal(gm.groundColors[1], gm.groundMat.color);
        Assert.False(gm.testApp_cs.checkBoxes[0].isOn);
    }

    [Fact]
    public void Shop_buys_a_flip_counting_the_score_down_and_goes_back()
    {
        Start("level=3 score=2000 show_start_screen=true tutorial_is_shown=true", "AB_addShop");
        Engine.Click("ButtonShop");
        Assert.Equal("sShop", Engine.activeScene);
        Engine.Click("ShopFlip4");
        // Flip 4 is refused at level 3 here too.
        Assert.Null(Saved("flip"));
        Engine.Click("ShopFlip2");
        Engine.Wait(0.1f);
        // The score counts down over time, so 0.1 s after buying flip 2 it lies strictly between
        // the old and new totals.
        Assert.InRange(int.Parse(Text("ScoreText")), 1501, 1999);
        Engine.Click("ShopFlip3");
        Engine.Wait(1);
        // 2000 − 500 for flip 2 − 1000 for flip 3 leaves 500 once the count-down ends.
        Assert.Equal("500", Text("ScoreText"));
        // The purchase also saves show_start_screen as "true", so s0 opens on the start screen.
        Assert.Equal(("3", "500", "true"), (Saved("flip"), Saved("score"), Saved("show_start_screen")));
        Engine.Click("ShopFlip2");
        Engine.Wait(1);
        // Flip 2 has been bought already, so choosing it again costs nothing.
        Assert.Equal(("2", "500"), (Saved("flip"), Text("ScoreText")));
        Engine.Click("ShopFlip1");
        // Flip 1 is chosen on the click with no wait, and only its checkmark is shown.
        Assert.Equal("1", Saved("flip"));
        Assert.True(Active("ShopCheckmark1") && !Active("ShopCheckmark2") && !Active("ShopCheckmark3"));
        Engine.Click("ButtonBack");
        Assert.Equal("s0", Engine.activeScene);
        Assert.Equal("500", Text("ScoreText"));
    }

    [Fact]
    public void Shop_colour_costs_10000_and_close_cancels()
    {
        // Starting directly in sShop with 9000 points leaves the 10000 colour out of reach.
        Start("score=9000", scene: "sShop");
        Engine.Click("ButtonChangeSuite");
        Engine.Click("ColorRed");
        Assert.Equal(new Color(1, 0, 0), Scenes.diverSuiteShop.color);
        Engine.Click("ButtonColorOK");
        Engine.Wait(1);
        // OK stays faded to alpha 0.15 and the colour is not bought. Close returns the preview to
        // the saved suit colour.
        Assert.Contains("button ButtonColorOK: sprite ButtonColorOK, alpha 0.15", Engine.Show());
        Engine.Click("ButtonColorClose");
        Assert.Equal(Scenes.diverSuite.color, Scenes.diverSuiteShop.color);

        Start("score=12000", scene: "sShop");
        Engine.Click("ButtonChangeBody");
        Engine.Click("ColorBlue");
        Engine.Click("ButtonColorOK");
        Assert.Equal(new Color(0, 0, 1), Scenes.diverBody.color);
        // 12000 − 10000 leaves 2000, both shown and saved, and the picker closes.
        Assert.Equal(("2000", "2000"), (Text("ScoreText"), Saved("score")));
        Assert.False(Active("ColorPicker"));
        // Scenes.diverBody is static and Game.Start does not reset it, while Other_ab_variants
        // expects it white.
        Scenes.diverBody.color = Color.white;
    }

    [Fact]
    public void Debug_lists_name_the_scene_objects()
    {
        var gm = Start("tutorial_is_shown=true");
        gm.Test();
        Assert.True(Logged("error: GM@@@@"));
        gm.settings_cs.Test();
        Assert.True(Logged("error: ButtonSettings"));
        // Logged matches substrings. This check rules out any logged line with GM followed
        // directly by a line break.
        Assert.False(Logged("error: GM\n"));
    }
}
