/*
 * Runs GameServer on its own free loopback port for each test and points GAME_SERVER at it, then
 * checks the menu's id request and the online board in scene 4. Get and Post reach the server
 * directly to set up rows or read its state, blocking on each request. The base constructor has
 * already set GAME_SERVER to a port where nothing listens, and the constructor body here replaces
 * it once the server has started. Dispose stops the server before the save folder is removed.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player id and the online board against the server stand-in on a free loopback port.</summary>
public class ServerTests : GameTest
{
    readonly string address = "http://127.0.0.1:" + FreePort();
    readonly GameServer server;
    readonly HttpClient http = new HttpClient();

    public ServerTests()
    {
        server = new GameServer(address);
        Environment.SetEnvironmentVariable("GAME_SERVER", address);
    }

    public override void Dispose()
    {
        server.Stop();
        base.Dispose();
    }

    string Get(string path) => http.GetStringAsync(address + path).Result;

    void Post(int id, int count) =>
        http.PostAsync(address + "/player", new StringContent("{\"id\":" + id + ",\"count\":" + count + "}", Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();

    [Fact]
    public void MenuSavesTheIdTheServerGaveAndAsksNoMore()
    {
        Engine.Load(0);
        Play("wait 1");
        Assert.Equal(1, count_data.load_count_data().player_id);
        Play("click to_sort_list", "click back", "wait 10");
        Assert.Equal(1, count_data.load_count_data().player_id);
        // The server hands out 2 next, so the menu asked for an id only once.
        Assert.Equal("2", Get("/id"));
    }

    [Fact]
    public void BoardPagesTheServersRowsWithArrowsOffAtTheEnds()
    {
        for (int id = 1; id <= 12; id++) Post(id, id * 10);
        // Twelve rows remain, with id 3 now at 5, so page 1 runs from 120 down to 40 and then 20,
        // and page 2 holds 10 and 5.
        Post(3, 5);
        Engine.Load(4);
        Play("wait 3");
        string[] rows = Rows("display_count_UI");
        Assert.Equal(10, rows.Length);
        Assert.Equal(new[] { "000120", "000110" }, rows[..2]);
        Assert.False(Find<Button>("left_arrow_button").enabled);
        Assert.True(Find<Button>("right_arrow_button").enabled);
        Play("click right_arrow_button", "wait 3");
        Assert.Equal(new[] { "000010", "000005" }, Rows("display_count_UI"));
        Assert.False(Find<Button>("right_arrow_button").enabled);
        Play("click left_arrow_button", "wait 3");
        Assert.Equal("000120", Rows("display_count_UI")[0]);
        Assert.False(Find<Button>("left_arrow_button").enabled);
    }

    [Fact]
    public void UpdateCountSendsTheBestLocalScoreOnlyWhenThereIsOne()
    {
        Save(d => d.player_id = 7);
        Engine.Load(4);
        Play("click update_count", "wait 3");
        // With no local score, nothing is posted.
        Assert.Equal("0", Get("/length"));
        Save(d => d.count_int_list.AddRange(new[] { 50, 300 }));
        Play("click update_count", "wait 3");
        Assert.Equal("[{\"id\":7,\"count\":300}]", Get("/player?page=1"));
        Assert.Equal(new[] { "000300" }, Rows("display_count_UI"));
    }

    [Fact]
    public void WithTheServerDownTheMenuAndBoardStillRunAndLogTheError()
    {
        server.Stop();
        var output = new StringWriter();
        var errors = new StringWriter();
        TextWriter stdout = Console.Out, stderr = Console.Error;
        Console.SetOut(output);
        Console.SetError(errors);
        try
        {
            Engine.Load(0);
            Play("wait 2", "click to_sort_list", "click to_net_sort", "wait 3");
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        // The failed id request leaves player_id at 0.
        Assert.Equal(0, count_data.load_count_data().player_id);
        Assert.Contains("refused", errors.ToString());
        // Indexing [1] needs the text "scene 4" in the output, and refused is looked for only
        // after its first occurrence.
        Assert.Contains("refused", output.ToString().Split("scene 4")[1]);
        Assert.Empty(Rows("display_count_UI"));
    }
}
