// Stand-in for the game's Remix options menu: pages, their settings, the items on a page, and the
// registry that keeps each mod's page and saves its settings to ModConfigs/<id>.txt under the
// current folder, one key=value a line. The host's part, opening a page and clicking on it, is
// played by example/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Menu.Remix;
using Menu.Remix.MixedUI;
using UnityEngine;

/// <summary>
/// Settings flow by key. Bind adds each setting to its holder's list, and SetRegisteredOI fills the
/// first setting with a matching key from each saved line, clamping it to its range. SaveConfig
/// writes the list of every registered page back out, and Click raises the first button on a tab
/// whose rectangle, edges included, holds the point.
/// </summary>
public enum FLabelAlignment
{
    Center,
    Left
}

public static class MachineConnector
{
    internal static readonly Dictionary<string, OptionInterface> pages = new();

    // The settings saved for the id, if any, are loaded into the page.
    public static void SetRegisteredOI(string id, OptionInterface page)
    {
        pages[id] = page;
        var file = ConfigConnector.FileOf(id);
        if (!File.Exists(file))
        {
            return;
        }
        foreach (var line in File.ReadAllLines(file))
        {
            var keyAndValue = line.Split(new[] { '=' }, 2);
            page.config.values.FirstOrDefault(c => c.key == keyAndValue[0])?.Load(keyAndValue[1]);
        }
    }

    public static OptionInterface GetRegisteredOI(string id) => pages[id];
}

namespace Menu.Remix
{
    public static class ConfigConnector
    {
        internal static string FileOf(string id) => Path.Combine("ModConfigs", id + ".txt");

        public static void SaveConfig(bool silent)
        {
            Directory.CreateDirectory("ModConfigs");
            foreach (var page in MachineConnector.pages)
            {
                File.WriteAllLines(FileOf(page.Key), page.Value.config.values.Select(c => c.key + "=" + c.Text));
            }
        }
    }
}

namespace Menu.Remix.MixedUI
{
    public class OptionInterface
    {
        public readonly ConfigHolder config = new();
        public OpTab[] Tabs;

        public virtual void Initialize()
        {
        }

        public virtual void Update()
        {
        }
    }

    public class ConfigHolder
    {
        internal readonly List<ConfigValue> values = new();

        public Configurable<T> Bind<T>(string key, T defaultValue, ConfigAcceptableRange<T> range = null)
            where T : IComparable
        {
            var configurable = new Configurable<T>(key, defaultValue, range);
            values.Add(configurable);
            return configurable;
        }
    }

    public abstract class ConfigValue
    {
        public string key;

        internal abstract string Text { get; }

        internal abstract void Load(string text);
    }

    public class Configurable<T> : ConfigValue where T : IComparable
    {
        public T Value;
        readonly ConfigAcceptableRange<T> range;

        public Configurable(string key, T value, ConfigAcceptableRange<T> range)
        {
            this.key = key;
            Value = value;
            this.range = range;
        }

        internal override string Text => Convert.ToString(Value, CultureInfo.InvariantCulture);

        // A loaded value outside the range is brought to its nearest end.
        internal override void Load(string text)
        {
            var loaded = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            Value = range == null ? loaded : range.Clamp(loaded);
        }
    }

    public class ConfigAcceptableRange<T> where T : IComparable
    {
        readonly T min;
        readonly T max;

        public ConfigAcceptableRange(T min, T max)
        {
            this.min = min;
            this.max = max;
        }

        internal T Clamp(T value) => value.CompareTo(min) < 0 ? min : value.CompareTo(max) > 0 ? max : value;
    }

    public class OpTab
    {
        public readonly List<UIelement> items = new();

        public OpTab(OptionInterface owner)
        {
        }

        public void AddItems(params UIelement[] elements) => items.AddRange(elements);

        // The host's click: the button whose rectangle holds the point raises OnClick. False when
        // there is none.
        public bool Click(Vector2 point)
        {
            var button = items.OfType<OpSimpleButton>().FirstOrDefault(b => point.x >= b.pos.x
                && point.x <= b.pos.x + b.size.x && point.y >= b.pos.y && point.y <= b.pos.y + b.size.y);
            button?.Click();
            return button != null;
        }
    }

    public class UIelement
    {
        public Vector2 pos;
        public bool Hidden;

        public UIelement(Vector2 pos)
        {
            this.pos = pos;
        }

        public void Show() => Hidden = false;

        public void Hide() => Hidden = true;
    }

    public class UIfocusable : UIelement
    {
        // The last sound a page played, kept until the host takes it.
        public static SoundID soundPlayed;

        public UIfocusable(Vector2 pos) : base(pos)
        {
        }

        public void PlaySound(SoundID sound) => soundPlayed = sound;
    }

    public class OpSimpleButton : UIfocusable
    {
        public Vector2 size;
        public string text;

        public event Action<UIfocusable> OnClick;

        public OpSimpleButton(Vector2 pos, Vector2 size, string text) : base(pos)
        {
            this.size = size;
            this.text = text;
        }

        internal void Click() => OnClick?.Invoke(this);
    }

    public class OpImage : UIelement
    {
        public Texture2D texture;

        public OpImage(Vector2 pos, Texture2D texture) : base(pos)
        {
            this.texture = texture;
        }
    }

    public class OpLabel : UIelement
    {
        public string text;

        /// <summary>
        /// Size, alignment and bigText are ignored in this stub, unlike the game's OpLabel, which
        /// lays out its text by them.
        /// </summary>
        public OpLabel(Vector2 pos, Vector2 size, string text, FLabelAlignment alignment = FLabelAlignment.Center,
            bool bigText = false) : base(pos)
        {
            this.text = text;
        }
    }
}
