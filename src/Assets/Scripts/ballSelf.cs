/*
 * Per-ball behaviour: the ball draws a line to its root body, reports contact with a Lose-tagged
 * trigger to GameRule, and forwards anchor captures to control. makeRope and RealeaseRope switch a
 * spring joint to rootRB on and off, and gravity is off while the rope is on.
 */
using UnityEngine;

public class ballSelf : MonoBehaviour
{
    public bool isRoot;
    public int BallNumber;
    public control ctrl;
    public Vector3 RootPos;
    LineRenderer line;
    public Rigidbody2D rootRB;
    SpringJoint2D sj;
    Rigidbody2D rb;


    // Start is called before the first frame update
    void Start()
    {
        line = GetComponent<LineRenderer>();
        line.positionCount = 2;
        rb = GetComponent<Rigidbody2D>();
        sj = GetComponent<SpringJoint2D>();
        sj.connectedBody = rootRB;
    }

    // Update is called once per frame
    void Update()
    {
        line.SetPosition(0, transform.position);
        line.SetPosition(1, rootRB.transform.position);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Lose")
        {
            GameRule.Lose();
        }
    }
    public void ChangeRoot(FixedPoint FixedPointNow)
    {
        ctrl.ChangeRoot(BallNumber, FixedPointNow);
    }
    public void makeRope()
    {
        sj.enabled = true;
        // The spring length starts at the current gap and is capped at 1, so a ball 3.2 units from
        // its root is pulled in to 1.
        sj.distance = (this.rb.transform.position - rootRB.transform.position).magnitude;
        rb.gravityScale = 0;
        if(sj.distance > 1)
        {
            sj.distance = 1;
        }
        line.enabled = true;
    }
    public void RealeaseRope()
    {
        sj.enabled = false;
        line.enabled = false;
        rb.gravityScale = 1;
    }
}
public class Ball
{
    public GameObject BallObj;
    bool isRoot;

}
