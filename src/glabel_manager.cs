/*
 * Runs one round of the lane-dodging game: it spawns obstacles, tracks lives and score, scales
 * difficulty over time and drives the pause, death and return-to-menu flow. Start wires the UI
 * buttons, freezes time and applies saved items; start_game then sets timeScale to 1, which lets
 * FixedUpdate spawn obstacles, raise the score and ramp speed. The obstrate components change
 * life, count, add_speed and the water fields on collision, and Update redraws hearts and digits
 * from those values every frame. Death freezes time, and back_button is the step that writes the
 * score and coins to the save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Rendering.Universal;

public class glabel_manager : MonoBehaviour
{
    /// <summary>
    /// Bag of obstacle prefab indices. Draws remove their entry, so each refill is used up without
    /// replacement before creat_add_array is called again.
    /// </summary>
    List<int> obscrate_list_int = new List<int>();
    /// <summary>
    /// Starts at 180 so the first spawn comes early. With add_speed 1 it climbs to 201, wraps to 99
    /// and reaches 125 on the 47th fixed step.
    /// </summary>
    int creat_obstrate_timer = 180;
    [Header("障碍物")]
    public GameObject[] obscrates;
    public GameObject[] obscrate_creaters;
    [Header("交互按钮")]
    public GameObject cat;
    public Button left_button;
    public Button right_button;
    public Button stop_button;
    public Button stop_start_button;
    public Light2D globel_light;
    public GameObject stop_game_UI;
    AudioSource this_audiosource;
    public Toggle colse_background_toggle;
    [Header("生命系统")]
    public int life = 3;
    public Sprite life_ui_sprite;
    public Sprite null_sprite;
    public Image[] life_uis;
    public GameObject end_plan;
    public GameObject count_end_ui;
    public GameObject coin_end_ui;
    [Header("开始游戏")]
    public Button start_game_button;
    [Header("分数及UI")]
    public int count;
    public GameObject[] count_ui_gameobjects;
    public Sprite[] nums;
    public int continue_add_count;
    [Header("音乐")]
    public AudioSource miao_audio_audio;
    [Header("商品生效")]
    public List<goods> goods_list_object;
    /// <summary>
    /// Charges that absorb a hit from an obstacle with none of the fish, water or miaobiao tags,
    /// without losing a life.
    /// </summary>
    public int remove_huanggua_pain;
    public int now_pants;
    public int now_tail;
    public int now_hat;
    public int now_glass;
    public int now_cat;
    [Header("背景轮换")]
    public Sprite[] backgrounds;
    public GameObject background;
    [Header("增强")]
    public int hard_timer;
    /// <summary>
    /// add_speed is the full speed bonus, including water boosts and penalties. ex_speed tracks
    /// only the timed ramp and decides when that ramp slows and stops.
    /// </summary>
    public float add_speed;
    public float ex_speed;
    [Header("水之增强")]
    public int water_timer;
    public bool water_bool;
    /// <summary>
    /// Spawns 1 to 3 obstacles per wave, each at a different one of the four spawner points. Each
    /// obstacle's type is drawn from the weighted bag.
    /// </summary>
    void creat_object()
    {
        // The integer overload of Random.Range excludes the maximum, so this yields 1, 2 or 3.
        int creat_value = Random.Range(1, 4);
        List<int> creater_list = new List<int> { 0, 1, 2, 3 };
        for (int i = 0; i < creat_value; i++)
        {
            int rand_creater = Random.Range(0, creater_list.Count);
            // Refills before every draw, so a bag that empties mid-wave is topped up before the
            // next index is read.
            if(obscrate_list_int.Count == 0)
            {
                creat_add_array();
            }
            int rand = Random.Range(0, obscrate_list_int.Count);
            GameObject obstrate_object = Instantiate(obscrates[obscrate_list_int[rand]], obscrate_creaters[creater_list[rand_creater]].transform.position, Quaternion.identity);
            // Speed is scaled by the current bonus. With add_speed 1 each obstacle moves 0.096
            // units per fixed step.
            obstrate_object.GetComponent<obstrate>().speed = 0.048f * (1 + add_speed);
            Destroy(gameObject, 20);
            obscrate_list_int.RemoveAt(rand);
            // Removing the used spawner keeps the obstacles of one wave from sharing a position.
            creater_list.RemoveAt(rand_creater);
        }
    }
    /// <summary>
    /// Refill weights depend on speed. Below add_speed 7 the bag holds 10 entries split 4/5/1 over
    /// types 0 to 2. From 7 up it holds 100 entries split 40/45/13/2, which makes type 3 possible.
    /// </summary>
    void creat_add_array()
    {
         if(add_speed < 7)
        {
            for (int i = 0; i < 4; i++)
            {
                obscrate_list_int.Add(0);
            }
            for (int i= 0; i < 5; i++)
            {
                obscrate_list_int.Add(1);
            }
            obscrate_list_int.Add(2);
        }
        else
        {
            for (int i = 0; i < 40; i++)
            {
                obscrate_list_int.Add(0);
            }
            for (int i = 0; i < 45; i++)
            {
                obscrate_list_int.Add(1);
            }
            for (int i = 0; i < 13; i++)
            {
                obscrate_list_int.Add(2);
            }
            obscrate_list_int.Add(3);
            obscrate_list_int.Add(3);
        }
    }

    /// <summary>
    /// Bound to the toggle. Checking it blanks both background children; unchecking it picks a new
    /// random background.
    /// </summary>
    void close_background(bool value)
    {
        if(value)
        {
            background.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            background.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = null;
        }
        else
        {
            background_select();
        }

    }
    /// <summary>
    /// Freezing timeScale also halts FixedUpdate spawning and scoring, and the move handlers refuse
    /// input while time is not 1.
    /// </summary>
    void stop_game()
    {
        Time.timeScale = 0;
        globel_light.color = new Color(128f/255f, 128f/255f, 128f/255f);
        stop_game_UI.SetActive(true);
    }
    void stop_start_game()
    {
        Time.timeScale = 1;
        globel_light.color = new Color(1f, 1f, 1f);
        stop_game_UI.SetActive(false);
    }
    /// <summary>
    /// The cat uses four lanes at x -4.25, -1.45, 1.45 and 4.25, and each tap moves it one lane.
    /// The checks run from the leftmost destination outward, so a cat that has just moved never
    /// lands in a later window. For example, 1.45 goes to -1.45, which the last check (4.2 to 4.3)
    /// does not match.
    /// </summary>
    void cat_left_move()
    {
        if(Time.timeScale == 1 && cat.activeSelf == true && cat.transform.position.x > -1.5)
        {
            miao_audio_audio.Play();
            if (cat.transform.position.x > -1.5 && cat.transform.position.x < -1.4)
            {
                cat.transform.position = new Vector3(-4.25f, cat.transform.position.y, cat.transform.position.z);
            }
            if (cat.transform.position.x < 1.5 && cat.transform.position.x > 1.4)
            {
                cat.transform.position = new Vector3(-1.45f, cat.transform.position.y, cat.transform.position.z);
            }
            if (cat.transform.position.x > 4.2 && cat.transform.position.x < 4.3)
            {
                cat.transform.position = new Vector3(1.45f, cat.transform.position.y, cat.transform.position.z);
            }
        }
    }
    void cat_right_move()
    {
        // Same lane scheme going right. A cat already at 4.25 fails the x < 1.5 guard, so the tap
        // does nothing, not even the sound.
        if(Time.timeScale == 1 && cat.activeSelf == true && cat.transform.position.x < 1.5)
        {
            miao_audio_audio.Play();
            if (cat.transform.position.x > 1.4 && cat.transform.position.x < 1.5)
            {
                cat.transform.position = new Vector3(4.25f, cat.transform.position.y, cat.transform.position.z);
            }
             if(cat.transform.position.x > -1.5 && cat.transform.position.x < -1.4)
            {
                cat.transform.position = new Vector3(1.45f, cat.transform.position.y, cat.transform.position.z);
            }
            if (cat.transform.position.x < -4)
            {
                cat.transform.position = new Vector3(-1.45f, cat.transform.position.y, cat.transform.position.z);
            }
        }
    }
    /// <summary>
    /// Always writes exactly six heart images, so life_uis needs at least six entries. A life above
    /// six simply shows all six.
    /// </summary>
    void life_ui_display_dead()
    {
        for(int i = 0; i < 6; i++)
        {
            if(i < life)
            {
                life_uis[i].sprite = life_ui_sprite;
            }
            else
            {
                life_uis[i].sprite = null_sprite;
            }
        }
        // The timeScale check makes dead run once, because dead sets timeScale to 0 before the
        // next frame.
        if(life == 0 && Time.timeScale == 1)
        {
            dead();
        }
    }
    void dead()
    {
        Time.timeScale = 0;
        end_plan.SetActive(true);

        display_count(count_end_ui, count);
        // Coins are the score divided by 100 with integer division, so 4073 points give 40 coins.
        display_count(coin_end_ui, count / 100);

    }
    /// <summary>
    /// The only place a finished round is saved. It appends the score, adds the same count/100
    /// coins shown on the end panel, then reloads scene 0 with time running again.
    /// </summary>
    public void back_button()
    {
        Time.timeScale = 1;

        count_data data = count_data.load_count_data();
        data.count_int_list.Add(count);
        data.coin = data.coin + count / 100;
        count_data.save_count_data(data);

        SceneManager.LoadScene(0);
    }
    /// <summary>
    /// Splits the value into six decimal digits by peeling off one place at a time. For 4073 this
    /// gives 3, (73-3)/10=7, 0 and then (4073-73)/1000=4. Higher places come out 0, and values
    /// above 999999 show only their last six digits. Child 5 holds the ones digit.
    /// </summary>
    void display_count(GameObject parent, int count)
    {
        int daoshu1 = count % 10;
        int daoshu2 = (count % 100 - daoshu1) / 10;
        int daoshu3 = (count % 1000 - daoshu1 - daoshu2 * 10) / 100;
        int daoshu4 = (count % 10000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100) / 1000;
        int daoshu5 = (count % 100000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100 - daoshu4 * 1000) / 10000;
        int daoshu6 = (count % 1000000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100 - daoshu4 * 1000 - daoshu5 * 10000) / 100000;
        parent.transform.GetChild(5).GetComponent<Image>().sprite = nums[daoshu1];
        parent.transform.GetChild(4).GetComponent<Image>().sprite = nums[daoshu2];
        parent.transform.GetChild(3).GetComponent<Image>().sprite = nums[daoshu3];
        parent.transform.GetChild(2).GetComponent<Image>().sprite = nums[daoshu4];
        parent.transform.GetChild(1).GetComponent<Image>().sprite = nums[daoshu5];
        parent.transform.GetChild(0).GetComponent<Image>().sprite = nums[daoshu6];
    }
    /// <summary>
    /// Same digit split for the live HUD. Here index 0 holds the ones digit, the reverse of the
    /// end-panel child order.
    /// </summary>
    void display_count()
    {
        int daoshu1 = count % 10;
        int daoshu2 = (count % 100 - daoshu1) / 10;
        int daoshu3 = (count % 1000 - daoshu1 - daoshu2 * 10) / 100;
        int daoshu4 = (count % 10000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100) / 1000;
        int daoshu5 = (count % 100000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100 - daoshu4 * 1000) / 10000;
        int daoshu6 = (count % 1000000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100 - daoshu4 * 1000 - daoshu5 * 10000) / 100000;
        count_ui_gameobjects[0].GetComponent<Image>().sprite = nums[daoshu1];
        count_ui_gameobjects[1].GetComponent<Image>().sprite = nums[daoshu2];
        count_ui_gameobjects[2].GetComponent<Image>().sprite = nums[daoshu3];
        count_ui_gameobjects[3].GetComponent<Image>().sprite = nums[daoshu4];
        count_ui_gameobjects[4].GetComponent<Image>().sprite = nums[daoshu5];
        count_ui_gameobjects[5].GetComponent<Image>().sprite = nums[daoshu6];
    }
    /// <summary>
    /// Resets score and bag, puts the cat in the leftmost lane and unfreezes time. It does not
    /// reset life, hard_timer or the water state.
    /// </summary>
    void start_game()
    {
        count = 0;
        obscrate_list_int.Clear();
        creat_add_array();
        if(cat.activeSelf == false)
        {
            cat.SetActive(true);
        }
        Time.timeScale = 1;
        add_speed = 1;
        start_game_button.gameObject.SetActive(false);
        cat.transform.position = new Vector3(-4.25f, cat.transform.position.y, cat.transform.position.z);
    }
    /// <summary>
    /// Applies the equipped items from the save: it spawns each worn prefab under the cat and
    /// grants the bonuses tied to specific ids.
    /// </summary>
    void good_function()
    {
        count_data data = count_data.load_count_data();
        now_glass = data.now_glass;
        now_hat = data.now_hat;
        now_tail = data.now_tail;
        now_pants = data.now_pants;
        now_cat = data.now_cat;
        if (data.now_hat != 0)
        {
            Instantiate(goods_list_object[data.now_hat - 1].good_perfab, cat.transform);
        }
        // Runs after Start has set life to 3, so pants id 2 gives four lives.
        if (data.now_pants == 2)
        {
            life++;
        }
        if (data.now_pants != 0)
        {
            Instantiate(goods_list_object[data.now_pants - 1].good_perfab, cat.transform);
        }
        if (data.now_glass == 1)
        {
            remove_huanggua_pain++;
        }
        if (data.now_glass != 0)
        {
            Instantiate(goods_list_object[data.now_glass - 1].good_perfab, cat.transform);
        }
        // Only cat id 6 swaps the cat's sprite and animator. Other non-zero ids change nothing
        // here.
        if (data.now_cat == 6)
        {
            cat.GetComponent<SpriteRenderer>().sprite = goods_list_object[data.now_cat - 1].good_pircutre;
            cat.GetComponent<Animator>().runtimeAnimatorController = goods_list_object[data.now_cat - 1].good_control;
        }
    }
    void background_select()
    {
        int rand = Random.Range(0, backgrounds.Length);
        background.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = backgrounds[rand];
        background.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = backgrounds[rand];
    }
    /// <summary>
    /// Every 50 fixed steps, ex_speed and add_speed rise by 0.06 until ex_speed reaches 6, then by
    /// 0.03 until it reaches 11, then stop. Starting from 0, the first stage lasts about 100 bumps,
    /// or 5000 steps.
    /// </summary>
    void game_hard()
    {
        if(hard_timer % 50 == 0 && hard_timer != 0)
        {
            if (ex_speed < 6)
            {
                ex_speed += 0.06f;
                add_speed += 0.06f;
            }
            else if(ex_speed < 11)
            {
                ex_speed += 0.03f;
                add_speed += 0.03f;
            }
        }
        // Applied every fixed step, so a speed change from any pickup shows at once in the
        // background animation.
        background.GetComponent<Animator>().speed = 1 + add_speed;
    }
    /// <summary>
    /// Ends a water boost after 250 fixed steps. It subtracts the same 5 (hat 3) or 2 that the
    /// pickup added and hides the cat's first child that the pickup showed.
    /// </summary>
    void water_funtion()
    {
        if(water_bool == true)
        {
            water_timer++;
        }
        if(water_timer == 250)
        {
            water_timer = 0;
            water_bool = false;
            if(now_hat == 3)
            {
                add_speed -= 5;
            }
            else
            {
                add_speed -= 2;
            }
            cat.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Time is frozen until the start button calls start_game.
        background_select();
        Time.timeScale = 0;
        this_audiosource = GetComponent<AudioSource>();
        left_button.onClick.AddListener(cat_left_move);
        right_button.onClick.AddListener(cat_right_move);
        start_game_button.onClick.AddListener(start_game);
        stop_button.onClick.AddListener(stop_game);
        stop_start_button.onClick.AddListener(stop_start_game);
        colse_background_toggle.onValueChanged.AddListener(close_background);
        // Life is set before good_function, so item life bonuses stack on 3.
        life = 3;
        good_function();
    }
    // Update is called once per frame
    void Update()
    {
        // Redraws hearts and score each frame, and also runs the death check.
        life_ui_display_dead();
        display_count();
    }
    private void FixedUpdate()
    {
        // At 201 the timer wraps to 99, not 0, so it still passes 100 and 125 on its next cycle.
        creat_obstrate_timer++; //制造障碍物的延时器
        if (creat_obstrate_timer > 200) //防止数据溢出
        {
            creat_obstrate_timer = 99;
        }
        hard_timer++;
        // Adds a point whenever the timer passes a multiple of 50. With the 125 threshold that is
        // 50 and 100, so two points per wave.
        if(creat_obstrate_timer % 50 == 0)
        {
            count++;
        }
        // Waves come every 125 steps while add_speed is above 0.5, and every 200 steps otherwise.
        if (creat_obstrate_timer == (add_speed > 0.5f ? 125 : 200))
        {
            creat_obstrate_timer = 0;
            creat_object();
        }
        game_hard();
        water_funtion();
    }
}
