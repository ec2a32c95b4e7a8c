/*
 * Checks the button in the loaded level by playing scripted input through LevelTest: a sword swipe
 * on the button swings the door to 90 degrees and arms the spikes for a limited time. Armed spikes
 * kill the player, while disarmed spikes or an invincibility window leave them unharmed. Each
 * property looks its object up by name, so it reads the scene as of the last Play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonTests : LevelTest {
    /// <summary>
    /// Each part is a frame count and the inputs held for it: walk up at half speed, rest, aim the
    /// right stick up, swing with RightShoulder for one frame, then hold the aim.
    /// </summary>
    const string PressButton = "40 Vertical=0.5;60;60 Vertical2=1;1 Vertical2=1 RightShoulder;5 Vertical2=1";
    const string WalkIntoSpikes = "25 Horizontal=-1 Vertical=-0.7;30";

    static Transform Door => GameObject.Find("Door").transform;
    static bool SpikesArmed => GameObject.Find("Spikes").GetComponent<Collider>().enabled;

    [Fact]
    public void SwordOnTheButtonSwingsTheDoorAndArmsTheSpikesForActivationTime() {
        Play(PressButton.Split(';'));
        Assert.True(SpikesArmed);
        // A second swing while the spikes are still armed must not press the button again, so the
        // button sound count stays at one.
        Play("60", "1 Vertical2=1 RightShoulder", "5 Vertical2=1");
        Near(new Vector3(0, 0, 90), Door.eulerAngles);
        Assert.Equal(1, Plays("Button", "button"));
        // After 120 more frames the activation time has run out, so the door turns back to zero
        // and the spikes' collider is off again.
        Play("120");
        Near(Vector3.zero, Door.eulerAngles);
        Assert.False(SpikesArmed);
    }

    [Fact]
    public void ArmedSpikesKillThePlayerAndTheHudKeepsItsLastHealth() {
        Play((PressButton + ";" + WalkIntoSpikes).Split(';'));
        // The camera position is taken before death, because after the player is removed the
        // camera must stay where it was.
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        Play("10");
        Assert.Null(GameObject.Find("Player"));
        Assert.Null(GameObject.Find("Sword"));
        Assert.Equal(camera, GameObject.Find("Main Camera").transform.position);
        Assert.Equal("Health: 0", GameObject.Find("HealthCount").GetComponent<Text>().text);
    }

    [Fact]
    public void DisarmedSpikesDoNothing() {
        // With no button press, walking left onto the spikes leaves the player there at full
        // health of 10.
        Play("30 Horizontal=-1", "30");
        Near(new Vector3(-4, 1, 4), Player.position, 0.5f);
        Assert.Equal(10, Player.GetComponent<PlayerController>().health);
    }

    [Fact]
    public void ArmedSpikesDoNothingInTheInvincibilityWindow() {
        Play(PressButton.Split(';'));
        // Taking one hit first opens the invincibility window, so the armed spikes leave health at
        // 9. The wider 1.5 tolerance allows for the player's changed path.
        Player.GetComponent<PlayerController>().TakeDamage(1);
        Play(WalkIntoSpikes.Split(';'));
        Assert.True(SpikesArmed);
        Near(new Vector3(-4, 1, 4), Player.position, 1.5f);
        Assert.Equal(9, Player.GetComponent<PlayerController>().health);
    }
}
