// One short test a job of shared/JOBS.md, then the rules the jobs rest on, all driven through examples/Play.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    static PlayerController pc => Play.pc;

    /// <summary>
    /// Matches the exact name among current scene objects only, so templates and destroyed objects
    /// never count.
    /// </summary>
    static GameObject[] Named(string name) => SceneManager.objects.Where(g => g.name == name).ToArray();

    static GameObject[] Obstacles() => SceneManager.objects.Where(g => g.GetComponent<DestroyObstacle>() != null).ToArray();

    // Seed 6 lays a track with every kind of obstacle and tile part.
    static void Run()
    {
        // Play's state is static and shared, so each test reseeds and rebuilds the game scene for
        // a repeatable track.
        UnityEngine.Random.InitState(6);
        Play.Open(1);
    }

    // Puts g where the player's next physics step lands, and runs that step.
    static void Touch(string name)
    {
        // Takes the first match in the order made, and throws if there is none; at the start the
        // player is at x -90 with speed 10, so the object goes to x -80.
        Named(name)[0].transform.position = pc.transform.position + new Vector3(pc.speed, 0, 0);
        Play.Do("wait");
    }

    [Fact]
    public void PlayFromTheMenu()
    {
        Play.Open(0);
        Image image = Play.playImg;
        Play.Do("hover Play");
        Assert.Equal("imgOver", image.sprite.name);
        Play.Do("leave Play");
        Assert.Equal("imgNorm", image.sprite.name);
        AudioSource music = Play.music;
        // The click loads scene 1 within the same frame, so pc is set when Do returns.
        Play.Do("click Play");
        Assert.True(music.isPlaying);
        Assert.Equal("imgClick", image.sprite.name);
        Assert.NotNull(pc);
    }

    [Fact]
    public void QuitFromTheMenuEndsTheProgram()
    {
        // The click quits, so Run stops before "wait", which stays unread in the reader.
        var input = new StringReader("hover Quit\nclick Quit\nwait\n");
        Play.Run(input);
        Assert.Equal("imgOver", Play.quitImg.sprite.name);
        Assert.Equal("wait", input.ReadLine());
    }

    [Fact]
    public void StartARun()
    {
        Run();
        Assert.Equal(1, Time.timeScale);
        Assert.False(pc.deadScreen.activeSelf || pc.pauseMenu.activeSelf);
        Assert.Equal(new Vector3(-90, 63.33f, 0), pc.transform.position);
        // Seven tiles spaced 200 apart from x 0, the first under the player's start.
        Assert.Equal(new float[] { 0, 200, 400, 600, 800, 1000, 1200 }, Named("Tile").Select(t => t.transform.position.x));
        Assert.Equal(12, Obstacles().Length);
        Assert.All(Obstacles(), o => Assert.Contains(o.transform.position.z, pc.lineArr.Select(l => l.transform.position.z)));
    }

    [Fact]
    public void RunForwardWithTheCameraFollowing()
    {
        Run();
        Vector3 offset = Play.cam.transform.position - pc.transform.position;
        // Each frame's physics step moves the player by its speed, 10 at the start, so three
        // frames take x from -90 to -60.
        Play.Do("wait 3");
        Assert.Equal(-60, pc.transform.position.x, 3);
        Assert.Equal(pc.transform.position + offset, Play.cam.transform.position);
    }

    [Fact]
    public void LanesChangeOneAPressAndStopAtTheEdges()
    {
        Run();
        // From lane 0, three a presses give 9.65, 19.3 and 19.3 again at the edge; five d presses
        // then step down to -19.3 and stay there.
        float[] lanes = { 9.65f, 19.3f, 19.3f, 9.65f, 0, -9.65f, -19.3f, -19.3f };
        foreach (var (key, z) in "aaaddddd".Zip(lanes))
        {
            Play.Do(key.ToString());
            Assert.Equal(z, pc.transform.position.z, 3);
        }
        Assert.True(pc.animChar.GetBool("JumpLft") && pc.animChar.GetBool("JumpRt") && !pc.animChar.GetBool("Run"));
    }

    [Fact]
    public void TilesReachedScoreAndSpawnAndPassedOnesGo()
    {
        Run();
        Play.Do("wait");
        Assert.Equal("10", pc.scoreText.text);
        // After 20 frames the tile at x 0 is gone, two tiles have spawned at 1400 and 1600, and
        // the obstacles number 16.
        Play.Do("wait 19");
        Assert.Equal("20", pc.scoreText.text);
        Assert.Equal(new float[] { 200, 400, 600, 800, 1000, 1200, 1400, 1600 }, Named("Tile").Select(t => t.transform.position.x));
        Assert.Equal(16, Obstacles().Length);
    }

    [Fact]
    public void Tile3IsAlwaysFollowedByTile4()
    {
        string[] parts = { "wires", "broken", "exposed", "turnL", "turnR" };
        int turns = 0;
        for (int seed = 0; seed < 20; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Play.Open(1);
            string previous = "none";
            foreach (GameObject part in SceneManager.objects.Where(g => parts.Contains(g.name)).OrderBy(g => g.transform.position.x))
            {
                // Walking the parts in x order, a turnR appears exactly where the previous part
                // was a turnL; turns > 5 makes sure the seeds actually produce that case.
                Assert.Equal(previous == "turnL", part.name == "turnR");
                previous = part.name;
                turns += part.name == "turnR" ? 1 : 0;
            }
        }
        Assert.True(turns > 5);
    }

    [Fact]
    public void BranchesAndBrokenOrTurningTrackKill()
    {
        foreach (string hazard in new[] { "Branch", "broken", "turnL", "turnR" })
        {
            Run();
            Touch(hazard);
            Assert.True(pc.dead && pc.deathClip.isPlaying && pc.deadScreen.activeSelf, hazard);
            Assert.Equal(0, Time.timeScale);
            float x = pc.transform.position.x;
            // With the clip stopped by hand, a replay of the death sound in the next frame shows
            // up, and at timeScale 0 the player must not move.
            pc.deathClip.Stop(); // as when the clip ends
            Play.Do("wait");
            Assert.Equal(x, pc.transform.position.x);
            Assert.False(pc.deathClip.isPlaying, "death sound restarted");
        }
    }

    [Fact]
    public void BoostsSpeedUpToTheCapAndFillTheEye()
    {
        Run();
        // Sends SpawnObstacles straight to the player until at least ten boosts exist, so every
        // touch below has a boost to find.
        while (Named("SpeedBoost").Length < 10)
            pc.gameObject.SendMessage("SpawnObstacles");
        Touch("exposed");
        Assert.Equal("eye0", pc.eyePU.sprite.name);
        for (int boosts = 2; boosts <= 10; boosts++)
        {
            Touch("SpeedBoost");
            Assert.Equal(boosts < 5 ? "eye0" : boosts < 10 ? "eye50" : "eye100", pc.eyePU.sprite.name);
        }
        Touch("SpeedBoost");
        Assert.Single(Named("SpeedBoost"));
        // With the cap of 10 set in Play, speed ends at 10 × 1.05^10 ≈ 16.29 and the animator
        // speed at about 1.629.
        Assert.Equal(10 * Math.Pow(1.05, 10), pc.speed, 3);
        Assert.Equal(Math.Pow(1.05, 10), pc.animChar.speed, 3);
    }

    [Fact]
    public void ATouchRemovesAllButTilesSparksAndWires()
    {
        Run();
        int shoes = Named("Shoes").Length, wires = Named("wires").Length;
        Touch("Shoes");
        Touch("wires");
        Assert.Equal(new[] { shoes - 1, wires, 1 }, new[] { Named("Shoes").Length, Named("wires").Length, Named("sparks").Length });
        // The first tile still at x 0 shows that the touches removed no tile.
        Assert.Equal(0, Named("Tile")[0].transform.position.x);
        Assert.False(pc.dead);
    }

    [Fact]
    public void SparksPlayOnlyOnWires()
    {
        Run();
        ParticleSystem sparks = pc.GetComponent<lightningTouch>().particleSys;
        Assert.True(sparks.isPaused);
        Touch("wires");
        Assert.True(sparks.isPlaying);
        Play.Do("wait");
        // A frame later the player has moved on by its speed, so the overlap ends and the sparks
        // stop rather than pause.
        Assert.False(sparks.isPlaying || sparks.isPaused);
    }

    [Fact]
    public void ObstaclesBehindTheCameraAreCleared()
    {
        Run();
        GameObject[] obstacles = Obstacles();
        // 50 behind the camera in x; Intersect keeps the order made, so only this first obstacle
        // must be gone after one frame.
        obstacles[0].transform.position = Play.cam.transform.position - new Vector3(50, 0, 0);
        Play.Do("wait");
        Assert.Equal(obstacles.Skip(1), Obstacles().Intersect(obstacles));
    }

    [Fact]
    public void PauseAndResume()
    {
        Run();
        Play.Do("p");
        Assert.True(pc.paused && pc.pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Play.Do("p");
        Assert.False(pc.paused);
        Assert.Equal(1, Time.timeScale);

        // The pause menu stays open for the hover and leave checks on its two buttons.
        Play.Do("p");
        foreach (string button in new[] { "Resume", "Return" })
        {
            Image image = Named(button)[0].GetComponent<Image>();
            Play.Do("hover " + button);
            Assert.Equal("img_Over", image.sprite.name);
            Play.Do("leave " + button);
            Assert.Equal("img_Norm", image.sprite.name);
        }
        Play.Do("click Resume");
        Assert.False(pc.paused || pc.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Play.Do("p");
        // Return loads the menu scene, which clears pc, and timeScale is back at 1.
        Play.Do("click Return");
        Assert.Null(pc);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData("r")]
    [InlineData("click Restart")]
    public void RestartOnlyAfterDeath(string restart)
    {
        Run();
        PlayerController first = pc;
        // The first attempt, while alive, must change nothing; after touching a branch the same
        // command builds a fresh scene with a new player.
        Play.Do(restart);
        Assert.Same(first, pc);
        Touch("Branch");
        Play.Do(restart);
        Assert.NotSame(first, pc);
        Assert.False(pc.dead || pc.deadScreen.activeSelf);
        Assert.Equal("0", pc.scoreText.text);
        Assert.Equal(1, Time.timeScale);
    }
}
