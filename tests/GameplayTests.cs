/*
 * Plays levels that StartLevel has opened, then moves units straight to chosen spots and reads
 * live components, Score and the printed mission rows. Ahead places a unit a given distance in
 * front of the dino on the ground. That distance decides whether a crash, an eat or a shot can
 * land: 4.5 is within reach, and 20 to 43 is where the camera's centre ray meets the ground. Alive
 * picks a unit that has not been killed yet, and Shoot taps and then waits for the bullets to
 * arrive. CarOnRoad and StandBefore set up a car that brakes within the dino's reach. The first
 * tests cover play itself, and the later ones pin scoring, replacement of the dead, upgrade gates
 * and bullet pool reuse.
 */
using System.Linq;
using DinosaurSim2019;
using DinosaurSim2019.AI;
using UnityEngine;
using Xunit;

namespace DinoSim.Tests
{
    /// <summary>
    /// Gameplay: moving, eating, throwing and crashing, shooting, enemies and city life, then their rules: score and kill counting, a car scoring once, upgrade gates, bullet pools.
    /// Dinos start at the origin facing +z; the camera's centre ray falls to the ground from 20 to 43 ahead.
    /// </summary>
    public class GameplayTests : GameTest
    {
        /// <summary>
        /// The dino spawned for the current level; several tests move it by setting its transform
        /// directly.
        /// </summary>
        static PlayerController Dino => GameManagerHandler.Instance.CurrentPlayer;
        static int Score => GlobalVaribales.Instance.Score;
        /// <summary>
        /// True while the close-up handy camera shows instead of the main follow camera, as it does
        /// while eating and throwing.
        /// </summary>
        static bool HandyView => GameManagerHandler.Instance.handyCam.cam.enabled && !CameraControlHandler.Instance.Cam.enabled;
        /// <summary>
        /// The current level's data, looked up by the prefab index that the level start stored.
        /// </summary>
        static LevelManagerHandler.LevelDetails Level => LevelManagerHandler.instance.LevelDetail[GlobalVaribales.Instance.LevelPrefabIndex];

        // An active enemy of that kind, not yet killed (soldiers untag as they die).
        static T Alive<T>() where T : Component =>
            Object.FindObjectsOfType<T>().First(u => typeof(T) != typeof(Army) || u.CompareTag("AIArmy"));

        // A unit set that far ahead of the dino: in reach at 4.5, in the camera's line from 20 to 43.
        static void Ahead(Component unit, float distance)
        {
            // TransformPoint follows the dino's facing, so the distance is measured along its
            // forward axis.
            Vector3 spot = Dino.transform.TransformPoint(new Vector3(0, 0, distance));
            // The height is forced to 0 so the unit stands on the ground even if the dino is
            // mid-jump.
            unit.transform.position = new Vector3(spot.x, 0, spot.z);
        }

        /// <summary>
        /// Invariant formatting keeps the dot in "wait 0.6" under any culture. The default 0.6 s
        /// lets a shot reach its target; for example, tank health goes from 100 to 80.
        /// </summary>
        string Shoot(int shots, float wait = 0.6f) =>
            Play(Enumerable.Repeat("tap Shoot", shots).Append(System.FormattableString.Invariant($"wait {wait}")).ToArray());

        // The nearest car coming down the x = 20 road, 5 or more before its corner.
        static AICarController CarOnRoad() => Object.FindObjectsOfType<AICarController>()
            .Where(c => c.CompareTag("CarObject") && c.moveDirection.z < -0.9f && c.transform.position.z > -15
                && Mathf.Abs(c.transform.position.x - 20) < 0.1f)
            .OrderBy(c => c.transform.position.z).First();

        // The dino on the road 6 before the car, which brakes for it within the dino's reach.
        static void StandBefore(AICarController car) => Dino.transform.position = car.transform.position + new Vector3(0, 0, -6);

        [Fact]
        public void LevelStartSpawnsSelectedDinoListsTargetsAndStartsTimer()
        {
            // Level 6 with dino 3; StartLevel stops on the mission page before StartMission.
            StartLevel(6, 3);

            string page = Screen();
            Assert.Equal("Dino3(Clone)", Dino.name);
            Assert.Equal(Level.PlayerPosition.position, Dino.transform.position);
            // Row numbers follow the target type order (humans, vehicles, soldiers, tanks, jeeps),
            // so the jeep goal is row 4; row 3 is not checked.
            foreach (string goal in new[] { "0: Kill 4 Humans", "1: Destroy 2 Vehicles", "2: Kill 2 Soliders", "4: Destroy 1 Jeep" })
            {
                Assert.Contains("MissionGoal" + goal, page);
            }
            // The timer and the Shoot control appear only once the mission starts.
            Assert.DoesNotContain("Timer", page);
            Assert.DoesNotContain("Shoot", page);

            Play("wait 2", "tap StartMission", "wait 1.5");

            // The 2 s before the tap are not counted: 120 s minus 1.5 s leaves 118.5, shown as
            // 1:58.
            Assert.Contains("Timer: 1:58", Screen());
            Assert.DoesNotContain("StartMission", Screen());
        }

        [Fact]
        public void DinoWalksTurnsRunsJumpsAndCameraFollows()
        {
            StartLevel(2);

            // The 900 drag turns the dino from +z to +x, so one second of walking moves it about 6
            // along x and none along z.
            Play("tap StartMission", "drag 900 0", "axis Vertical 1", "wait 1");
            Assert.Equal(6f, Dino.transform.position.x, 1f);
            Assert.Equal(0f, Dino.transform.position.z, 0.1f);

            // One frame with Shift held goes twice as far as a walking frame.
            float x = Dino.transform.position.x;
            // A "key" command holds Shift for a single frame, so run is the distance covered in
            // one running frame.
            Play("key LeftShift");
            float run = Dino.transform.position.x - x;
            Play("wait 0.02");
            // At 50 fps, "wait 0.02" is exactly one walking frame, which must cover half of run.
            Assert.Equal(run / 2, Dino.transform.position.x - x - run, 0.01f);

            // Forward input stops first so that only the jump moves the dino: it is above 1 after
            // 0.2 s and back at 0 once it lands.
            Play("axis Vertical 0", "key Space", "wait 0.2");
            Assert.True(Dino.transform.position.y > 1);
            Play("wait 2");
            Assert.Equal(0f, Dino.transform.position.y);
            // The dino now faces +x, so the follow camera should sit 20 behind it along -x and
            // 13.5 up.
            Vector3 behind = Dino.transform.position + new Vector3(-20, 13.5f, 0);
            Assert.True(Vector3.Distance(behind, CameraControlHandler.Instance.transform.position) < 0.5f);
        }

        [Fact]
        public void DinoEatsCityHumanThenSoldier()
        {
            // Walking forward from the origin on level 4 reaches a city human, and dino 2 starts
            // eating it.
            StartLevel(4, 2);

            Play("tap StartMission", "axis Vertical 1", "wait 1", "axis Vertical 0");
            Assert.True(Dino.DinoEating && HandyView);
            // Off the humans' walk, the human still in its mouth.
            Dino.transform.position = new Vector3(0, 0, -20);
            // The 3.6 s wait lets the meal finish: row 0 counts one human, the score is 100 and
            // the close-up ends.
            Play("wait 3.6");
            Assert.Contains("Mission0: 1/3", Screen());
            Assert.Equal(100, Score);
            Assert.False(HandyView);

            Army soldier = Alive<Army>();
            // At 4.5 the soldier is within reach, so dino 2 starts eating it on its own. Row 2
            // counts it and the score rises by 150 to 250.
            Ahead(soldier, 4.5f);
            Play("wait 0.5");
            Assert.True(Dino.DinoEating);
            Play("wait 4");
            Assert.Contains("Mission2: 1/1", Screen());
            Assert.Equal(250, Score);
        }

        [Fact]
        public void DinoCrushesJeepCrashesBuildingThrowsAndCrushesCars()
        {
            StartLevel(6, 3);
            Play("tap StartMission", "wait 1");

            // At 4.5 the jeep is within reach, so Crash destroys it; row 4 counts it and it scores
            // 200.
            Ahead(Alive<JeepVehicle>(), 4.5f);
            Play("wait 0.1", "tap Crash", "wait 1");
            Assert.Contains("Mission4: 1/1", Screen());
            Assert.Equal(200, Score);

            // B plays the building crash animation, which LastTrigger records.
            Play("key B");
            Assert.Equal("BuildingCrash", Dino.GetComponent<Animator>().LastTrigger);

            // B with a car in reach, no building, only plays the crash.
            StandBefore(CarOnRoad());
            // The throw switches to the close-up, which ends 1.5 s later, and counts the car in
            // row 1.
            Play("wait 0.1", "key B", "tap Throw", "wait 1");
            Assert.True(HandyView);
            Play("wait 1.5");
            Assert.False(HandyView);
            Assert.Contains("Mission1: 1/2", Screen());

            StandBefore(CarOnRoad());
            Play("wait 0.1", "tap Crash", "wait 1");
            Assert.Contains("Mission1: 2/2", Screen());
            // 200 for the jeep plus 50 each for the thrown car and the crushed one.
            Assert.Equal(300, Score);
        }

        [Fact]
        public void GunDinoShootsTankAndIsToldToUpgradeForHelicopter()
        {
            // Level 13 with dino 5, a shooting dino; the wait lets enemies spawn.
            StartLevel(13, 5);
            Play("wait 1");
            TankVehicle tank = Alive<TankVehicle>();
            Choper helicopter = Alive<Choper>();

            Ahead(tank, 36);
            // The bullet takes time to fly: health is still 100 straight after the tap and drops
            // by 20 once it lands.
            Play("tap Shoot");
            Assert.Equal(100, tank.health);
            Play("wait 0.6");
            Assert.Equal(80, tank.health);

            Ahead(helicopter, 15);
            Shoot(1, 0.3f);
            // Dino 5's shot deals no damage to the helicopter and the screen asks for an upgrade
            // instead.
            Assert.Contains("UpgradeText: Upgrade your dino to destroy this!", Screen());
            Assert.Equal(100, helicopter.health);
        }

        [Fact]
        public void EnemiesSpawnChaseShootAndKillDino()
        {
            StartLevel(8);
            Play("wait 1");
            TankVehicle tank = Alive<TankVehicle>();
            // Every soldier and the tank must start exactly on one of the level's spawn points.
            foreach (Component enemy in Object.FindObjectsOfType<Army>().Cast<Component>().Append(tank))
            {
                Assert.Contains(Level.EnemySpawnPoints, s => Vector3.Distance(s.position, enemy.transform.position) < 0.01f);
            }

            // The tank's first shot leaves while its turret still swings round; the second one hits.
            Play("tap StartMission", "wait 5");
            // After 5 s the tank has closed in and holds between 39.5 and 40 from the dino.
            Assert.InRange(Vector3.Distance(tank.transform.position, Dino.transform.position), 39.5f, 40f);
            Assert.True(Dino.Health <= 142);
            // The health bar's fill is health over 150, and a hit has taken at least 8.
            Assert.Equal(Dino.Health / 150, GameManagerHandler.Instance.HealthBar.fillAmount, 0.001f);

            // The next tank shot is the last one.
            Dino.Health = 1;
            // The 4.5 s wait covers the tank's next shot, which kills the dino and empties the
            // bar.
            Play("wait 4.5");
            Assert.True(Dino.isDead && GameManagerHandler.Instance.HealthBar.fillAmount == 0);
            // Triggers keeps every trigger fired, so Death is found even if another trigger
            // followed it.
            Assert.Contains("Death", Dino.GetComponent<Animator>().Triggers);
        }

        [Fact]
        public void CityHumansWalkAndDetourCarsDriveTurnAndBrake()
        {
            StartLevel(2);
            AIController[] humans = Object.FindObjectsOfType<AIController>();
            // A human whose target name starts with WayPoint is on the walking route. The car
            // taken is the one heading for CarWayPoint2 with the lowest z.
            AIController human = humans.First(h => h.targetTransform.name.StartsWith("WayPoint"));
            string target = human.targetTransform.name;
            AICarController car = Object.FindObjectsOfType<AICarController>()
                .Where(c => c.target.name == "CarWayPoint2").OrderBy(c => c.transform.position.z).First();

            bool detoured = false;
            float nearestToKiosk = float.MaxValue;
            Vector3 kiosk = GameObject.Find("Building").transform.position;
            // 16 half-second steps make 8 s. They record whether any human took a detour and how
            // close any human came to the kiosk, which must stay above 2.5.
            for (int i = 0; i < 16; i++)
            {
                Play("wait 0.5");
                detoured |= humans.Any(h => h.dynamicWaypoint);
                nearestToKiosk = Mathf.Min(nearestToKiosk, humans.Min(h => Vector3.Distance(h.transform.position, kiosk)));
            }
            // The tracked human has moved on to another waypoint.
            Assert.NotEqual(target, human.targetTransform.name);
            Assert.True(detoured);
            Assert.True(nearestToKiosk > 2.5f);
            // Round the corner at (20, -20) and along the bottom road.
            Assert.True(car.transform.position.x > 25);
            Assert.Equal(-20f, car.transform.position.z, 2f);

            AICarController braking = CarOnRoad();
            StandBefore(braking);
            // The spot where the car must stay while the dino stands in front of it.
            Vector3 stopped = braking.transform.position;
            // The kiosk in front of the car as well, then back: the dino still stops the car.
            Transform building = GameObject.Find("Building").transform;
            // The kiosk stands in front of the car for half a second and is then put back, so the
            // car meets both obstacles one after the other.
            building.position = stopped + new Vector3(3, 0, -3);
            Play("wait 0.5");
            building.position = kiosk;
            Play("wait 1");
            // Exact equality: the car has not moved at all.
            Assert.Equal(stopped, braking.transform.position);
            // With the dino gone, the car drives on more than 5 along -z within a second.
            Dino.transform.position = Vector3.zero;
            Play("wait 1");
            Assert.True(braking.transform.position.z < stopped.z - 5);
        }

        [Fact]
        public void EachEnemyKindScoresItsOwnPointsAndRow()
        {
            // Level 15 with dino 9, which can harm every kind of enemy shown here.
            StartLevel(15, 9);
            Play("wait 1");

            // Farthest first, so that no wreck stands in the next one's line; vehicles blast on the sixth hit.
            var kills = new (Component Unit, float Distance, int Shots, int Score)[]
            {
                (Alive<Army>(), 42, 5, 150), (Alive<TankVehicle>(), 36, 6, 400), (Alive<JeepVehicle>(), 30, 6, 600),
                (Alive<HoverHelicopter>(), 24, 6, 950),
            };
            foreach (var kill in kills)
            {
                Ahead(kill.Unit, kill.Distance);
                Shoot(kill.Shots);
                // A downed drone scores once.
                if (kill.Unit is HoverHelicopter)
                {
                    // The drone is put back in the line and shot three more times; the score must
                    // stay at 950.
                    Ahead(kill.Unit, kill.Distance);
                    Shoot(3);
                }
                Assert.Equal(kill.Score, Score);
            }

            string screen = Screen();
            // One kill in each of rows 2 to 5: soldiers and drones count towards 1, tanks and
            // jeeps towards 5.
            foreach (string row in new[] { "Mission2: 1/1", "Mission3: 1/5", "Mission4: 1/5", "Mission5: 1/1" })
            {
                Assert.Contains(row, screen);
            }
        }

        [Fact]
        public void KilledSoldiersAreReplacedUntilTheTargetCount()
        {
            // Level 7 with dino 4 starts with two soldiers.
            StartLevel(7, 4);
            Play("wait 1");
            Assert.Equal(2, Object.FindObjectsOfType<Army>().Length);

            Ahead(Alive<Army>(), 42);
            // 3.5 s is long enough for a replacement to arrive, so two living soldiers remain
            // after the first kill.
            Shoot(5, 3.5f);
            Assert.Equal(2, Object.FindObjectsOfType<Army>().Count(a => a.CompareTag("AIArmy")));
            Assert.Contains("Mission2: 1/3", Screen());

            Ahead(Alive<Army>(), 42);
            // The second kill waits only 1 s and the third waits 3.5 s. Once 3 of 3 are killed, no
            // living soldier remains and row 2 reads Completed.
            Shoot(5, 1);
            Ahead(Alive<Army>(), 42);
            Shoot(5, 3.5f);
            Assert.Empty(Object.FindObjectsOfType<Army>().Where(a => a.CompareTag("AIArmy")));
            Assert.Contains("Mission2: 3/3", Screen());
            Assert.Equal("Completed", MissionPanal.Instance.MissionTextOnPage[2].text);

            // The dead lie still until the pool takes them back.
            Play("tap StartMission", "wait 0.5");
            Army[] dead = Object.FindObjectsOfType<Army>();
            Assert.NotEmpty(dead);
            Assert.All(dead, a => Assert.Equal("Dead", a.GetComponent<Animator>().LastTrigger));
        }

        [Fact]
        public void BusyTimedLevelIsCompletedByKillingEnemiesAsTheyCome()
        {
            // Level 22 with dino 9. Humans and cars are counted through Kill by the level's own
            // counts, with no units involved.
            StartLevel(22, 9);
            Play("tap StartMission");
            Kill(Enumerable.Repeat(LevelManagerHandler.TargetTypes.Humans, Level.HumansCount).ToArray());
            Kill(Enumerable.Repeat(LevelManagerHandler.TargetTypes.Vehicles, Level.VehiclesCount).ToArray());
            void ShootAll<TUnit>(System.Func<TUnit, float> health, float distance) where TUnit : Component
            {
                // Filtering on health above 0 skips wrecks that are still standing.
                foreach (TUnit unit in Object.FindObjectsOfType<TUnit>().Where(u => health(u) > 0))
                {
                    Ahead(unit, distance);
                    Shoot(6);
                }
            }
            // Each kill is replaced until the level's count, also while the last wave's wrecks stand.
            for (int wave = 0; wave < 12 && !Screen().Contains("Title: Free Cash"); wave++)
            {
                Play("wait 4");
                // Health is refilled every wave so enemy fire cannot end the run.
                Dino.Health = 470;
                ShootAll<TankVehicle>(u => u.health, 36);
                ShootAll<JeepVehicle>(u => u.health, 30);
                ShootAll<Choper>(u => u.health, 15);
            }
            Assert.Contains("Title: Free Cash", Screen());
            // Each kill scored once: humans, cars, tanks, jeeps and helicopters.
            Assert.Equal(8 * 100 + 6 * 50 + 6 * 250 + 6 * 200 + 6 * 500, Score);
        }

        [Fact]
        public void CrushedCarScoresOnceWhenShotAgain()
        {
            // Level 3 with dino 4; crushing the car scores 50.
            StartLevel(3, 4);
            Play("tap StartMission");
            AICarController car = CarOnRoad();
            StandBefore(car);
            Play("wait 0.1", "tap Crash", "wait 1");
            Assert.Equal(50, Score);

            // Back off until the wreck is in the camera's line, then hit it twice: it would blast on the second.
            Dino.transform.position = car.transform.position + new Vector3(0, 0, -40);
            Play("wait 1.5");
            Shoot(2);
            Assert.Equal(50, Score);
            // The shots land, leaving an impact within 3 of the wreck, yet the score stays 50.
            Assert.Contains(Object.FindObjectsOfType<BulletImpact>(), i => Vector3.Distance(i.transform.position, car.transform.position) < 3);
        }

        [Theory]
        [InlineData(4, 1, "Soldier")]
        [InlineData(6, 2, "Jeep")]
        public void DinoWithoutUpgradeCannotTakeSoldierOrJeep(int level, int dino, string enemy)
        {
            // Dinos 1 and 2 have no upgrade. Crash grabs nothing, the unit stays active, and no
            // score is given.
            StartLevel(level, dino);
            Play("wait 1");
            Component unit = enemy == "Soldier" ? Alive<Army>() : Alive<JeepVehicle>();

            Ahead(unit, 4.5f);
            Play("wait 0.2", "tap Crash", "wait 1");

            Assert.Contains("UpgradeText: Upgrade your dino to destroy this!", Screen());
            Assert.Null(Dino._ObjectCrash.Object);
            Assert.True(unit.gameObject.activeSelf);
            Assert.Equal(0, Score);
        }

        [Fact]
        public void GunDinoHarmsJeepsButNotTanksOrDrones()
        {
            StartLevel(15, 4);
            Play("wait 1");
            TankVehicle tank = Alive<TankVehicle>();
            JeepVehicle jeep = Alive<JeepVehicle>();
            HoverHelicopter drone = Alive<HoverHelicopter>();

            // The tank at 36 is untouched and prompts an upgrade, while the jeep at 30 loses 20.
            Ahead(tank, 36);
            Shoot(1);
            Assert.Contains("UpgradeText", Screen());
            Ahead(jeep, 30);
            Shoot(1);
            Ahead(drone, 24);
            // The 1 s wait lets the upgrade text from the tank clear, so the text that follows
            // comes from the drone alone.
            Play("wait 1");
            Assert.DoesNotContain("UpgradeText", Screen());
            Shoot(1);
            Assert.Contains("UpgradeText", Screen());

            Assert.Equal(100, tank.health);
            Assert.Equal(80, jeep.health);
            Assert.Equal(100, drone.health);
        }

        [Fact]
        public void ShootersFireNothingWhileEveryBulletIsInFlight()
        {
            StartLevel(15, 9);
            Play("wait 1");
            // Turning off shouldExpand stops the pools from growing. The loop then takes every
            // pooled bullet until none is left, activating each one with its script disabled so it
            // stays taken.
            ObjectPooler.Instance.itemsToPool.ForEach(item => item.shouldExpand = false);
            foreach (string tag in new[] { "Bullet", "HumanBullet" })
            {
                for (GameObject bullet; (bullet = ObjectPooler.Instance.GetPooledObject(tag)) != null;)
                {
                    bullet.SetActive(true);
                    bullet.GetComponent<Bullet>().enabled = false;
                }
            }
            // The soldier and the jeep are close enough to fire, yet after 3 s the dino's health
            // is unchanged because no bullet is free.
            Ahead(Alive<Army>(), 15);
            Ahead(Alive<JeepVehicle>(), 20);
            float health = Dino.Health;
            Play("tap StartMission");
            Shoot(1, 3);
            Assert.Equal(health, Dino.Health);
        }

        [Fact]
        public void BulletsAndImpactsAreReusedAndResetBetweenShooters()
        {
            // Level 8 with dino 5, the tank placed 30 ahead.
            StartLevel(8, 5);
            Play("wait 1");
            TankVehicle tank = Alive<TankVehicle>();
            Ahead(tank, 30);

            Play("tap Shoot");
            // Exactly one bullet object exists, and Single confirms that the second shot reuses
            // it, along with the same impact.
            Bullet first = Object.FindObjectsOfType<Bullet>().Single();
            Play("wait 0.6");
            BulletImpact impact = Object.FindObjectsOfType<BulletImpact>().Single();
            Play("wait 1", "tap Shoot");
            Assert.Same(first, Object.FindObjectsOfType<Bullet>().Single());
            Play("wait 0.6");
            Assert.Same(impact, Object.FindObjectsOfType<BulletImpact>().Single());
            // Two hits of 20 each take the tank from 100 to 60.
            Assert.Equal(60, tank.health);

            // The tank's shots take the dino's spent bullet, which must hurt the dino now (the first one misses).
            foreach (Army soldier in Object.FindObjectsOfType<Army>())
            {
                // The soldiers are moved 200 away so only the tank fires.
                soldier.transform.position = new Vector3(200, 0, 0);
            }
            Play("tap StartMission", "wait 1");
            float health = Dino.Health;
            Play("wait 4");
            // Over 4 s exactly one tank hit lands, taking 8.
            Assert.Equal(health - 8, Dino.Health);
        }
    }
}
