/*
 * Checks the player in the loaded level: left-stick movement relative to the camera and easing to
 * rest, jumping on Fire1, and the camera following from its diagonal with the walls hidden. It
 * also checks right-stick sword aiming, swipes and the five-step spin gesture, each enabling the
 * sword collider only while it lasts, and the starting health on the HUD.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : LevelTest {
    [Fact]
    public void LeftStickMovesThePlayerAlongTheCameraViewAndEasesToAStop() {
        Play("90 Horizontal=1");
        Vector3 moved = Player.position;
        // Screen right maps to +x and -z under the diagonal camera, so x grows while x + z stays
        // near zero.
        Assert.True(moved.x > 5 && System.Math.Abs(moved.x + moved.z) < 0.01f, moved.ToString());
        Play("60");
        Vector3 rest = Player.position;
        Play("1");
        // After 60 frames of easing, one more frame moves the player less than 1e-4.
        Near(rest, Player.position, 1e-4f);
        // The mesh faces its walk direction: +x, -z is a yaw of 135, with some room for easing.
        Assert.InRange(GameObject.Find("PlayerMesh").transform.eulerAngles.y, 125, 136);
    }

    [Fact]
    public void Fire1JumpsOnceWhileHeldAndThePlayerLandsOnTheFloor() {
        Play("10 Fire1");
        Assert.True(Player.position.y > 2);
        // Holding Fire1 on landing does not jump again. Only releasing it for one frame and
        // pressing again plays a second jump1.
        Play("150 Fire1");
        Assert.Equal(1, Player.position.y, 3);
        Play("1", "1 Fire1");
        Assert.Equal(2, Plays("Player", "jump1"));
    }

    [Fact]
    public void CameraFollowsFromItsDiagonalLookingAtThePlayerAndHidesTheWalls() {
        Play("40 Vertical=1", "60");
        Transform camera = GameObject.Find("Main Camera").transform;
        // The camera sits 50 units from the player along the normalized (-10.5, 15, -10.5).
        Near(Player.position + new Vector3(-10.5f, 15, -10.5f).normalized * 50, camera.position);
        Near((Player.position - camera.position).normalized, camera.forward, 1e-3f);
        // Walls are the objects on layer 8, and every one of them must have its renderer switched
        // off.
        GameObject[] walls = Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.layer == 8).ToArray();
        Assert.NotEmpty(walls);
        Assert.All(walls, wall => Assert.False(wall.GetComponent<MeshRenderer>().enabled));
    }

    [Fact]
    public void RightStickAimsTheSwordAndRightShoulderSwipesWithItsColliderOnOnlyThen() {
        Play("30 Horizontal=1", "240");
        // At rest the sword hangs 1.1 ahead of the way the mesh faces.
        Near(Player.position + GameObject.Find("PlayerMesh").transform.forward * 1.1f, Sword.position, 0.05f);
        Assert.False(SwordCollider.enabled);
        Play("120 Vertical2=1");
        // Stick up maps to world +x+z, with the sword at 2.5 reach.
        Near(Player.position + new Vector3(1, 0, 1).normalized * 2.5f, Sword.position, 0.1f);
        Assert.False(SwordCollider.enabled);
        Play("1 Vertical2=1 RightShoulder", "1 Vertical2=1");
        Assert.Contains("Sword plays swipe", printed.ToString());
        Assert.True(SwordCollider.enabled);
        Play("10 Vertical2=1");
        Assert.False(SwordCollider.enabled);
    }

    /// <summary>
    /// Five holds of five frames: right, up, left, down, right. That is four quarter steps, one
    /// short of a spin.
    /// </summary>
    const string FourQuarterSteps = "5 Horizontal2=1;5 Vertical2=1;5 Horizontal2=-1;5 Vertical2=-1;5 Horizontal2=1";

    [Fact]
    public void FiveQuarterStepsOfTheRightStickSpinTheSwordForSpinLength() {
        // Adding up as a fifth step spins the sword. The collider is on 30 frames later and off
        // after 100 more.
        Play((FourQuarterSteps + ";5 Vertical2=1;30").Split(';'));
        Assert.True(SwordCollider.enabled);
        Play("100");
        Assert.False(SwordCollider.enabled);
    }

    [Theory]
    [InlineData(FourQuarterSteps)]
    [InlineData("5 Horizontal2=1;5 Vertical2=1;5 Horizontal2=-1;40 Vertical2=-1;5 Horizontal2=1;5 Vertical2=1")]
    [InlineData("5 Horizontal2=1;5 Vertical2=1;5 Horizontal2=-1;5 Vertical2=-1;1;5 Horizontal2=1;5 Vertical2=1")]
    public void FewerThanFiveStepsOrAStepLaterThanHalfASecondOrAReleasedStickDoNotSpin(string lines) {
        // The rows are four steps only; a 40-frame hold, longer than half a second between steps;
        // and a neutral frame that releases the stick mid-gesture.
        Play((lines + ";30").Split(';'));
        Assert.False(SwordCollider.enabled);
    }

    [Fact]
    public void HudShowsThePlayersHealth() {
        // The HUD shows the starting health of 10 straight after loading.
        Assert.Equal("Health: 10", GameObject.Find("HealthCount").GetComponent<Text>().text);
    }
}
