/*
 * Main menu: it wires buttons that load the game, leaderboard and shop scenes, shows a help panel,
 * and makes sure the save holds a player id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class main_manager : MonoBehaviour
{
    public Button start_button;
    public Button help_button;
    public Button quit_button;
    public Sprite help_sprite;
    public Image help_image;
    public GameObject help_plan;
    // Start is called before the first frame update
    void Start()
    {
        start_button.onClick.AddListener(start_bu);
        quit_button.onClick.AddListener(quit_game);
        help_button.onClick.AddListener(help_bu);

        StartCoroutine(verify_id());
    }

    /// <summary>
    /// Requests a new id from the server only when the saved player_id is zero or negative.
    /// Otherwise it just waits briefly.
    /// </summary>
    IEnumerator verify_id()
    {
        count_data data = count_data.load_count_data();
        if( data.player_id <= 0)
        {
            using UnityWebRequest www = UnityWebRequest.Get("http://203.0.113.10:100/id");
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.LogError(www.error);
            }
            else
            {
                // A body that is not an integer makes int.Parse throw, so nothing is saved.
                int id = int.Parse(www.downloadHandler.text);
                data.player_id = id;
                count_data.save_count_data(data);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }
    }
    private void Update()
    {
        // Any left-button hold while the panel is open closes it, including the click that follows
        // opening it.
        if (Input.GetMouseButton(0) && help_plan.activeSelf == true)
        {
            help_plan.SetActive(false);
        }
    }

    void start_bu()
    {
        SceneManager.LoadScene(1);
    }
    void help_bu()
    {
        List<int> goods_list = count_data.load_count_data().goods_list;
        // Owning item 5 swaps in the alternate help image.
        if (goods_list.Contains(5) == true)
        {
            help_image.sprite = help_sprite;
        }
        help_plan.SetActive(true);
    }


    public void to_sort_list()
    {
        SceneManager.LoadScene(2);
    }
    public void to_shop()
    {
        SceneManager.LoadScene(3);
    }
    void quit_game()
    {
        Application.Quit();
    }

   
}
