/*
 * Drives the example's Host with the same typed lines a player would enter, then checks object
 * state by name. The scene list, the held buttons and the quit flag are static and shared. So the
 * constructor runs before each test to leave the menu loaded, no button held and no quit pending.
 * Play optionally loads a scene, then steps each line in order; Of, At and Near read components
 * and positions of named objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts and the engine keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes that the example builds, through its own typed lines.
public class Tests
{
    public Tests()
    {
        // GameRule's Cancel: back to the menu, with no win or loss left over.
        Play(1, "cancel", "");
        // A test that ends on the close button leaves this flag set for the next test.
        Application.quitRequested = false;
    }

    static void Play(int scene, params string[] lines)
    {
        Host.Load(scene);
        Play(lines);
    }

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Step(line);
        }
    }

    /// <summary>
    /// Throws if no object has that name, since Named gives null.
    /// </summary>
    static T Of<T>(string name) => Host.Named(name).GetComponent<T>();

    static Vector3 At(string name) => Host.Named(name).transform.position;

    /// <summary>
    /// Passes within 0.0001 in distance, and on failure the message shows the actual position.
    /// </summary>
    static void Near(float x, float y, float z, Vector3 actual) => Assert.True(Vector3.Distance(new Vector3(x, y, z), actual) < 1e-4f, $"{actual}");

    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void MainMenuStartsTheGameAndQuits()
    {
        Play(0, "jump");
        Assert.Equal(1, Scene);
        // Cancel still held from the level does not quit; a new press does.
        Play("cancel", "cancel");
        // The first cancel is a new press, made in the level, and returns to the menu. The second
        // finds Cancel held on the frame before as well, so GetButtonDown is false.
        Assert.False(Application.quitRequested);
        // The empty line releases every button, so the next cancel is a new press, made in the
        // menu.
        Play("", "cancel");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void HoldingJumpRopesEachBallToTheOneBefore()
    {
        Host.Load(1);
        Host.Named("Ball1").transform.position = new Vector3(0, -0.5f, 0);
        // Ball1 now sits 0.5 below Ball0 and Ball2 sits 2.5 below Ball1, yet the rope expected for
        // Ball2 is 1.
        Host.Named("Ball2").transform.position = new Vector3(0, -3, 0);
        Play("jump");
        Assert.False(Of<SpringJoint2D>("Ball0").enabled);
        for (int i = 1; i < 3; i++)
        {
            var spring = Of<SpringJoint2D>("Ball" + i);
            Assert.True(spring.enabled && Of<LineRenderer>("Ball" + i).enabled);
            Assert.Same(Of<Rigidbody2D>("Ball" + (i - 1)), spring.connectedBody);
            Assert.Equal(i == 1 ? 0.5f : 1f, spring.distance, 4);
            Assert.Equal(0, Of<Rigidbody2D>("Ball" + i).gravityScale);
        }
        // Letting go of jump turns every rope and line off and gives each ball gravity 1 again.
        Play("");
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Of<SpringJoint2D>("Ball" + i).enabled || Of<LineRenderer>("Ball" + i).enabled);
            Assert.Equal(1, Of<Rigidbody2D>("Ball" + i).gravityScale);
        }
    }

    [Fact]
    public void AFreeFixedPointCatchesABall()
    {
        Play(1, "touch Ball0 Point0", "touch Ball1 Point1");
        Assert.Equal(At("Point1"), At("Ball1"));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Of<Rigidbody2D>("Ball1").constraints);
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, Of<Rigidbody2D>("Ball0").constraints);
        Assert.Equal(Color.red * 3, Of<FixedPoint>("Point1").Ring1render.material.GetColor("_EmissionColor"));
        Assert.True(Of<Animator>("Point1").GetBool("BallIn"));
        // The first fixed point is let go.
        Assert.False(Of<FixedPoint>("Point0").used || Of<Animator>("Point0").GetBool("BallIn"));
        Assert.Equal(Color.green, Of<FixedPoint>("Point0").Ring2render.material.GetColor("_EmissionColor"));
        // A fixed point in use changes nothing.
        Play("touch Ball2 Point1");
        // (0,-2,0) is still where Load put Ball2.
        Assert.Equal(new Vector3(0, -2, 0), At("Ball2"));
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Of<Rigidbody2D>("Ball1").constraints);
        // The moving fixed point carries the ball it holds, a step behind.
        Play(Enumerable.Repeat("", 60).ToArray());
        // The 0.2 gap equals one frame's move at the speed checked in the next test.
        Near(4, At("Point1").y - 0.2f, 0, At("Ball1"));
    }

    [Fact]
    public void AMovingFixedPointTravelsItsNavPoints()
    {
        Host.Load(1);
        // Waiting at the first, heading for the second at 0.2 a frame, waiting there, heading back, waiting.
        var y = new Dictionary<int, float> { [40] = 0, [56] = 1, [100] = 3, [120] = 1.4f, [150] = 0 };
        for (int frame = 1; frame <= 150; frame++)
        {
            Play("");
            if (y.ContainsKey(frame))
            {
                Near(4, y[frame], 0, At("Point1"));
            }
        }
    }

    [Fact]
    public void TheCameraFollowsTheRootThenTheGoal()
    {
        Host.Load(1);
        Host.Named("Ball0").transform.position = new Vector3(0, 10, 0);
        Play("");
        // y 0.2 is 0.02 of the 10 gap up to the root, and 0.02 is the stub's deltaTime.
        Near(0, 0.2f, -10, At("Camera"));
        Play("touch Ball1 Goal", "touch Ball2 Goal", "");
        // After the win the camera heads for the goal at (8,0). x is 0 + 8 × 0.02 = 0.16, and y is
        // 0.2 − 0.2 × 0.02 = 0.196.
        Near(0.16f, 0.196f, -10, At("Camera"));
    }

    [Fact]
    public void EnoughBallsInTheGoalWin()
    {
        // Leaving takes Ball0 back out, so only one ball counts after these three lines, and two
        // are needed.
        Play(1, "touch Ball0 Goal", "leave Ball0 Goal", "touch Ball1 Goal");
        Assert.False(Host.Named("Win").activeSelf);
        Play("touch Ball0 Goal");
        Assert.True(Host.Named("Win").activeSelf);
        Assert.False(Of<SpriteRenderer>("Goal").enabled);
        // The stub's Instantiate names the copy "Particle(Clone)" and places it where the goal is.
        Assert.Equal(At("Goal"), At("Particle(Clone)"));
        Play("touch Ball2 Pit");
        // Once the level is won, a ball in the pit no longer loses it.
        Assert.False(Host.Named("Lose").activeSelf);
    }

    [Fact]
    public void ABallInThePitLoses()
    {
        Play(1, "touch Ball2 Pit");
        Assert.True(Host.Named("Lose").activeSelf);
        Play("touch Ball0 Goal", "touch Ball1 Goal");
        // Once the level is lost, filling the goal no longer wins it.
        Assert.False(Host.Named("Win").activeSelf);
    }

    [Fact]
    public void LettingGoOfJumpAfterTheEndLoadsTheNextScene()
    {
        // Pressing jump alone does nothing. Letting go on the empty line is the button-up edge
        // that loads scene 2.
        Play(1, "touch Ball0 Goal", "touch Ball1 Goal", "jump", "");
        Assert.Equal(2, Scene);
        // The last level goes back to the menu.
        Play("touch Ball0 Goal", "touch Ball1 Goal", "jump", "");
        Assert.Equal(0, Scene);
        // A lost level starts again.
        Play(2, "touch Ball2 Pit", "jump", "");
        Assert.Equal(2, Scene);
        Assert.False(Host.Named("Lose").activeSelf);
        Play("cancel");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void TheWinPanelsButtons()
    {
        Play(1, "touch Ball0 Goal", "touch Ball1 Goal", "click NextLevel");
        // Clicking NextLevel on the canvas takes scene 1 to scene 2.
        Assert.Equal(2, Scene);
        // The win is not carried into the next level.
        Play("touch Ball2 Pit");
        Assert.True(Host.Named("Lose").activeSelf);
        Play("click NextLevel");
        // Scene 2 is built with ReturnMainMenu set, and here NextLevel leads to the menu.
        Assert.Equal(0, Scene);
        Play(1, "click MainMenu");
        Assert.Equal(0, Scene);
        Play(1, "click close");
        Assert.True(Application.quitRequested);
    }
}
