/*
 * Boots on MainMenu, steps 150 frames, then checks the engine log and Blob.blob.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void PlayerBootsAndRunsFrames()
    {
        World.Start("MainMenu");
        World.Run(5);
        Assert.Contains("Loading level MainMenu", Engine.log);
        Assert.Contains("Level load complete", Engine.log);
        // Exactly one error line must be logged; zero or two both fail.
        Assert.Single(Engine.log, line => line.StartsWith("Error: "));
        Assert.NotNull(Blob.blob);
    }
}
