/*
 * Checks what startup shows: the main menu, the theme, the scene camera and the saved sound
 * setting.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMenuFliesTheSceneCameraAndRestoresTheSavedSound()
    {
        using (Village v = new Village("GameSound=0"))
        {
            Assert.Contains("[Panel] Main Menu", v.Printed);
            Assert.Contains("[Speaker] theme", v.Printed);
            Assert.Contains("camera: SceneCamera", v.Printed);
            Assert.Contains("[Sound] Sound: Off", v.Printed);
            Assert.Contains("[PauseSound] Sound: Off", v.Printed);
            Assert.Equal(0, Village.Find<AudioSource>("SoundPlayer").volume);
            Vector3 before = GameObject.Find("SceneCamera").transform.position;
            // The scene camera moves more than a unit in one second at the menu.
            v.Do("wait 1");
            Assert.True(Vector3.Distance(before, GameObject.Find("SceneCamera").transform.position) > 1);
        }
    }
}
