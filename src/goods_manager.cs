/*
 * Runs the shop scene: it builds one button per goods asset, shows the player's coin balance and
 * buys the selected item into the save. my_button sets this_id and fills the detail panel; buy
 * then reads this_id to charge and record the item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public enum wear_position
{
    glass,
    hat,
    pants,
    tail,
    cat,
    none
}
/// <summary>
/// One shop item as an asset. id is expected to equal its position in goods_list plus one, because
/// buy and glabel_manager both index with id - 1.
/// </summary>
[CreateAssetMenu(fileName = "新商品", menuName = "新商品")]
public class goods :ScriptableObject
{
    public int id;
    public int price;
    public string good_name;
    public Sprite good_pircutre;
    public AudioClip good_clip;
    public RuntimeAnimatorController good_control;
    [TextArea]
    public string good_function;
    public GameObject good_perfab;
    public wear_position this_wear_position;
}
public class goods_manager : MonoBehaviour
{
    public Sprite[] nums;
    public GameObject[] coins_ui;
    int coin;
    public List<goods> goods_list = new List<goods>();
    public GameObject good_perfab;
    public GameObject good_background;
    public GameObject display_goods_plan;
    public Text display_goods_plan_text;
    public Button buy_button;
    /// <summary>
    /// Written by my_button when an item is pressed. It is an item id, not a list index.
    /// </summary>
    public int this_id;
    public Button close_button;
    public Button back_button;

    // Start is called before the first frame update
    void Start()
    {
        close_button.onClick.AddListener(close_good_ui);
        back_button.onClick.AddListener(back);
        buy_button.onClick.AddListener(buy);
        count_data data = count_data.load_count_data();
        coin = data.coin;
        // Each spawned entry's first child carries the my_button that remembers its goods asset
        // and id.
        for (int i = 0; i < goods_list.Count; i++)
        {
            GameObject good_object = Instantiate(good_perfab, good_background.transform);
            good_object.transform.GetChild(0).GetComponent<my_button>().this_good = goods_list[i];
            good_object.transform.GetChild(0).GetComponent<my_button>().id = goods_list[i].id;
        }
    }
    /// <summary>
    /// Deducts the price from the cached coin count, then loads the save, appends the id and stores
    /// the new balance before closing the panel. A shortfall only changes the panel text.
    /// </summary>
    void buy()
    {
        // Owned items are blocked by my_button disabling this button, not by this method.
        if(coin >= goods_list[this_id - 1].price)
        {
            coin = coin - goods_list[this_id - 1].price;
            count_data data = count_data.load_count_data();
            data.goods_list.Add(this_id);
            data.coin = coin;
            count_data.save_count_data(data);
            display_goods_plan.SetActive(false);
        }
        else
        {
            display_goods_plan_text.text = "没有足够的猫猫币哦";
        }
    }
    void close_good_ui()
    {
        display_goods_plan.SetActive(false);
    }
    public void to_change_cloth()
    {
        SceneManager.LoadScene(5);
    }
    void back()
    {
        SceneManager.LoadScene(0);
    }
    void display_coin(int count)
    {
        int daoshu1 = count % 10;
        int daoshu2 = (count % 100 - daoshu1) / 10;
        int daoshu3 = (count % 1000 - daoshu1 - daoshu2 * 10) / 100;
        int daoshu4 = (count % 10000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100) / 1000;
        int daoshu5 = (count % 100000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100 - daoshu4 * 1000) / 10000;
        int daoshu6 = (count % 1000000 - daoshu1 - daoshu2 * 10 - daoshu3 * 100 - daoshu4 * 1000 - daoshu5 * 10000) / 100000;
        coins_ui[0].GetComponent<Image>().sprite = nums[daoshu1];
        coins_ui[1].GetComponent<Image>().sprite = nums[daoshu2];
        coins_ui[2].GetComponent<Image>().sprite = nums[daoshu3];
        coins_ui[3].GetComponent<Image>().sprite = nums[daoshu4];
        coins_ui[4].GetComponent<Image>().sprite = nums[daoshu5];
        coins_ui[5].GetComponent<Image>().sprite = nums[daoshu6];
    }
    // Update is called once per frame
    void Update()
    {
        // Redraws every frame from the cached coin value, so a purchase shows at once.
        display_coin(coin);
    }
}
