/*
 * Shows the locally saved counts, largest first, as rows of six digit images. Start builds the
 * rows once from count_perfab under display_count_UI. For each row it fills count_ui_gameobjects
 * with the row's children in reverse, so slot 0 holds the ones digit, and then display_count sets
 * each digit's sprite from nums.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class data_dual : MonoBehaviour
{
    public Sprite[] nums;

    //原始的共6个ui的GameObject
    GameObject[] count_ui_gameobjects = new GameObject[6];

    //生成的UI体预设
    public GameObject display_count_UI;      //父物体
    public GameObject count_perfab;



    void Start()
    {
        count_data data = count_data.load_count_data();
        data.sort_list();

        for (int i = 0; i < data.count_int_list.Count; i++)
        {
            GameObject row=Instantiate(count_perfab, display_count_UI.transform);
            for (int j = 0; j < 6; j++)
            {
                // Child 0 lands in slot 5, so the prefab's first child shows the hundred-thousands
                // digit.
                count_ui_gameobjects[5 - j] = row.transform.GetChild(j).gameObject;
            }
            display_count(data.count_int_list[i]);
        }
    }

    private void display_count(int count)       //数字显示最多只支持100w
    {
        // Example 50607: n1 = 7, n2 = (7 - 7) / 10 = 0, n3 = (607 - 7) / 100 = 6, n4 = 0, n5 = 5,
        // n6 = 0. Each digit indexes nums, so nums needs ten sprites.
        int n1 = count % 10;
        int n2 = ((count % 100) - n1) / 10;
        int n3 = ((count % 1000) - n1 - 10 * n2) / 100;
        int n4 = ((count % 10000) - n1 - 10 * n2 - 100 * n3) / 1000;
        int n5 = ((count % 100000) - n1 - 10 * n2 - 100 * n3 - n4 * 1000) / 10000;
        int n6 = ((count % 1000000) - n1 - 10 * n2 - 100 * n3 - n4 * 1000 - n5 * 10000) / 100000;
        count_ui_gameobjects[0].GetComponent<Image>().sprite = this.nums[n1];
        count_ui_gameobjects[1].GetComponent<Image>().sprite = this.nums[n2];
        count_ui_gameobjects[2].GetComponent<Image>().sprite = this.nums[n3];
        count_ui_gameobjects[3].GetComponent<Image>().sprite = this.nums[n4];
        count_ui_gameobjects[4].GetComponent<Image>().sprite = this.nums[n5];
        count_ui_gameobjects[5].GetComponent<Image>().sprite = this.nums[n6];
    }

    public void back()
    {
        SceneManager.LoadScene(0);
    }

    public void to_net_sort()   //切换场景
    {
        SceneManager.LoadScene(4);
    }
}
