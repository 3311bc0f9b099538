/*
 * Drives the three enemy behaviours through whole frames. It covers idle movement around the spawn
 * point, the reaction to a player once no layer 8 box stands between them, knockback direction,
 * and removal when health runs out. Track samples one axis each frame, and the assertions bound
 * its lowest or highest value.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    [Fact]
    public void DogProwlsAroundItsSpawn()
    {
        Floor();
        // The player stands 100 units away while the dog's idle range is measured over 500 frames.
        new GameObject("Player").transform.position = new Vector3(100, 1, 0);
        GameObject dog = Enemy<DogEnemy>("Dog", 0, 1);
        (float lowest, float highest) = Track(dog, 500, 0);
        // The range must reach about five units on either side of the spawn at 0.
        Assert.InRange(lowest, -5.1f, -4.9f);
        Assert.InRange(highest, 4.9f, 5.1f);
    }

    [Fact]
    public void DogAggroesOnlyWithNothingBetweenThenRunsAndPounces()
    {
        Floor();
        new GameObject("Player").transform.position = new Vector3(10, 1, 0);
        // The wall spans x 2.5 to 3.5 and y 0 to 10, standing between the dog at 0 and the player
        // at 10.
        GameObject wall = Box(3, 5, 1, 10);
        wall.layer = 8;
        GameObject dog = Enemy<DogEnemy>("Dog", 0, 1);
        dog.GetComponent<DogEnemy>().chaseTimer = 0.5f;
        dog.GetComponent<DogEnemy>().gravity = 20;
        Run(20);
        // With the wall up, the dog must still be near x 1 after 20 frames.
        Assert.Equal(1, dog.transform.position.x, 1);
        wall.SetActive(false);
        Run(20);
        // Once the wall is gone, the dog reaches x 2.8 to 3 within 20 frames. Within 30 more it
        // rises above 1.5 and ends past 3.5.
        Assert.InRange(dog.transform.position.x, 2.8f, 3);
        Assert.True(Track(dog, 30, 1).highest > 1.5f);
        Assert.True(dog.transform.position.x > 3.5f);
    }

    [Fact]
    public void DogIsKnockedBackAwayFromThePlayerAndDestroyed()
    {
        Floor();
        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(100, 1, 0);
        GameObject dog = Enemy<DogEnemy>("Dog", 0, 1);
        Run(10);
        float x = dog.transform.position.x;
        dog.GetComponent<ActiveUnit>().Hurt(3);
        Run(5);
        // The player is to the right, so the hit pushes the dog 0.3 to the left over five frames.
        // Moving the player to the left must reverse the direction.
        Assert.Equal(x - 0.3f, dog.transform.position.x, 2);
        player.transform.position = new Vector3(-100, 1, 0);
        x = dog.transform.position.x;
        dog.GetComponent<ActiveUnit>().Hurt(3);
        Run(5);
        Assert.Equal(x + 0.3f, dog.transform.position.x, 2);
        // Hits of 3, 3 and 4 empty its health, and the dog is gone one frame later.
        dog.GetComponent<ActiveUnit>().Hurt(4);
        Run(1);
        Assert.Null(GameObject.Find("Dog"));
    }

    [Fact]
    public void GeoBobsAroundItsSpawn()
    {
        new GameObject("Player").transform.position = new Vector3(100, 1, 0);
        // With no floor built, the height must stay between about 4 and 6 over 200 frames, one
        // unit on either side of the spawn at 5.
        GameObject geo = Enemy<GeoEnemy>("Geo", 0, 5);
        (float lowest, float highest) = Track(geo, 200, 1);
        Assert.InRange(lowest, 3.95f, 4.05f);
        Assert.InRange(highest, 5.95f, 6.05f);
    }

    [Fact]
    public void GeoChasesAbovePlayerDealsTwelveAndIsDestroyed()
    {
        Floor();
        GameObject player = Player(0, 1);
        player.GetComponent<ActiveUnit>().health = 30;
        GameObject geo = Enemy<GeoEnemy>("Geo", 5, 5);
        // The Geo gets its own trigger box here, and the health check below relies on its contact
        // with the player.
        BoxCollider contact = geo.AddComponent<BoxCollider>();
        contact.size = new Vector3(0.5f, 1.5f, 0.5f);
        contact.isTrigger = true;
        // The blocker spans x 2 to 3 and y 0 to 6, lying between the Geo at (5, 5) and the player
        // at (0, 1). While it stands, the Geo must not move on x.
        GameObject blocker = Box(2.5f, 3, 1, 6);
        blocker.layer = 8;
        Run(10);
        Assert.Equal(5, geo.transform.position.x);
        blocker.SetActive(false);
        Run(60);
        Assert.InRange(geo.transform.position.x - player.transform.position.x, -0.25f, 0.25f);
        Assert.InRange(geo.transform.position.y - player.transform.position.y, 0.75f, 1.25f);
        // Health falls from 30 to 18, a loss of 12 over the 60 frames.
        Assert.Equal(18, player.GetComponent<ActiveUnit>().health);
        geo.GetComponent<ActiveUnit>().Hurt(10);
        Run(1);
        Assert.Null(GameObject.Find("Geo"));
    }

    [Fact]
    public void ShootJumpEnemyLandsAndJumpsAgain()
    {
        Floor();
        GameObject enemy = Enemy<ShootJumpEnemy>("Shooter", 0, 3);
        enemy.GetComponent<ShootJumpEnemy>().gravity = 20;
        // Spawned at height 3 and left for 50 frames, it must rest at height 1 on the floor.
        Run(50);
        Assert.Equal(1, enemy.transform.position.y, 3);
        Assert.True(Track(enemy, 30, 1).highest > 3);
        (float lowest, float highest) = Track(enemy, 60, 1);
        // Over the following 60 frames it lands at 1 again and also rises above 3, so the jump
        // repeats.
        Assert.Equal(1, lowest, 3);
        Assert.True(highest > 3);
    }
}
