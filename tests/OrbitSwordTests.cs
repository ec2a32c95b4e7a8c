/*
 * Loads the level with the orbiting sword and checks that the right stick turns it around the
 * player and sets its reach. A flick swipes and a quarter-turn circle of the stick spins, each
 * turning the way the stick moved, with the sword collider on only then. Letting go of the stick
 * before a gesture ends starts nothing, and the player's death removes the sword.
 */
using UnityEngine;
using Xunit;

public class OrbitSwordTests : LevelTest {
    /// <summary>
    /// Up, right, down, left: one full quarter-turn circle of the stick.
    /// </summary>
    const string Spin = "10 Vertical2=1;5 Horizontal2=1;5 Vertical2=-1;5 Horizontal2=-1";

    public OrbitSwordTests() : base(orbitSword: true) { }

    static Vector3 Offset => Sword.position - Player.position;
    static float Reach => new Vector3(Offset.x, 0, Offset.z).magnitude;
    /// <summary>
    /// Atan2(x, z) gives 0 along +z and 90 along +x, so the angle grows clockwise seen from above.
    /// </summary>
    static float Angle => (float)System.Math.Atan2(Offset.x, Offset.z) * 180 / (float)System.Math.PI;

    [Fact]
    public void TheSwordCirclesThePlayerAndItsSpinDestroysTheEnemiesInReach() {
        Play("260");
        float before = Angle;
        Play("20 Horizontal2=0.5");
        Assert.NotEqual(before, Angle, 0);
        // Reach is 1.5 at rest, 2.5 while the stick is pushed, 2.15 while spinning and 3.15 during
        // a swipe.
        Assert.Equal(1.5f, Reach, 3);
        Assert.Equal(0.65f, Offset.y, 3);
        Assert.False(SwordCollider.enabled);
        Play("10 Vertical2=0.5");
        Assert.Equal(2.5f, Reach, 3);
        Play(Spin.Split(';'));
        Assert.True(SwordCollider.enabled);
        Assert.Equal(2.15f, Reach, 3);
        Play("30");
        Assert.Equal(2, SpawnManager.currWave);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ragdoll"));
        // After the spin ends, pulling the stick down and then flicking it up counts as a swipe
        // and turns the collider back on.
        Play("60", "10 Vertical2=-1", "1 Vertical2=1", "1 Vertical2=1");
        Assert.True(SwordCollider.enabled);
    }

    [Theory]
    [InlineData("10 Vertical2=1;5 Horizontal2=1;5 Vertical2=-1")]
    [InlineData("10 Horizontal2=1")]
    public void AStickReleasedBeforeTheGestureEndsStartsNothing(string lines) {
        Play(lines.Split(';'));
        // The collider is checked on every one of 90 frames, so a briefly started move would also
        // fail.
        for (int i = 0; i < 90; i++) {
            Play("1");
            Assert.False(SwordCollider.enabled);
        }
    }

    [Theory]
    [InlineData("Horizontal2=1", "Horizontal2=-1", -1)]
    [InlineData("Horizontal2=-1", "Horizontal2=1", 1)]
    public void ASwipeTurnsTheWayTheStickIsFlicked(string from, string to, int way) {
        Play("10 " + from);
        float before = Angle;
        Play("1 " + to, "1 " + to);
        Assert.True(SwordCollider.enabled);
        Assert.Equal(3.15f, Reach, 3);
        Play("15");
        // Way takes the short way round. For example, a turn of 350 becomes 350 - 360 * floor(530
        // / 360) = -10, giving -1.
        Assert.Equal(way, Way(Angle - before));
    }

    [Theory]
    [InlineData("10 Vertical2=1;5 Horizontal2=1;5 Vertical2=-1;5 Horizontal2=-1", 1)]
    [InlineData("10 Vertical2=1;5 Horizontal2=-1;5 Vertical2=-1;5 Horizontal2=1", -1)]
    public void ASpinTurnsTheWayTheStickTurns(string lines, int way) {
        Play(lines.Split(';'));
        Assert.Equal(2.15f, Reach, 3);
        float before = Angle;
        Play("1");
        Assert.Equal(way, Way(Angle - before));
    }

    /// <summary>1 for a clockwise turn seen from above, -1 for the other way, taking the short way round.</summary>
    static int Way(float turn) => System.Math.Sign(turn - 360 * System.Math.Floor((turn + 180) / 360));

    [Fact]
    public void ThePlayersDeathRemovesTheOrbitSword() {
        // Damage of 10 takes the full health of 10 to zero.
        Player.GetComponent<PlayerController>().TakeDamage(10);
        Play("1");
        Assert.Null(GameObject.Find("Sword"));
    }
}
