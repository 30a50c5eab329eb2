/*
 * Tracks a level's win or lose outcome in static fields, so other scripts can call Win, Mainmenu
 * or Lose without a reference, and shows the matching Win or Lose child panel. Once an outcome is
 * set, releasing Jump loads the next scene or scene 0, or reloads the current scene; Cancel
 * returns to scene 0 at any time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRule : MonoBehaviour
{
    static bool alreadyWin;
    static bool alreadyLose;
    static bool MainMenu;
    static GameObject WinUI;
    static GameObject loseUI;
    // Start is called before the first frame update
    void Start()
    {
        // Static fields keep their values across scene loads, so each load resets them and finds
        // the panels again by child name.
        MainMenu = false;
        alreadyWin = false;
        alreadyLose = false;
        WinUI = transform.Find("Win").gameObject;
        loseUI = transform.Find("Lose").gameObject;
        WinUI.SetActive(false);
        loseUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonUp("Jump"))
        {
            if (alreadyWin == true)
            {
                if (MainMenu == false)
                {
                    // This follows build order, so from index 2 it loads index 3.
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                    alreadyWin = false;
                    alreadyLose = false;
                }
                else
                {
                    SceneManager.LoadScene(0);
                    alreadyWin = false;
                    alreadyLose = false;
                }
            }
            else if (alreadyLose == true)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                alreadyWin = false;
                alreadyLose = false;
            }
            
        }
        if (Input.GetAxis("Cancel")>0)
        {
            SceneManager.LoadScene(0);
            alreadyWin = false;
                    alreadyLose = false;
        }
    }
    public static void Win()
    {
        // The outcomes exclude each other: a win after a loss is ignored, and Lose likewise
        // ignores calls after a win.
        if (alreadyLose == false)
        {
            WinUI.SetActive(true);
            alreadyWin = true;
        }
    }
    public static void Mainmenu()
    {
        if (alreadyLose == false)
        {
            WinUI.SetActive(true);
            alreadyWin = true;
            MainMenu = true;
        }
    }
    public static void Lose()
    {
        if (alreadyWin == false)
        {
            loseUI.SetActive(true);
            alreadyLose = true;
        }
    }
}
