/*
 * Central controller: links every Ball-tagged object into a ring and tracks which ball is the root
 * held by an anchor. It turns the ropes on while Jump is pressed and off when it is released. It
 * also smooths the main camera toward the root, or toward a point set by ChangeCameraPos.
 */
using UnityEngine;

public class control : MonoBehaviour
{
    static Vector3 desiredPos;
    static bool cameraFollow = true;
    Camera Maincamera;
    public float cameraSmoothSpeed = 1f;
    GameObject[] balls;
    FixedPoint FixedPointNow;
    public float BallConnectDis = 5f;
    Vector3 rootPos;
    int rootNumberNow;
    bool connect = false;
    void Awake()
    {
         Maincamera = Camera.main;
        cameraFollow = true;
        balls = GameObject.FindGameObjectsWithTag("Ball");
        for(int i = 0; i < balls.Length; i++)
        {
            // Each ball's root is the one before it in the found array, and ball 0 wraps to the
            // last; with 3 balls, 0 links to 2, 1 to 0 and 2 to 1.
            if (i > 0)
            {
                balls[i].GetComponent<ballSelf>().rootRB = balls[i - 1].GetComponent<Rigidbody2D>();
            }
            else
            {
                balls[i].GetComponent<ballSelf>().rootRB = balls[balls.Length - 1].GetComponent<Rigidbody2D>();
            }
            balls[i].GetComponent<ballSelf>().ctrl = this;
            balls[i].GetComponent<ballSelf>().BallNumber = i;
            if (balls[i].GetComponent<ballSelf>().isRoot)
            {
                rootNumberNow = i;
            }
        }
    }

    private void FixedUpdate()
    {
        bool temp = connect;
        if (Input.GetAxis("Jump")>0)
        {
            connect = true;
        }
        else
        {
            connect = false;
        }
        // Acting only when the Jump state changes builds the ropes once per press rather than on
        // every step.
        if (connect != temp)
        {
            if (connect == true)
            {
                makeRope();
            }
            else
            {
                releaseRope();
            }
        }

        if (cameraFollow)
        {
            desiredPos = balls[rootNumberNow].transform.position;
        }
        Vector3 newTarget = new Vector3(desiredPos.x, desiredPos.y, Maincamera.transform.position.z);
        // The Lerp factor is speed times step time; at a speed of 1 and a 0.02 step, the camera
        // closes 2% of the remaining gap each step.
        Vector3 smoothPos = Vector3.Lerp(Maincamera.transform.position, newTarget, cameraSmoothSpeed * Time.deltaTime);
        Maincamera.transform.position = smoothPos;
    }
    public void ChangeRoot(int BallNumber, FixedPoint NewFixedPoint)
    {
        // The old root is freed except for rotation and its line is hidden, while the new root is
        // frozen in place; if Jump is held, the ropes are rebuilt so the spring lengths match the
        // new root.
        balls[rootNumberNow].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        balls[rootNumberNow].GetComponent<LineRenderer>().enabled = false;
        if (FixedPointNow!=null)
        { 
            FixedPointNow.ReleaseBall();
        }
            rootNumberNow = BallNumber;
        FixedPointNow = NewFixedPoint;
        balls[rootNumberNow].GetComponent<Rigidbody2D>().constraints= RigidbodyConstraints2D.FreezeAll;
        if (connect)
        {
            makeRope();
        }
        
    }

    void releaseRope()
    {
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].GetComponent<ballSelf>().RealeaseRope();
        }
    }

    public static void ChangeCameraPos(Vector3 cameraFocusPoint)
    {
        cameraFollow = false;
        desiredPos = cameraFocusPoint;
    }
    void makeRope()
    {
        for (int i = 0; i < balls.Length; i++)
        {
            if(i != rootNumberNow)
            {
                balls[i].GetComponent<ballSelf>().makeRope();
            }
        }
    }

}
