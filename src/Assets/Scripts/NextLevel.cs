/*
 * Goal zone that counts the balls tagged Ball inside its trigger. When an entry brings the count
 * to ballsNeeded or more, it reports a win, or a return to the menu on the last level. It also
 * spawns the particle prefab, points the camera here and hides its sprite.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevel : MonoBehaviour
{
    int ballsIn;
    public int ballsNeeded;
    public GameObject ParticlePrefab;
    public bool LastLevel = false;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            ballsIn += 1;
            if (ballsIn >= ballsNeeded)
            {
                print("gg");
                if(LastLevel == false)
                {
                GameRule.Win();
                }
                else
                {
                    GameRule.Mainmenu();
                }
                Instantiate(ParticlePrefab, transform.position, Quaternion.identity);
                control.ChangeCameraPos(this.transform.position);
                
                GetComponent<SpriteRenderer>().enabled = false;
            }
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ball")
        {
            ballsIn -= 1;
        }
    }
}
