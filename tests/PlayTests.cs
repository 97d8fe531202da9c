/*
 * Tests level start, aiming, drawing, releasing and the arrow's flight by issuing touch and wait
 * commands and reading the camera, the bow, the arrow's rigidbody and the printed lines. Aim and
 * draw amounts are the driver's units; the expected angles, fields of view and speeds are worked
 * out from them in each test.
 */
using UnityEngine;
using Xunit;

/// <summary>Picking a level, aiming, drawing, releasing and the arrow's flight.</summary>
public class PlayTests
{
    [Fact]
    public void InstructionsShowForTheFirstThreeGamesAndAStartSetsUpTheGame()
    {
        // InstructionsShown=2 makes this the third start, so the instructions still appear; the
        // count is saved as 3 and the fourth start skips them.
        using (Village v = new Village("InstructionsShown=2"))
        {
            // Choosing a level only shows the instructions; the state stays at the main menu until
            // Ok is tapped.
            string menu = v.Do("tap VillageExtraHard");
            Assert.Contains("[Panel] Instructions", menu);
            Assert.Contains("[Crosshair] hidden", menu);
            Assert.Contains("[WindText] hidden", menu);
            Assert.Equal(GameManager.GameState.AtMainMenu, GameManager.State);
            string start = v.Do("tap Ok", "wait 1");
            Assert.Contains("[RoundTitle] Round 1", start);
            Assert.Contains("[WindText] WIND: ", start);
            Assert.Contains("[R4] 0", start);
            Assert.Contains("state: Playing", start);
            Assert.Contains("camera: FirstPersonCamera", start);
            Assert.True(Village.Find<Renderer>("Bow").enabled);
            // Extra Hard puts the player at Spawn3-1, where Village Archer uses Spawn1-1.
            Assert.Equal(GameObject.Find("Spawn3-1").transform.position, GameObject.Find("Player").transform.position);
            Assert.InRange(Village.Find<AudioSource>("SoundPlayer").volume, 0.15f, 0.25f);
            Assert.Contains("InstructionsShown=3", v.Prefs);

            v.Do("tap Pause", "tap PauseMainMenu");
            string fourth = v.Do("tap VillageArcher");
            Assert.DoesNotContain("Instructions", fourth);
            Assert.Contains("state: Playing", fourth);
        }
    }

    [Fact]
    public void TheFirstFingerAimsFinerWhileDrawingAndAResetFacesTheSpawnAgain()
    {
        using (Village v = Village.Playing())
        {
            Transform eye = GameObject.Find("FirstPersonCamera").transform;
            v.Do("aim 100 0", "wait 0.2");
            // 100 units of aim turn the view 10 degrees, 0.1 degree per unit, matching
            // touchSensitivityX.
            Assert.Equal(10, eye.rotation.eulerAngles.y, 3);
            v.Do("aim 0 50", "wait 0.2");
            // 50 units of vertical aim give a pitch of 355, that is, 5 degrees the other way round
            // the x axis.
            Assert.Equal(355, eye.rotation.eulerAngles.x, 3);
            v.Do("draw -200", "aim 100 0", "wait 0.2");
            // While drawing, the same 100 units add only 1 degree (10 to 11), a tenth of the
            // normal rate.
            Assert.Equal(11, eye.rotation.eulerAngles.y, 3);
            v.Do("release", "wait 5");
            // After the shot the view faces Spawn1-1 again.
            Assert.Equal(GameObject.Find("Spawn1-1").transform.rotation, eye.rotation);
        }
    }

    [Fact]
    public void TheSecondFingerDrawsTheArrowBackZoomsAndBendsTheBow()
    {
        using (Village v = Village.Playing())
        {
            // "draw -100" is half a full draw: the field of view is 50 against 60 at rest, the
            // arrow sits halfway between ArrowSpawn and ArrowDrawPoint, and the bow's clip stands
            // at half of 10/30 seconds.
            Assert.Contains("[Speaker] draw", v.Do("draw -100", "wait 0.1"));
            Assert.Equal(50, Village.Find<Camera>("FirstPersonCamera").fieldOfView, 3);
            Vector3 spawn = GameObject.Find("ArrowSpawn").transform.position;
            Vector3 back = GameObject.Find("ArrowDrawPoint").transform.position;
            Assert.Equal(0, Vector3.Distance((spawn + back) / 2, GameObject.Find("Arrow1").transform.position), 3);
            Assert.Equal(0.5f * 10 / 30, Village.Find<Animation>("Bow")["Take 001"].time, 3);
        }
    }

    [Fact]
    public void OverHalfDrawnFiresAndHalfOrLessCancels()
    {
        using (Village v = Village.Playing())
        {
            SmoothMouseLook look = Village.Find<SmoothMouseLook>("FirstPersonCamera");
            // Exactly half drawn cancels: no release sound, no FollowCamera, the field of view
            // back to 60 and aiming at its normal rate; "draw -102" is just over half and fires.
            string cancelled = v.Do("draw -100", "release");
            Assert.DoesNotContain("release", cancelled);
            Assert.DoesNotContain("FollowCamera", cancelled);
            Assert.Equal(60, Village.Find<Camera>("FirstPersonCamera").fieldOfView);
            Assert.Equal(0.1f, look.touchSensitivityX);

            string fired = v.Do("draw -102", "release");
            Assert.Contains("[Speaker] release", fired);
            Assert.Contains("[Crosshair] hidden", fired);
            Assert.Contains("camera: FollowCamera", fired);
            Assert.Equal(0.1f, look.touchSensitivityX);
        }
    }

    [Fact]
    public void TheArrowFliesAtTheBowsSpeedUnderGravityAndWindAndTheTriggerShowsTheTarget()
    {
        using (Village v = Village.Playing())
        {
            v.Do("draw -200", "release");
            Rigidbody arrow = Village.Find<Rigidbody>("Arrow1");
            Assert.Equal(80, arrow.velocity.magnitude, 3);
            float wind = ((WindManager)Object.FindObjectOfType(typeof(WindManager))).velocity.x;
            string flight = v.Do("wait 0.2");
            // After 0.2 seconds the sideways velocity is the wind times 0.2 and the downward one
            // is 9.81 times 0.2, about 1.96, while the arrow keeps pointing along its velocity.
            Assert.Equal(wind * 0.2f, arrow.velocity.x, 1);
            Assert.Equal(-9.81f * 0.2f, arrow.velocity.y, 1);
            Assert.Equal(0, Vector3.Distance(arrow.velocity.normalized, arrow.transform.rotation * Vector3.forward), 2);
            // The target camera is switched in between 0.2 and 0.4 seconds after release.
            Assert.DoesNotContain("TargetCamera", flight);
            Assert.Contains("camera: TargetCamera", v.Do("wait 0.2"));
        }
    }
}
