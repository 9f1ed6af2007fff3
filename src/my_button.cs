/*
 * Shop item button that shows its goods picture and, when pressed, fills the shop's detail panel
 * with ownership or price text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
[AddComponentMenu("mycom/mybutton")]
public class my_button : Button
{
    public goods this_good;
    public int id;

    // Update is called once per frame
    void Update()
    {
        // Needs this_good set by goods_manager before its first frame.
        GetComponent<Image>().sprite = this_good.good_pircutre;
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        GameObject.Find("shop_manager").GetComponent<goods_manager>().display_goods_plan.SetActive(true);
        GameObject.Find("shop_manager").GetComponent<goods_manager>().this_id = id;
        // Decides from the save whether the item is owned. If owned, it disables buy; otherwise it
        // lists price and effect and enables buy.
        if (count_data.load_count_data().goods_list.Contains(id))
        {
            GameObject.Find("shop_manager").GetComponent<goods_manager>().display_goods_plan_text.text = "已拥有";

            GameObject.Find("shop_manager").GetComponent<goods_manager>().buy_button.interactable = false;
        }
        else
        {
            GameObject.Find("shop_manager").GetComponent<goods_manager>().display_goods_plan_text.text = "价格" + this_good.price + "\n" + "效果：" + this_good.good_function;

            GameObject.Find("shop_manager").GetComponent<goods_manager>().buy_button.interactable = true;
        }
    }
}
