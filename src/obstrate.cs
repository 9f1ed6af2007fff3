/*
 * Moves a spawned obstacle each fixed step and, on touching the cat, applies its tag's effect to
 * glabel_manager before destroying itself. Fish heal or score, water boosts speed for a timed
 * spell, miaobiao slows the game, and any other tag costs a life unless a charge absorbs it.
 */
using UnityEngine;

public class obstrate : MonoBehaviour
{
    public float speed;

    private void FixedUpdate()
    {
        // Moves by speed along local y each fixed step. glabel_manager and water pickups set that
        // speed.
        transform.Translate(new Vector3(0, speed, 0));
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("cat"))
        {
            
            if (gameObject.CompareTag("fish"))
            {
                // Below 5 lives a fish heals: +2 with glass 7 when below 4, otherwise +1, so life
                // never passes 5 here.
                if (GameObject.Find("glabel_manager").GetComponent<glabel_manager>().life < 5)
                {
                    if(GameObject.Find("glabel_manager").GetComponent<glabel_manager>().now_glass == 7 && GameObject.Find("glabel_manager").GetComponent<glabel_manager>().life < 4)
                    {
                        GameObject.Find("glabel_manager").GetComponent<glabel_manager>().life += 2;
                    }
                    else
                    {

                        GameObject.Find("glabel_manager").GetComponent<glabel_manager>().life++;
                    }
                }
                else
                {
                    // At full life a fish scores 20 * 2^streak, then bumps the streak. Streaks 0
                    // to 5 give 20 to 640; past 5 the score is a flat 640. With hat 8 the cap
                    // moves to streak 6, so 6 and beyond give 1280.
                    GameObject.Find("glabel_manager").GetComponent<glabel_manager>().count += GameObject.Find("glabel_manager").GetComponent<glabel_manager>().continue_add_count > (GameObject.Find("glabel_manager").GetComponent<glabel_manager>().now_hat == 8 ? 6 : 5) ? GameObject.Find("glabel_manager").GetComponent<glabel_manager>().now_hat == 8 ? 1280 : 640 : (int)(20 * Mathf.Pow(2f, GameObject.Find("glabel_manager").GetComponent<glabel_manager>().continue_add_count));
                    GameObject.Find("glabel_manager").GetComponent<glabel_manager>().continue_add_count += 1;
                }
                
                Destroy(gameObject);
            }
            else if(gameObject.CompareTag("water"))
            {
                int add_speed = 2;
                if (GameObject.Find("glabel_manager").GetComponent<glabel_manager>().now_hat == 3)
                {
                    add_speed = 5;
                }
                // A second pickup during a boost only restarts the 250-step countdown, so the
                // speed is not stacked.
                if (GameObject.Find("glabel_manager").GetComponent<glabel_manager>().water_timer != 0)
                {
                    GameObject.Find("glabel_manager").GetComponent<glabel_manager>().water_timer = 0;
                }
                else
                {
                foreach (GameObject obstrate_object in GameObject.FindGameObjectsWithTag("fish"))
                {
                    // Speeds up obstacles already on screen by 1 + add_speed + boost. For example,
                    // with add_speed 1 and boost 2, a 0.096 speed becomes 0.384.
                    obstrate_object.GetComponent<obstrate>().speed *= 1 + GameObject.Find("glabel_manager").GetComponent<glabel_manager>().add_speed + add_speed; 
                }
                foreach (GameObject obstrate_object in GameObject.FindGameObjectsWithTag("water"))
                {
                    obstrate_object.GetComponent<obstrate>().speed *= 1 + GameObject.Find("glabel_manager").GetComponent<glabel_manager>().add_speed + add_speed;
                }
                foreach (GameObject obstrate_object in GameObject.FindGameObjectsWithTag("huanggua"))
                {
                    obstrate_object.GetComponent<obstrate>().speed *= 1 + GameObject.Find("glabel_manager").GetComponent<glabel_manager>().add_speed + add_speed;
                }
                foreach (GameObject obstrate_object in GameObject.FindGameObjectsWithTag("miaobiao"))
                {
                    obstrate_object.GetComponent<obstrate>().speed *= 1 + GameObject.Find("glabel_manager").GetComponent<glabel_manager>().add_speed + add_speed;
                }
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().add_speed += add_speed;
                }
               
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().water_bool = true;
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().cat.transform.GetChild(0).gameObject.SetActive(true);
                // Hat 3 keeps the fish streak through water; otherwise water resets it.
                if (GameObject.Find("glabel_manager").GetComponent<glabel_manager>().now_hat != 3)
                {
                    GameObject.Find("glabel_manager").GetComponent<glabel_manager>().continue_add_count = 0;
                }
                Destroy(gameObject);
            }
            else if(gameObject.CompareTag("miaobiao"))
            {
                // Lowers both values, so the timed ramp also backs off and can climb again.
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().add_speed -= 1;
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().ex_speed -= 1;
                Destroy(gameObject);
            }
            else if(GameObject.Find("glabel_manager").GetComponent<glabel_manager>().remove_huanggua_pain > 0)
            {
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().remove_huanggua_pain -= 1;
                Destroy(gameObject);
            }
            else
            {
                // A hit resets the streak and costs a life. Pants 4 also slows the game by 1.
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().continue_add_count = 0;
                GameObject.Find("glabel_manager").GetComponent<glabel_manager>().life--;
                if(GameObject.Find("glabel_manager").GetComponent<glabel_manager>().now_pants == 4)
                {
                    GameObject.Find("glabel_manager").GetComponent<glabel_manager>().add_speed -= 1;
                }
                Destroy(gameObject);
            }
        }
    }
}
