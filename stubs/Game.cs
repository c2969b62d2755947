// Stand-in for the game's own classes that the mod, the example and the tests call. A room keeps
// what it is given (objects, sounds, noise, screen shake) so that it can be read back; nothing is
// drawn, heard or simulated.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RainWorld
{
    public void OnModsInit() => On.RainWorld.chain(this);
}

public class SoundID
{
    // The game's list of sounds, by name.
    public static readonly List<string> names = new();

    public static readonly SoundID Bomb_Explode = new("Bomb_Explode", true);

    public readonly string value;

    public SoundID(string value, bool register)
    {
        this.value = value;
        if (register)
        {
            names.Add(value);
        }
    }

    public void Unregister() => names.Remove(value);

    public override string ToString() => value;
}

public class Room
{
    public readonly List<object> objects = new();
    public readonly List<(SoundID sound, Vector2 pos)> sounds = new();
    public Noise.InGameNoise noise;
    public (Vector2 pos, Vector2 bump, float shake)? screenMovement;

    // solid[x, y] tells whether the tile in column x, row y is solid; a tile is 20 units square.
    readonly bool[,] solid;

    public Room(bool[,] solid)
    {
        this.solid = solid;
    }

    public void AddObject(object obj) => objects.Add(obj);

    public void PlaySound(SoundID sound, Vector2 pos) => sounds.Add((sound, pos));

    public void PlaySound(SoundID sound, BodyChunk chunk) => PlaySound(sound, chunk.pos);

    public void InGameNoise(Noise.InGameNoise noise) => this.noise = noise;

    public void ScreenMovement(Vector2 pos, Vector2 bump, float shake) => screenMovement = (pos, bump, shake);

    public Tile GetTile(Vector2 pos)
    {
        int x = (int)Math.Floor(pos.x / 20f);
        int y = (int)Math.Floor(pos.y / 20f);
        // Beyond the map is rock, as around any room.
        bool inside = x >= 0 && y >= 0 && x < solid.GetLength(0) && y < solid.GetLength(1);
        return new Tile { Solid = !inside || solid[x, y] };
    }

    public class Tile
    {
        public bool Solid;
    }
}

public class BodyChunk
{
    public Vector2 pos;
    public Vector2 lastPos;
}

public class Creature
{
    public Room room;
    public BodyChunk firstChunk;
    public bool destroyed;

    public Creature(Room room, Vector2 pos)
    {
        this.room = room;
        firstChunk = new BodyChunk { pos = pos, lastPos = pos };
    }

    public void Destroy() => destroyed = true;
}

public class Scavenger : Creature
{
    public BodyChunk mainBodyChunk;

    public Scavenger(Room room, Vector2 pos) : base(room, pos)
    {
        mainBodyChunk = firstChunk;
    }

    public class ScavengerAnimation
    {
        public class ID
        {
        }
    }

    public class PointingAnimation
    {
        public Scavenger scavenger;

        public PointingAnimation(Scavenger scavenger, Tracker.CreatureRepresentation creatureRep, Vector2 point,
            ScavengerAnimation.ID id) => On.Scavenger.PointingAnimation.chain(this, scavenger, creatureRep, point, id);
    }
}

public class ScavengerGraphics
{
    public Scavenger scavenger;

    public ScavengerGraphics(Scavenger scavenger)
    {
        this.scavenger = scavenger;
    }

    public void ShockReaction(float intensity) => On.ScavengerGraphics.chain(this, intensity);
}

public class Tracker
{
    public class CreatureRepresentation
    {
    }
}

// What a room keeps of an effect added to it: where it is.
public class RoomEffect
{
    public Vector2 pos;

    public RoomEffect(Vector2 pos)
    {
        this.pos = pos;
    }
}

public class SootMark : RoomEffect
{
    public SootMark(Room room, Vector2 pos, float size, bool big) : base(pos)
    {
    }
}

public class Explosion : RoomEffect
{
    public object source;
    public Creature killer;

    /// <summary>
    /// Keeps only the position, the source and the killer. The game's explosion also keeps its
    /// radius, force, damage, stun and deafening, and acts on the creatures in the room as it
    /// updates; none of that happens here.
    /// </summary>
    public Explosion(Room room, object source, Vector2 pos, int lifeTime, float radius, float force, float damage,
        float stun, float deafen, Creature killer, float killerDamageFactor, float minStun, float backgroundNoise)
        : base(pos)
    {
        this.source = source;
        this.killer = killer;
    }

    public class ExplosionLight : RoomEffect
    {
        public ExplosionLight(Vector2 pos, float radius, float alpha, int lifeTime, Color color) : base(pos)
        {
        }
    }

    public class FlashingSmoke : RoomEffect
    {
        public FlashingSmoke(Vector2 pos, Vector2 velocity, float size, Color litColor, Color baseColor, int lifeTime)
            : base(pos)
        {
        }
    }
}

public class ExplosionSpikes : RoomEffect
{
    public ExplosionSpikes(Room room, Vector2 pos, int spikes, float innerRadius, float lifeTime, float width,
        float length, Color color) : base(pos)
    {
    }
}

public class ShockWave : RoomEffect
{
    public ShockWave(Vector2 pos, float size, float intensity, int lifeTime, bool highLayer) : base(pos)
    {
    }
}

public class Spark : RoomEffect
{
    public Spark(Vector2 pos, Vector2 velocity, Color color, object graphics, int lifeTime, int longLifeTime)
        : base(pos)
    {
    }
}

public class ScavengerBomb
{
    public class BombFragment : RoomEffect
    {
        public BombFragment(Vector2 pos, Vector2 velocity) : base(pos)
        {
        }
    }
}

namespace Noise
{
    public class InGameNoise
    {
        public Vector2 pos;
        public float strength;
        public object source;

        public InGameNoise(Vector2 pos, float strength, object source, float interest)
        {
            this.pos = pos;
            this.strength = strength;
            this.source = source;
        }
    }
}

namespace RWCustom
{
    public static class Custom
    {
        // A random unit vector.
        public static Vector2 RNV() => DegToVec(UnityEngine.Random.value * 360f);

        public static Vector2 DegToVec(float degrees)
        {
            double radians = degrees * Math.PI / 180.0;
            return new Vector2((float)Math.Cos(radians), (float)Math.Sin(radians));
        }
    }
}
