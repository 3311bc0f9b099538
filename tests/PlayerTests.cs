/*
 * Drives the player through the fake Input axes and checks running, facing, jumping, wall sliding
 * and wall jumping, air dashing, gun and sword attacks, and knockback. An axis keeps its value
 * until it is set again, so every later Input.Set shapes the frames that follow it. Button presses
 * are released and set again wherever a test needs a fresh press.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void RunsBothWaysAndFacesThatWay()
    {
        Floor();
        GameObject player = Player(0, 1);
        Input.Set("Horizontal", 1);
        Run(10);
        // Ten frames to the right cover 1.2 units. The twenty frames to the left that follow end
        // at -1.2, the same 0.12 per frame, with the x scale flipped to face left.
        Assert.Equal(1.2f, player.transform.position.x, 3);
        Assert.Equal(1, player.transform.localScale.x);
        Input.Set("Horizontal", -1);
        Run(20);
        Assert.Equal(-1.2f, player.transform.position.x, 3);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.Equal(1, player.transform.position.y, 3);
    }

    [Fact]
    public void JumpsOnceWhileHeldAndStopsAtACeiling()
    {
        Floor();
        GameObject player = Player(0, 1);
        Run(2);
        Input.Set("Jump", 1);
        Assert.InRange(Track(player, 60, 1).highest, 3.8f, 4.2f);
        // Holding Jump for another 30 frames after landing keeps the height at 1, so a held button
        // jumps only once.
        Assert.Equal(1, Track(player, 30, 1).highest, 3);
        Input.Set("Jump", 0);
        Run(1);
        // The ceiling spans y 3 to 4 over x -2 to 2. Under it the next jump peaks at 2 instead of
        // about 4, and the player is dropping again within 15 frames.
        Box(0, 3.5f, 4, 1);
        Input.Set("Jump", 1);
        Assert.Equal(2, Track(player, 10, 1).highest, 3);
        Run(15);
        Assert.True(player.transform.position.y < 1.5f);
    }

    [Fact]
    public void SlidesDownAWallAndWallJumpsAway()
    {
        Floor();
        // The wall spans x 1.5 to 2.5 and y 0 to 12. The player starts just left of it at height 8
        // and keeps pushing into it.
        Box(2, 6, 1, 12);
        GameObject player = Player(1, 8);
        PlayerMove move = player.GetComponent<PlayerMove>();
        Input.Set("Horizontal", 1);
        Run(10);
        // After ten frames the height must be within 0.2 of 8 plus 0.2 times slideValue.
        Assert.InRange(player.transform.position.y, 8 + 0.2f * move.slideValue - 0.2f, 8 + 0.2f * move.slideValue + 0.2f);
        Vector3 before = player.transform.position;
        // Horizontal still points into the wall, yet Jump must carry the player more than 2 units
        // away from it, and upward, within five frames.
        Input.Set("Jump", 1);
        Run(5);
        Assert.True(player.transform.position.x < before.x - 2);
        Assert.True(player.transform.position.y > before.y);
    }

    [Fact]
    public void AirDashesOncePerAirtime()
    {
        Floor();
        GameObject player = Player(0, 1);
        Run(2);
        Input.Set("Jump", 1);
        Run(25);
        float y = player.transform.position.y;
        Input.Set("Fire3", 1);
        Run(5);
        // The first dash, started 25 frames into the jump, lifts the player about one unit over
        // five frames.
        Assert.Equal(y + 1, player.transform.position.y, 1);
        Input.Set("Fire3", 0);
        Run(1);
        y = player.transform.position.y;
        Input.Set("Fire3", 1);
        Run(5);
        // Releasing and pressing again in the same airtime gives no lift, so the player only
        // falls.
        Assert.True(player.transform.position.y < y);

        Input.Set("Fire3", 0);
        Input.Set("Jump", 0);
        // Sixty frames with no input bring the player back to the floor, which starts a new
        // airtime.
        Run(60);
        Input.Set("Jump", 1);
        Input.Set("Horizontal", -1);
        Run(10);
        Vector3 before = player.transform.position;
        Input.Set("Fire3", 1);
        Run(4);
        // Moving left, the dash covers 0.8 on x in four frames, and the height does not change.
        Assert.Equal(before.x - 0.8f, player.transform.position.x, 3);
        Assert.Equal(before.y, player.transform.position.y, 3);
    }

    [Fact]
    public void ShootsAheadAndSwingsASwordThatStaysPut()
    {
        Floor();
        GameObject player = Player(0, 1);
        PlayerMove move = player.GetComponent<PlayerMove>();
        move.bulletObjectGun = BulletPrefab("Player", 8);
        move.bulletObjectSword = BulletPrefab("Player", 8);
        Run(2);
        Input.Set("Fire2", 1);
        Run(1);
        Input.Set("Fire2", 0);
        BulletScript shot = Assert.Single(Bullets());
        // The shot appears at gunMarker, half a unit ahead of the player's center, and covers 2
        // units in 10 frames.
        Assert.Equal(new Vector3(0.5f, 1, 0), shot.transform.position);
        Run(10);
        Assert.Equal(2.5f, shot.transform.position.x, 3);

        Input.Set("Horizontal", -1);
        // One frame of left input turns the player, so the sword spawns on its left side.
        Run(1);
        Input.Set("Horizontal", 0);
        float x = player.transform.position.x;
        Input.Set("Fire1", 1);
        Run(1);
        Input.Set("Fire1", 0);
        Assert.Equal(2, Bullets().Length);
        BulletScript sword = Bullets()[1];
        Run(20);
        // After 20 frames the sword sits 1.5 to the left of where the player stood when it swung.
        Assert.Equal(x - 1.5f, sword.transform.position.x, 3);
        Run(10);
        // Ten frames later, one of the two bullets is gone.
        Assert.Single(Bullets());

        // With no gun prefab set, pressing Fire2 creates no bullet.
        move.bulletObjectGun = null;
        Input.Set("Fire2", 1);
        Run(1);
        Assert.Single(Bullets());
    }

    [Fact]
    public void IsKnockedBackWhenHurtAndDestroyedAtZeroHealth()
    {
        Floor();
        GameObject player = Player(0, 1);
        Run(2);
        ActiveUnit unit = player.GetComponent<ActiveUnit>();
        unit.Hurt(3);
        Run(10);
        // A hit of 3 pushes the player 0.6 to the left over ten frames. A further hit of 7 removes
        // it within one frame.
        Assert.Equal(-0.6f, player.transform.position.x, 2);
        unit.Hurt(7);
        Run(1);
        Assert.Null(GameObject.Find("Player"));
    }
}
