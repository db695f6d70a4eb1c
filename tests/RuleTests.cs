// The rules the jobs rest on: goals, pools, progression, the score, the entry and flip counting,
// the prices.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The rules are checked by starting scenes with chosen save keys. Game results are usually set
/// directly through Game.GameOver instead of being played.
/// </summary>
public class RuleTests
{
    [Theory]
    [InlineData(1, 1, "depth", 2, 2)]
    [InlineData(1, 5, "depth", 8, 12)]
    [InlineData(7, 5, "depth", 15, 25)]
    [InlineData(2, 4, "flips", 1.5f, 1.5f)]
    [InlineData(8, 5, "flips", 2, 2.5f)]
    [InlineData(3, 4, "duck", 1, 1)]
    [InlineData(4, 2, "entry", 3, 5)]
    [InlineData(10, 2, "entry", 6, 8)]
    [InlineData(5, 2, "duckDepth", 2, 3)]
    [InlineData(11, 3, "duckDepth", 3, 8)]
    [InlineData(7, 6, "depth", 15, 15)]
    [InlineData(13, 6, "touchdown", 1, 1)]
    public void Goal_per_level_kind_and_sub_level(int level, int sub, string name, float min, float max)
    {
        var gm = Start($"level={level} sublevel={sub} tutorial_is_shown=true");
        // Each listed stage has exactly one goal, and its name is checked.
        Assert.Equal(name, Assert.Single(gm.goals).taskName);
        Assert.InRange(gm.goals[0].taskTargetValue, min, max);
        // A ranged target is drawn once and kept. Starting again with {level}-{sub}_task_value
        // holding the drawn value must give that same value; for level 1, stage 5 it is a depth
        // between 8 and 12.
        if (min != max) Assert.Equal(gm.goals[0].taskTargetValue, Start($"level={level} sublevel={sub} tutorial_is_shown=true {level}-{sub}_task_value={gm.goals[0].taskTargetValue}").goals[0].taskTargetValue);
    }

    [Fact]
    public void Goals_are_kept_per_stage_and_mixed_levels_draw_their_sets()
    {
        Assert.Equal(7, Start("level=2 sublevel=3 tutorial_is_shown=true 2-3_task_value=7").goals[0].taskTargetValue);
        // The saved key 12-2 holding 0 makes level 12 reuse the goals_2_1 set itself (the same
        // instance).
        var gm = Start("level=12 sublevel=2 tutorial_is_shown=true 12-2=0");
        Assert.Same(gm.goals_2_1, gm.goals);
        gm = Start("level=12 sublevel=4 tutorial_is_shown=true");
        // Without that key, level 12 stage 4 draws "6" or "7", saves it, and uses the matching
        // set.
        Assert.Contains(Saved("12-4"), new[] { "6", "7" });
        Assert.Same(Saved("12-4") == "6" ? gm.goals_4_7 : gm.goals_4_8, gm.goals);
        gm = Start("level=6 sublevel=5 tutorial_is_shown=true");
        // Level 6 stage 5 keeps three goals, in this order.
        Assert.Equal(new[] { "flips", "entry", "depth" }, gm.goals.Select(g => g.taskName));
        Assert.Equal("FLIPS\n<size=5.5>1.5", Text("Goal0"));
        Assert.Equal("DEPTH\n<size=5.5>5m", Text("Goal2"));
    }

    [Theory]
    [InlineData(1, "", 1)]
    [InlineData(1, "AB_noOvershoot", 4)]
    [InlineData(4, "AB_firstDuckDepth", 4)]
    [InlineData(5, "AB_firstDuckDepth", 0)]
    [InlineData(9, "", 1)]
    [InlineData(15, "", 7)]
    [InlineData(25, "", 3)]
    public void Pool_per_level_and_ab_flag(int level, string ab, int pool)
    {
        Assert.Equal(pool, Start($"level={level} tutorial_is_shown=true", ab).poolIndex);
        Engine.Frame();
        // After a frame exactly one Pool exists, named after the chosen index.
        Assert.Equal(new[] { "Pool" + pool }, Object.FindObjectsOfType(typeof(Pool)).Select(p => p.name));
    }

    [Theory]
    [InlineData(2, 3, 10, true, "2", "4", "10", null)]
    [InlineData(2, 5, 10, true, "3", "1", "10", "true")]
    [InlineData(7, 5, 10, true, "7", "6", "10", null)]
    [InlineData(7, 6, 10, true, "8", "1", "10", "true")]
    [InlineData(2, 3, 5, false, "2", "3", "4", null)]
    [InlineData(2, 3, 1, false, "2", "2", "10", null)]
    [InlineData(2, 1, 1, false, "1", "5", "10", null)]
    [InlineData(1, 1, 1, false, "1", "1", "10", null)]
    public void Progression_on_win_fail_and_last_attempt(int level, int sub, int attempts, bool win, string newLevel, string newSub, string newAttempts, string startScreen)
    {
        var gm = Start($"level={level} sublevel={sub} attempts={attempts} tutorial_is_shown=true");
        // Ten flips at 30 m pass any listed goal. No flips at 0 m fails them.
        GameOver(gm, flips: win ? 10 : 0, depth: win ? -30 : 0);
        // Traced from the rows: 2-3 won goes to 2-4; 2-5 won goes to 3-1 and shows the start
        // screen; level 7 has a sixth stage; a miss with 5 attempts leaves 4; a miss at the last
        // attempt drops one stage (2-1 to 1-5) with 10 attempts again; 1-1 cannot drop.
        Assert.Equal((newLevel, newSub, newAttempts, startScreen), (Saved("level"), Saved("sublevel"), Saved("attempts"), Saved("show_start_screen")));
        Assert.Equal(win ? null : attempts == 1 ? "LEVEL DOWN" : "TRY AGAIN", win ? null : Text("GoLabel"));
    }

    [Fact]
    public void Score_adds_each_stat_and_its_bonuses()
    {
        var gm = Start("tutorial_is_shown=true score=1000");
        gm.diver_cs.ducksHit = 1; gm.diver_cs.ducksHitPerfect = 1;
        GameObject.Find("Duck").GetComponent<Duck>().depth = -3;
        // Award 0 is the ring award, which adds the ring bonus to the sum below.
        gm.ShowAwards(0);
        GameOver(gm, flips: 2, depth: -12, entry: 7);
        // 12 depth + 20 flips + 70 entry + 10 duck + 30 duck depth + 200 ring + 50 first try + 50 perfect duck.
        Assert.Contains("SCORE\n\n+442\n\n\nTOTAL\n\n1442", Text("WellDoneText"));
        Assert.Equal("1442", Saved("score"));
        // The duck depth stat gives 10 points per metre: −3 m gives +30, shown in yellow.
        Assert.Equal("<size=36><color=yellow>+30", Object.FindObjectsOfType(typeof(TMPro.TMP_Text)).Cast<TMPro.TMP_Text>().Single(t => t.name == "StatDUCKDEPTH(Clone)").text.Trim('\n'));

        gm = Start("tutorial_is_shown=true attempts=5");
        // This is not a first attempt, so only the 12 depth points are added and award 4 is not
        // shown.
        GameOver(gm, depth: -12);
        Assert.Contains("SCORE\n\n+12\n", Text("WellDoneText"));
        Assert.False(Active("Award4"));
    }

    [Theory]
    [InlineData(0, 10)]
    [InlineData(6, 9)]
    [InlineData(20, 6)]
    [InlineData(47, 1)]
    [InlineData(60, 0)]
    public void Entry_score_bands(float angle, int score)
    {
        var gm = Start("tutorial_is_shown=true");
        var diver = gm.diver_cs.transform;
        // The diver is detached and moved from above the water (y 1) to below it (y −2). The entry
        // is scored from the tilt it crosses at.
        diver.parent = null;
        diver.position = new Vector3(0, 1, 0.5f);
        diver.rotation = Quaternion.Euler(-angle, 0, 0);
        Engine.Frame();
        diver.position = new Vector3(0, -2, 0.5f);
        Engine.Wait(0.05f);
        Assert.Equal(score, gm.diver_cs.entryScore);
        Assert.Equal($"ENTRY\n<size=36>{score}/10", Text("StatENTRY"));
        // Only 10 shows award 1 and only 9 shows award 5. Other scores show neither.
        Assert.Equal(score == 10 || score == 9, Active(score == 10 ? "Award1" : "Award5"));
    }

    [Theory]
    [InlineData(1, new[] { 0, 0.5f, 1, 1.5f })]
    [InlineData(4, new[] { -0.5f, 0, 0.5f, 1 })]
    public void Half_flips_are_counted_each_time_the_body_passes_upright_or_upside_down(int flip, float[] counts)
    {
        var gm = Start($"tutorial_is_shown=true flip={flip}");
        var diver = gm.diver_cs.transform;
        diver.parent = null;
        diver.position = new Vector3(0, 5, 0.5f);
        for (int i = 0; i < 4; i++)
        {
            // Each outer step turns the body 150° further in 10° steps, starting at the next
            // multiple of 180°. A half flip is counted at each upright or upside-down crossing.
            for (int a = 0; a < 160; a += 10) { diver.rotation = Quaternion.Euler(-(i * 180 + a), 0, 0); Engine.Frame(); }
            Assert.Equal(counts[i], gm.diver_cs.flipCount);
        }
        Assert.Equal("FLIPS\n<size=36>" + counts[3], Text("StatFLIPS"));
    }

    [Fact]
    public void Flip_needs_its_level_and_price_unless_already_bought()
    {
        Start("level=5 max_level=5 score=1999 show_start_screen=true tutorial_is_shown=true");
        // At level 5, 1999 points do not buy flip 5.
        Engine.Click("ButtonFlip5");
        Assert.Null(Saved("flip"));
        Start("level=2 score=0 show_start_screen=true tutorial_is_shown=true flip_4_bought=true");
        // An owned flip shows no price and can be chosen with no points.
        Assert.False(Active("Price4"));
        Engine.Click("ButtonFlip4");
        Assert.Equal(("4", "0"), (Saved("flip"), Saved("score") ?? "0"));
        Engine.Frame();
        // Flip 4's count starts at −1 in the rebuilt scene.
        Assert.Equal(-1, CurrentGM.diver_cs.flipCount);
    }

    [Fact]
    public void Touchdown_at_the_pool_bottom_on_a_bonus_stage()
    {
        var gm = Start("level=13 sublevel=6 tutorial_is_shown=true");
        // Level 13 stage 6 asks for a touchdown. Touching the pool bottom counts one, shows award
        // 2 and moves the game to level 14 stage 1.
        Dive(tuck: 0.35f, after: 8);
        Assert.Equal(1, gm.diver_cs.touchdown);
        Assert.True(Active("Award2"));
        Assert.Equal("TOUCH\nDOWN\n<size=36>1", Text("StatTOUCHDOWN"));
        Assert.Equal(("14", "1"), (Saved("level"), Saved("sublevel")));
    }
}
