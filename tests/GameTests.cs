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
        Assert.Equal(2.6f, panel.transform.localScale.x, 4);
        Assert.False(HudStart.gameStarted);
        Step("1 0 1 0");
        Assert.True(HudStart.gameStarted);
        Assert.False(panel.GetComponent<Renderer>().enabled || prompt.GetComponent<Renderer>().enabled || line.enabled);
        Assert.False(rider.GetComponent<Rigidbody>().isKinematic);

        NewGameAfterReset();
        Step("1 0 1 90 start");
        Step("1 0 1 90");
        Assert.False(HudStart.gameStarted);
    }
}
