using System.Collections.Generic;
using DinosaurSim2019;
using DinosaurSim2019.AI;
using Pooling;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DinoSimPlayer
{
    /// <summary>
    /// The world half of a gameplay scene: the follow and handy cameras, the nine dino prefabs, the theme's
    /// levels, the enemy prefabs, the bullet pools, the city's humans and cars, and a building.
    /// Every theme has the same ground: a loop of walking humans ahead of the origin, where levels start, and
    /// a road loop whose cars come head on along x = 20, where level 1 (throw, then crush) starts. Every
    /// enemy shot hits here, so enemies fire only every 3-4 s.
    /// </summary>
    public static class GameplayWorld
    {
        static readonly Vector3 HumansStart = Vector3.zero;
        static readonly Vector3 RoadStart = new Vector3(20, 0, 0);

        // Levels 1-22: humans, vehicles, soldiers, tanks, jeeps, drones, helicopters, seconds.
        // Levels 12, 16 and 20 are survival levels: only their time counts. TargetManager replaces a kill only
        // while fewer than 5 enemies are active, wrecks counted: from level 13 on at most 4 at once, where 2
        // soldiers count 4 and a helicopter 2 (their wrecks stay 5 s, beside the replacement) and each drone 1
        // (its wreck stays).
        static readonly int[,] Levels =
        {
            { 0, 2, 0, 0, 0, 0, 0, 120 },
            { 1, 0, 0, 0, 0, 0, 0, 120 },
            { 3, 2, 0, 0, 0, 0, 0, 90 },
            { 3, 2, 1, 0, 0, 0, 0, 120 },
            { 2, 2, 2, 0, 0, 0, 0, 120 },
            { 4, 2, 2, 0, 1, 0, 0, 120 },
            { 3, 3, 3, 0, 1, 0, 0, 150 },
            { 4, 3, 3, 1, 0, 0, 0, 150 },
            { 3, 3, 3, 1, 1, 0, 0, 150 },
            { 4, 3, 4, 1, 1, 0, 0, 150 },
            { 4, 4, 4, 1, 2, 0, 0, 150 },
            { 0, 0, 0, 0, 0, 0, 0, 90 },
            { 4, 4, 0, 3, 3, 0, 3, 180 },
            { 5, 4, 0, 4, 4, 2, 0, 180 },
            { 5, 4, 1, 5, 5, 1, 0, 180 },
            { 0, 0, 0, 0, 0, 0, 0, 120 },
            { 5, 5, 0, 4, 4, 0, 4, 180 },
            { 6, 5, 0, 5, 5, 2, 0, 180 },
            { 6, 5, 1, 6, 6, 1, 0, 180 },
            { 0, 0, 0, 0, 0, 0, 0, 150 },
            { 6, 6, 0, 5, 5, 0, 5, 180 },
            { 8, 6, 0, 6, 6, 0, 6, 180 },
        };

        public static void Create(GameplayUi ui)
        {
            GlobalVaribales global = GlobalVaribales.Instance;
            string theme = SceneManager.GetActiveScene().name;
            List<int> levels = theme == SceneNames.EgyptLevels ? global.EgyptSceneLevels
                : theme == SceneNames.SeaLevels ? global.SeaSceneLevels
                : global.CitySceneLevels;

            CreateCameras(ui.Manager);
            ui.Manager.Dinos = new GameObject[9];
            for (int i = 0; i < ui.Manager.Dinos.Length; i++)
            {
                ui.Manager.Dinos[i] = Dino(i + 1);
            }
            CreateLevels(levels);
            // Indexed by LevelManagerHandler.TargetTypes; humans and vehicles are the city's, never spawned.
            ui.Targets.AIVehicles = new[] { Build.Prefab("Humans"), Build.Prefab("Vehicles"), Soldier(), Tank(), Jeep(), Drone(), Helicopter() };
            CreateBulletPools();
            CreateCity();

            // A kiosk on the humans' walk: they step around it.
            GameObject building = Build.Object("Building");
            building.transform.position = new Vector3(8, 0, 24);
            Solid(building, 2, 2);
            building.AddComponent<Animator>().enabled = false;
            building.AddComponent<Buliding>();
        }

        /// <summary>
        /// The follow camera looks 20 ahead of the dino; its tilt (MinRot..MaxRot) puts the centre ray on the
        /// ground from 13 to 100 ahead (soldiers stop 20 away, tanks 40), and over the dino's head.
        /// </summary>
        static void CreateCameras(GameManagerHandler manager)
        {
            Camera main = Build.Add<Camera>("Main Camera");
            main.fieldOfView = 40;
            main.transform.position = new Vector3(0, 13, -20);
            Transform aim = Point("GunAimPoint", main.transform, new Vector3(0, 0, 60));
            CameraControlHandler follow = main.gameObject.AddComponent<CameraControlHandler>();
            follow.GunAimPoint = aim;
            follow.targetLookAtOffset = new Vector3(0, 5, 20);
            follow.MinRot = -4;
            follow.MaxRot = 8;
            Build.Set(follow, "distance", 20f);
            Build.Set(follow, "height", 16f);

            Camera handy = Build.Add<Camera>("HandyCamera");
            handy.enabled = false;
            manager.handyCam = handy.gameObject.AddComponent<AlternateCamera>();
        }

        /// <summary>
        /// Dino n: health and abilities grow with n; dinos 4-9 carry a gun. Enemies aim 5 above the feet, so
        /// the upper body is a collider of its own, tagged like the dino.
        /// </summary>
        static GameObject Dino(int number)
        {
            GameObject dino = Build.Prefab("Dino" + number);
            Transform t = dino.transform;
            GameObject body = Point("Body", t, new Vector3(0, 4, 0)).gameObject;
            AudioSource voice = Build.Add<AudioSource>("Voice", t);
            GameObject reach = Point("ObjectCrash", t, new Vector3(0, 1, 4.5f)).gameObject;
            bool withGun = number >= 4;
            Transform gun = null;
            ParticleSystem[] flashes = null;
            if (withGun)
            {
                gun = Build.Audio("Gun", t, 0.2f).transform;
                gun.localPosition = new Vector3(0, 6, 1);
                flashes = new[]
                {
                    Point("MuzzelFlash1", gun, new Vector3(-0.5f, 0, 1.5f)).gameObject.AddComponent<ParticleSystem>(),
                    Point("MuzzelFlash2", gun, new Vector3(0.5f, 0, 1.5f)).gameObject.AddComponent<ParticleSystem>(),
                };
            }

            body.tag = "Player";
            body.AddComponent<SphereCollider>().radius = 2.5f;
            Trigger(reach, 3);
            reach.AddComponent<Rigidbody>().isKinematic = true;
            var crash = reach.AddComponent<ObjectCrashCollider>();

            dino.tag = "Player";
            dino.AddComponent<CharacterController>().radius = 2;
            dino.AddComponent<Animator>();
            dino.AddComponent<AudioSource>();
            if (withGun)
            {
                GunController gunController = dino.AddComponent<GunController>();
                gunController.Gun = gun;
                gunController.MuzzelFlashs = flashes;
                Build.Set(gunController, "EnemyDamage", 20f);
            }
            PlayerController player = dino.AddComponent<PlayerController>();
            player._ObjectCrash = crash;
            player.Health = 150 + 40 * (number - 1);
            player.CanEatArmy = number >= 2;
            player.CanThrowOrCrashJeep = number >= 3;
            player.CanShootJeep = number >= 4;
            player.CanShootTank = number >= 5;
            player.CanShootDrone = number >= 6;
            player.CanShootHelicopter = number >= 7;
            Build.Set(player, "DinoAudioSource", voice);
            Build.Set(player, "FootStep", Build.Clip("FootStep", 0.3f));
            Build.Set(player, "IntialDinosRoars", Build.Clips("Roar", 2));
            Build.Set(player, "DinoIdleSound", Build.Clip("DinoIdle", 4));
            Build.Set(player, "VehicleThrowing1", Build.Clip("VehicleThrowing1", 2.25f));
            Build.Set(player, "VehicleThrowing2", Build.Clip("VehicleThrowing2"));
            Build.Set(player, "DinoCarCrashingSounds", Build.Clips("CarCrash", 2));
            Build.Set(player, "DinoEatingSound", Build.Clip("DinoEating", 3.5f));
            return dino;
        }

        /// <summary>
        /// One LevelDetail per level of the theme, in the order of its GlobalVaribales list: each level's
        /// objects hold its start and four enemy spawn points 45-55 away.
        /// </summary>
        static void CreateLevels(List<int> levels)
        {
            Vector3[] spawns = { new Vector3(-40, 0, 30), new Vector3(40, 0, 30), new Vector3(0, 0, 55), new Vector3(0, 0, -45) };
            LevelManagerHandler manager = Build.Add<LevelManagerHandler>("LevelManager");
            manager.LevelDetail = new LevelManagerHandler.LevelDetails[levels.Count];
            for (int i = 0; i < levels.Count; i++)
            {
                int level = levels[i];
                int row = level - 1;
                GameObject objects = Build.Object("Level" + level, manager.transform);
                Vector3 start = level == 1 ? RoadStart : HumansStart;
                var spawnPoints = new Transform[spawns.Length];
                for (int s = 0; s < spawns.Length; s++)
                {
                    spawnPoints[s] = Point("EnemySpawnPoint" + s, objects.transform, start + spawns[s]);
                }
                manager.LevelDetail[i] = new LevelManagerHandler.LevelDetails
                {
                    LevelNo = level.ToString(),
                    LevelObjects = objects,
                    PlayerPosition = Point("PlayerPosition", objects.transform, start),
                    LevelTime = Levels[row, 7],
                    EnemySpawnPoints = spawnPoints,
                    HumansCount = Levels[row, 0],
                    VehiclesCount = Levels[row, 1],
                    ArmysCount = Levels[row, 2],
                    TanksCount = Levels[row, 3],
                    JeepsCount = Levels[row, 4],
                    DronesCount = Levels[row, 5],
                    HelicopterCount = Levels[row, 6],
                    Survival = level == 12 || level == 16 || level == 20,
                };
                objects.SetActive(false);
            }
        }

        static GameObject Soldier()
        {
            GameObject soldier = Build.Prefab("Soldier");
            Transform t = soldier.transform;
            Transform gun = Point("Gun", t, new Vector3(0, 1.5f, 1));
            AudioSource voice = Build.Audio("Voice", t);
            GameObject healthbar = Point("HealthBar", t, new Vector3(0, 2.2f, 0)).gameObject;

            Solid(soldier, 1, 1, "AIArmy");
            soldier.AddComponent<Animator>();
            AudioSource shot = soldier.AddComponent<AudioSource>();
            shot.clip = Build.Clip("SoldierShot", 0.2f);
            Army army = soldier.AddComponent<Army>();
            army.GunTransform = gun;
            army.healthbar = healthbar;
            army.fireRate = 3;
            Build.Set(army, "audioSource", shot);
            Build.Set(army, "ArmyaudioSource", voice);
            Build.Set(army, "ArmySounds", Build.Clips("SoldierScream", 2));
            return soldier;
        }

        static GameObject Tank()
        {
            GameObject tank = Build.Prefab("Tank");
            Transform t = tank.transform;
            GameObject mesh = Build.Object("TankMesh", t);
            GameObject blast = Build.Add<ParticleSystem>("Blast", t).gameObject;
            Transform turretBase = Point("TurretBase", t, new Vector3(0, 4.5f, 0));
            Transform turret = Point("Turret", turretBase, new Vector3(0, 0.5f, 0));
            Transform pivot = Build.Audio("ShootPivot", turret, 0.3f).transform;
            pivot.localPosition = new Vector3(0, 0, 3);
            AudioSource blastAudio = Build.Add<AudioSource>("BlastAudio", t);

            Solid(tank, 2.5f, 2.5f, "Tank");
            TankVehicle vehicle = tank.AddComponent<TankVehicle>();
            vehicle.TurretBase = turretBase;
            vehicle.Turret = turret;
            vehicle.ShootPivot = pivot;
            vehicle.BlastParticles = blast;
            vehicle.TankMesh = mesh;
            vehicle.fireRate = 4;
            Build.Set(vehicle, "TankAudioSource", blastAudio);
            Build.Set(vehicle, "BlastSounds", Build.Clips("TankBlast", 2));
            return tank;
        }

        static GameObject Jeep()
        {
            GameObject jeep = Build.Prefab("Jeep");
            Transform t = jeep.transform;
            GameObject blast = Build.Add<ParticleSystem>("Blast", t).gameObject;
            Transform turretBase = Point("TurretBase", t, new Vector3(0, 3.5f, 0));
            Transform turret = Point("Turret", turretBase, new Vector3(0, 1, 0));
            Transform[] guns = Guns(turret, out GameObject[] flashes);
            AudioSource gunAudio = Build.Audio("GunAudio", turret, 0.2f);
            AudioSource blastAudio = Build.Add<AudioSource>("BlastAudio", t);
            var wheels = new Transform[4];
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i] = Point("Wheel" + i, t, new Vector3(i % 2 == 0 ? -1 : 1, 0.5f, i < 2 ? 1.5f : -1.5f));
            }

            Solid(jeep, 2, 1.5f, "Jeep");
            jeep.AddComponent<Animator>();
            JeepVehicle vehicle = jeep.AddComponent<JeepVehicle>();
            vehicle.TurretBase = turretBase;
            vehicle.Turret = turret;
            vehicle.GunTransforms = guns;
            vehicle.MuzzelFlashs = flashes;
            vehicle.WheelTransforms = wheels;
            vehicle.BlastParticles = blast;
            vehicle.fireRate = 3;
            Build.Set(vehicle, "gunAudioSource", gunAudio);
            Build.Set(vehicle, "JeepAudioSource", blastAudio);
            Build.Set(vehicle, "BlastSounds", Build.Clips("JeepBlast", 2));
            return jeep;
        }

        static GameObject Drone()
        {
            GameObject drone = Build.Prefab("Drone");
            Transform t = drone.transform;
            Transform turret = Point("Turret", t, new Vector3(0, 1.5f, 0));
            Transform gun = Point("Gun", turret, new Vector3(0, 0, 1));
            GameObject flash = Build.Add<ParticleSystem>("MuzzelFlash", gun).gameObject;
            GameObject blast = Build.Add<ParticleSystem>("Blast", t).gameObject;
            AudioSource blastAudio = Build.Add<AudioSource>("BlastAudio", t);

            Solid(drone, 2.5f, 5, "Hover");
            drone.AddComponent<Animator>();
            HoverHelicopter hover = drone.AddComponent<HoverHelicopter>();
            hover.Turret = turret;
            hover.GunTransform = gun;
            hover.MuzzelFlash = flash;
            hover.BlastParticles = blast;
            hover.fireRate = 3;
            Build.Set(hover, "audioSource", blastAudio);
            Build.Set(hover, "BlastSounds", Build.Clips("DroneBlast", 2));
            return drone;
        }

        static GameObject Helicopter()
        {
            GameObject helicopter = Build.Prefab("Helicopter");
            Transform t = helicopter.transform;
            GameObject blast = Build.Add<ParticleSystem>("Blast", t).gameObject;
            Transform turret = Point("Turret", t, new Vector3(0, 1, 0));
            Transform[] guns = Guns(turret, out GameObject[] flashes);
            AudioSource gunAudio = Build.Audio("GunAudio", turret, 0.2f);
            AudioSource rotor = Build.Audio("RotorAudio", t, 3);
            rotor.loop = true;

            Solid(helicopter, 4, 6, "Choper");
            helicopter.AddComponent<Animator>();
            Choper choper = helicopter.AddComponent<Choper>();
            choper.Turret = turret;
            choper.GunTransforms = guns;
            choper.MuzzelFlashs = flashes;
            choper.BlastParticles = blast;
            choper.fireRate = 4;
            Build.Set(choper, "GunAudioSource", gunAudio);
            Build.Set(choper, "_AuidoSource", rotor);
            Build.Set(choper, "BlastSounds", Build.Clips("HelicopterBlast", 2));
            return helicopter;
        }

        /// <summary>
        /// Two guns side by side under a turret, each with its muzzle flash.
        /// </summary>
        static Transform[] Guns(Transform turret, out GameObject[] flashes)
        {
            var guns = new Transform[2];
            flashes = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                guns[i] = Point("Gun" + i, turret, new Vector3(i == 0 ? -0.5f : 0.5f, 0, 1));
                flashes[i] = Build.Add<ParticleSystem>("MuzzelFlash", guns[i]).gameObject;
            }
            return guns;
        }

        static void CreateBulletPools()
        {
            ObjectPooler pooler = Build.Add<ObjectPooler>("ObjectPooler");
            GameObject impact = Build.Prefab("BulletImpact");
            impact.tag = "BulletImpact";
            impact.AddComponent<ParticleSystem>();
            impact.AddComponent<BulletImpact>();
            pooler.itemsToPool = new List<ObjectPoolItem>
            {
                new ObjectPoolItem { objectToPool = BulletPrefab("Bullet", 80), amountToPool = 20, shouldExpand = true },
                new ObjectPoolItem { objectToPool = BulletPrefab("HumanBullet", 60), amountToPool = 10, shouldExpand = true },
                new ObjectPoolItem { objectToPool = impact, amountToPool = 20, shouldExpand = true },
            };
        }

        static GameObject BulletPrefab(string tag, float speed)
        {
            GameObject bullet = Build.Prefab(tag);
            bullet.tag = tag;
            bullet.AddComponent<Bullet>().Speed = speed;
            return bullet;
        }

        /// <summary>
        /// The city: the pools of humans and cars, a loop of ten human waypoints 12-36 ahead of the origin,
        /// and a road loop (x 20 to 50, z -20 to 100) whose cars drive toward -z along x = 20.
        /// </summary>
        static void CreateCity()
        {
            PoolManager pool = Build.Add<PoolManager>("PoolManager");
            Build.Set(pool, "_prefabsAIHuman", new[] { Human("Man"), Human("Woman") });
            GameObject humanWayPoint = Build.Prefab("DynamicAIWayPoint");
            Trigger(humanWayPoint, 1, "AIHumanWaypoint").AddComponent<DynamicAIWayPoint>();
            Build.Set(pool, "_prefabAIHumanWayPoint", humanWayPoint);
            Build.Set(pool, "_prefabsAICar", new[] { Car("Sedan"), Car("Taxi") });
            GameObject carWayPoint = Build.Prefab("DynamicCarAIWayPoint");
            Trigger(carWayPoint, 1, "AICarWayPoint").AddComponent<DynamicCarAIWayPoint>();
            Build.Set(pool, "_prefabCarAIWayPoint", carWayPoint);
            Build.Set(pool, "_prefabsAIPolice", new GameObject[0]);

            GameAIHandler ai = Build.Add<GameAIHandler>("GameAIHandler");
            Build.Set(ai, "_directions", new[] { new Vector3(1, 0, 1), new Vector3(-1, 0, 1), Vector3.right, Vector3.left, Vector3.back });

            AIHandler area = Build.Add<AIHandler>("HumanArea");
            float[,] walk = { { -8, 12 }, { 0, 12 }, { 8, 12 }, { 8, 20 }, { 8, 28 }, { 8, 36 }, { 0, 36 }, { -8, 36 }, { -8, 28 }, { -8, 20 } };
            for (int i = 0; i < walk.GetLength(0); i++)
            {
                Transform point = Point("WayPoint" + i, area.transform, new Vector3(walk[i, 0], 0, walk[i, 1]));
                Trigger(point.gameObject, 1, "AIHumanWaypoint");
                area.WayPoints.Add(point);
            }
            area.HumansCount = 10;
            ai.playerNearestAreaAI.Add(area);

            AICarsHandler road = Build.Add<AICarsHandler>("Road");
            float[,] drive = { { 20, 100 }, { 20, 40 }, { 20, -20 }, { 35, -20 }, { 50, -20 }, { 50, 40 }, { 50, 100 }, { 35, 100 } };
            for (int i = 0; i < drive.GetLength(0); i++)
            {
                Transform point = Point("CarWayPoint" + i, road.transform, new Vector3(drive[i, 0], 0, drive[i, 1]));
                road.WayPoints.Add(Trigger(point.gameObject, 1.5f, "AICarWayPoint").AddComponent<CarAIWayPoint>());
            }
            for (int i = 0; i < road.WayPoints.Count; i++)
            {
                road.WayPoints[i].NextWayPoints = new[] { road.WayPoints[(i + 1) % road.WayPoints.Count] };
            }
            road.CarsCount = 8;
            ai.playerNearestAreaAICars.Add(road);
        }

        /// <summary>
        /// A city human: a body on layer AIHuman and a ChangePath trigger just ahead of it.
        /// </summary>
        static GameObject Human(string name)
        {
            GameObject human = Build.Prefab(name);
            GameObject changePath = Point("ChangePath", human.transform, new Vector3(0, 0.9f, 1.2f)).gameObject;
            AudioSource voice = Build.Add<AudioSource>("Voice", human.transform);
            Trigger(changePath, 0.8f).AddComponent<ChangePath>();

            human.tag = "CityAI";
            human.layer = LayerMask.NameToLayer("AIHuman");
            SphereCollider body = human.AddComponent<SphereCollider>();
            body.center = new Vector3(0, 0.9f, 0);
            body.radius = 0.6f;
            human.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            Animator animator = human.AddComponent<Animator>();
            AIController controller = human.AddComponent<AIController>();
            controller.Animator = animator;
            controller.ChangePathObject = changePath;
            controller.moveSpeed = 4;
            Build.Set(controller, "audioSource", voice);
            Build.Set(controller, "ScreamingSounds", Build.Clips(name + "Scream", 2));
            return human;
        }

        /// <summary>
        /// A city car: kinematic until thrown or crushed, an obstacle trigger 4 ahead (it brakes there) and
        /// a path trigger that meets its waypoints.
        /// </summary>
        static GameObject Car(string name)
        {
            GameObject car = Build.Prefab(name);
            Transform t = car.transform;
            MeshRenderer mesh = Build.Add<MeshRenderer>("Mesh", t);
            MeshRenderer wreck = Build.Add<MeshRenderer>("WreckMesh", t);
            GameObject fire = Build.Add<ParticleSystem>("Fire", t).gameObject;
            Trigger(Point("ObstacleSensor", t, new Vector3(0, 1, 4)).gameObject, 2).AddComponent<CarObstacleHandler>();
            Trigger(Build.Object("PathSensor", t), 1).AddComponent<ParabolicPathHandler>();

            car.tag = "CarObject";
            SphereCollider body = car.AddComponent<SphereCollider>();
            body.center = new Vector3(0, 1, 0);
            body.radius = 1.5f;
            Rigidbody rigidbody = car.AddComponent<Rigidbody>();
            rigidbody.mass = 1000;
            rigidbody.isKinematic = true;
            AudioSource blastAudio = car.AddComponent<AudioSource>();
            blastAudio.clip = Build.Clip("CarBlast", 2);
            VehicleBlast blast = car.AddComponent<VehicleBlast>();
            blast.NewCarMesh = mesh;
            blast.OldCarMesh = wreck;
            blast.FireParticle = fire;
            blast.health = 20;
            Build.Set(blast, "audioSource", blastAudio);
            car.AddComponent<AICarController>().speed = 8;
            return car;
        }

        static Transform Point(string name, Transform parent, Vector3 localPosition)
        {
            Transform point = Build.Object(name, parent).transform;
            point.localPosition = localPosition;
            return point;
        }

        static GameObject Trigger(GameObject go, float radius, string layer = null)
        {
            SphereCollider trigger = go.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = radius;
            if (layer != null)
            {
                go.layer = LayerMask.NameToLayer(layer);
            }
            return go;
        }

        /// <summary>
        /// A solid sphere standing on the ground; with a tag, an enemy's kinematic body too (still until blasted).
        /// </summary>
        static void Solid(GameObject go, float radius, float height, string tag = null)
        {
            SphereCollider solid = go.AddComponent<SphereCollider>();
            solid.radius = radius;
            solid.center = new Vector3(0, height, 0);
            if (tag != null)
            {
                go.tag = tag;
                Rigidbody rigidbody = go.AddComponent<Rigidbody>();
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;
            }
        }
    }
}
