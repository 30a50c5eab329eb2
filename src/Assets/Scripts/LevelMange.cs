/*
 * Scene navigation for UI: NextLevel loads the next build index, or scene 0 when ReturnMainMenu is
 * set; close quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelMange : MonoBehaviour
{
    public bool ReturnMainMenu = false;
    public void NextLevel()
    {
        if (ReturnMainMenu == false)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
        MainMenu();
        }
    }
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
    public void close()
    {
        Application.Quit();
    }
}
