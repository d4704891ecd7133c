/*
 * Exercises the game's breakable props, buildings, crates, weapons and pedestrian sounds in a
 * scene that SceneTest prepares. Each test either calls Hit, which sends OnCollisionEnter to the
 * player car's scripts, or calls a game method directly. It then moves time on with Step and
 * checks what the scripts left: cash in ConfigSaver's parameters, clips recorded in
 * AudioSource.playedClips, UI Text strings, active flags, PlayerPrefs counts and clones found by
 * name. Four tests repeat a call at once to show that the repeat is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using ZENVOVIK;

public class BreakingTests : SceneTest
{
    private AudioSource Interaction => Get<AudioSource>(scene.pedestrianSound, "m_InteractionAudioSource");

    private int Cash => ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash;

    /// <summary>
    /// The collision names the target's own Collider, so the target must carry one. With none,
    /// Collision.collider is null, and a script that reads Collision.gameObject would fail on it.
    /// That is why the second building gets a Collider before it is hit.
    /// </summary>
    private void Hit(Component target)
    {
        scene.playerCar.SendMessage("OnCollisionEnter", new Collision(target.GetComponent<Collider>()));
    }

    /// <summary>
    /// Clones are recognised by name only. FindObjectsOfType skips objects that are not active in
    /// the hierarchy, so a deactivated copy is not counted.
    /// </summary>
    private static Transform[] Copies()
    {
        return Object.FindObjectsOfType<Transform>().Where(t => t.name == "DamagedCrate(Clone)").ToArray();
    }

    [Fact]
    public void CarHitOnRoadPropPlaysHitPaysAndRemovesItInStages()
    {
        scene.playerCar.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);

        Hit(scene.roadProp.transform.GetChild(0));
        Step();

        // One hit sound from the car, one from the prop.
        Assert.Equal(2, scene.uiAudio.playedClips.Count(c => c.name == "CarHit"));
        // A car hit pays 200 on top of 1000, the cash the next test also starts from.
        Assert.Equal(1200, Cash);
        Assert.Equal("Untagged", scene.roadProp.tag);
        Assert.NotNull(scene.roadProp.GetComponent<Rigidbody>());
        Step(3);
        // The prop goes in stages: its Rigidbody lasts about 3 s, then its physics parts are
        // removed while the object stays, and it is destroyed 3.1 s after that.
        Assert.Null(scene.roadProp.GetComponent<Rigidbody>());
        Assert.Null(scene.roadProp.GetComponent<Collider>());
        Assert.NotNull(scene.roadProp);
        Step(3.1f);
        // This uses == rather than Assert.Null, because a destroyed object is not a null
        // reference, but the engine's == counts it as null.
        Assert.True(scene.roadProp == null);
    }

    [Fact]
    public void RoadPropPaysTwentyOnlyForFreeCashGiversAndIgnoresHitsForOneSecond()
    {
        DestroyRoadProps prop = scene.roadProp;

        prop.triggerRoadProps(30, true, "Bullet");
        // This call falls within the one-second lockout and is ignored, so only 20 is paid and
        // only 30 damage is taken.
        prop.triggerRoadProps(30, true, "Bullet");
        Assert.Equal(1020, Cash);
        Step(1.1f);
        prop.triggerRoadProps(30, false, "Bullet");
        Assert.Equal(1020, Cash);
        Step(1.1f);
        // 100 - 30 - 30 - 39.9 truncated to 39 leaves 1: still standing.
        prop.triggerRoadProps(39.9f, false, "Bullet");
        Assert.Equal(1020, Cash);
        Step(1.1f);
        prop.triggerRoadProps(1, false, "Bullet");
        // The last point of health brings the prop down, which pays 200 even without the free-cash
        // flag.
        Assert.Equal(1220, Cash);
        Step(1.1f);
        // A prop that is already down pays nothing, even for a free-cash hit.
        prop.triggerRoadProps(100, true, "Bullet");
        Assert.Equal(1220, Cash);
    }

    [Fact]
    public void CarHitBringsBuildingDownShakingAndCountsItOnce()
    {
        Shake tower = scene.buildings[0];
        Quaternion rest = tower.transform.rotation;

        Hit(tower.transform.GetChild(0));
        // A second hit in the same frame must not count the building twice. With two buildings in
        // the scene, one down reads 50 %.
        Hit(tower.transform.GetChild(0));
        Step();

        Assert.False(tower.alive);
        Assert.NotEqual(rest, tower.transform.rotation);
        Assert.Equal("50 % CITY DESTROYED", Get<UnityEngine.UI.Text>(scene.uiManager, "m_CityDistructionPer").text);
        Step(3.2f);
        // The fallen tower has sunk to y = -20 (checked to 3 decimal places) and stopped shaking,
        // so it is back at its exact rest rotation.
        Assert.Equal(-20, tower.transform.position.y, 3);
        Assert.Equal(rest, tower.transform.rotation);

        Shake other = scene.buildings[1];
        other.gameObject.AddComponent<Collider>();
        Hit(other);
        // There is no Step here: the building falls within the collision call itself.
        Assert.False(other.alive);
        Assert.Equal("100 % CITY DESTROYED", Get<UnityEngine.UI.Text>(scene.uiManager, "m_CityDistructionPer").text);
    }

    [Fact]
    public void BlastObjLeavesItsDamagedCopyOncePerEnable()
    {
        scene.crate.DisableOnDamage();
        // Two calls in one frame still leave only one damaged copy; re-enabling the crate allows
        // another.
        scene.crate.DisableOnDamage();
        Step();

        Assert.False(scene.crate.gameObject.activeSelf);
        Assert.Single(Copies());
        Assert.Equal(scene.crate.transform.position, Copies()[0].position);

        scene.crate.gameObject.SetActive(true);
        scene.crate.DisableOnDamage();
        Step();
        Assert.False(scene.crate.gameObject.activeSelf);
        Assert.Equal(2, Copies().Length);
    }

    [Fact]
    public void ThrowGrenadeFiresWhileInStockElseFreesTheWeapon()
    {
        GenericWeapon grenade = Pedestrian.MAIN_PEDESTRIAN.CurrentWeapon;
        UnityEngine.UI.Text count = Get<UnityEngine.UI.Text>(scene.uiManager, "m_WeaponCount");
        PlayerPrefs.SetInt("grenade", 1);

        scene.pedestrianAnimator.PerformAction((int)ActionType.ThrowGrenade);
        Assert.Equal(0, PlayerPrefs.GetInt("grenade"));
        Assert.Equal("0", count.text);

        // The marker text shows whether the next throw, with no grenades left, writes the count.
        count.text = "x";
        grenade.inUse = true;
        scene.pedestrianAnimator.PerformAction((int)ActionType.ThrowGrenade);
        Assert.False(grenade.inUse);
        Assert.Equal(0, PlayerPrefs.GetInt("grenade"));
        Assert.Equal("x", count.text);
    }

    [Fact]
    public void PlantedTimerBombExplodesOnItsTimerDamagingWhatIsInRange()
    {
        GenericControllable far = new GameObject("Far").AddComponent<GenericControllable>();
        far.transform.position = new Vector3(20, 0, 0);
        Transform chest = scene.timerBomb.transform.parent;

        // Readying the bomb shows it and turns the chest to 30 degrees, but it does not explode
        // before it is planted, even after 4 s.
        scene.pedestrianAnimator.EnableObject((int)ActionType.PlantTimerBomb);
        scene.pedestrianAnimator.UpdateInteraction(InteractionType.PlantTimerBomb);
        Assert.True(scene.timerBomb.gameObject.activeSelf);
        Assert.Equal(30, chest.eulerAngles.y, 3);
        Step(4);
        Assert.True(scene.crate.gameObject.activeSelf);

        scene.pedestrianAnimator.PerformAction((int)ActionType.PlantTimerBomb);
        // The timer runs out between 2.9 and 3.1 s after planting. The crate in range is destroyed
        // and leaves one copy, while the object 20 units away is untouched.
        Step(2.9f);
        Assert.True(scene.crate.gameObject.activeSelf);
        Step(0.2f);
        Assert.False(scene.timerBomb.gameObject.activeSelf);
        Assert.False(scene.crate.gameObject.activeSelf);
        Assert.Single(Copies());
        Assert.True(far.gameObject.activeSelf);
    }

    [Fact]
    public void PlayAudioPlaysTheAskedKindOnlyWhenSilentAndUpdateAudioWaitsBetweenMinAndMax()
    {
        PedestrianSound sound = scene.pedestrianSound;

        sound.PlayAudio(ZENVOVIK.AudioType.Abuse);
        // The abuse clip is still playing, so this request plays nothing, as Single proves.
        sound.PlayAudio(ZENVOVIK.AudioType.StealingCar);
        Assert.Contains(Interaction.playedClips.Single(), Get<AudioClip[]>(sound, "m_AbusePedestrian"));
        Step(1);
        sound.PlayAudio(ZENVOVIK.AudioType.StealingCar);
        Assert.Contains(Interaction.playedClips.Last(), Get<AudioClip[]>(sound, "m_StealingCar"));
        Step(1);

        Interaction.playedClips.Clear();
        List<float> times = new List<float>();
        for (int i = 0; i < 1000; i++)
        {
            sound.UpdateAudio(ZENVOVIK.AudioType.PlayerNearBy);
            // A longer clip list means UpdateAudio played a clip this frame; the time is read
            // before Step moves it on.
            if (Interaction.playedClips.Count > times.Count)
            {
                times.Add(Time.time);
            }
            Step();
        }
        Assert.InRange(times.Count, 4, 7);
        // Each gap is the 1 s clip plus a silent wait of 2 to 4 s.
        for (int i = 1; i < times.Count; i++)
        {
            Assert.InRange(times[i] - times[i - 1], 2.95f, 5.05f);
        }
    }

    [Fact]
    public void FootStepsFollowSpeedOnlyWhileMovingAndGroundedNeverRepeatingAClip()
    {
        AudioSource feet = Get<AudioSource>(scene.pedestrianSound, "m_FootStepAudioSource");
        int Steps(float speed, bool grounded, float seconds)
        {
            int before = feet.playedClips.Count;
            for (int i = 0; i < seconds / Frame; i++)
            {
                scene.pedestrianSound.UpdateFootSounds(speed, grounded);
                Step();
            }
            return feet.playedClips.Count - before;
        }

        // Movement comes from the player's Rigidbody, not from the speed argument. At rest, no
        // steps play, and none play in the air either.
        Assert.Equal(0, Steps(4, true, 1));
        scene.player.GetComponent<Rigidbody>().velocity = Vector3.forward;
        Assert.Equal(0, Steps(4, false, 1));
        Assert.Equal(4, Steps(1, true, 4));
        // At speed 4 the cycle grows 0.08 a frame; a run step needs 0.5 of it, so one every 7 frames.
        Assert.Equal(28, Steps(4, true, 4));
        for (int i = 1; i < feet.playedClips.Count; i++)
        {
            // NotSame compares references, so no clip plays twice in a row.
            Assert.NotSame(feet.playedClips[i - 1], feet.playedClips[i]);
        }
    }
}
