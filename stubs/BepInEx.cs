// Stand-in for the BepInEx loader: the plug-in attribute and base class the mod uses. The loader's
// part, creating the plug-in and calling OnEnable and OnDisable, is played by example/.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID;
        public string Name;
        public string Version;

        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
            Version = version;
        }
    }

    public class BaseUnityPlugin
    {
        protected LogSource Logger { get; } = new();
    }

    public class LogSource
    {
        public void LogError(object data) => Console.Error.WriteLine(data);
    }
}
