/*
 * Lets the scene run 10 s with the player standing: stamina drops 0.4 per second to 96, and the
 * slider and the status line agree.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void SceneRunsWithStaminaFallingWhileThePlayerStands()
    {
        Step(10);

        Assert.InRange(scene.health.currentLife, 95.9f, 96.1f);
        Assert.Equal(scene.health.currentLife, Get<UnityEngine.UI.Slider>(scene.uiManager, "staminaBar").value);
        Assert.Equal("cash $1000  wanted 0  stamina 96.0", scene.Status());
    }
}
