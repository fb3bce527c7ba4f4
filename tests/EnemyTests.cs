/*
 * Covers enemy behaviour in a built level: damage and its feedback, orb drops that fly to the HUD,
 * walking between walls, melee hits, porcupine spikes, weighted spawning, line of sight and the
 * navmesh agent setup. Wall places box colliders, and Walker puts an enemy in a three-sided pen
 * built from them, open toward the origin, and then adds movement. Melee gives an enemy a damage
 * trigger zone. Enemies are made inactive while parts are added and made active again at the end,
 * so components see their full setup when they wake up.
 */
using Example;
using RogueAdventure;
using RogueAdventure.Enemies;
using RogueAdventure.Managers;
using RogueAdventure.Objects;
using RogueAdventure.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Each wall is 2 units tall and centered 1 unit up, so its base sits at y 0.
    /// </summary>
    static GameObject Wall(float x, float z, float width, float depth)
    {
        Collider wall = new GameObject("Wall").AddComponent<Collider>();
        wall.transform.position = new Vector3(x, 1f, z);
        wall.size = new Vector3(width, 2f, depth);
        return wall.gameObject;
    }

    /// <summary>
    /// back is 2 units further from the origin than z, so for z 5 the back wall is at z 7 and both
    /// side walls, 1.25 to each side, run from z 0 to z 7; for z 0 the sign is 0, so back is 0 and
    /// the side walls have zero depth.
    /// </summary>
    static EnemyHealth Walker(float x, float z, EnemyMovementBehaviour.MovementType type = 0)
    {
        float back = z + System.Math.Sign(z) * 2f;
        Wall(x, back, 3f, 0.5f);
        Wall(x + 1.25f, back / 2f, 0.5f, Mathf.Abs(back));
        Wall(x - 1.25f, back / 2f, 0.5f, Mathf.Abs(back));
        EnemyHealth enemy = Enemy(new Vector3(x, 0.25f, z));
        enemy.gameObject.SetActive(false);
        // WallToWall casts from the pivot: keep it inside the enemy's own box, off the floor's face.
        enemy.GetComponent<Collider>().center = new Vector3(0f, 0.25f, 0f);
        enemy.gameObject.AddComponent<Rigidbody>();
        // Type is set while the object is inactive, so the movement component has its type before
        // it wakes up.
        enemy.gameObject.AddComponent<EnemyMovementBehaviour>().Type = type;
        enemy.gameObject.SetActive(true);
        return enemy;
    }

    /// <summary>
    /// The trigger zone is a child of the enemy, 1 by 1 by 5 units, and deals 1 damage; the enemy
    /// is inactive while the parts are linked.
    /// </summary>
    static void Melee<T>(EnemyHealth enemy) where T : EnemyDealDamageOnHit
    {
        enemy.gameObject.SetActive(false);
        GameObject zone = new GameObject("DamageZone");
        zone.transform.SetParent(enemy.transform, false);
        Collider trigger = zone.AddComponent<Collider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(1f, 1f, 5f);
        T hit = enemy.gameObject.AddComponent<T>();
        hit.damageTrigger = zone.AddComponent<EnemyDamageTrigger>();
        hit.damage = 1;
        enemy.gameObject.SetActive(true);
    }

    [Fact]
    public void ProjectileHitsEnemyAndEndsPastRange()
    {
        EnemyHealth enemy = null;
        Renderer body = null;
        Material flash = new Material();
        StartLevel(() =>
        {
            GameMaster.Instance.Player.inhalerObtained = true;
            // The enemy has 20 health and sits 4 units from the origin along z, so the first
            // attack must hit it.
            enemy = Enemy(new Vector3(0f, 0f, 4f), 20);
            enemy.damageIndicator = FirstScene.Indicator();
            EnemyFlashOnHit flasher = enemy.gameObject.AddComponent<EnemyFlashOnHit>();
            flasher.rendererToFlash = body = enemy.gameObject.AddComponent<Renderer>();
            flasher.materialToFlash = flash;
            // One flash lasting 0.5 seconds puts the flash material on the renderer and later
            // clears it.
            flasher.timesToFlash = 1;
            flasher.timeBetweenFlashes = 0.5f;
            EnemyEffects effects = enemy.gameObject.AddComponent<EnemyEffects>();
            effects.takeDamageEffect = FirstScene.Prefab("Hit");
            effects.takeDamageEffectDestroyTime = 1f;
        });

        Hold("Attack", 0.1f);
        Host.Run(0.3f);
        // After 0.4 seconds the enemy has lost exactly the session's projectile damage, the
        // indicator shows that amount with a minus sign, the flash material and hit effect are
        // present, and the projectile is gone.
        Assert.Equal(20 - Session.ProjectileDamage, enemy.health);
        UIWorldSpaceIndicator indicator = Object.FindObjectOfType<UIWorldSpaceIndicator>();
        Assert.Equal("-" + Session.ProjectileDamage, indicator.textIndicator.text);
        Assert.Same(flash, body.sharedMaterial);
        Assert.NotNull(GameObject.Find("Hit(Clone)"));
        Assert.Empty(Object.FindObjectsOfType<PlayerProjectile>());

        // Moved to x 9, the enemy is out of the shot's path, so the projectile must still exist
        // after 0.1 seconds and be gone 0.2 seconds later by running out of range.
        enemy.transform.position = new Vector3(9f, 0f, 4f);
        Hold("Attack", 0.1f);
        Host.Run(0.1f);
        Assert.Single(Object.FindObjectsOfType<PlayerProjectile>());
        Host.Run(0.2f);
        Assert.Empty(Object.FindObjectsOfType<PlayerProjectile>());
        Host.Run(0.8f);
        // By now the indicator has been destroyed and the flash is over, which leaves the renderer
        // with no material.
        Assert.True(indicator == null);
        Assert.Null(body.sharedMaterial);
    }

    [Fact]
    public void DeadEnemyDropsOrbsThatFlyToTheHud()
    {
        EnemyHealth enemy = null;
        StartLevel(() =>
        {
            GameMaster.Instance.Player.inhalerObtained = true;
            new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0f, 10f, -10f);
            // One health point means a single shot kills the enemy.
            enemy = Enemy(new Vector3(0f, 0f, 2.5f), 1);
            GameObject dropper = FirstScene.Prefab("Dropper");
            DropExperienceOrbs drop = dropper.AddComponent<DropExperienceOrbs>();
            // With minOrbs 2 and maxOrbs 3, the test expects exactly two orbs.
            drop.minOrbs = 2;
            drop.maxOrbs = 3;
            drop.experienceOrb = FirstScene.Prefab("Orb");
            drop.experienceOrb.AddComponent<Rigidbody>();
            drop.experienceOrb.AddComponent<Collider>().size = Vector3.one * 0.3f;
            ExperienceOrb orb = drop.experienceOrb.AddComponent<ExperienceOrb>();
            orb.timeBeforeCollectable = 0.5f;
            orb.forceMin = orb.forceMax = 2f;
            orb.experienceUIEffect = Host.MakePrefab(Ui<Image>("OrbEffect").gameObject);
            enemy.gameObject.AddComponent<EnemyDropExperienceOrbs>().experienceOrbDropper = dropper;
        });
        StatsMaster stats = GameMaster.Instance.GetComponent<StatsMaster>();
        UIHUDCanvas hud = Object.FindObjectOfType<UIHUDCanvas>();
        enemy.gameObject.SetActive(false);
        enemy.gameObject.SetActive(true);

        // After the kill, the enemies-killed stat is 1, two orbs exist and the dropper clone is
        // gone.
        Hold("Attack", 0.2f);
        Host.Run(0.2f);
        Assert.True(enemy == null);
        Assert.Equal(1, stats.enemiesKilled);
        Assert.Equal(2, Object.FindObjectsOfType<ExperienceOrb>().Length);
        Assert.Null(GameObject.Find("Dropper(Clone)"));
        // After the 0.5 seconds before orbs can be collected, both orbs turn into HUD effects
        // while experience is still 0; once the effects finish, experience is 2 in the player, the
        // session and the HUD text.
        Host.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<ExperienceOrb>());
        Assert.Equal(2, hud.rtEffects.childCount);
        Assert.Equal(0, GameMaster.Instance.Player.experience);
        Host.Run(1.2f);
        Assert.Equal(0, hud.rtEffects.childCount);
        Assert.Equal(2, GameMaster.Instance.Player.experience);
        Assert.Equal(2, Session.ExperienceCollected);
        Assert.Equal("2", hud.experienceText.text);
    }

    [Fact]
    public void EnemiesWalkWallToWallStandStillAndDieOutsideTheArea()
    {
        StartLevel();
        EnemyHealth walker = Walker(0f, 5f);
        // A second wall at z 1.5 closes the pen's open side, so the walker at z 5 moves between it
        // and the back wall at z 7.
        Wall(0f, 1.5f, 3f, 0.5f);
        // The cornered enemy gets a front wall at z -3.5 and must end exactly at its start
        // position.
        EnemyHealth cornered = Walker(0f, -5f);
        Wall(0f, -3.5f, 3f, 0.5f);
        EnemyHealth still = Walker(4f, 5f, EnemyMovementBehaviour.MovementType.Static);
        // An enemy at 20 on both axes is kept, but one at z 20.5 is destroyed.
        EnemyHealth edge = Enemy(new Vector3(20f, 0f, -20f));
        edge.gameObject.AddComponent<EnemyAreaSelfDestruct>();
        EnemyHealth outside = Enemy(new Vector3(0f, 0f, 20.5f));
        outside.gameObject.AddComponent<EnemyAreaSelfDestruct>();
        Rigidbody body = walker.GetComponent<Rigidbody>();

        Host.Run(0.3f);
        // The walker first moves toward -z at speed 3 and reverses to +3 within the first second.
        Assert.Equal(new Vector3(0f, 0f, -3f), body.velocity);
        Host.Run(0.7f);
        Assert.Equal(new Vector3(0f, 0f, 3f), body.velocity);
        // StopMovement(0.5) holds the walker in place for 0.4 seconds, and it moves at +3 again by
        // 0.6 seconds.
        walker.GetComponent<EnemyMovementBehaviour>().StopMovement(0.5f);
        Vector3 stop = walker.transform.position;
        Host.Run(0.4f);
        Assert.Equal(stop, walker.transform.position);
        Host.Run(0.2f);
        Assert.Equal(new Vector3(0f, 0f, 3f), body.velocity);
        Assert.InRange(walker.transform.position.z, 3f, 5.3f);
        Assert.Equal(new Vector3(0f, 0.25f, -5f), cornered.transform.position);
        Assert.Equal(new Vector3(4f, 0.25f, 5f), still.transform.position);
        Assert.True(outside == null);
        Assert.True(edge != null);
    }

    [Fact]
    public void MeleeEnemiesHitThePlayerAndPause()
    {
        StartLevel();
        // The hog starts 4 units from the origin and must hit the player within 0.6 seconds,
        // leaving 1 health and setting the attack flag.
        EnemyHealth hog = Walker(0f, 4f);
        Melee<EnemyDealDamageOnHit>(hog);
        Host.Step();
        hog.gameObject.SetActive(false);
        hog.gameObject.SetActive(true);

        Host.Run(0.6f);
        Assert.Equal(1, Session.CurrentHealth);
        Assert.True(hog.GetComponent<Animator>().GetBool("attack"));
        // After the hit the hog stays in place for one second and moves again within the next 0.4.
        Vector3 stop = hog.transform.position;
        Host.Run(1f);
        Assert.Equal(stop, hog.transform.position);
        Host.Run(0.4f);
        Assert.NotEqual(stop, hog.transform.position);

        EnemyHealth porcupine = Walker(0f, -4f);
        // The porcupine's hit takes the last health point and stops its body while attacking, and
        // half a second later it walks at speed 3 toward -z.
        Melee<PorcupineDealDamageOnHit>(porcupine);
        Rigidbody body = porcupine.GetComponent<Rigidbody>();
        Host.Run(0.5f);
        Assert.Equal(0, Session.CurrentHealth);
        Assert.True(porcupine.GetComponent<Animator>().GetBool("attack"));
        Assert.Equal(Vector3.zero, body.velocity);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(0f, 0f, -3f), body.velocity);
    }

    [Fact]
    public void PorcupineTurnsAroundAndShootsSpikesAtThePlayer()
    {
        StartLevel();
        EnemyHealth porcupine = Walker(0f, 5f);
        GameObject muzzle = new GameObject("Muzzle");
        muzzle.transform.SetParent(porcupine.transform, false);
        // The muzzle sits behind the body and points backward, so spikes leave opposite to the way
        // the porcupine faces.
        muzzle.transform.localPosition = new Vector3(0f, 0.5f, -0.8f);
        muzzle.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        PorcupineSpikeAttack spikes = porcupine.gameObject.AddComponent<PorcupineSpikeAttack>();
        spikes.attackDelay = 0.3f;
        spikes.projectileTrans = muzzle.transform;
        // The ray hits every layer and reaches 6 units, past the player 5 units away.
        spikes.raycastMask = ~0;
        spikes.raycastDistance = 6f;
        spikes.projectile = FirstScene.Prefab("Spike");
        spikes.projectile.AddComponent<Rigidbody>().useGravity = false;
        spikes.projectile.AddComponent<Collider>().size = Vector3.one * 0.3f;
        EnemyProjectile spike = spikes.projectile.AddComponent<EnemyProjectile>();
        spike.damage = 1;
        spike.moveSpeed = 10f;
        spike.lifetime = 1f;

        Host.Run(0.1f);
        // By 0.1 seconds the porcupine has turned to face +z, away from the player, so its rear
        // muzzle points at them; the 0.3 second delay means no spike exists yet.
        Assert.Equal(Vector3.forward, porcupine.transform.forward);
        Assert.Empty(Object.FindObjectsOfType<EnemyProjectile>());
        Host.Run(0.3f);
        Assert.True(porcupine.GetComponent<Animator>().GetBool("attack"));
        Assert.Single(Object.FindObjectsOfType<EnemyProjectile>());
        // At speed 10 the spike reaches the player within 0.4 seconds, takes 1 health and is
        // destroyed.
        Host.Run(0.4f);
        Assert.Equal(1, Session.CurrentHealth);
        Assert.Empty(Object.FindObjectsOfType<EnemyProjectile>());

        // A spike that hits nothing must still exist at 0.9 seconds and be gone by 1.1, matching
        // its 1 second lifetime.
        GameObject stray = Object.Instantiate(spikes.projectile, new Vector3(9f, 1f, 0f), Quaternion.identity);
        Host.Run(0.9f);
        Assert.True(stray != null);
        Host.Run(0.2f);
        Assert.True(stray == null);
    }

    [Fact]
    public void SpawnPointSpawnsByWeightWhereItStands()
    {
        StartLevel();
        EnemySpawnPoint point = new GameObject("SpawnPoint").AddComponent<EnemySpawnPoint>();
        point.transform.position = new Vector3(3f, 0f, 4f);
        point.spawnables = new System.Collections.Generic.List<EnemySpawnPoint.SpawnPointData>();
        // Weights 0, 1 and 3 mean W0 never spawns and W1 should make about a quarter of the
        // spawns.
        foreach (int weight in new[] { 0, 1, 3 })
            point.spawnables.Add(new EnemySpawnPoint.SpawnPointData { objectToSpawn = FirstScene.Prefab("W" + weight), weight = weight });

        int light = 0;
        for (int i = 0; i < 400; i++)
        {
            GameObject spawned = point.Spawn();
            Assert.Equal(point.transform.position, spawned.transform.position);
            Assert.NotEqual("W0(Clone)", spawned.name);
            if (spawned.name == "W1(Clone)")
                light++;
        }
        // The expected W1 count over 400 spawns is 400 × 1/4 = 100; the test allows 70 to 130 for
        // randomness.
        Assert.InRange(light, 70, 130);
    }

    [Fact]
    public void SightRangeSeesThePlayerOnlyFirstOnTheRay()
    {
        Vector3[] positions = { new Vector3(0f, 0f, 4f), new Vector3(4f, 0f, 0f), new Vector3(-4f, 0f, 0f), new Vector3(0f, 0f, -7f) };
        EnemySightRange[] watchers = new EnemySightRange[positions.Length];
        StartLevel(() =>
        {
            // The wall at x 2 is on layer 9, which the watchers' mask leaves out, so only the wall
            // at x -2 blocks sight.
            Wall(2f, 0f, 0.5f, 2f).layer = 9;
            Wall(-2f, 0f, 0.5f, 2f);
            for (int i = 0; i < positions.Length; i++)
            {
                watchers[i] = Enemy(positions[i]).gameObject.AddComponent<EnemySightRange>();
                watchers[i].collidesWith = ~(1 << 9);
                watchers[i].sightRange = 6f;
            }
        });

        // The watcher at z 4 has a clear view, the one at x 4 sees through the masked wall, the
        // one at x -4 is blocked, and the one at z -7 is beyond the 6 unit range.
        Assert.True(watchers[0].IsPlayerVisible());
        Assert.True(watchers[1].IsPlayerVisible());
        Assert.False(watchers[2].IsPlayerVisible());
        Assert.False(watchers[3].IsPlayerVisible());
    }

    [Fact]
    public void NavMeshEnemySetsUpItsAgent()
    {
        StartLevel();
        // Adding the movement component gives the object an agent with stopping distance 1 and
        // rotation updates off.
        NavMeshAgent plain = new GameObject("Plain").AddComponent<RogueAdventure.EnemyMovement>().GetComponent<NavMeshAgent>();
        GameObject far = new GameObject("Far");
        // This object is inactive while its agent gets a stopping distance of 2.5, so the movement
        // component must keep that value instead of setting 1.
        far.SetActive(false);
        far.AddComponent<NavMeshAgent>().stoppingDistance = 2.5f;
        far.AddComponent<RogueAdventure.EnemyMovement>();
        far.SetActive(true);

        Assert.Equal(1f, plain.stoppingDistance);
        Assert.False(plain.updateRotation);
        Assert.Equal(2.5f, far.GetComponent<NavMeshAgent>().stoppingDistance);
    }
}
