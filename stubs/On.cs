// Stand-in for the game's hook events (the On. namespace). Each += wraps the chain so far, which
// the new hook gets as its orig; the chain starts with the game's own plain body. Hooks are not
// taken out again: the mod never does.
using System;
using UnityEngine;

namespace On
{
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);

        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);

        // The game's own mod init has nothing to do here.
        internal static orig_OnModsInit chain = self => { };

        public static event hook_OnModsInit OnModsInit
        {
            add
            {
                var orig = chain;
                chain = self => value(orig, self);
            }
            remove => throw new NotSupportedException();
        }
    }

    public static class ScavengerGraphics
    {
        public delegate void orig_ShockReaction(global::ScavengerGraphics self, float intensity);

        public delegate void hook_ShockReaction(orig_ShockReaction orig, global::ScavengerGraphics self, float intensity);

        // The game's own reaction only moves the scavenger's sprites, which are not drawn here.
        internal static orig_ShockReaction chain = (self, intensity) => { };

        public static event hook_ShockReaction ShockReaction
        {
            add
            {
                var orig = chain;
                chain = (self, intensity) => value(orig, self, intensity);
            }
            remove => throw new NotSupportedException();
        }
    }

    public static class Scavenger
    {
        public static class PointingAnimation
        {
            public delegate void orig_ctor(global::Scavenger.PointingAnimation self, global::Scavenger scavenger,
                Tracker.CreatureRepresentation creatureRep, Vector2 point, global::Scavenger.ScavengerAnimation.ID id);

            public delegate void hook_ctor(orig_ctor orig, global::Scavenger.PointingAnimation self,
                global::Scavenger scavenger, Tracker.CreatureRepresentation creatureRep, Vector2 point,
                global::Scavenger.ScavengerAnimation.ID id);

            internal static orig_ctor chain = (self, scavenger, creatureRep, point, id) => self.scavenger = scavenger;

            public static event hook_ctor ctor
            {
                add
                {
                    var orig = chain;
                    chain = (self, scavenger, creatureRep, point, id) => value(orig, self, scavenger, creatureRep, point, id);
                }
                remove => throw new NotSupportedException();
            }
        }
    }
}
