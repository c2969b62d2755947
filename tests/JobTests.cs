/*
 * Tests the options page and the scavenger hooks through the single page and hooks that Game sets
 * up and every test shares. Each test calls Game.Open first, which writes the pointing toggle, the
 * startle toggle and the thud type onto the registered page and reopens it, so earlier clicks
 * don't carry over. The page tests click at fixed points and read which pictures and labels are
 * shown, in page order. The scavenger tests build a room walled on its left side, run a pointing
 * or a startle, and read back what the room recorded: sounds only at thud type 0, and a blast with
 * its debris at type 1.
 */
using System.Linq;
using Menu.Remix.MixedUI;
using UnityEngine;
using Xunit;

namespace ScavThudReforged.Tests;

public class OptionsPageTests
{
    /// <summary>
    /// Fails the test when no button lies at the point. Update must come after the click so that
    /// the shown and hidden states match the new values before Shown reads them.
    /// </summary>
    static void Click(ThudMenu page, float x, float y)
    {
        Assert.True(page.Tabs[0].Click(new Vector2(x, y)));
        page.Update();
    }

    // Pictures: point off, point on, shock off, shock on. Labels: the title, the thanks, then the
    // Thud descriptions and the Explode ones.
    static bool[] Shown<T>(ThudMenu page) where T : UIelement =>
        page.Tabs[0].items.OfType<T>().Select(item => !item.Hidden).ToArray();

    /// <summary>
    /// At thud type 0: the title, the thanks and the two Thud lines are shown, and the two Explode
    /// lines are hidden.
    /// </summary>
    static readonly bool[] ThudDescriptions = { true, true, true, true, false, false };

    [Fact]
    public void PageOpensWithLoadedPicturesTheOffPicturesAndTheThudDescriptions()
    {
        var page = Game.Open(false, false, 0);

        // 128 by 64 is read from each PNG's header by the stub's LoadImage, so every picture was
        // loaded from its file.
        Assert.All(page.Tabs[0].items.OfType<OpImage>(), image => Assert.Equal((128, 64), (image.texture.width, image.texture.height)));
        Assert.Equal(new[] { true, false, true, false }, Shown<OpImage>(page));
        Assert.Equal(ThudDescriptions, Shown<OpLabel>(page));
    }

    [Fact]
    public void EachToggleSwapsItsPicturesAndSettingAndASecondClickTurnsItBack()
    {
        var page = Game.Open(false, false, 0);

        // (400, 430) is the pointing toggle and (100, 430) the startle toggle; each click hides
        // one picture of its pair and shows the other.
        Click(page, 400, 430);
        Assert.Equal(new[] { false, true, true, false }, Shown<OpImage>(page));
        Click(page, 100, 430);
        Assert.Equal(new[] { false, true, false, true }, Shown<OpImage>(page));
        Assert.True(page.PointerConf.Value && page.ShockConf.Value);

        Click(page, 400, 430);
        Click(page, 100, 430);
        Assert.Equal(new[] { true, false, true, false }, Shown<OpImage>(page));
        Assert.False(page.PointerConf.Value || page.ShockConf.Value);
    }

    [Fact]
    public void TheChoicePlaysItsSoundAndShowsItsDescriptions()
    {
        var page = Game.Open(false, false, 0);

        // (150, 320) picks Explode, thud type 1, and plays the bomb sound. (450, 320) picks Thud,
        // type 0, and plays the mod's own sound.
        Click(page, 150, 320);
        Assert.Equal(1, page.ThudType.Value);
        Assert.Same(SoundID.Bomb_Explode, UIfocusable.soundPlayed);
        Assert.Equal(new[] { true, true, false, false, true, true }, Shown<OpLabel>(page));

        Click(page, 450, 320);
        Assert.Equal(0, page.ThudType.Value);
        Assert.Same(SoundExtend.scavThudding, UIfocusable.soundPlayed);
        Assert.Equal(ThudDescriptions, Shown<OpLabel>(page));
    }

    [Fact]
    public void WhatThePageSavedIsLoadedWhenItIsRegisteredAtTheNextStart()
    {
        var page = Game.Open(false, false, 0);
        Click(page, 400, 430);
        Click(page, 150, 320);
        var next = new ThudMenu();
        try
        {
            // Registering a fresh page loads what the clicks above saved: pointing on, startle
            // off, type 1. The finally block puts the shared page back so that later calls to
            // Game.Open find it again.
            MachineConnector.SetRegisteredOI("scavthud", next);

            Assert.Equal((true, false, 1), (next.PointerConf.Value, next.ShockConf.Value, next.ThudType.Value));
        }
        finally
        {
            MachineConnector.SetRegisteredOI("scavthud", page);
        }
    }
}

public class ScavengerTests
{
    /// <summary>
    /// x 30 lies in tile column 1 (30 / 20 = 1.5, floored), just right of the wall in column 0,
    /// which spans x 0 to 20.
    /// </summary>
    static readonly Vector2 At = new(30, 400);

    // Open but for a wall in the leftmost column of tiles, next to At.
    static Room NewRoom()
    {
        var solid = new bool[50, 40];
        for (int j = 0; j < 40; j++)
        {
            solid[0, j] = true;
        }
        return new Room(solid);
    }

    static Scavenger Point()
    {
        var scavenger = new Scavenger(NewRoom(), new Vector2(500, 400));
        // The scavenger stands at (500, 400) and points at At, so anything found at At was made at
        // the point and not at the scavenger.
        new Scavenger.PointingAnimation(scavenger, null, At, null);
        return scavenger;
    }

    static Scavenger Startle(Vector2 lastPos)
    {
        var scavenger = new Scavenger(NewRoom(), At);
        // Set after construction, because the Creature constructor makes lastPos equal to pos.
        scavenger.firstChunk.lastPos = lastPos;
        new ScavengerGraphics(scavenger).ShockReaction(1f);
        return scavenger;
    }

    [Fact]
    public void PointingThudsAtThePointAndNothingElse()
    {
        Game.Open(true, false, 0);

        var room = Point().room;

        Assert.Equal(new[] { (SoundExtend.scavThudding, At) }, room.sounds);
        Assert.Empty(room.objects);
        Assert.Null(room.noise);
    }

    [Fact]
    public void PointingBlastsThePointWithTheScavengerAsKiller()
    {
        Game.Open(true, false, 1);

        var scavenger = Point();

        var room = scavenger.room;
        var explosion = Assert.Single(room.objects.OfType<Explosion>());
        Assert.Equal((At, null, scavenger), (explosion.pos, explosion.source, explosion.killer));
        // Six fragments, 75 sparks and 25 puffs of smoke for one blast.
        Assert.Equal((6, 75, 25), (room.objects.OfType<ScavengerBomb.BombFragment>().Count(),
            room.objects.OfType<Spark>().Count(), room.objects.OfType<Explosion.FlashingSmoke>().Count()));
        Assert.Equal(new[] { (SoundExtend.scavThudding, At) }, room.sounds);
        Assert.Equal((At, 9000f, null), (room.noise.pos, room.noise.strength, room.noise.source));
        Assert.False(scavenger.destroyed);
    }

    [Fact]
    public void AStartleThudsAtTheMainBodyChunk()
    {
        Game.Open(false, true, 0);

        var scavenger = Startle(At);

        Assert.Equal(new[] { (SoundExtend.scavThudding, scavenger.mainBodyChunk.pos) }, scavenger.room.sounds);
    }

    [Fact]
    public void AStartleBlastsTheScavengerBetweenItsPositionsAndDestroysIt()
    {
        Game.Open(false, true, 1);

        // pos is (30, 400) and lastPos is (130, 400). The blast at x 65 lies 35 of the 100 units
        // from pos toward lastPos.
        var scavenger = Startle(At + new Vector2(100, 0));

        var explosion = Assert.Single(scavenger.room.objects.OfType<Explosion>());
        Assert.Equal(65f, explosion.pos.x, 3);
        Assert.Equal(400f, explosion.pos.y, 3);
        // Unlike a pointing blast, where the source is null and the scavenger survives, the
        // startled scavenger is both source and killer and is destroyed.
        Assert.Equal((scavenger, scavenger), (explosion.source, explosion.killer));
        Assert.True(scavenger.destroyed);
    }

    [Fact]
    public void WithBothTogglesOffNothingHappens()
    {
        Game.Open(false, false, 1);

        // Even at thud type 1, with both toggles off neither room receives a sound or an object.
        foreach (var room in new[] { Point().room, Startle(At).room })
        {
            Assert.Empty(room.objects);
            Assert.Empty(room.sounds);
        }
    }

    [Fact]
    public void NextToAWallEverySparkFliesToTheOpenSide()
    {
        Game.Open(true, true, 1);

        foreach (var room in new[] { Point().room, Startle(At).room })
        {
            foreach (var spark in room.objects.OfType<Spark>())
            {
                var direction = spark.pos - At;
                float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
                // Scales each spark's direction to one tile, 20 units, from At; that spot must be
                // open. A spark flying left from x 30 would reach x 10, in the solid column 0.
                Assert.False(room.GetTile(At + direction * (20f / length)).Solid);
            }
        }
    }
}
