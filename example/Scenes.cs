// The host's part of the engine's work: it builds each scene's objects in code, as the scene files
// would, and wires the buttons that the scenes point at the scripts' public methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        // A builder's position in this array is the scene number given to Engine.Load: Menu is 0,
        // Game 1, LocalScores 2, Shop 3, OnlineBoard 4 and Wardrobe 5.
        Action[] builders = { Menu, Game, LocalScores, Shop, OnlineBoard, Wardrobe };
        for (int i = 0; i < builders.Length; i++)
        {
            // Each lambda needs its own copy; if it captured the loop variable itself, every
            // builder would read 6 and index past the end of the array.
            int scene = i;
            Engine.scenes[scene] = () =>
            {
                Console.WriteLine("scene " + scene);
                builders[scene]();
            };
        }
    }

    static void Menu()
    {
        var m = Add<main_manager>("main_manager");
        // A null action adds no listener, so these buttons are only handed to the script's fields.
        m.start_button = Btn("start_button", null);
        m.help_button = Btn("help_button", null);
        m.quit_button = Btn("quit_button", null);
        m.help_plan = Obj("help_plan");
        m.help_image = Add<Image>("help_image", m.help_plan);
        m.help_image.sprite = Art("help");
        m.help_sprite = Art("help_tail");
        // Hidden, so neither help_plan nor its child help_image is listed by Engine.Objects until
        // something switches it on.
        m.help_plan.SetActive(false);
        Btn("to_sort_list", m.to_sort_list);
        Btn("to_shop", m.to_shop);
        var music = Obj("music");
        // The tag lets the object be found with FindGameObjectsWithTag("music").
        music.tag = "music";
        music.AddComponent<AudioSource>();
        music.AddComponent<all_music>();
    }

    static void Game()
    {
        var g = Add<glabel_manager>("glabel_manager");
        g.gameObject.AddComponent<AudioSource>();
        g.background = Obj("background");
        g.background.AddComponent<Animator>();
        Add<SpriteRenderer>("background_a", g.background);
        Add<SpriteRenderer>("background_b", g.background);
        g.backgrounds = new[] { Art("garden"), Art("street") };
        g.cat = Obj("cat", null, -4.25f, -2f);
        g.cat.tag = "cat";
        g.cat.AddComponent<Collider2D>();
        g.cat.AddComponent<SpriteRenderer>().sprite = Art("cat");
        g.cat.AddComponent<Animator>();
        // Obj sets the position after the parent, so water_effect sits at world (0, 0), which
        // makes its local position under the cat (4.25, 2); it starts hidden.
        Obj("water_effect", g.cat).SetActive(false);
        // Each obstacle gets its tag, an obstrate script, a collider and a sprite of the same
        // name, and Prefab then takes it out of the scene, so it neither updates nor collides
        // until it is copied.
        g.obscrates = new[] { "fish", "huanggua", "water", "miaobiao" }.Select(tag =>
        {
            var o = Obj(tag);
            o.tag = tag;
            o.AddComponent<obstrate>();
            o.AddComponent<Collider2D>();
            o.AddComponent<SpriteRenderer>().sprite = Art(tag);
            return Engine.Prefab(o);
        }).ToArray();
        g.obscrate_creaters = new[] { -4.25f, -1.45f, 1.45f, 4.25f }.Select(x => Obj("spawner", null, x, -6f)).ToArray();
        g.nums = Digits();
        // OnesFirst reverses the row so that index 0 is its last child.
        g.count_ui_gameobjects = OnesFirst(Row("count_ui", null));
        g.life_ui_sprite = Art("heart");
        g.null_sprite = Art("no_heart");
        var lives = Obj("life_uis");
        g.life_uis = Enumerable.Range(0, 6).Select(i => Add<Image>("life", lives)).ToArray();
        g.start_game_button = Btn("start_game_button", null);
        g.left_button = Btn("left_button", null);
        g.right_button = Btn("right_button", null);
        g.stop_button = Btn("stop_button", null);
        g.stop_game_UI = Obj("stop_game_UI");
        // Made a child of stop_game_UI, so it is hidden along with it.
        g.stop_start_button = Btn("stop_start_button", null, g.stop_game_UI);
        g.stop_game_UI.SetActive(false);
        g.globel_light = Add<Light2D>("globel_light");
        g.colse_background_toggle = Add<Toggle>("colse_background_toggle");
        g.miao_audio_audio = Add<AudioSource>("miao_audio");
        g.end_plan = Obj("end_plan");
        g.count_end_ui = Row("count_end_ui", g.end_plan);
        g.coin_end_ui = Row("coin_end_ui", g.end_plan);
        Btn("back_button", g.back_button, g.end_plan);
        g.end_plan.SetActive(false);
        g.goods_list_object = Goods();
        // Only goods whose wear_position is pants or comes before it in the enum's order get a
        // prefab: a detached object with a SpriteRenderer showing the item's picture.
        foreach (goods item in g.goods_list_object.Where(i => i.this_wear_position <= wear_position.pants))
        {
            item.good_perfab = Engine.Prefab(Obj(item.good_name));
            item.good_perfab.AddComponent<SpriteRenderer>().sprite = item.good_pircutre;
        }
    }

    static void LocalScores()
    {
        var d = Add<data_dual>("data_dual");
        d.nums = Digits();
        d.display_count_UI = Obj("display_count_UI");
        // The row is built in the scene and then detached, so it stays out of the scene as a
        // template.
        d.count_perfab = Engine.Prefab(Row("count", null));
        Btn("back", d.back);
        Btn("to_net_sort", d.to_net_sort);
    }

    static void Shop()
    {
        var s = Obj("shop_manager").AddComponent<goods_manager>();
        s.nums = Digits();
        s.coins_ui = OnesFirst(Row("coins_ui", null));
        s.goods_list = Goods();
        s.good_background = Obj("good_background");
        s.good_perfab = Engine.Prefab(Obj("good_tile"));
        // The child named good is attached under good_tile, which is already detached; Attach
        // takes the child out of the roots too, so the whole tile stays out of the scene.
        Add<my_button>("good", s.good_perfab).gameObject.AddComponent<Image>();
        s.display_goods_plan = Obj("display_goods_plan");
        s.display_goods_plan_text = Add<Text>("display_goods_plan_text", s.display_goods_plan);
        // The buy and close buttons sit inside display_goods_plan and are hidden with it.
        s.buy_button = Btn("buy_button", null, s.display_goods_plan);
        s.close_button = Btn("close_button", null, s.display_goods_plan);
        s.display_goods_plan.SetActive(false);
        s.back_button = Btn("back_button", null);
        Btn("to_change_cloth", s.to_change_cloth);
    }

    static void OnlineBoard()
    {
        var a = Add<all_data_dual>("all_data_dual");
        a.nums = Digits();
        a.display_count_UI = Obj("display_count_UI");
        a.count_perfab = Engine.Prefab(Row("count", null));
        a.left_arrow_button = Btn("left_arrow_button", null);
        a.right_arrow_button = Btn("right_arrow_button", null);
        Btn("update_count", a.update_count);
        Btn("to_local_sort", a.to_local_sort);
        Btn("back", a.back);
    }

    static void Wardrobe()
    {
        var c = Add<change_cloth>("change_cloth");
        c.good_list = Goods();
        c.zero_sprite = Art("none");
        c.origon_cat_sprite = Art("cat");
        // This controller carries only the name cat.
        c.origon_cat_controller = new RuntimeAnimatorController { name = "cat" };
        string[] slots = { "glass", "hat", "pants", "tail", "cat" };
        for (int i = 0; i < slots.Length; i++)
        {
            // Copied so that each button passes its own slot, from 0 for glass to 4 for cat.
            int slot = i;
            Btn(slots[i], () => c.wear_position_button(slot));
        }
        c.now_glass_image = Add<Image>("now_glass_image");
        c.now_hat_image = Add<Image>("now_hat_image");
        c.now_pants_image = Add<Image>("now_pants_image");
        c.now_tail_image = Add<Image>("now_tail_image");
        var cat = Obj("wardrobe_cat");
        c.now_cat_animator = cat.AddComponent<Animator>();
        c.now_glass_sr = Add<SpriteRenderer>("glass_on_cat", cat);
        c.now_hat_sr = Add<SpriteRenderer>("hat_on_cat", cat);
        c.now_pants_sr = Add<SpriteRenderer>("pants_on_cat", cat);
        c.change_plan = Obj("change_plan");
        c.cloth_image = Add<Image>("cloth_image", c.change_plan);
        c.left_arrow = Btn("left_arrow", c.leftarrow, c.change_plan);
        c.right_arrow = Btn("right_arrow", c.rightarrow, c.change_plan);
        // sure_wear, like both arrows, sits in change_plan and stays hidden until that panel is
        // activated.
        Btn("sure_wear", c.sure_wear, c.change_plan);
        c.change_plan.SetActive(false);
        Btn("back", c.back);
    }

    /// <summary>The shop's items from src/goods.json, each with a blank picture named after it.</summary>
    static List<goods> Goods()
    {
        // Read from the assembly's embedded resource; if no resource is named goods.json, the
        // stream is null and the StreamReader constructor throws. Each call builds new goods
        // objects, so Game, Shop and Wardrobe each hold their own list.
        using (var reader = new StreamReader(typeof(Scenes).Assembly.GetManifestResourceStream("goods.json")))
        {
            var list = JsonConvert.DeserializeObject<List<goods>>(reader.ReadToEnd());
            foreach (goods item in list)
            {
                item.good_pircutre = Art(item.good_name);
                // Only items worn in the cat slot get an animator controller, named after the
                // item.
                if (item.this_wear_position == wear_position.cat)
                    item.good_control = new RuntimeAnimatorController { name = item.good_name };
            }
            return list;
        }
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
    {
        var o = new GameObject(name);
        // The parent is set before the position, and the position setter works in world space, so
        // x and y are world coordinates even for a child.
        if (parent != null) o.transform.parent = parent.transform;
        o.transform.position = new Vector3(x, y, 0f);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static Button Btn(string name, UnityAction action, GameObject parent = null)
    {
        var b = Add<Button>(name, parent);
        if (action != null) b.onClick.AddListener(action);
        return b;
    }

    static Sprite Art(string name)
    {
        // A sprite that holds only its name, which is enough for Show to print it.
        return new Sprite { name = name };
    }

    static Sprite[] Digits()
    {
        // Index i holds the sprite named after i, so nums[7] is named "7".
        return Enumerable.Range(0, 10).Select(i => Art(i.ToString())).ToArray();
    }

    /// <summary>Six digit images, the highest digit first.</summary>
    static GameObject Row(string name, GameObject parent)
    {
        var row = Obj(name, parent);
        for (int i = 0; i < 6; i++) Add<Image>("digit", row);
        return row;
    }

    static GameObject[] OnesFirst(GameObject row)
    {
        // Element i is child 5 - i, so index 0 is the last digit image and index 5 the first.
        return Enumerable.Range(0, 6).Select(i => row.transform.GetChild(5 - i).gameObject).ToArray();
    }
}
