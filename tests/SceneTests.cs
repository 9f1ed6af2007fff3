/*
 * Walks scenes 0, 2, 3 and 5 through clicks on named objects and checks what each one shows and
 * what reaches the save file. Save edits the file while a scene is open, and the next click that
 * reads the save sees the change.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu, music, local scores, shop and wardrobe, played through the host's scenes.</summary>
public class SceneTests : GameTest
{
    [Fact]
    public void MenuOpensHelpAndLeadsToEachScene()
    {
        Engine.Load(0);
        Play("click help_button");
        Assert.Equal("help", Sprite("help_image"));
        Play("click help_plan");
        Assert.Null(GameObject.Find("help_plan"));
        Save(d => d.goods_list.Add(5));
        Play("click help_button");
        // Good 5, saved after the menu loaded, turns the help image into help_tail on the next
        // click.
        Assert.Equal("help_tail", Sprite("help_image"));
        Play("click to_sort_list");
        Assert.NotNull(GameObject.Find("data_dual"));
        Play("click back", "click to_shop");
        Assert.NotNull(GameObject.Find("shop_manager"));
        Play("click back_button", "click start_button");
        Assert.NotNull(GameObject.Find("glabel_manager"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // Application.quitting is a static event shared across tests, so the handler is removed
        // again before the assert.
        Application.quitting += onQuit;
        Engine.Load(0);
        Play("click quit_button");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void OneMusicObjectLivesOnAcrossScenes()
    {
        Engine.Load(0);
        GameObject music = GameObject.Find("music");
        Play("click to_sort_list");
        Assert.Same(music, GameObject.Find("music"));
        Play("click back");
        // After the return to the menu, exactly one object tagged music exists, and it is the same
        // one.
        Assert.Equal(new[] { music }, GameObject.FindGameObjectsWithTag("music"));
    }

    [Fact]
    public void LocalScoresShowHighestFirstInSixDigits()
    {
        Save(d => d.count_int_list.AddRange(new[] { 120, 5, 1234567 }));
        Engine.Load(2);
        // Scores are sorted highest first and only the last six digits show, so 1234567 appears as
        // 234567.
        Assert.Equal(new[] { "234567", "000120", "000005" }, Rows("display_count_UI"));
    }

    [Fact]
    public void ShopSellsAnItemOnlyForEnoughCoinsAndOnce()
    {
        Save(d => d.coin = 160);
        Engine.Load(3);
        Play("click good 1");
        Assert.Equal("价格100\n效果：抵挡一次黄瓜的伤害", Find<Text>("display_goods_plan_text").text);
        Play("click close_button", "click good 3", "click buy_button");
        count_data data = count_data.load_count_data();
        Assert.Equal(new[] { 3 }, data.goods_list);
        // Good 3 costs 150 here: 160 coins leave 10, shown as 000010.
        Assert.Equal(10, data.coin);
        Assert.Equal("000010", Digits(GameObject.Find("coins_ui")));

        Play("click good 1", "click buy_button");
        // Good 1 costs 100, more than the 10 coins left, so the purchase is refused and the owned
        // list stays [3].
        Assert.Equal("没有足够的猫猫币哦", Find<Text>("display_goods_plan_text").text);
        Assert.Equal(new[] { 3 }, count_data.load_count_data().goods_list);

        Play("click good 3");
        Assert.Equal("已拥有", Find<Text>("display_goods_plan_text").text);
        Assert.False(Find<Button>("buy_button").interactable);
        Play("click to_change_cloth");
        Assert.NotNull(GameObject.Find("change_cloth"));
    }

    [Fact]
    public void WardrobeBrowsesOwnedItemsAndSavesWhatIsWorn()
    {
        Save(d => d.goods_list.AddRange(new[] { 1, 3, 7 }));
        Engine.Load(5);
        Play("click glass");
        Assert.Equal("none", Sprite("cloth_image"));
        // The glass slot opens at none with the left arrow disabled; three right presses reach the
        // last entry and disable the right arrow.
        Assert.False(Find<Button>("left_arrow").enabled);
        Play("click right_arrow", "click right_arrow", "click right_arrow");
        Assert.Equal("眼镜", Sprite("cloth_image"));
        Assert.False(Find<Button>("right_arrow").enabled);
        Assert.True(Find<Button>("left_arrow").enabled);
        Play("click sure_wear");
        Assert.Null(GameObject.Find("change_plan"));
        Assert.Equal("眼镜", Sprite("now_glass_image"));
        Assert.Equal("眼镜", Find<SpriteRenderer>("glass_on_cat").sprite.name);
        Play("click back");
        // Going back saves the worn glass as good 7, and the hat stays 0.
        Assert.Equal(7, count_data.load_count_data().now_glass);
        Assert.Equal(0, count_data.load_count_data().now_hat);
        Assert.NotNull(GameObject.Find("shop_manager"));
    }
}
