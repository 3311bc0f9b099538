/*
 * Tests single gameplay components one at a time. Each test builds a few objects with the
 * SceneTest helpers, steps whole frames with Run, and then checks positions, raised events,
 * animator flags or bullet counts. Expected values depend on the exact number of frames run before
 * each check, so changing a Run count means recomputing the numbers after it.
 */
using UnityEngine;
using Xunit;

public class CoreTests : SceneTest
{
    [Fact]
    public void ActiveUnitRaisesHurtAboveZeroAndDeathAtZero()
    {
        ActiveUnit unit = new GameObject("Unit").AddComponent<ActiveUnit>();
        string raised = "";
        // Both handlers append to one string, so the assertion checks the order of the events as
        // well as how many were raised.
        unit.OnHurt += damage => raised += "hurt " + damage + ";";
        unit.OnDeath += () => raised += "death;";
        unit.Hurt(4);
        unit.Hurt(6);
        // Health ends at 0 after hits of 4 and 6, so the second hit is the one that reaches zero.
        // That hit must raise only death, not a hurt event as well.
        Assert.Equal("hurt 4;death;", raised);
        Assert.Equal(0, unit.health);
    }

    [Fact]
    public void AxisLockPutsZBack()
    {
        GameObject go = new GameObject("Locked");
        go.AddComponent<AxisLock>();
        // One frame runs before z is moved. The frame after the move must put z back to 0 and
        // leave x and y as they were.
        Run(1);
        go.transform.position = new Vector3(1, 2, 5);
        Run(1);
        Assert.Equal(new Vector3(1, 2, 0), go.transform.position);
    }

    [Fact]
    public void InactiveObjectGetsNoUpdate()
    {
        GameObject first = new GameObject("First");
        GameObject second = new GameObject("Second");
        first.AddComponent<AxisLock>();
        second.AddComponent<AxisLock>();
        Run(1);
        // Each object is deactivated through a different helper, so both paths are covered. A z of
        // 5 surviving the next frame shows the lock ran on neither object.
        pbVersionBridge.SetActive(first, false);
        GameObjectExtensions.SetActive(second, false);
        first.transform.position = new Vector3(0, 0, 5);
        second.transform.position = new Vector3(0, 0, 5);
        Run(1);
        Assert.Equal(5, first.transform.position.z);
        Assert.Equal(5, second.transform.position.z);
    }

    [Fact]
    public void BulletFliesAtItsVelocityUntilItsTimeToLive()
    {
        GameObject prefab = BulletPrefab("Untagged", 8);
        BulletScript bullet = ((GameObject)Object.Instantiate(prefab, new Vector3(1, 1, 0), Quaternion.identity)).GetComponent<BulletScript>();
        bullet.velocity = new Vector3(10, 0, 0);
        bullet.TimeToLive = 0.5f;
        // Ten frames at speed 10 carry the bullet from x 1 to x 3, two units.
        Run(10);
        Assert.Equal(3, bullet.transform.position.x, 3);
        // After 24 frames in all the bullet is still alive, and after 26 it is gone, which
        // brackets the 0.5 time to live. The prefab itself is never counted by Bullets, or the
        // empty check would fail.
        Run(14);
        Assert.Single(Bullets());
        Run(2);
        Assert.Empty(Bullets());
    }

    PlayerCamera Camera(Transform target)
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<UnityEngine.Camera>();
        PlayerCamera cam = go.AddComponent<PlayerCamera>();
        cam.target = target;
        return cam;
    }

    [Fact]
    public void CameraFollowsPastTheDeadzoneAndGlidesWhileRealigning()
    {
        Transform target = new GameObject("Target").transform;
        PlayerCamera cam = Camera(target);
        target.position = new Vector3(13, 5, 0);
        Run(1);
        // The target is 13 to the right and 5 up, yet the camera moves only 3 on x and not at all
        // on y. It trails the target by 10 horizontally and leaves a vertical offset of 5 alone.
        Assert.Equal(new Vector3(3, 0, -10), cam.transform.position);
        cam.realigning = true;
        target.position = new Vector3(30, 0, 0);
        Run(10);
        // While realigning, each frame moves x by realignmentSpeed times the frame time, instead
        // of jumping to the target at 30.
        Assert.Equal(3 + 10 * cam.realignmentSpeed * Time.deltaTime, cam.transform.position.x, 3);
        // Putting the target only 5 ahead of the camera must end realigning within one frame.
        target.position = cam.transform.position + new Vector3(5, 0, 0);
        Run(1);
        Assert.False(cam.realigning);
    }

    [Fact]
    public void FixedCameraGlidesToItsTargetAndSnaps()
    {
        Transform target = new GameObject("Target").transform;
        PlayerCamera cam = Camera(target);
        cam.mode = PlayerCamera.FIXED;
        target.position = new Vector3(1, 0.5f, 0);
        Run(5);
        // After five frames both axes sit at 0.3, although the target is at 1 and 0.5. Each axis
        // therefore advances by the same step, not by a share of its distance.
        Assert.Equal(0.3f, cam.transform.position.x, 3);
        Assert.Equal(0.3f, cam.transform.position.y, 3);
        Run(15);
        // By frame 20 the camera rests exactly on the target, with z unchanged.
        Assert.Equal(new Vector3(1, 0.5f, -10), cam.transform.position);
    }

    GameObject ShootJump()
    {
        Floor();
        GameObject enemy = Enemy<ShootJumpEnemy>("Shooter", 0, 1);
        // The bullet's layer 9 is the layer that Player gives the player.
        enemy.GetComponent<ShootJumpEnemy>().bulletObject = BulletPrefab("Untagged", 9);
        enemy.GetComponent<ShootJumpEnemy>().gravity = 20;
        return enemy;
    }

    [Fact]
    public void ShootJumpEnemyFiresAfterItsDelayThenJumps()
    {
        Animator animator = ShootJump().GetComponent<Animator>();
        // No shot comes in the first 20 frames. Three bullets exist by frame 38, while Jump is
        // still false, and Jump is raised by frame 63.
        Run(20);
        Assert.Empty(Bullets());
        Run(18);
        Assert.Equal(3, Bullets().Length);
        Assert.False(animator.GetBool("Jump"));
        Run(25);
        Assert.True(animator.GetBool("Jump"));
    }

    [Fact]
    public void ShootJumpEnemyDiesAfterItsDeathAnimation()
    {
        GameObject enemy = ShootJump();
        Run(1);
        enemy.GetComponent<ActiveUnit>().Hurt(10);
        // Death is flagged during the Hurt call itself, before any frame runs.
        Assert.True(enemy.GetComponent<Animator>().GetBool("Death"));
        Run(48);
        Assert.NotNull(GameObject.Find("Shooter"));
        // The unit was hit on frame 1, before its first shot would come. It then lives at least 48
        // more frames without firing and is removed within four frames after that.
        Assert.Empty(Bullets());
        Run(4);
        Assert.Null(GameObject.Find("Shooter"));
    }

    [Fact]
    public void CameraTargetDrawsItsIcon()
    {
        GameObject go = new GameObject("Camera Target");
        go.transform.position = new Vector3(1, 2, 3);
        go.AddComponent<CameraTarget>();
        Run(1);
        // Exactly one icon must be recorded, at the object's position and with that file name.
        Assert.Equal((new Vector3(1, 2, 3), "Camera Target.tiff"), Assert.Single(Gizmos.icons));
    }
}
