/*
 * Drives scene 1 through host commands and checks the lane game by the values it leaves on
 * glabel_manager, the cat and the UI. Start can edit the save before loading, then clicks start
 * and returns the manager. Meet spawns an obstacle prefab on the cat and steps one frame, while
 * Play with wait commands lets frames run. Obstacles snapshots where every tagged obstacle stands,
 * so a frozen game shows as two equal snapshots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;

/// <summary>Scene 1 as the host builds it. An obstacle meets the cat when its prefab is made at the cat's place.</summary>
public class LaneGameTests : GameTest
{
    /// <summary>
    /// worn edits the saved data before Engine.Load, so the scene starts from the edited save; with
    /// null the save is left as it is.
    /// </summary>
    static glabel_manager Start(System.Action<count_data> worn = null)
    {
        if (worn != null) Save(worn);
        Engine.Load(1);
        Play("click start_game_button");
        return Find<glabel_manager>("glabel_manager");
    }

    static void Meet(glabel_manager game, string tag)
    {
        // First throws when no prefab in obscrates carries the tag.
        GameObject prefab = game.obscrates.First(o => o.tag == tag);
        Object.Instantiate(prefab, game.cat.transform.position, Quaternion.identity);
        Engine.Step();
    }

    /// <summary>
    /// Positions become "x,y" strings so that two snapshots compare by value, in tag order and then
    /// in the order FindGameObjectsWithTag returns them.
    /// </summary>
    static string[] Obstacles() =>
        new[] { "fish", "huanggua", "water", "miaobiao" }.SelectMany(GameObject.FindGameObjectsWithTag)
            .Select(o => o.transform.position.x + "," + o.transform.position.y).ToArray();

    [Fact]
    public void StartThenLaneMovesStopAtBothEnds()
    {
        glabel_manager game = Start();
        var xs = new List<float>();
        foreach (string side in new[] { "right", "right", "right", "right", "left", "left", "left", "left" })
        {
            Play("click " + side + "_button");
            xs.Add(game.cat.transform.position.x);
        }
        // One lane per press: the first right press gives -1.45, so the cat starts at -4.25, and
        // the fourth press each way repeats the end lane's x instead of moving on.
        Assert.Equal(new[] { -1.45f, 1.45f, 4.25f, 4.25f, 1.45f, -1.45f, -4.25f, -4.25f }, xs);
    }

    [Fact]
    public void WavesComeOnlyAfterStartAndStandStillWhilePaused()
    {
        Engine.Load(1);
        Play("wait 200");
        Assert.Empty(Obstacles());
        Play("click start_game_button", "wait 60");
        glabel_manager game = Find<glabel_manager>("glabel_manager");
        Assert.InRange(Obstacles().Length, 1, 3);
        Assert.Equal(game.count.ToString("000000"), Digits(GameObject.Find("count_ui")));
        Assert.True(game.count > 0);

        Play("click stop_button");
        string[] paused = Obstacles();
        // Pausing sets the global light's red channel to exactly 128/255; resuming sets it back to
        // 1.
        Assert.Equal(128f / 255f, Find<Light2D>("globel_light").color.r);
        Play("wait 100");
        // Equal snapshots over 100 frames show the obstacles frozen; after resuming, five frames
        // are enough to move them.
        Assert.Equal(paused, Obstacles());
        Play("click stop_start_button", "wait 5");
        Assert.Equal(1f, Find<Light2D>("globel_light").color.r);
        Assert.NotEqual(paused, Obstacles());

        Play("click colse_background_toggle");
        Assert.Null(Find<SpriteRenderer>("background_a").sprite);
        Play("click colse_background_toggle");
        Assert.NotNull(Find<SpriteRenderer>("background_a").sprite);
    }

    [Fact]
    public void FishHealsBelowFiveLivesAndScoresTheStreakAtFullLife()
    {
        glabel_manager game = Start();
        Meet(game, "fish");
        Assert.Equal(4, game.life);
        Meet(game, "fish");
        int before = game.count;
        // Life starts at 3, so two fish bring it to 5 and the third finds it full and scores
        // instead; the range allows one more point from the score's own growth during the stepped
        // frame.
        Meet(game, "fish");
        Assert.Equal(5, game.life);
        Assert.InRange(game.count - before, 20, 21);
        before = game.count;
        Meet(game, "fish");
        Assert.InRange(game.count - before, 40, 41);
        Meet(game, "water");
        Assert.Equal(0, game.continue_add_count);
    }

    [Fact]
    public void CucumberCostsALifeUnlessGlassOneTakesTheHit()
    {
        // With glass 1 worn, the first cucumber leaves life at its starting 3 and only the second
        // costs one.
        glabel_manager game = Start(d => d.now_glass = 1);
        Meet(game, "huanggua");
        Assert.Equal(3, game.life);
        Meet(game, "huanggua");
        Assert.Equal(2, game.life);
    }

    [Fact]
    public void WaterSpeedsUpUntil250StepsMiaobiaoAndPantsFourSlow()
    {
        glabel_manager game = Start(d => d.now_pants = 4);
        // game_hard raises add_speed and ex_speed together, so their difference shows the rest.
        Assert.Equal(1f, game.add_speed - game.ex_speed, 3);
        Meet(game, "water");
        Assert.Equal(3f, game.add_speed - game.ex_speed, 3);
        Assert.True(game.cat.transform.GetChild(0).gameObject.activeSelf);
        float ex_speed = game.ex_speed;
        Meet(game, "miaobiao");
        Assert.Equal(ex_speed - 1f, game.ex_speed, 1);
        Meet(game, "huanggua");
        Assert.Equal(2, game.life);
        Assert.Equal(2f, game.add_speed - game.ex_speed, 3);
        // With the collider off no further obstacle can reach the cat, so the 250 frames show only
        // the timed end of the water effect.
        game.cat.GetComponent<Collider2D>().enabled = false;
        Play("wait 250");
        Assert.Equal(0f, game.add_speed - game.ex_speed, 3);
        Assert.False(game.cat.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void WornItemsApplyInTheGame()
    {
        Save(d => { d.now_pants = 2; d.now_hat = 8; d.now_cat = 6; });
        Engine.Load(1);
        glabel_manager game = Find<glabel_manager>("glabel_manager");
        Play("wait 1");
        // Pants 2 give four lives instead of three, shown as four heart sprites.
        Assert.Equal(4, game.life);
        Assert.Equal(4, game.life_uis.Count(i => i.sprite.name == "heart"));
        Assert.NotNull(GameObject.Find("背带裤"));
        Assert.NotNull(GameObject.Find("礼帽"));
        Assert.Equal("猫咪套装", game.cat.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void AtNoLivesTheEndPanelShowsScoreAndCoinsAndBackSavesThem()
    {
        glabel_manager game = Start(d => d.coin = 7);
        game.count = 12345;
        Meet(game, "huanggua");
        Meet(game, "huanggua");
        Meet(game, "huanggua");
        Assert.Equal("012345", Digits(GameObject.Find("count_end_ui")));
        // Coins earned are count / 100 in integer division, so 12345 gives 123, and the back
        // button saves 7 + 123 = 130 along with the score.
        Assert.Equal("000123", Digits(GameObject.Find("coin_end_ui")));
        Play("wait 50");
        Assert.Equal("012345", Digits(GameObject.Find("count_end_ui")));
        Play("click back_button");
        count_data data = count_data.load_count_data();
        Assert.Equal(new[] { 12345 }, data.count_int_list);
        Assert.Equal(130, data.coin);
        Assert.NotNull(GameObject.Find("main_manager"));
    }
}
