/*
 * Plays the game through Program's scene by feeding Step lines and then reading the public statics
 * and scene objects. Every scenario begins with NewGame, so statics, actions and the time scale
 * start fresh. Helpers add a reset and, for a run, a start press and release. Statics are read
 * again after each step, since a crash reload replaces the objects they point to.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Program;

/// <summary>The jobs, played through the example's scene; each test starts a fresh game.</summary>
public class GameTests
{
    // Head at 1.0, so the right hand points at the panel.
    private static void NewGameAfterReset()
    {
        NewGame();
        Step("1 0 1 0 reset");
        Step("1 0 1 0");
    }

    /// <summary>
    /// Start is held for one frame and released on the next; the release is what starts the run.
    /// </summary>
    private static void StartRun()
    {
        NewGameAfterReset();
        Step("1 0 1 0 start");
        Step("1 0 1 0");
    }

    private static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f);

    [Fact]
    public void ReleasingStartWhilePointingAtThePanelStartsTheRun()
    {
        NewGameAfterReset();
        Step("5 0 1 0 start");
        // Five frames of holding widen the panel from 2 to 2.6 without starting the run; the
        // release that follows starts it.
        Assert.Equal(2.6f, panel.transform.localScale.x, 4);
        Assert.False(HudStart.gameStarted);
        Step("1 0 1 0");
        Assert.True(HudStart.gameStarted);
        Assert.False(panel.GetComponent<Renderer>().enabled || prompt.GetComponent<Renderer>().enabled || line.enabled);
        Assert.False(rider.GetComponent<Rigidbody>().isKinematic);

        NewGameAfterReset();
        // With the head turned 90 degrees, the right hand no longer aims at the panel, so the
        // release does nothing.
        Step("1 0 1 90 start");
        Step("1 0 1 90");
        Assert.False(HudStart.gameStarted);
    }

    [Fact]
    public void PanelAndPromptFaceTheHeadAndEachSceneDrawsSnowAndLight()
    {
        HashSet<string> seen = new HashSet<string>();
        // Lighting is one of two fixed pairs and snow is on or off; the set reaches 4 only if both
        // pairs and both snow states turned up across the 30 games.
        for (int i = 0; i < 30; i++)
        {
            NewGame();
            Step("1 0 0 0");
            Transform eye = head.transform;
            // The panel sits 0.01 behind the prompt, and both are straight ahead of the head.
            Near(eye.position + eye.forward * 5.01f, panel.transform.position);
            Near(eye.forward, panel.transform.forward);
            Near(eye.position + eye.forward * 5, prompt.transform.position);
            Assert.True(rider.GetComponent<Rigidbody>().isKinematic && rider.GetComponent<Rigidbody>().freezeRotation);
            string lighting = $"{light.color} {RenderSettings.skybox.GetColor("_Tint")}";
            Assert.Contains(lighting, new[] { "(0.33, 0.33, 0.50) (0.10, 0.10, 0.18)", "(1.00, 1.00, 1.00) (0.50, 0.50, 0.50)" });
            seen.UnionWith(new[] { lighting, $"{snow.enableEmission}" });
        }
        Assert.Equal(4, seen.Count);
    }

    [Fact]
    public void ResetTurnsTheRigSoTheHeadFacesTheStartDirection()
    {
        NewGame();
        for (int i = 0; i < 2; i++)
        {
            Step("1 0 1 30 reset");
            Step("1 0 1 30");
            // A head yaw of 30 is cancelled by a rig yaw of 330, and the head ends at (500, 1.2,
            // 500); a second reset gives the same result rather than adding to it.
            Assert.Equal(330, rig.transform.eulerAngles.y, 2);
            Near(Vector3.forward, head.transform.forward);
            Near(new Vector3(500, 1.2f, 500), head.transform.position);
        }
    }

    [Fact]
    public void BoostAndLeanDriveTheRiderOnceTheRunHasStarted()
    {
        NewGameAfterReset();
        Step("10 0 1 0 boost");
        // Boost does nothing before the run starts.
        Near(Vector3.zero, ControllerMove.velocity);

        StartRun();
        Step("10 0 1 0 boost");
        // Ten boosted frames at head height 1 reach 1.5; ten more at height 1.5 reach 2.25.
        Near(new Vector3(0, 0, 1.5f), ControllerMove.velocity);
        Step("10 0 1.5 0 boost");
        Near(new Vector3(0, 0, 2.25f), ControllerMove.velocity);
        Vector3 before = rider.transform.position;
        Step("1 0 1 0");
        // Velocity matches the position change over one 0.01 s frame, and height is the rider's y.
        Near((rider.transform.position - before) / 0.01f, ControllerMove.velocity);
        Assert.Equal(rider.transform.position.y, ControllerMove.height);
        Step("10 0.05 1 0");
        // A head offset of 0.05 leaves the heading at 0, while an offset of 0.5 over ten frames
        // turns it to 7 degrees.
        Assert.Equal(0, rider.transform.eulerAngles.y, 3);
        Step("10 0.5 1 0");
        Assert.Equal(7, rider.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void OnTheGroundTheSkisFollowItAndSprayAndTrailsRunOffItTheRiderSinks()
    {
        StartRun();
        ControllerMove move = rider.GetComponent<ControllerMove>();
        ground.transform.rotation = Quaternion.Euler(10, 0, 0);
        Step("1 0 1 0");
        Near(ground.transform.up, move.skis.transform.forward);
        Assert.True(move.snowSpray.enableEmission && move.leftTrail.emitting && move.rightTrail.emitting);

        // Lifted 10 units off the ground, the rider loses spray and trails and sinks below its
        // lifted 11.2 within 50 frames.
        rider.transform.position += new Vector3(0, 10, 0);
        Step("50 0 1 0");
        Assert.False(move.snowSpray.enableEmission || move.leftTrail.emitting || move.rightTrail.emitting);
        Assert.True(ControllerMove.height < 11.2f);
    }

    [Fact]
    public void HittingTheTreeFastStartsOverAndSlowRidesPastIt()
    {
        StartRun();
        GameObject crashed = rider;
        // Fast: a new rider object appears back at the start, the run is not started and the panel
        // is shown again.
        Step("100 0 1 0 boost");
        Step("200 0 1 0");
        Assert.NotSame(crashed, rider);
        Near(new Vector3(500, 1.2f, 500), rider.transform.position);
        Assert.False(HudStart.gameStarted);
        Assert.True(panel.GetComponent<Renderer>().enabled);

        StartRun();
        // Slow: still running and past z 532, beyond the tree at 530.
        Step("15 0 1 0 boost");
        Step("1500 0 1 0");
        Assert.True(HudStart.gameStarted);
        Assert.True(rider.transform.position.z > 532);
    }

    [Fact]
    public void TheHandDisplayShowsSpeedAndAltitudeAndFollowsTheLeftHand()
    {
        StartRun();
        Step("10 0 1 0 boost");
        Step("1 0 1 0");
        // Speed and altitude are shown with two decimals and three integer digits, followed by the
        // two button hints.
        Assert.Equal("velocity: 001.50, altitude: 001.20\nApplication button to pause\nA button to boost", display.GetComponent<TextMesh>().text);
        Near(leftHand.transform.position, display.transform.position);
        Near(leftHand.transform.forward, display.transform.up);
    }

    [Fact]
    public void PauseStopsTheRiderAndHoldsTheTextUntilPressedAgain()
    {
        StartRun();
        Step("10 0 1 0 boost");
        // Position and text are taken after the pausing frame and then hold for ten frames; a
        // second press restores scale 1 and keeps the speed.
        Step("1 0 1 0 pause");
        Assert.Equal(0, Time.timeScale);
        Vector3 position = rider.transform.position;
        string text = display.GetComponent<TextMesh>().text;
        Step("10 0 1 0");
        Assert.Equal(position, rider.transform.position);
        Assert.Equal(text, display.GetComponent<TextMesh>().text);
        Step("1 0 1 0 pause");
        Assert.Equal(1, Time.timeScale);
        Near(new Vector3(0, 0, 1.5f), ControllerMove.velocity);
    }
}
