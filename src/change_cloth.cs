/*
 * Runs the wardrobe screen. It splits the owned item ids from the saved count_data into one list
 * per wear slot, lets the player step through a slot's list with the arrows and preview each item,
 * and commits the choice with sure_wear. Item id n refers to good_list[n - 1], and id 0 means
 * nothing worn, or the plain cat for the cat slot, so every slot list starts with 0. Update
 * redraws the arrow states and all sprites each frame from the index and worn-id fields, and back
 * writes the worn ids to the save file before leaving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

public class change_cloth : MonoBehaviour
{
    /// <summary>
    /// Catalogue of items in id order: the entry at index n - 1 describes item id n, so its order
    /// must match the ids stored in the save.
    /// </summary>
    public List<goods> good_list = new List<goods>();
    /// <summary>
    /// Per-slot lists of owned item ids; Start puts 0 first in each, so index 0 is always the empty
    /// choice.
    /// </summary>
    List<int> hat_list = new List<int>();
    List<int> pants_list = new List<int>();
    List<int> glass_list = new List<int>();
    List<int> tail_list = new List<int>();
    List<int> cat_list = new List<int>();       //猫衣服列表

    /// <summary>
    /// Position of the previewed item inside each slot list. It is kept per slot, so returning to a
    /// slot resumes where it was left.
    /// </summary>
    int now_tail_index = 0;      //保存的索引
    int now_glass_index = 0;
    int now_pants_index = 0;
    int now_hat_index = 0;
    int now_cat_index = 0;

    /// <summary>
    /// Item id currently worn in each slot, loaded from count_data and saved back in back(); 0
    /// means none.
    /// </summary>
    int now_pants=0;        //当前服装id
    int now_glass=0;
    int now_hat=0;
    int now_tail=0;
    int now_cat = 0;

    /// <summary>
    /// Slot being edited. It stays none until wear_position_button runs, and in that state the
    /// arrow states and preview image are left unchanged.
    /// </summary>
    wear_position now_cloth_type = wear_position.none;        //当前服装类型

    //UIpanel
    public Sprite origon_cat_sprite;     //原始的猫sprite
    public RuntimeAnimatorController origon_cat_controller;     //原始猫controller
    public GameObject change_plan;      //服装界面panel
    public Button left_arrow;
    public Button right_arrow;
    public Image cloth_image;   //target_image
    public Sprite zero_sprite;      //空服装
    public Image now_hat_image;     //当前 衣服
    public Image now_glass_image;
    public Image now_tail_image;
    public Image now_pants_image;
    public Animator now_cat_animator;       //猫动画器
    public SpriteRenderer now_hat_sr;       //图片渲染器
    public SpriteRenderer now_glass_sr;
    public SpriteRenderer now_pants_sr;
    void Start()
    {
        count_data data = count_data.load_count_data();
        now_glass = data.now_glass;
        now_hat = data.now_hat;
        now_tail = data.now_tail;
        now_pants = data.now_pants;
        now_cat = data.now_cat;
        //正在穿的服装的分类
        glass_list.Add(0);
        hat_list.Add(0);
        pants_list.Add(0);
        tail_list.Add(0);
        cat_list.Add(0);
        // Each owned id must be at least 1 and within good_list, because it is read as good_list[i
        // - 1]. An item whose slot matches none of the five cases is left out of every list.
        foreach (int i in data.goods_list)
        {
            switch (good_list[i - 1].this_wear_position)
            {
                case wear_position.glass:
                    glass_list.Add(i);
                    break;
                case wear_position.hat:
                    hat_list.Add(i);
                    break;
                case wear_position.tail:
                    tail_list.Add(i);
                    break;
                case wear_position.pants:
                    pants_list.Add(i);
                    break;
                case wear_position.cat:
                    cat_list.Add(i);
                    break;
                default:
                    break;
            }
        }

        //设定正在穿的服装的index
        for (int i = 0; i < pants_list.Count; i++)
        {
            if (pants_list[i] == now_pants)
            {
                now_pants_index = i;
                break;
            }
        }
        for (int i = 0; i < hat_list.Count; i++)
        {
            if (hat_list[i] == now_hat)
            {
                now_hat_index = i;
                break;
            }
        }
        for (int i = 0; i < tail_list.Count; i++)
        {
            if (tail_list[i] == now_tail)
            {
                now_tail_index = i;
                break;
            }
        }
        for (int i = 0; i < glass_list.Count; i++)
        {
            if (glass_list[i] == now_glass)
            {
                now_glass_index = i;
                break;
            }
        }
        for (int i = 0; i < cat_list.Count; i++)
        {
            if (cat_list[i] == now_cat)
            {
                now_cat_index = i;
                break;
            }
        }
    }

    private void Update()
    {
        left_right_button_able();
        image_display();
    }

    /// <summary>
    /// Turns each arrow off at the matching end of the current slot's list, which keeps leftarrow
    /// and rightarrow from moving the index outside 0..Count - 1. For a list [0, 4, 7] at index 2,
    /// only the left arrow is enabled.
    /// </summary>
    void left_right_button_able()
    {
        switch (now_cloth_type)
        {
            case wear_position.glass:
                if (now_glass_index == glass_list.Count - 1)
                {
                    right_arrow.enabled = false;
                }
                else
                {
                    right_arrow.enabled = true;
                }
                if (now_glass_index == 0)
                {
                    left_arrow.enabled = false;
                }
                else
                {
                    left_arrow.enabled = true;
                }
                break;
            case wear_position.hat:
                if (now_hat_index == hat_list.Count - 1)
                {
                    right_arrow.enabled = false;
                }
                else
                {
                    right_arrow.enabled = true;
                }
                if (now_hat_index == 0)
                {
                    left_arrow.enabled = false;
                }
                else
                {
                    left_arrow.enabled = true;
                }
                break;
            case wear_position.pants:
                if (now_pants_index == pants_list.Count - 1)
                {
                    right_arrow.enabled = false;
                }
                else
                {
                    right_arrow.enabled = true;
                }
                if (now_pants_index == 0)
                {
                    left_arrow.enabled = false;
                }
                else
                {
                    left_arrow.enabled = true;
                }
                break;
            case wear_position.tail:
                if (now_tail_index == tail_list.Count - 1)
                {
                    right_arrow.enabled = false;
                }
                else
                {
                    right_arrow.enabled = true;
                }
                if (now_tail_index == 0)
                {
                    left_arrow.enabled = false;
                }
                else
                {
                    left_arrow.enabled = true;
                }
                break;
            case wear_position.cat:
                if (now_cat_index == cat_list.Count - 1)
                {
                    right_arrow.enabled = false;
                }
                else
                {
                    right_arrow.enabled = true;
                }
                if (now_cat_index == 0)
                {
                    left_arrow.enabled = false;
                }
                else
                {
                    left_arrow.enabled = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The preview image shows the item at the current index, not the worn one. The worn items are
    /// redrawn below on the UI images and sprite renderers, so a sure_wear change appears on the
    /// next frame.
    /// </summary>
    void image_display()       //展示图片
    {
        switch (now_cloth_type)
        {
            case wear_position.glass:
                if (glass_list[now_glass_index] == 0)
                {
                    cloth_image.sprite = zero_sprite;
                }
                else
                {
                    cloth_image.sprite = good_list[glass_list[now_glass_index] - 1].good_pircutre;
                }
                break;
            case wear_position.hat:
                if (hat_list[now_hat_index] == 0)
                {
                    cloth_image.sprite = zero_sprite;
                }
                else
                {
                    cloth_image.sprite = good_list[hat_list[now_hat_index] - 1].good_pircutre;
                }
                break;
            case wear_position.pants:
                if (pants_list[now_pants_index] == 0)
                {
                    cloth_image.sprite = zero_sprite;
                }
                else
                {
                    cloth_image.sprite = good_list[pants_list[now_pants_index] - 1].good_pircutre;
                }
                break;
            case wear_position.tail:
                if (tail_list[now_tail_index] == 0)
                {
                    cloth_image.sprite = zero_sprite;
                }
                else
                {
                    cloth_image.sprite = good_list[tail_list[now_tail_index] - 1].good_pircutre;
                }
                break;
            // For the cat slot, id 0 shows the original cat sprite instead of the empty-item
            // sprite.
            case wear_position.cat:
                if (cat_list[now_cat_index] == 0)
                {
                    cloth_image.sprite = origon_cat_sprite;
                }
                else
                {
                    cloth_image.sprite = good_list[cat_list[now_cat_index] - 1].good_pircutre;
                }
                break;
            default:
                break;
        }
        if (now_hat == 0)
        {
            now_hat_image.sprite = zero_sprite;
        }
        else
        {
            now_hat_image.sprite = good_list[now_hat - 1].good_pircutre;
        }
        if (now_pants == 0)
        {
            now_pants_image.sprite = zero_sprite;
        }
        else
        {
            now_pants_image.sprite = good_list[now_pants - 1].good_pircutre;
        }
        if (now_glass == 0)
        {
            now_glass_image.sprite = zero_sprite;
        }
        else
        {
            now_glass_image.sprite = good_list[now_glass - 1].good_pircutre;
        }
        if (now_tail == 0)
        {
            now_tail_image.sprite = zero_sprite;
        }
        else
        {
            now_tail_image.sprite = good_list[now_tail - 1].good_pircutre;
        }
        // The tail has only a UI image; hat, pants and glass also drive sprite renderers in the
        // scene.
        if (now_hat == 0)
        {
            now_hat_sr.sprite = zero_sprite;
        }
        else
        {
            now_hat_sr.sprite = good_list[now_hat - 1].good_pircutre;
        }
        if (now_pants == 0)
        {
            now_pants_sr.sprite = zero_sprite;
        }
        else
        {
            now_pants_sr.sprite = good_list[now_pants - 1].good_pircutre;
        }
        if (now_glass == 0)
        {
            now_glass_sr.sprite = zero_sprite;
        }
        else
        {
            now_glass_sr.sprite = good_list[now_glass - 1].good_pircutre;
        }
        // The cat slot swaps the whole animator controller instead of a sprite, using good_control
        // from the item entry.
        if (now_cat == 0)
        {
            now_cat_animator.runtimeAnimatorController = origon_cat_controller;
        }
        else
        {
            now_cat_animator.runtimeAnimatorController = good_list[now_cat - 1].good_control;
        }
            
    }

    /// <summary>
    /// Only moves the preview index; nothing is worn until sure_wear.
    /// </summary>
    public void leftarrow()
    {
        switch (now_cloth_type)
        {
            case wear_position.glass:
                now_glass_index--;
                break;
            case wear_position.hat:
                now_hat_index--;
                break;
            case wear_position.pants:
                now_pants_index--;
                break;
            case wear_position.tail:
                now_tail_index--;
                break;
            case wear_position.cat:
                now_cat_index--;
                break;
            default:
                break;
        }
    }

    public void rightarrow()
    {
        switch (now_cloth_type)
        {
            case wear_position.glass:
                now_glass_index++;
                break;
            case wear_position.hat:
                now_hat_index++;
                break;
            case wear_position.pants:
                now_pants_index++;
                break;
            case wear_position.tail:
                now_tail_index++;
                break;
            case wear_position.cat:
                now_cat_index++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Copies the previewed id into the worn field of the current slot and hides the panel. Nothing
    /// is written to disk until back.
    /// </summary>
    public void sure_wear()
    {
        switch (now_cloth_type)
        {
            case wear_position.glass:
                now_glass=glass_list[now_glass_index];
                break;
            case wear_position.hat:
                now_hat=hat_list[now_hat_index];
                break;
            case wear_position.pants:
                now_pants=pants_list[now_pants_index];
                break;
            case wear_position.tail:
                now_tail=tail_list[now_tail_index];
                break;
            case wear_position.cat:
                now_cat = cat_list[now_cat_index];
                break;
            default:
                break;
        }
        change_plan.SetActive(false);
    }

    /// <summary>
    /// wp is cast straight to wear_position, so the button's integer must equal the enum value of
    /// the wanted slot.
    /// </summary>
    public void wear_position_button(int wp)
    {
        now_cloth_type = (wear_position)wp;
        change_plan.SetActive(true);
    }

    /// <summary>
    /// Reloads the save so that coins, counts and owned items keep their stored values, overwrites
    /// only the worn ids, then saves before switching to scene 3.
    /// </summary>
    public void back()
    {
        count_data data = count_data.load_count_data();
        data.now_glass = now_glass;
        data.now_hat=now_hat;
        data.now_tail = now_tail;
        data.now_pants = now_pants;
        data.now_cat = now_cat;
        count_data.save_count_data(data);
        SceneManager.LoadScene(3);
    }
}
