using UnityEngine;

public class all_music : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Keeps a single music object across scenes. A copy arriving with a newly loaded scene
        // finds two tagged objects and destroys itself.
        if (GameObject.FindGameObjectsWithTag("music").Length > 1)
        {
            Destroy(gameObject);
        }
            DontDestroyOnLoad(gameObject);
    }

}
