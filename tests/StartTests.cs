using System.IO;
using System.Linq;
using Xunit;

// The tests share the game's static state: the hooks, the sound list and the registered pages.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScavThudReforged.Tests;

/// <summary>
/// The plug-in started once for all tests, as the loader and the game do it, with no settings
/// saved before.
/// </summary>
public static class Game
{
    public static readonly ScavThudReforged Plugin = Start();

    static ScavThudReforged Start()
    {
        if (Directory.Exists("ModConfigs"))
        {
            Directory.Delete("ModConfigs", true);
        }
        var plugin = new ScavThudReforged();
        plugin.OnEnable();
        new RainWorld().OnModsInit();
        return plugin;
    }
}

public class StartTests
{
    [Fact]
    public void ModInitRegistersThePageAndTheSound()
    {
        Assert.NotNull(Game.Plugin);

        Assert.IsType<ThudMenu>(MachineConnector.GetRegisteredOI("scavthud"));
        Assert.Contains("scavThudding", SoundID.names);
    }

    [Fact]
    public void DisableTakesTheSoundOutOfTheGameOnce()
    {
        var plugin = Game.Plugin;
        try
        {
            plugin.OnDisable();
            Assert.DoesNotContain("scavThudding", SoundID.names);
            var names = SoundID.names.ToList();

            plugin.OnDisable();

            Assert.Equal(names, SoundID.names);
        }
        finally
        {
            // The other tests play the sound.
            SoundExtend.RegisterValues();
        }
    }
}
