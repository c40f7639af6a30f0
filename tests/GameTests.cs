/*
 * Drive the game through Host just as the console loop does, with each string being one frame's
 * input and console output captured for assertions. Arena joins input methods on the select
 * screen, presses StartGame, then runs one empty frame so the arena has started before its players
 * are returned. Engine.objects, Input and the other game state are static, so the tests must not
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that they run one at a time.
public class GameTests {
    private StringWriter console = new StringWriter();

    public GameTests() {
        // xUnit makes a new instance for each test, so every test reads only its own output.
        Console.SetOut(console);
    }

    // Each line a frame on the select screen, then the fight.
    private static List<Player> Arena(params string[] lines) {
        Host.LoadSelectScene();
        foreach (string line in lines)
            Host.Frame(line);
        // StartGame asks for DawnScene, which Host.Frame loads once this frame is over. The empty
        // frame after it runs the new scene so BrawlController.Start has cut down the players.
        Frames(1, "StartGame");
        Frames(1, "");
        return BrawlController.instance.players;
    }

    private static void Frames(int count, string line) {
        for (int i = 0; i < count; i++)
            Host.Frame(line);
    }

    private static GameObject Shoot(Player owner, float x, float z) {
        Bullet bullet = new GameObject("Bullet").AddComponent<Bullet>();
        bullet.owner = owner.gameObject;
        bullet.transform.position = new Vector3(x, 0, z);
        return bullet.gameObject;
    }

    private static void Crash(Player player, GameObject other, float speed) {
        // The relative velocity lies along x, so speed is the crash speed.
        player.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(speed, 0, 0), gameObject = other });
    }

    [Fact]
    public void SelectScreenListsJoinedMethodsLeftThenRight() {
        Host.LoadSelectScene();
        Frames(1, "Jump:Keyboard Jump:J1 Jump:J2");
        Frames(1, "Jump:J2 Action1:J1 Jump:J3");
        // The expected labels leave out J1 after Action1:J1, and list J2, held over both frames,
        // only once.
        Assert.EndsWith("studio.example\nLabel at 320, 335: Keyboard\nLabel at 320, 385: J2\nLabel at 960, 335: J3\n", console.ToString());
    }

    [Fact]
    public void StartGameGivesTheArenaTheJoinedMethodsOnly() {
        List<Player> players = Arena("Jump:J2", "Jump:Keyboard");
        // J2 joined first and Keyboard second, so players[1] gets Keyboard. Players 3 and 4 are
        // eliminated, and their objects destroyed.
        Assert.Equal(Player.InputMethod.Keyboard, players[1].inputMethod);
        Assert.Equal(1, players[1].playerIndex);
        Assert.Equal(2, players.Count);
        Assert.Null(Engine.objects.Find(o => o.name == "Player 3"));
    }

    [Fact]
    public void EscapeQuits() {
        Host.LoadSelectScene();
        Frames(1, "Escape");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void InputMovesRelativeToTheCameraAndTurns() {
        Player player = Arena("Jump:Keyboard")[0];
        // Once the camera faces +x, pushing Vertical forward should move the player along +x at 5.
        Camera.main.transform.rotation = Quaternion.LookRotation(new Vector3(1, -1, 0));
        Frames(1, "Vertical:Keyboard=1");
        Assert.Equal(5, player.rigidbody.velocity.x, 3);
        Assert.True(player.transform.forward.x > 0.1f);
    }

    [Fact]
    public void JumpOnARisingEdgeAndShortHopOnRelease() {
        Player player = Arena("Jump:Keyboard")[0];
        Frames(25, "Jump:Keyboard");
        // Splitting on the text gives two parts when it appears exactly once: holding Jump for 2.5
        // seconds jumps once and lands.
        Assert.Equal(2, console.ToString().Split("Sound: Jump").Length);
        Assert.Contains("Sound: Land", console.ToString());
        Frames(1, "");
        // After a one-frame tap and release, the player is expected to be falling already.
        Frames(1, "Jump:Keyboard");
        Frames(1, "");
        Assert.True(player.rigidbody.velocity.y < 0);
    }

    [Fact]
    public void Action1DashesOnTheGroundAndPoundsInTheAir() {
        Player player = Arena("Jump:Keyboard")[0];
        Frames(2, "Action1:Keyboard");
        Assert.Equal(15, player.rigidbody.velocity.z, 3);
        Assert.True(player.animator.GetBool("Dashing"));
        // Seven frames of 0.1 s run past the 0.5 s dashTime.
        Frames(5, "");
        Assert.Null(player.activeAttack);
        Frames(2, "Jump:Keyboard");
        Frames(1, "Action1:Keyboard");
        Assert.IsType<GroundPound>(player.activeAttack);
        Assert.Equal(0, player.transform.position.y);
        // Pressing Jump just after the pound is expected to leave the attack over and vertical
        // speed at zero.
        Frames(1, "Jump:Keyboard");
        Assert.Null(player.activeAttack);
        Assert.Equal(0, player.rigidbody.velocity.y);
    }

    [Fact]
    public void DeathCostsALifeAndRespawnsUntilTheLastEliminates() {
        List<Player> players = Arena("Jump:Keyboard Jump:J1");
        Player player = players[0];
        Damageable damageable = player.GetComponent<Damageable>();
        // 99 then 1 brings health to 0. The test then expects health back at 100, one life gone
        // and a respawn at height 10. The next two Die calls take the remaining lives and
        // eliminate the player.
        damageable.Damage(99);
        damageable.Damage(1);
        Assert.Equal(2, player.lives);
        Assert.Equal(100, damageable.health);
        Assert.Equal(10, player.transform.position.y);
        damageable.Die();
        damageable.Die();
        Assert.DoesNotContain(player, players);
        Assert.DoesNotContain(player.gameObject, Engine.objects);
    }

    [Fact]
    public void KnockbackCutsControlUntilItWearsOff() {
        Player player = Arena("Jump:Keyboard")[0];
        player.ApplyKnockback(new Vector3(100, 0, 0), 0.5f);
        Frames(1, "");
        Assert.Equal(10, player.rigidbody.velocity.x, 3);
        Frames(6, "");
        Assert.Equal(0, player.rigidbody.velocity.x, 3);
    }

    [Fact]
    public void BulletHomesOnTheNearestOtherPlayerHitsAndExpires() {
        List<Player> players = Arena("Jump:Keyboard Jump:J1");
        // The bullet at (1,0,-3) lies 4 from its owner at (-3,0,-3) and 2 from player 1 at
        // (3,0,-3), so it should turn towards +x.
        GameObject bullet = Shoot(players[0], 1, -3);
        Frames(1, "");
        Assert.True(bullet.transform.forward.x > 0.1f);
        // Touching its own owner must neither hit nor destroy it.
        bullet.SendMessage("OnTriggerEnter", players[0].GetComponent<Collider>());
        Assert.Contains(bullet, Engine.objects);
        bullet.SendMessage("OnTriggerEnter", players[1].GetComponent<Collider>());
        Assert.Equal(99, players[1].GetComponent<Damageable>().health);
        Assert.Equal(0, players[1].KnockbackPercentage());
        Assert.DoesNotContain(bullet, Engine.objects);
        BrawlController.instance.PlayerEliminated(players[1]);
        // With no other player left, the bullet must still expire within 3.1 seconds.
        bullet = Shoot(players[0], 0, 0);
        Frames(31, "");
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void ShameSphereRidesAboveTheFirstPlayerWithTheMostLives() {
        List<Player> players = Arena("Jump:Keyboard Jump:J1");
        Transform sphere = Engine.objects.Find(o => o.name == "ShameSphere").transform;
        // Both players start with equal lives, so the first one carries the sphere.
        Assert.Same(players[0].transform, sphere.parent);
        players[0].lives = 1;
        Frames(1, "");
        // Once player 0 drops to 1 life, player 1 leads, and the sphere sits 1 above and 0.1
        // behind them.
        Assert.True(sphere.position == players[1].transform.position + new Vector3(0, 1, -0.1f));
    }

    [Fact]
    public void StepPlaysAStepSound() {
        Arena("Jump:Keyboard")[0].gameObject.SendMessage("OnStep");
        Assert.EndsWith("Sound: Step\n", console.ToString());
    }

    [Fact]
    public void CrashDamageOnlyFromFastPropsOutsideAttacksAndFallingCostLives() {
        List<Player> players = Arena("Jump:Keyboard Jump:J1");
        Player player = players[0];
        GameObject prop = new GameObject("Prop");
        Crash(player, prop, 10);
        Crash(player, players[1].gameObject, 20);
        player.activeAttack = player.GetComponent<Dash>();
        Crash(player, prop, 20);
        player.activeAttack = player.GetComponent<GroundPound>();
        Crash(player, prop, 20);
        player.activeAttack = null;
        Crash(player, prop, 12.3f);
        // Only the crash at 12.3 is expected to count, taking health from 100 to 87. The slower
        // crash, the hit from another player and the hits during either attack are expected to do
        // nothing.
        Assert.Equal(87, player.GetComponent<Damageable>().health);
        // Dropping below -20 is expected to cost a life.
        player.transform.position = new Vector3(0, -20.5f, 0);
        Frames(1, "");
        Assert.Equal(2, player.lives);
    }

    [Fact]
    public void BulletOutOfRangeKeepsItsCourseAndPushesAPlainBody() {
        // The spot (3,0,10) is 13 from player 1, and the bullet is expected to fly straight on,
        // moving 0.1 along z in one frame.
        GameObject bullet = Shoot(Arena("Jump:Keyboard Jump:J1")[0], 3, 10);
        Frames(1, "");
        Assert.Equal(10.1f, bullet.transform.position.z, 3);
        GameObject crate = new GameObject("Crate");
        crate.AddComponent<Rigidbody>();
        bullet.SendMessage("OnTriggerEnter", crate.AddComponent<Collider>());
        Assert.Equal(10, crate.rigidbody.velocity.z, 3);
    }
}
