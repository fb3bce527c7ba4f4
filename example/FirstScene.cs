// The host's part of the start: what the engine would load as the first scene and the home scene,
// built small. The tests build the same objects through these methods.
using System.Collections.Generic;
using RogueAdventure;
using RogueAdventure.Cards;
using RogueAdventure.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Fills the host's scenes from code: Start registers one builder per scene name and queues the
    /// first load, Build and BuildHome create the scene objects, and the helpers below assemble
    /// prefabs whose components run no Awake or OnEnable of their own, since only instantiated
    /// copies do.
    /// </summary>
    public static class FirstScene
    {
        /// <summary>
        /// Registration has to come first, because LoadSceneAsync only queues the load and Host
        /// builds "main" at the end of the next Step, so nothing exists until Host.Run or Host.Step
        /// is called.
        /// </summary>
        public static void Start()
        {
            Host.RegisterScene("main", Build);
            Host.RegisterScene("homescene", BuildHome);
            SceneManager.LoadSceneAsync("main");
        }

        /// <summary>
        /// Host.Build calls this while "main" is being built, so each object made here goes into
        /// that scene and any Awake or OnEnable it triggers waits until this method returns, which
        /// is why fields can still be filled in after AddComponent.
        /// </summary>
        public static void Build()
        {
            GameObject master = new GameObject("GameMaster");
            GameMaster gameMaster = master.AddComponent<GameMaster>();
            CardMaster cardMaster = master.AddComponent<CardMaster>();
            cardMaster.iconTier1 = new Sprite();
            cardMaster.iconTier2 = new Sprite();
            cardMaster.iconTier3 = new Sprite();
            master.AddComponent<StatsMaster>();

            gameMaster.levelList = new List<string>();
            gameMaster.playerSpawnTime = 0.5f;
            // The AudioSource goes on the prefab's root, which is where Extensions.PlayAudio looks
            // with GetComponent on each copy it spawns from the prefab it is given.
            gameMaster.audioSourcePrefab = Prefab("AudioSource");
            gameMaster.audioSourcePrefab.AddComponent<AudioSource>();
            // Each hero prefab takes its base stats from a Player built with these constructor
            // arguments, and Hero copies seven of that Player's values into PlayerBaseStats.
            gameMaster.PlayerCharacter_Bob = Hero("Bob", new Player());
            gameMaster.PlayerCharacter_Spooy = Hero("Spoopy", new Player(3, 3, 0.5f, 0.25f, 5f));
            gameMaster.PlayerCharacter_Billy = Hero("Billy", new Player(2, 4, 0.75f, 0.2f, 6f, 3, 6));
            gameMaster.PlayerObject = PlayerPrefab();
        }

        /// <summary>
        /// The home scene holds the floor and an object named PlayerSpawn with no components, so
        /// only its name and transform carry anything.
        /// </summary>
        public static void BuildHome()
        {
            Floor();
            new GameObject("PlayerSpawn");
        }

        /// <summary>
        /// The box is centred half a unit below the origin with height 1, so its top face is at y =
        /// 0, and a size of 60 on x and z spans -30 to 30 on both.
        /// </summary>
        public static GameObject Floor()
        {
            Collider floor = new GameObject("Floor").AddComponent<Collider>();
            floor.center = new Vector3(0f, -0.5f, 0f);
            floor.size = new Vector3(60f, 1f, 60f);
            return floor.gameObject;
        }

        /// <summary>
        /// Host.MakePrefab deactivates the new object and moves it into the prefab scene, and
        /// Host.Activate skips prefabs, so components added afterwards stay dormant until the
        /// object is instantiated.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return Host.MakePrefab(new GameObject(name));
        }

        /// <summary>
        /// SetParent with false keeps local values rather than the world position, so the
        /// localPosition set next is measured from the parent, and a child of a prefab is cloned
        /// along with it.
        /// </summary>
        static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = localPosition;
            return child;
        }

        static GameObject Hero(string name, Player defaults)
        {
            GameObject hero = Prefab(name);
            hero.AddComponent<Animator>();
            PlayerBaseStats stats = hero.AddComponent<PlayerBaseStats>();
            stats.MovementSpeed = defaults.MoveSpeed;
            stats.RechargeTime = defaults.RechargeTime;
            stats.AttackSpeed = defaults.AttackSpeed;
            stats.StartHealth = defaults.MaxHealth;
            stats.PowerCapacity = defaults.PowerCapacity;
            stats.ProjectileRange = defaults.Range;
            stats.ProjectileDamage = defaults.Damage;
            hero.AddComponent<PlayerCharacterWeapon>().weaponHolder = Child(hero, "Weapon", Vector3.zero).transform;
            return hero;
        }

        /// <summary>
        /// Each call makes a fresh prefab with a gravity-free Rigidbody and a Text on a child; the
        /// force range and the y range both run from 1 to 2.
        /// </summary>
        public static GameObject Indicator()
        {
            GameObject indicator = Prefab("Indicator");
            indicator.AddComponent<Rigidbody>().useGravity = false;
            UIWorldSpaceIndicator worldSpaceIndicator = indicator.AddComponent<UIWorldSpaceIndicator>();
            worldSpaceIndicator.textIndicator = Child(indicator, "Text", Vector3.zero).AddComponent<Text>();
            worldSpaceIndicator.forceMin = 1f;
            worldSpaceIndicator.forceMax = 2f;
            worldSpaceIndicator.yRandomMin = 1f;
            worldSpaceIndicator.yRandomMax = 2f;
            return indicator;
        }

        /// <summary>
        /// The player prefab is a root that carries the controller, the audio and every player
        /// component, with a Facing child holding Character and Muzzle and a separate
        /// ProjectileRotator child.
        /// </summary>
        static GameObject PlayerPrefab()
        {
            GameObject player = Prefab("Player");
            player.tag = "Player";
            CharacterController controller = player.AddComponent<CharacterController>();
            // The controller box is centred at y = 1 with height 2, so it spans y = 0 to 2 and its
            // bottom meets the floor's top face at y = 0.
            controller.center = new Vector3(0f, 1f, 0f);
            controller.size = new Vector3(1f, 2f, 1f);
            // One AudioSource plays reload, attack and damage sounds, and the one-clip array below
            // is shared by four clip fields.
            AudioSource audio = player.AddComponent<AudioSource>();
            AudioClip[] clips = new AudioClip[] { new AudioClip() };

            // Muzzle sits under Facing, the transform PlayerMovement receives as characterTrans,
            // so any rotation of Facing also moves the muzzle at (0, 1, 0.8).
            GameObject facing = Child(player, "Facing", Vector3.zero);
            GameObject character = Child(facing, "Character", Vector3.zero);
            GameObject muzzle = Child(facing, "Muzzle", new Vector3(0f, 1f, 0.8f));
            GameObject rotator = Child(player, "ProjectileRotator", Vector3.zero);

            PlayerMovement movement = player.AddComponent<PlayerMovement>();
            movement.characterTrans = facing.transform;
            movement.projectileTransRotator = rotator.transform;
            movement.characterTransForwardLerpSpeed = 10f;
            movement.friction = 1f;

            PlayerCharacter playerCharacter = player.AddComponent<PlayerCharacter>();
            playerCharacter.CharacterHolder = character.transform;

            // The projectile is a separate prefab rather than a child of the player, and
            // PlayerAttack reaches it only through baseProjectile.
            GameObject projectile = Prefab("Projectile");
            projectile.AddComponent<Rigidbody>().useGravity = false;
            projectile.AddComponent<Collider>().size = Vector3.one * 0.3f;
            PlayerProjectile playerProjectile = projectile.AddComponent<PlayerProjectile>();
            playerProjectile.moveSpeed = 10f;
            playerProjectile.projectileHitAudio = clips;
            playerProjectile.projectileDestroyedAudio = clips;

            PlayerAttack attack = player.AddComponent<PlayerAttack>();
            attack.baseProjectile = projectile;
            attack.projectileTrans = new Transform[] { muzzle.transform };
            attack.characterComponent = playerCharacter;
            attack.reloadIndicator = Indicator();
            attack.reloadIndicatorColor = Color.white;
            attack.reloadAudioSource = audio;
            attack.reloadStartAudio = new AudioClip();
            attack.reloadCompleteAudio = new AudioClip();

            player.AddComponent<PlayerHealth>().cooldownBetweenDamage = 1f;

            PlayerEffects effects = player.AddComponent<PlayerEffects>();
            effects.AttackTransform = character.transform;
            effects.AttackEffect = Prefab("AttackEffect");
            effects.AttackEffect.AddComponent<ParticleSystem>();
            effects.AttackAudio = clips;
            effects.AttackAudioSource = audio;
            effects.TakeDamageAudio = clips;
            effects.TakeDamageAudioSource = audio;
            effects.materialToFlash = new Material();
            effects.timeBetweenFlashes = 0.1f;
            effects.timesToFlash = 2;

            player.AddComponent<PlayerAnimations>().character = playerCharacter;
            player.AddComponent<PlayerActions>().interactDistance = 1.5f;

            // Each card is its own component on the player prefab, told apart by its id string;
            // only Vaccination, Rocksolid and Firefly need more than an id.
            player.AddComponent<PlayerCard_Snack>().id = "card_snack";
            player.AddComponent<PlayerCard_Antihistamine>().id = "card_antihistamine";
            PlayerCard_Vaccination vaccination = player.AddComponent<PlayerCard_Vaccination>();
            vaccination.id = "card_vaccination";
            vaccination.ShieldObject = Prefab("Shield");
            vaccination.ShieldObject.AddComponent<Animator>();
            vaccination.shieldDestroyTime = 0.5f;
            player.AddComponent<PlayerCard_NewSneakers>().id = "card_newsneakers";
            player.AddComponent<PlayerCard_Power>().id = "card_power";
            player.AddComponent<PlayerCard_LetItRain>().id = "card_letitrain";
            player.AddComponent<PlayerCard_Bolt>().id = "card_bolt";
            player.AddComponent<PlayerCard_Boost>().id = "card_boost";
            player.AddComponent<PlayerCard_MasterInhaler>().id = "card_masterinhaler";
            PlayerCard_Rocksolid rocksolid = player.AddComponent<PlayerCard_Rocksolid>();
            rocksolid.id = "card_rocksolid";
            rocksolid.rocksolidAudio = new AudioClip();
            PlayerCard_Firefly firefly = player.AddComponent<PlayerCard_Firefly>();
            firefly.id = "card_firefly";
            firefly.fireflies = 2;
            firefly.firefly = Prefab("Firefly");
            firefly.firefly.AddComponent<Collider>().isTrigger = true;
            firefly.firefly.AddComponent<SelfGuidedProjectile>().speed = 4f;
            return player;
        }
    }
}
