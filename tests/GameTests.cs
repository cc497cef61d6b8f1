/*
 * Drives the game through Program.Load and Program.Line just as the console loop does, then checks
 * the printed screens and the objects in the scene. Because objects, input, time and the quit flag
 * are all static, each test first calls Shop to rebuild a fresh round. Some tests jump the clock
 * by setting Time directly, and the one that changes deltaTime puts it back before asserting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
    static string Shop () {
        Application.quit = false;
        Program.Load ("Title");
        // A non-empty line sets anyKeyDown on its first frame, and the empty line that follows
        // runs one frame in whatever scene that loaded.
        Program.Line ("x");
        return Program.Line ("");
    }

    static Transform Player => GameObject.FindGameObjectWithTag ("Player").transform;
    static GameObject Shopper => GameObject.all.First (g => g.name == "NPC");

    [Fact]
    public void AKeyOnTheTitleStartsTheRound () => Assert.Contains ("3:00", Shop ());

    [Fact]
    public void WallsShareOneColourThatChangesOnReload () {
        Color Walls () => Assert.Single (GameObject.all.Where (g => g.name == "Wall").Select (g => g.GetComponent<Renderer> ().material.color).Distinct ());
        Shop ();
        var first = Walls ();
        Shop ();
        Assert.NotEqual (first, Walls ());
    }

    [Fact]
    public void HundredShoppersAtFreeSpots () {
        Shop ();
        // Skip(1) leaves out the first object named NPC, which is the one Load itself creates.
        var spawned = GameObject.all.Where (g => g.name == "NPC").Skip (1);
        Assert.Equal (100, spawned.Count ());
        Assert.All (spawned.Select (g => g.transform), t => {
            Assert.InRange (t.position.x, -75, 75);
            Assert.InRange (t.position.z, -75, 75);
            // Single means the probe touches only the shopper's own box, so no wall or other
            // shopper shares its spot.
            Assert.Single (Physics.OverlapBox (t.position with { y = 4 }, t.half));
        });
    }

    [Fact]
    public void ClockCountsDownPadded () {
        Shop ();
        // 180 minus 115 leaves 65 seconds, which must print as 1:05.
        Time.timeSinceLevelLoad = 115;
        Assert.Contains ("1:05\nWaves: 0", Program.Line (""));
    }

    [Fact]
    public void RoundEndsWithTheScoreThenEnterOrEscape () {
        Shop ();
        Time.timeSinceLevelLoad = 180;
        Assert.StartsWith ("YOU SAID HI TO:\n0\nENTER", Program.Line (""));
        Assert.Contains ("RGB", Program.Line ("10 w e"));
        Program.Line ("enter");
        Assert.StartsWith ("3:00", Program.Line (""));
        Time.timeSinceLevelLoad = 180;
        Program.Line ("esc");
        Assert.True (Application.quit);
    }

    [Fact]
    public void WWalksForwardAndDTurnsRight () {
        Shop ();
        // 1/32 of a second per frame makes 64 frames exactly 2 seconds, so reaching z 15 means 7.5
        // units a second with no float rounding. The default is restored before the asserts.
        Time.deltaTime = 0.03125f;
        Program.Line ("64 w");
        Program.Line ("10 d");
        Time.deltaTime = 0.02f;
        Assert.Equal (15, Player.position.z);
        Assert.True (Player.forward.x > 0.7f);
    }

    [Fact]
    public void AWholeWaveCountsANearShopperOnce () {
        Shop ();
        // The NPC 5 units ahead shows yellow, and after e a greeting is playing.
        Assert.Contains ("yellow\nSaying: ", Program.Line ("10 e"));
        Assert.Contains ("Waves: 1\nAhead: NPC, 5.", Program.Line ("10 q"));
        Program.Line ("10 e");
        Assert.Contains ("Waves: 1", Program.Line ("100 q"));
        Shop ();
        // Backing away for 21 frames leaves the shopper too far for the same wave to count.
        Program.Line ("21 s");
        Program.Line ("10 e");
        Assert.Contains ("Waves: 0", Program.Line ("10 q"));
    }

    [Fact]
    public void ShoppersAreWarmAndHopOnceGreeted () {
        Shop ();
        Assert.All (GameObject.all.Where (g => g.name == "NPC"), g => {
            var c = g.GetComponent<Renderer> ().material.color;
            Assert.InRange (g.transform.localScale.x, 1, 3);
            Assert.Equal ((1, true, true), (c.r, c.g is >= 0.25f and <= 0.75f, c.b is >= 0.25f and <= 0.75f));
        });
        // Half the height is the resting centre height on a floor whose top is at 0; the 100 idle
        // frames let the shopper settle.
        float rest = Shopper.transform.localScale.y / 2;
        Program.Line ("100");
        Assert.Equal (rest, Shopper.transform.position.y, 3);
        Program.Line ("10 e");
        Program.Line ("10 q");
        Program.Line ("100");
        Assert.True (Shopper.transform.position.y > rest + 1);
    }
}
