using System.IO;
using System.Linq;
using Xunit;

// The tests share the game's static state: the hooks, the sound list and the registered pages.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScavThudReforged.Tests;

// The plug-in started once for all tests, as the loader and the game do it, with no saved settings.
public static class Game
{
    public static readonly ScavThudReforged Plugin = new();

    // A static constructor, so that any of Game's members starts the plug-in first.
    static Game()
    {
        if (Directory.Exists("ModConfigs"))
        {
            Directory.Delete("ModConfigs", true);
        }
        Plugin.OnEnable();
        new RainWorld().OnModsInit();
    }

    // The plug-in's page opened with the settings given, as the menu opens it.
    public static ThudMenu Open(bool point, bool shock, int thudType)
    {
        var page = (ThudMenu)MachineConnector.GetRegisteredOI("scavthud");
        page.PointerConf.Value = point;
        page.ShockConf.Value = shock;
        page.ThudType.Value = thudType;
        page.Initialize();
        page.Update();
        return page;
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
