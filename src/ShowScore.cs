using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class ShowScore : MonoBehaviour
{
    TextMeshProUGUI txtScore;
    // Start is called before the first frame update
    void Start()
    {
        txtScore = gameObject.GetComponent<TextMeshProUGUI>();
        // The label text must contain a "%" placeholder; each "%" is replaced with the saved
        // score, or "0" if none was saved.
        txtScore.text = txtScore.text.Replace("%", PlayerPrefs.GetString("Score", "0"));
    }

    // Update is called once per frame
    void Update()
    {
        // Return replays the level and Escape quits.
        if (Input.GetKeyDown(KeyCode.Return)) SceneManager.LoadScene("SampleScene");
        else if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
    }
}
