/*
 * Game hooks that let scavengers thud or explode. OnEnable creates the options menu. ModInit runs
 * once the game initialises mods, registers that menu and the custom sound, then attaches two
 * hooks: one on a scavenger's shock reaction and one on the construction of its pointing
 * animation. Each hook lets the game's original code run first, then reads the menu's settings.
 * For a thud it plays the custom sound; for an explosion it builds a scavenger-bomb-style blast at
 * the scavenger or at the point being pointed at.
 */
using System;
using BepInEx;
using RWCustom;
using Noise;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ScavThudReforged
{
    [BepInPlugin("Fenwick.ScavThudReforged", "ScavThudReforged", "1.9.8.4")]
    public class ScavThudReforged : BaseUnityPlugin
    {
        /// <summary>
        /// Created in OnEnable, before any hook exists, so ModInit and both hooks always find it.
        /// ModInit registers this same instance with the game as the options screen, so values
        /// changed there are what the hooks read.
        /// </summary>
        private ThudMenu Menu;
        public void OnEnable()
        {
            try
            {
                Menu = new ThudMenu();
                // Only subscribes here; the sound and the scavenger hooks wait for ModInit, once
                // the game has started initialising mods.
                On.RainWorld.OnModsInit += ModInit;
            }
            catch (Exception e)
            {
                Logger.LogError($"Something has gone terribly wrong!\n\t{e}");
            }
        }

        public void OnDisable()
        {
            // The loader calls this when the plug-in is disabled, as when the game closes; the
            // sound registered in ModInit leaves the game's list again.
            SoundExtend.UnregisterValues();
        }

        private void ModInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            // The original mod initialisation runs first, so the game's own setup is done before
            // the options interface and sound are added.
            orig.Invoke(self);
            MachineConnector.SetRegisteredOI("scavthud", Menu);
            try
            {
                // The sound is registered before the hooks that play it. If anything in this block
                // throws, the hooks after the failing line are not attached and only a log entry
                // remains.
                SoundExtend.RegisterValues();
                On.ScavengerGraphics.ShockReaction += SG_ShockReactionHook;
                On.Scavenger.PointingAnimation.ctor += Scav_GeneralPointAnimation_CtorHook;
            }
            catch (Exception e)
            {
                Logger.LogError($"Something has gone terribly wrong!\n\t{e}");
            }
        }


        /// <summary>
        /// Spawns a full explosion on a creature, then removes it. The centre sits 35% of the way
        /// from the first chunk's current position toward its previous one.
        /// </summary>
        private void ExplodeCreature(Creature self)
        {
            Room room = self.room;
            Color color = new Color(1f, 0.4f, 0.3f);
            Vector2 centre = Vector2.Lerp(self.firstChunk.pos, self.firstChunk.lastPos, 0.35f);
            room.AddObject(new SootMark(room, centre, 80f, true));
            // The creature goes into two argument slots; ExplodePoint passes null for the first
            // and the scavenger for the second.
            room.AddObject(new Explosion(room, self, centre, 7, 250f, 6.2f, 2f, 280f, 0.25f, self, 0.7f, 160f, 1f));
            room.AddObject(new Explosion.ExplosionLight(centre, 280f, 1f, 7, color));
            room.AddObject(new Explosion.ExplosionLight(centre, 230f, 1f, 3, new Color(1f, 1f, 1f)));
            room.AddObject(new ExplosionSpikes(room, centre, 14, 30f, 9f, 7f, 170f, color));
            room.AddObject(new ShockWave(centre, 330f, 0.045f, 5, false));
            // 25 rays in random directions. If the tile 20 units along a ray is solid, the ray
            // flips when the opposite side is open; otherwise a new random direction is used
            // unchecked. Each ray adds 3 sparks and 1 smoke puff, 75 sparks in all.
            for (int i = 0; i < 25; i++)
            {
                Vector2 vector = Custom.RNV();
                if (room.GetTile(centre + vector * 20f).Solid)
                {
                    if (!room.GetTile(centre - vector * 20f).Solid)
                    {
                        vector *= -1f;
                    }
                    else
                    {
                        vector = Custom.RNV();
                    }
                }
                for (int j = 0; j < 3; j++)
                {
                    // Sparks start 30 to 60 units out and move 7 to 38 along the ray, plus up to
                    // 20 in a random direction.
                    room.AddObject(new Spark(centre + vector * Mathf.Lerp(30f, 60f, Random.value),
                        vector * Mathf.Lerp(7f, 38f, Random.value) + Custom.RNV() * 20f * Random.value,
                        Color.Lerp(color, new Color(1f, 1f, 1f), Random.value), null, 11, 28));
                }
                // Squaring the random value skews smoke toward slow puffs; 0.5 becomes 0.25,
                // giving Lerp(4, 20, 0.25) = 8.
                room.AddObject(new Explosion.FlashingSmoke(centre + vector * 40f * Random.value,
                    vector * Mathf.Lerp(4f, 20f, Mathf.Pow(Random.value, 2f)), 1f + 0.05f * Random.value,
                    new Color(1f, 1f, 1f), color, Random.Range(3, 11)));
            }
            // Six fragments, one per 60° sector; for i = 2 and a random 0.5 the angle is (2.5 / 6)
            // × 360 = 150°.
            for (int i = 0; i < 6; i++)
            {
                room.AddObject(new ScavengerBomb.BombFragment(centre,
                    Custom.DegToVec((i + Random.value) / 6f * 360f) * Mathf.Lerp(18f, 38f, Random.value)));
            }

            room.ScreenMovement(centre, default, 1.3f);
            room.PlaySound(SoundExtend.scavThudding, centre);
            room.InGameNoise(new InGameNoise(centre, 9000f, self, 1f));
            // Every effect above uses the centre worked out beforehand, so none of them relies on
            // the creature after it is destroyed.
            self.Destroy();
        }

        /// <summary>
        /// The same blast as ExplodeCreature, but at a free point; nothing is destroyed and the
        /// noise has no source object.
        /// </summary>
        private void ExplodePoint(Vector2 point, Room room, Creature scav)
        {
            Color color = new Color(1f, 0.4f, 0.3f);
            room.AddObject(new SootMark(room, point, 80f, true));
            room.AddObject(new Explosion(room, null, point, 7, 250f, 6.2f, 2f, 280f, 0.25f, scav, 0.7f, 160f, 1f));
            room.AddObject(new Explosion.ExplosionLight(point, 280f, 1f, 7, color));
            room.AddObject(new Explosion.ExplosionLight(point, 230f, 1f, 3, new Color(1f, 1f, 1f)));
            room.AddObject(new ExplosionSpikes(room, point, 14, 30f, 9f, 7f, 170f, color));
            room.AddObject(new ShockWave(point, 330f, 0.045f, 5, false));
            for (int i = 0; i < 25; i++)
            {
                Vector2 vector = Custom.RNV();
                if (room.GetTile(point + vector * 20f).Solid)
                {
                    if (!room.GetTile(point - vector * 20f).Solid)
                    {
                        vector *= -1f;
                    }
                    else
                    {
                        vector = Custom.RNV();
                    }
                }
                for (int j = 0; j < 3; j++)
                {
                    room.AddObject(new Spark(point + vector * Mathf.Lerp(30f, 60f, Random.value),
                        vector * Mathf.Lerp(7f, 38f, Random.value) + Custom.RNV() * 20f * Random.value,
                        Color.Lerp(color, new Color(1f, 1f, 1f), Random.value), null, 11, 28));
                }
                room.AddObject(new Explosion.FlashingSmoke(point + vector * 40f * Random.value,
                    vector * Mathf.Lerp(4f, 20f, Mathf.Pow(Random.value, 2f)), 1f + 0.05f * Random.value,
                    new Color(1f, 1f, 1f), color, Random.Range(3, 11)));
            }
            for (int i = 0; i < 6; i++)
            {
                room.AddObject(new ScavengerBomb.BombFragment(point,
                    Custom.DegToVec((i + Random.value) / 6f * 360f) * Mathf.Lerp(18f, 38f, Random.value)));
            }

            room.ScreenMovement(point, default, 1.3f);
            room.PlaySound(SoundExtend.scavThudding, point);
            room.InGameNoise(new InGameNoise(point, 9000f, null, 1f));
        }

        /// <summary>
        /// Runs after the original constructor, so the animation is fully built. Nothing happens
        /// unless pointing is enabled; ThudType values other than 0 and 1 fall through both cases.
        /// </summary>
        private void Scav_GeneralPointAnimation_CtorHook(On.Scavenger.PointingAnimation.orig_ctor orig,
            Scavenger.PointingAnimation self, Scavenger scavenger, Tracker.CreatureRepresentation creatureRep,
            Vector2 point, Scavenger.ScavengerAnimation.ID id)
        {
            orig.Invoke(self, scavenger, creatureRep, point, id);

            if (!Menu.PointerConf.Value) return;

            switch (Menu.ThudType.Value)
            {
                //thud
                case 0:
                    scavenger.room.PlaySound(SoundExtend.scavThudding, point);
                    break;
                //explode
                case 1:
                    // Uses the animation's scavenger and room, where the thud case uses the
                    // constructor argument; both are read after orig has run.
                    ExplodePoint(point, self.scavenger.room, self.scavenger);
                    break;
            }
        }

        /// <summary>
        /// Acts after the game's own shock reaction, when the shock option is on.
        /// </summary>
        private void SG_ShockReactionHook(On.ScavengerGraphics.orig_ShockReaction orig, ScavengerGraphics self,
            float intensity)
        {
            orig.Invoke(self, intensity);

            if (!Menu.ShockConf.Value) return;

            switch (Menu.ThudType.Value)
            {
                //thud
                case 0:
                    // The sound is tied to the main body chunk rather than a fixed spot.
                    self.scavenger.room.PlaySound(SoundExtend.scavThudding, self.scavenger.mainBodyChunk);
                    break;
                //explode
                case 1:
                    // Exploding removes the scavenger, so with this setting every startled
                    // scavenger is destroyed.
                    ExplodeCreature(self.scavenger);
                    break;
            }
        }
    }
}
