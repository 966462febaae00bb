using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The world is one, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private static GameObject Player => GameObject.FindGameObjectsWithTag("Player").Single();
    private static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");

    private static MyNetworkManager Host()
    {
        MyNetworkManager manager = Program.Build();
        manager.StartHost();
        return manager;
    }

    private static void Run(params string[] lines) => Array.ForEach(lines, Engine.Run);

    // Equal to the two decimals that Vector3 prints
    private static void Near(Vector3 expected, Vector3 actual) => Assert.Equal(expected.ToString(), actual.ToString());

    [Fact]
    public void HostGivesTheLocalPlayerTheCameraAndStartsTheSpawner()
    {
        Host();
        Transform camPos = Program.Get<Transform>(Player.GetComponent<PlayerCamera>(), "camPos");
        Assert.True(Player.GetComponent<MovePlayer>().isLocalPlayer);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Camera.main.orthographic);

        Run("50 Vertical 1, Mouse X 10");
        Near(camPos.position, Camera.main.transform.position);
        Near(camPos.forward, Camera.main.transform.forward);
        Assert.Single(Enemies);
    }

    [Fact]
    public void WalkAtSpeedOnTheGroundAndJumpOnlyFromIt()
    {
        Host();
        Run("50 Vertical 1");
        Near(new Vector3(0, 1, 6), Player.transform.position);

        Run("Jump", "29");
        float top = Player.transform.position.y;
        Assert.True(top > 2);
        // In mid-air Jump adds nothing, so the fall goes on.
        Run("Jump", "15");
        Assert.True(Player.transform.position.y < top - 0.3f);
        Run("60");
        Near(new Vector3(0, 1, 6), Player.transform.position);
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheBodyUpToNinetyDegrees()
    {
        Host();
        Run("Mouse X 45");
        Near(new Vector3(1, 0, 0), Player.transform.forward);
        Run("10 Mouse Y -100");
        Near(new Vector3(0, -1, 0), Camera.main.transform.forward);
        Run("Mouse Y 45");
        Near(new Vector3(1, 0, 0), Camera.main.transform.forward);
        Run("10 Mouse Y 100");
        Near(new Vector3(0, 1, 0), Camera.main.transform.forward);
    }

    [Fact]
    public void LeavingGivesTheOverviewCameraAndFreesTheCursor()
    {
        MyNetworkManager manager = Host();
        Run("50 Vertical 1, Mouse X 10");
        manager.StopHost();
        Near(new Vector3(0, 70, 0), Camera.main.transform.position);
        Near(new Vector3(0, -1, 0), Camera.main.transform.forward);
        Assert.True(Camera.main.orthographic);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }
}
