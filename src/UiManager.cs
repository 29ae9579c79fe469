/*
 * Controls the main menu, pausing and the round timer. PlayGame sets a PlayerPrefs flag that
 * survives the scene reload. The next Start reads that flag, skips the menu and clears it. Without
 * the flag, Start freezes time and shows the menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiManager : MonoBehaviour
{
    public TextMeshProUGUI TimerText;
    public GameObject Canvas;
    public GameObject MainMenu;
    public float TimeThisRound;
    // Start is called before the first frame update
    void Start()
    {
        Canvas = GameObject.FindGameObjectWithTag("Canvas");
        if (PlayerPrefs.GetInt("MenuClose") == 1)
        {
            MainMenu.SetActive(false);
            PlayerPrefs.SetInt("MenuClose", 0);
        }
        else
        {
            Time.timeScale = 0;
            MainMenu.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The timer does not advance while timeScale is 0.
        TimeThisRound += Time.deltaTime * Time.timeScale;

        TimerText.text = "Time Survived <mspace=0.600em>"+ TimeThisRound.ToString("#00.00") + "</mspace>s";
    }
    public void PlayGame()
    {
        Time.timeScale = 1;
        TimeThisRound = 0;
        // Reloading scene 0 resets every scene object. The flag set on the next line is read by
        // the new instance's Start.
        SceneManager.LoadScene(0);
        PlayerPrefs.SetInt("MenuClose", 1);
    }
    public void CloseGame()
    {
        Application.Quit();
    }
    public void Pause()
    {
        Time.timeScale = 0;
        MainMenu.SetActive(true);
    }
}
