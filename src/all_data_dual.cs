/*
 * Shows the online ranking ten entries per page. Each page change asks the server for the total
 * entry count, then for that page's players, and rebuilds one row of six digit images per player.
 * Update keeps the arrow buttons in step with the page every frame. update_count posts this
 * device's best local score with its player id, then redraws the list once the server accepts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;

public class all_data_dual : MonoBehaviour
{
    public Sprite[] nums;

    /// <summary>
    /// Scratch holder for the six digit objects of the row being drawn, refilled before each
    /// display_count call; index 0 is the ones digit and index 5 the hundred-thousands digit.
    /// </summary>
    GameObject[] count_ui_gameobjects = new GameObject[6];

    //生成的UI体预设
    public GameObject display_count_UI;      //父物体
    public GameObject count_perfab;

    List<player_class> all_player_count_data = new List<player_class>();

    int now_page = 1;
    /// <summary>
    /// Total entry count reported by the server. It is 0 until the first length reply, so the right
    /// arrow stays off at start because 1 * 10 &gt;= 0.
    /// </summary>
    int max_length;

    //左右箭头
    public Button left_arrow_button;
    public Button right_arrow_button;
    void Start()
    {
        left_arrow_button.onClick.AddListener(left_arrow);
        right_arrow_button.onClick.AddListener(right_arrow);
        now_page = 1;
        StartCoroutine(get_count());
    }

    private void Update()
    {
        //箭头可用性
        if(now_page == 1)
        {
            left_arrow_button.enabled = false;
        }
        else
        {
            left_arrow_button.enabled = true;
        }

        // Ten entries per page: with 25 entries, page 3 gives 30 >= 25 and turns the right arrow
        // off, while page 2 gives 20 < 25 and keeps it on.
        if(now_page * 10 >= max_length)
        {
            right_arrow_button.enabled = false;
        }
        else
        {
            right_arrow_button.enabled = true;
        }
    }

    void left_arrow()
    {
        now_page--;
        StartCoroutine(get_count());
    }

    void right_arrow()
    {
        now_page++;
        StartCoroutine(get_count());
    }

    IEnumerator get_count()
    {
        // The length is fetched first so that max_length matches the page that follows. If this
        // request fails, the old max_length stays and the page is still requested.
        UnityWebRequest r = UnityWebRequest.Get("http://203.0.113.10:100/length");
        yield return r.SendWebRequest();
        if (r.isHttpError || r.isNetworkError)
        {
            Debug.Log(r.error);
        }
        else
        {
            // The body must be a bare integer; any other text makes int.Parse throw, which ends
            // the coroutine before the page request.
            max_length = int.Parse(r.downloadHandler.text);
        }
        r.Dispose();
        r = UnityWebRequest.Get("http://203.0.113.10:100/player" + "?page=" + now_page.ToString());
        yield return r.SendWebRequest();
        if (r.isHttpError || r.isNetworkError)
        {
            Debug.Log(r.error);
        }
        else
        {
            List<player_class> players = JsonConvert.DeserializeObject<List<player_class>>(r.downloadHandler.text);
            // Destroy takes effect at the end of the frame, so childCount and GetChild stay stable
            // while every old row is queued for removal.
            for (int i = 0; i < display_count_UI.transform.childCount; i++)
            {
                Destroy(display_count_UI.transform.GetChild(i).gameObject);
            }
            for (int i = 0; i < players.Count; i++)
            {
                GameObject row = Instantiate(count_perfab, display_count_UI.transform);
                for (int j = 0; j < 6; j++)
                {
                    // Children are stored in reverse: child 0 goes to slot 5, the highest digit,
                    // so the prefab's first child shows the most significant digit. The prefab
                    // needs at least six children with an Image each.
                    count_ui_gameobjects[5 - j] = row.transform.GetChild(j).gameObject;
                }
                display_count(players[i].count);
            }
        }
        r.Dispose();
    }

    public void to_local_sort()
    {
        SceneManager.LoadScene(2);
    }

    public void update_count()      //涉及网络
    {
        count_data data = count_data.load_count_data();
        data.sort_list();
        if (data.count_int_list.Count > 0)
        {
            // Only the largest local count, the first after the descending sort, is sent. With no
            // saved counts nothing is posted.
            StartCoroutine(update_c(new player_class(data.player_id, data.count_int_list[0])));
        }
    }

    IEnumerator update_c(player_class p)
    {
        using UnityWebRequest r = new UnityWebRequest("http://203.0.113.10:100/player", "POST");
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(p));
        r.uploadHandler = new UploadHandlerRaw(bodyRaw);
        r.SetRequestHeader("Content-Type", "application/json");
        yield return r.SendWebRequest();
        if (r.isHttpError || r.isNetworkError)
        {
            Debug.Log(r.error);
        }
        else
        {
            for (int i = 0; i < display_count_UI.transform.childCount; i++)
            {
                Destroy(display_count_UI.transform.GetChild(i).gameObject);
            }
            StartCoroutine(get_count());
        }
    }

    private void display_count(int count)
    {
        // Each digit is the remainder minus the lower digits already found, divided by its place
        // value. For 1234: n1 = 4, n2 = (34 - 4) / 10 = 3, n3 = 2, n4 = 1, n5 = n6 = 0. The %
        // 1000000 drops everything from the millions up.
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
}

/// <summary>
/// One ranking entry as JsonConvert reads and writes it, with id and count. The parameterless
/// constructor lets deserialization create instances.
/// </summary>
public class player_class
{
    public int id { get; set; }
    public int count { get; set; }
    public player_class()
    {
        id = 0;
        count = 0;
    }
    public player_class(int _id, int _count)
    {
        id = _id;
        count = _count;
    }
}
