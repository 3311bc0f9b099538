/*
 * Checks trigger contacts: which objects a bullet damages, which ones remove it, and how camera
 * zones change the PlayerCamera's mode and targets. Every object is placed before the first frame
 * runs, so each contact is resolved in that single frame.
 */
using UnityEngine;
using Xunit;

public class TriggerTests : SceneTest
{
    static GameObject Shoot(GameObject prefab, float x)
    {
        GameObject bullet = (GameObject)Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        // A five-second life keeps the surviving bullets around for the check.
        bullet.GetComponent<BulletScript>().TimeToLive = 5;
        return bullet;
    }

    [Fact]
    public void BulletHurtsItsTargetLayerAndDiesOnAnotherTag()
    {
        GameObject prefab = BulletPrefab("Untagged", 9);
        prefab.GetComponent<BulletScript>().damage = 2;
        GameObject player = Player(0, 0);
        // Bullets are placed on the player, as an overlapping pair at 10, on an untagged layer 9
        // box at 20, and on a box tagged Finish at 30.
        Shoot(prefab, 0);
        Shoot(prefab, 10);
        Shoot(prefab, 10);
        Box(20, 0, 1, 1).layer = 9;
        Shoot(prefab, 20);
        Box(30, 0, 1, 1).tag = "Finish";
        Shoot(prefab, 30);
        Run(1);
        // One hit of 2 leaves the player with 8 health.
        Assert.Equal(8, player.GetComponent<ActiveUnit>().health);
        // The bullets on the player and on the Finish box are gone, while the pair at 10 and the
        // bullet at 20 remain. The positions are compared in order.
        Assert.Equal(new float[] { 10, 10, 20 }, System.Array.ConvertAll(Bullets(), b => b.transform.position.x));
    }

    [Fact]
    public void CameraZonesSwitchTheCameraForThePlayerOnly()
    {
        GameObject player = Player(-50, 0);
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        PlayerCamera cam = go.AddComponent<PlayerCamera>();
        cam.target = player.transform;
        Transform xLock = new GameObject("X Lock").transform;
        Transform yLock = new GameObject("Y Lock").transform;
        CameraTarget fixedTarget = new GameObject("Fixed").AddComponent<CameraTarget>();
        // The trigger zones sit 10 units apart along x, and the last fixed zone has no target.
        Box(10, 0, 2, 10, true).AddComponent<XAxisCameraTrigger>().target = xLock;
        Box(20, 0, 2, 10, true).AddComponent<YAxisCameraTrigger>().target = yLock;
        Box(30, 0, 2, 10, true).AddComponent<FixedCameraTrigger>().target = fixedTarget;
        Box(40, 0, 2, 10, true).AddComponent<PlayerFollowCameraTrigger>();
        FixedCameraTrigger untargeted = Box(50, 0, 2, 10, true).AddComponent<FixedCameraTrigger>();
        GameObject crate = new GameObject("Crate");
        crate.transform.position = new Vector3(10, 0, 0);
        // A crate with a controller stands inside the x zone, yet after the first frame the camera
        // is still in follow mode, so only the player switches it.
        crate.AddComponent<CharacterController>();
        Run(1);
        Assert.Equal(PlayerCamera.PLAYER_FOLLOW, cam.mode);
        Assert.Null(cam.secondTarget);
        // The zone with no target disables itself.
        Assert.False(untargeted.enabled);

        int[] modes = { PlayerCamera.XAXIS, PlayerCamera.YAXIS, PlayerCamera.FIXED, PlayerCamera.PLAYER_FOLLOW, PlayerCamera.PLAYER_FOLLOW };
        Transform[] targets = { player.transform, player.transform, fixedTarget.transform, player.transform, player.transform };
        Transform[] secondTargets = { xLock, yLock, yLock, yLock, yLock };
        for (int i = 0; i < modes.Length; i++)
        {
            player.transform.position = new Vector3(10 * (i + 1), 0, 0);
            // Realigning is cleared before each frame, so the check sees only what that zone set.
            cam.realigning = false;
            Run(1);
            Assert.Equal(modes[i], cam.mode);
            // The fixed zone moves the target to the fixed point, and the follow zone puts it back
            // on the player. secondTarget keeps the last lock that was set.
            Assert.Same(targets[i], cam.target);
            Assert.Same(secondTargets[i], cam.secondTarget);
            // Every zone switch except the fixed one starts a realignment. The disabled zone at 50
            // changes nothing.
            Assert.Equal(modes[i] != PlayerCamera.FIXED && i < 4, cam.realigning);
        }
    }
}
