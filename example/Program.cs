// Plays the host's part, which can't run here: the loader starts the plug-in, the game runs its mod
// init and opens the plug-in's options page, then each line read is a click on the page or a
// scavenger that points or is startled. At the end of input the loader disables the plug-in.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BepInEx;
using Menu.Remix.MixedUI;
using UnityEngine;

// Float parsing and the printed Vector2 values then use a dot as the decimal point on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

var plugin = new ScavThudReforged.ScavThudReforged();
var info = plugin.GetType().GetCustomAttribute<BepInPlugin>();
Console.WriteLine($"plug-in {info.GUID}: {info.Name} {info.Version}");
// OnModsInit runs only the hooks added to the chain so far, so the plug-in must be enabled before
// mod init for its hook to run.
plugin.OnEnable();
new RainWorld().OnModsInit();
// Only mod init registers the page under this key. The page must be initialized before Update sets
// which items are shown.
var page = MachineConnector.GetRegisteredOI("scavthud");
page.Initialize();
page.Update();
PrintPage();

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A command is exactly a word and two numbers, such as "click 400 430" or "point 30 400".
    if (words.Length != 3 || !float.TryParse(words[1], out float x) || !float.TryParse(words[2], out float y))
    {
        Console.WriteLine($"unknown command: {line}");
        continue;
    }
    var at = new Vector2(x, y);
    switch (words[0])
    {
        case "click":
            // Click gives false when no button lies at the point; the page is then neither updated
            // nor printed again.
            if (!page.Tabs[0].Click(at))
            {
                Console.WriteLine($"no button at {at}");
                break;
            }
            page.Update();
            PrintPage();
            break;
        case "point":
            // A fresh room for each command, so the printout holds only what this pointing
            // produced. The scavenger stands at (500, 400) and points at the typed point.
            var pointing = new Scavenger(NewRoom(), new Vector2(500, 400));
            new Scavenger.PointingAnimation(pointing, null, at, null);
            PrintRoom(pointing.room);
            break;
        case "startle":
            // The startled scavenger stands at the typed point, with lastPos equal to pos.
            var scavenger = new Scavenger(NewRoom(), at);
            new ScavengerGraphics(scavenger).ShockReaction(1f);
            PrintRoom(scavenger.room);
            Console.WriteLine(scavenger.destroyed ? "the scavenger was destroyed" : "the scavenger is still there");
            break;
        default:
            Console.WriteLine($"unknown command: {line}");
            break;
    }
}
plugin.OnDisable();

void PrintPage()
{
    foreach (var item in page.Tabs[0].items)
    {
        string what = item switch
        {
            OpLabel label => $"\"{label.text.Replace("\n", "\\n")}\"",
            OpSimpleButton button => $"\"{button.text}\"",
            OpImage image => $"{image.texture.width}x{image.texture.height}",
            _ => ""
        };
        Console.WriteLine($"{item.GetType().Name} at {item.pos} {what} {(item.Hidden ? "hidden" : "shown")}");
    }
    // Cleared once printed, so the next printout reports only a sound played after it.
    if (UIfocusable.soundPlayed != null)
    {
        Console.WriteLine($"the page played {UIfocusable.soundPlayed}");
        UIfocusable.soundPlayed = null;
    }
}

// 50 by 40 tiles, solid along the edges.
Room NewRoom()
{
    // With 20-unit tiles the room spans x 0 to 1000 and y 0 to 800; columns 0 and 49 and rows 0
    // and 39 form the walls.
    var solid = new bool[50, 40];
    for (int i = 0; i < 50; i++)
    {
        for (int j = 0; j < 40; j++)
        {
            solid[i, j] = i == 0 || j == 0 || i == 49 || j == 39;
        }
    }
    return new Room(solid);
}

void PrintRoom(Room room)
{
    Console.WriteLine($"the room received {room.sounds.Count} sounds and {room.objects.Count} objects");
    foreach (var (sound, pos) in room.sounds)
    {
        Console.WriteLine($"sound {sound} at {pos}");
    }
    // One line per object type, such as "75 Spark".
    foreach (var kind in room.objects.GroupBy(o => o.GetType().Name))
    {
        Console.WriteLine($"{kind.Count()} {kind.Key}");
    }
    if (room.noise != null)
    {
        Console.WriteLine($"noise at {room.noise.pos}, strength {room.noise.strength}");
    }
    // Null unless something asked the room to shake the screen.
    if (room.screenMovement != null)
    {
        Console.WriteLine($"screen shake {room.screenMovement.Value.shake}");
    }
}
