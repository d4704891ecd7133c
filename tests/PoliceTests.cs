/*
 * Tests CrimeRate's wanted system. Cash gains raise crime, and crime raises the wanted level,
 * which spawns police cars from spawn points. The cars chase the player, let their officers out,
 * shoot at the player on foot or in the car, and are destroyed or replaced. Helpers read
 * CrimeRate's private policeCar and policeAi lists by reflection each time they are used, so the
 * tests always see the current cars and officers. Officers are expected to ride in the car with
 * the same index while they are inside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;

public class PoliceTests : SceneTest
{
    /// <summary>
    /// Each test starts 2.1 s into the scene, on top of the one frame the base constructor steps.
    /// </summary>
    public PoliceTests() { Step(2.1f); }

    CrimeRate C => scene.crimeRate;
    List<GameObject> Cars => Get<List<GameObject>>(C, "policeCar");
    EnemyController Officer(int i = 0) => Get<List<GameObject>>(C, "policeAi")[i].GetComponent<EnemyController>();
    Pedestrian P => Pedestrian.MAIN_PEDESTRIAN;
    int Money => ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;
    /// <summary>
    /// Crime in these tests rises only through cash gains. Cash(0) adds no crime but runs the
    /// wanted check again, which is used after changing minDistToSpawn.
    /// </summary>
    void Cash(int amount) => scene.uiManager.RecieveCash(amount);
    /// <summary>
    /// Steps one frame at a time until the condition holds or 1500 frames (30 s) pass. It never
    /// fails by itself, so a timeout shows up in the assertions that follow.
    /// </summary>
    void Until(Func<bool> done) { for (int i = 0; i < 1500 && !done(); i++) Step(); }

    int Pips()
    {
        int n = 0;
        // Counts the active children of crimeBar, which is the number of lit wanted pips.
        foreach (Transform pip in Get<Transform>(scene.uiManager, "crimeBar")) n += pip.gameObject.activeSelf ? 1 : 0;
        return n;
    }

    List<float> Alphas(CanvasGroup blood)
    {
        List<float> seen = new List<float>();
        // Records the blood screen's alpha before each of 45 frames, which covers 0.9 s.
        for (int i = 0; i < 45; i++, Step()) seen.Add(blood.alpha);
        return seen;
    }

    Vehicle Drive()
    {
        // Puts the player in the car by pointing both manager fields at the player car, and
        // returns its Vehicle so tests can read the hit count.
        MainManager.MAIN_MANAGER.mainCharacter = scene.playerCar;
        return MainManager.MAIN_MANAGER.lastRealVehicle = scene.playerCar.GetComponent<Vehicle>();
    }

    [Fact]
    public void WantedLevelNeedsMinCrimeAndArrestTargetThenSendsPoliceFromNearestFarSpawnPoint()
    {
        Cash(200); // 4 % of maxCrime, under minCrime
        // With the arrest target lowered to 1, the extra 50 brings the total to 250, which is 5 %,
        // and still no pip lights and no car spawns, so minCrime is what holds the level back.
        Set(C, "arresetTarget", 1f);
        Cash(50);
        Assert.Equal(0, Pips());
        Assert.Empty(Cars);

        Set(C, "minDistToSpawn", 1000f); // no spawn point far enough
        Cash(750); // 20 %: slot 1
        Assert.Empty(Cars);
        Set(C, "minDistToSpawn", 100f);
        // Now that the spawn point 150 units away qualifies, re-checking the same crime gives two
        // pips and two cars.
        Cash(0);
        Assert.Equal(2, Pips());
        // Both cars come from the same spawn point, with the second shifted 1 unit on x.
        Assert.Equal(new[] { new Vector3(0, 0, 150), new Vector3(1, 0, 150) }, Cars.ConvertAll(c => c.transform.position));
        Assert.Same(C, Cars[1].GetComponent<CarMotor>().crimeRate);
        Assert.Same(Cars[1].transform, Officer(1).transform.parent);
        Assert.Same(C, Officer(1).crimeRate);
        // The three per-officer lists grow with the cars, one entry for each.
        Assert.All(new[] { C.gotNear.Count, C.policeInsideCar.Count, C.aiDistance.Count }, n => Assert.Equal(2, n));

        GameObject first = Cars[0];
        Cash(3000); // 80 %: slot 4 adds only the shortfall
        Assert.Equal(5, Pips());
        Assert.Equal(4, Cars.Count);
        // The first car is the same object as before, so raising the level appends cars up to the
        // new count.
        Assert.Same(first, Cars[0]);
    }

    [Fact]
    public void PoliceCarChasesAFastPlayerCarAndLetsItsOfficerOutWhenThePlayerStops()
    {
        Rigidbody body = scene.playerCar.GetComponent<Rigidbody>();
        // The player car moves at 10 on x, so the police car keeps moving.
        body.velocity = new Vector3(10, 0, 0);
        Drive();
        Cash(250);
        GameObject car = Cars[0];
        CarMotor motor = car.GetComponent<CarMotor>();
        LensFlare flare = Get<LensFlareAnim>(motor, "leftLight").lensFlare;
        float low = 1, high = 0;
        // Over 500 frames (10 s) the left light's flare must swing from below 0.1 to above 0.9.
        for (int i = 0; i < 500; i++, Step())
        {
            low = Mathf.Min(low, flare.brightness);
            high = Mathf.Max(high, flare.brightness);
        }
        Assert.True(low < 0.1f && high > 0.9f);
        // After those 10 s the car is at (0,0,8) and still allowed to move.
        Assert.Equal(new Vector3(0, 0, 8), car.transform.position);
        Assert.True(motor.policeCarData.canMove);

        // One frame after the player car stops, the police car halts and its officer starts to get
        // out.
        body.velocity = Vector3.zero;
        Step();
        Assert.False(motor.policeCarData.canMove);
        EnemyController officer = Officer();
        // The officer is out once it has no parent. It then has its agent and collider on and has
        // eased past x = -1.
        Until(() => officer.transform.parent == null);
        Assert.True(officer.agent.enabled && officer.GetComponent<Collider>().enabled);
        Assert.True(officer.transform.position.x < -1); // eased toward its exit spot
        // The parked car's own agent is off and the obstacle on its first child is on.
        Assert.False(motor.agent.enabled);
        Assert.True(car.transform.GetChild(0).GetComponent<NavMeshObstacle>().enabled);
        Step(1);
        // A second later the car's second child is turned to a local yaw between 90 and 92
        // degrees.
        Assert.InRange(car.transform.GetChild(1).localEulerAngles.y, 90, 92);
    }

    [Fact]
    public void PoliceCarCoveringUnder30UnitsInAny5SecondsIsReplaced()
    {
        Cash(250);
        GameObject car = Cars[0];
        Step(6.1f); // 100 units in the first 5 s
        Assert.Same(car, Cars[0]);
        // At 5 units per second the car covers 25 units in the next 5 s, under the 30 unit limit,
        // so it is destroyed and a new car spawns 150 units out.
        car.GetComponent<NavMeshAgent>().speed = 5;
        Step(5);
        Assert.True(car == null);
        Assert.NotSame(car, Cars[0]);
        Assert.Equal(new Vector3(0, 0, 150), Cars[0].transform.position);
        // Replacing the car leaves the wanted level at one pip.
        Assert.Equal(1, Pips());
    }

    [Fact]
    public void DestroyCarTakesItsOfficerOffTheListsAndTheChaseRefillsIt()
    {
        // 1000 cash is 20 % of the crime scale, which brings two cars.
        Cash(1000);
        GameObject gone = Cars[0], kept = Cars[1];
        // Destroying car 0 moves the remaining officer to index 0 and leaves one aiDistance entry.
        C.DestroyCar(gone);
        Assert.Same(kept.transform, Officer(0).transform.parent);
        Assert.Single(C.aiDistance);
        // Within 1.1 s the destroyed car object is gone and the chase appends a new second car
        // after the kept one.
        Step(1.1f);
        Assert.True(gone == null);
        Assert.Equal(2, Cars.Count);
        Assert.Same(kept, Cars[0]);
    }

    [Fact]
    public void WindBlastWrecksAChasingCarAndPaysWhileAMagnetHeldCarStaysPut()
    {
        Cash(1000);
        GameObject blasted = Cars[0], held = Cars[1];
        Step(1.1f);
        // The held car is frozen by the magnet before each car takes one wind blast.
        held.GetComponent<CarMotor>().MagnetoEffect();
        Vector3 at = held.transform.position;
        int cash = Money;
        blasted.GetComponent<CarMotor>().AddWindPower();
        held.GetComponent<CarMotor>().AddWindPower();
        Step(2.1f);
        // Only the blasted car pays: the cash rises by exactly 400.
        Assert.Equal(cash + 400, Money);
        // The wreck hides the car's first child and gains a particle system, and two
        // DamagedPoliceCar clones exist in the scene at this point.
        Assert.False(blasted.transform.GetChild(0).gameObject.activeSelf);
        Assert.NotNull(blasted.GetComponentInChildren<ParticleSystem>());
        Assert.Equal(2, Array.FindAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "DamagedPoliceCar(Clone)").Length);
        // Two seconds later the wreck is gone, only the held car is on the list, and it sits where
        // the magnet held it.
        Step(2);
        Assert.True(blasted == null);
        Assert.Equal(new[] { held }, Cars);
        Assert.Equal(at, held.transform.position);
    }

    [Fact]
    public void OfficerChasesOnFootAndShootsThePlayerWithTheBloodScreenFollowingLife()
    {
        Cash(250);
        // The player is moved 40 units out once the first officer is marked inside its car.
        Until(() => C.policeInsideCar[0]);
        P.transform.position = new Vector3(0, 0, -40);
        EnemyController officer = Officer();
        // The first shot takes 2 life and is fired from just under 10 units away.
        Until(() => P.life < 100);
        float shot = Time.time;
        Assert.Equal(98, P.life);
        Assert.InRange(Vector3.Distance(officer.transform.position, P.transform.position), 9.9f, 10);
        CanvasGroup blood = scene.uiManager.BloodController.GetComponent<CanvasGroup>();
        // A hit at 98 life flashes the blood screen to alpha 0.5, and the screen is hidden again
        // within 0.9 s.
        Assert.Contains(0.5f, Alphas(blood));
        Assert.False(blood.gameObject.activeSelf);

        // A hit taken at 40 life flashes to 0.62 instead of 0.5, so the flash is stronger at lower
        // life.
        P.life = 40;
        Until(() => P.life < 40);
        Assert.InRange(Time.time - shot, 1, 2.05f); // every 1 or 2 fireRate
        Assert.Contains(Alphas(blood), a => Math.Abs(a - 0.62f) < 1e-4);

        // A hit taken at 1 life kills the player.
        P.life = 1;
        Until(() => P.life < 1);
        Assert.False(P.alive);
    }

    [Fact]
    public void OfficerShootsThePlayersCarMovingTheHealthBarOntoItAndDelayShootStopsHitsFor2Seconds()
    {
        Vehicle car = Drive();
        Cash(250);
        // A fire rate of 0.5 makes the hits on the car come quickly.
        Set(Officer(), "fireRate", 0.5f);
        Until(() => car.bulletHitCount > 0);
        Slider bar = Get<Slider>(scene.carHealth, "healthSlider");
        GameObject canvas = Get<GameObject>(scene.carHealth, "healthCanvas");
        // On the first car hit, the health bar moves onto the player car and its canvas shows,
        // while the pedestrian keeps full life.
        Assert.Equal(scene.playerCar.transform.position, scene.carHealth.transform.position);
        Assert.True(canvas.activeSelf);
        Assert.Equal(10, bar.value); // shows the hits before this one
        Assert.Equal(100, P.life);

        // After DelayShoot the officer goes on firing for 1.95 s, but the car's hit count stays at
        // 1.
        C.DelayShoot();
        AudioSource gun = Get<AudioSource>(Officer(), "gunFireAudioSource");
        int shots = gun.playedClips.Count;
        Step(1.95f);
        Assert.True(gun.playedClips.Count > shots);
        Assert.Equal(1, car.bulletHitCount);

        // With 10 earlier hits set, the next hit empties the bar, and the health bar is then
        // detached from the car and hidden.
        car.bulletHitCount = 10;
        Until(() => car.bulletHitCount > 10);
        Assert.Equal(0, bar.value);
        Assert.Null(scene.carHealth.transform.parent);
        Assert.False(canvas.activeSelf);
    }

    [Fact]
    public void OfficersKilledByAFastCarABatOrWindPayAndEachChaseEndsWhenAllItsPoliceDied()
    {
        EnemyController officer = OfficerOut();
        GameObject car = Cars[0];
        Rigidbody body = scene.playerCar.GetComponent<Rigidbody>();
        // An impact at speed 2 neither pays nor kills. At speed 3 the same impact kills the
        // officer and pays 500.
        body.velocity = new Vector3(2, 0, 0);
        int cash = Money;
        scene.playerCar.SendMessage("OnCollisionEnter", new Collision(officer.GetComponent<Collider>()));
        Assert.Equal(cash, Money);
        Assert.True(officer.alive);

        body.velocity = new Vector3(3, 0, 0);
        scene.playerCar.SendMessage("OnCollisionEnter", new Collision(officer.GetComponent<Collider>()));
        Assert.Equal(cash + 500, Money);
        Step(1.1f);
        // The dead officer is untagged, its animator is off and its first child's body is no
        // longer kinematic.
        Assert.Equal("Untagged", officer.tag);
        Assert.False(officer.GetComponent<Animator>().enabled);
        Assert.False(officer.transform.GetChild(0).GetComponent<Rigidbody>().isKinematic);
        // The chase keeps one pip until both the officer and the car are removed 0.5 s later, and
        // then the level drops to 0.
        Assert.Equal(1, Pips());
        Step(0.5f);
        Assert.True(officer == null && car == null);
        Assert.Empty(Cars);
        Assert.Equal(0, Pips());

        // A collider named BatLowPoly entering the officer's trigger also ends that chase.
        OfficerOut().SendMessage("OnTriggerEnter", new GameObject("BatLowPoly").AddComponent<Collider>());
        Step(1.6f);
        Assert.Equal(0, Pips());

        officer = OfficerOut();
        cash = Money;
        // Two wind blasts kill the officer, pay 500 and end the chase.
        officer.AddWindPower();
        officer.AddWindPower();
        Step(1.6f);
        Assert.Equal(cash + 500, Money);
        Assert.Equal(0, Pips());
        Assert.Empty(Cars);
    }

    /// <summary>
    /// Adds 250 crime, waits until the new officer has left its car, and returns that officer.
    /// </summary>
    EnemyController OfficerOut()
    {
        Cash(250);
        Until(() => Officer().transform.parent == null);
        return Officer();
    }

    [Fact]
    public void RammingThePlayersCarCountsAHitAtMostOnceASecondAndNeverDuringDelayShoot()
    {
        Cash(250);
        Step(1.1f);
        GameObject car = Cars[0];
        Collision hit = new Collision(scene.playerCar.GetComponent<Collider>());
        car.SendMessage("OnCollisionEnter", hit); // on foot: no car to damage
        Vehicle player = Drive();
        Step(1.1f);
        int cash = Money;
        scene.playerCar.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
        // The player car ramming the police car at speed 3, together with the police car ramming
        // back, gives 500 cash and one hit, and moves the health bar onto the player car.
        scene.playerCar.SendMessage("OnCollisionEnter", new Collision(car.GetComponent<Collider>()));
        car.SendMessage("OnCollisionEnter", hit);
        Assert.Equal(cash + 500, Money);
        Assert.Equal(1, player.bulletHitCount);
        Assert.Same(scene.playerCar.transform, scene.carHealth.transform.parent);

        // A ram 0.9 s after the counted one is ignored, and one at 1.1 s counts.
        Step(0.9f);
        car.SendMessage("OnCollisionEnter", hit);
        Assert.Equal(1, player.bulletHitCount);
        Step(0.2f);
        car.SendMessage("OnCollisionEnter", hit);
        Assert.Equal(2, player.bulletHitCount);

        // During DelayShoot a ram at 1.1 s is ignored, and one at 2.2 s counts again.
        C.DelayShoot();
        Step(1.1f);
        car.SendMessage("OnCollisionEnter", hit);
        Assert.Equal(2, player.bulletHitCount);
        Step(1.1f);
        car.SendMessage("OnCollisionEnter", hit);
        Assert.Equal(3, player.bulletHitCount);
    }

    [Fact]
    public void PauseAiHoldsPoliceAndPoliceLeftFarBehindAreReplacedUntilResetCrimeClearsAll()
    {
        Cash(250);
        GameObject car = Cars[0];
        Step(2);
        // PauseAi(false) holds the police: after 8 s the officer is still in its car.
        // PauseAi(true) lets the shooting start, and pausing again keeps life unchanged for 3 s.
        C.PauseAi(false);
        Step(8);
        Assert.NotNull(Officer().transform.parent);
        C.PauseAi(true);
        Until(() => P.life < 100);
        C.PauseAi(false);
        float life = P.life;
        Step(3);
        Assert.Equal(life, P.life);
        C.PauseAi(true);

        // With the player 400 units away, the police car is left far behind and is replaced by one
        // spawned at (60,0,0).
        P.transform.position = new Vector3(400, 0, 0);
        Until(() => car == null);
        Assert.Equal(new Vector3(60, 0, 0), Cars[0].transform.position);
        Assert.Equal(1, Pips());

        car = Cars[0];
        // Within a frame, ResetCrime destroys the car and clears the car list and the pips.
        C.ResetCrime();
        Step();
        Assert.True(car == null);
        Assert.Empty(Cars);
        Assert.Equal(0, Pips());

        // Even with no spawn point far enough, the gain still lights a pip, and ResetCrime sets
        // both the pips and currentCrime back to 0.
        Set(C, "minDistToSpawn", 1000f);
        Cash(250);
        Assert.Equal(1, Pips());
        C.ResetCrime();
        Assert.Equal(0, Pips());
        Assert.Equal(0f, Get<float>(C, "currentCrime"));
    }
}
