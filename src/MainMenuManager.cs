/*
 * Runs the main menu. PlayGame hides every menu button, then shows the four intro slides one at a
 * time for three seconds each, and then loads the gameplay scene. ExitGame quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenuManager : MonoBehaviour
{
    public GameObject[] Slides;
    public void PlayGame()
    {
        StartCoroutine(StartGame());
    }
    public GameObject[] buttons;
    IEnumerator StartGame()
    {
        foreach (GameObject G in buttons)
            G.SetActive(false);
        // Each step turns on one slide and turns off the other three, so Slides needs at least
        // four entries. The whole sequence takes twelve seconds.
        Slides[0].SetActive(true);
        Slides[1].SetActive(false);
        Slides[2].SetActive(false);
        Slides[3].SetActive(false);
        yield return new WaitForSeconds(3);
        Slides[1].SetActive(true);
        Slides[0].SetActive(false);
        Slides[2].SetActive(false);
        Slides[3].SetActive(false);
        yield return new WaitForSeconds(3);
        Slides[2].SetActive(true);
        Slides[0].SetActive(false);
        Slides[1].SetActive(false);
        Slides[3].SetActive(false);
        yield return new WaitForSeconds(3);
        Slides[3].SetActive(true);
        Slides[0].SetActive(false);
        Slides[1].SetActive(false);
        Slides[2].SetActive(false);
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("SampleScene");
    }
    public void ExitGame()
    {
        Application.Quit();
    }
}
