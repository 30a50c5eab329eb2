/*
 * Anchor that catches a ball tagged Ball when it enters the trigger, holds it in place each
 * physics step, and tints its two rings green when free and red when occupied. A catch calls
 * ballSelf.ChangeRoot, which reaches control.ChangeRoot, and that calls ReleaseBall on the anchor
 * that held the previous root, so only the newest anchor stays marked used. With Moving set, the
 * anchor patrols NavPoint in a loop and pauses at each point.
 */
using UnityEngine;

public class FixedPoint : MonoBehaviour
{
    public bool used;
    GameObject holdingObj;
    Animator anim;
    public MeshRenderer Ring1render;
    public MeshRenderer Ring2render;
    public bool Moving;
    public Transform[] NavPoint;
    int targetI;
    public float movingSpeed = 10f;
    /// <summary>
    /// Seconds left to wait at the current nav point; it is reset to 1 after each advance.
    /// </summary>
    float StayTime = 1f;
    Vector3 TargetPos;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        Ring1render.material.SetColor("_EmissionColor", Color.green);
        Ring2render.material.SetColor("_EmissionColor", Color.green);
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ball" && used == false)
        {
            used = true;
            collision.gameObject.transform.position = transform.position;
            collision.gameObject.GetComponent<ballSelf>().ChangeRoot(this);
            holdingObj = collision.gameObject;
            anim.SetBool("BallIn", true);
            Ring1render.material.SetColor("_EmissionColor", Color.red*3);
            Ring2render.material.SetColor("_EmissionColor", Color.red*3);
        print("triggered");
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {   
    }

    void FixedUpdate()
    {
        if (used == true)
        {
            // This runs before the move below, so the held ball sits at the anchor's position from
            // before this step's move.
            holdingObj.transform.position = transform.position;
        }

        float step = movingSpeed * Time.deltaTime;
        if (Moving && NavPoint != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, NavPoint[targetI].position, step);
            if (Vector3.Distance(transform.position, NavPoint[targetI].position) < 1)
            {
                // The countdown runs only while the anchor is within 1 unit of its target; once it
                // drops below zero the index advances, so with 3 points it goes from 2 back to 0.
                StayTime -= Time.deltaTime;
                if (StayTime < 0)
                {
                    targetI += 1;
                    if (targetI >= NavPoint.Length)
                    {
                        targetI = 0;
                    }
                    StayTime = 1;
                }
            }
        }


    }
    public void ReleaseBall()
    {
        used = false;
        anim.SetBool("BallIn", false);
        Ring1render.material.SetColor("_EmissionColor",Color.green);
        Ring2render.material.SetColor("_EmissionColor", Color.green);
    }
}
