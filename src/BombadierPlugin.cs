/*
 * Registers a BepInEx plugin that needs Fisobs. On enable it keeps the plugin logger and hooks
 * RainWorld so the Bombadier atlas loads at mod init and unloads with resources. When this mod is
 * disabled, the hooks strip its three sandbox unlocks and unregister its enum values. The creature
 * and two items are then registered with Fisobs.
 */
using System.Diagnostics.CodeAnalysis;
using BepInEx;
using BepInEx.Logging;
using Fisobs.Core;

namespace bombardier;

//Bombardier: Vulture + Bomb = Bob

[BepInPlugin("Zalvazo.bombardier-vulture", "Bombardier Vulture", "1.2.1")]
[BepInDependency("io.github.dual.fisobs", BepInDependency.DependencyFlags.HardDependency)]

sealed class BombadierPlugin : BaseUnityPlugin
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable; AllowNull permits the null assignment, and the
    /// hooks use it to log a failed IL patch.
    /// </summary>
    [AllowNull] internal static ManualLogSource logger;

    /// <summary>
    /// Sets the game hooks below, then registers the critob and the two fisobs once each.
    /// </summary>
    public void OnEnable()
    {
        BombadierPlugin.logger = this.Logger;

        On.RainWorld.OnModsInit += (orig, self) =>
        {
            orig(self);

            // The presence check keeps a repeated init from loading the atlas twice.
            if (!Futile.atlasManager.DoesContainAtlas("Bombadier"))
            {
                Futile.atlasManager.LoadAtlas("atlases/Bombadier");
            }
        };

        On.RainWorld.UnloadResources += (orig, self) =>
        {
            orig(self);

            if(Futile.atlasManager.DoesContainAtlas("Bombadier"))
            {
                Futile.atlasManager.UnloadAtlas("Bombadier");
            }
        };

        On.RainWorld.OnModsDisabled += (orig, self, newlyDisabledMods) =>
        {
            orig(self, newlyDisabledMods);

            for (int i = 0; i < newlyDisabledMods.Length; ++i)
            {
                if (newlyDisabledMods[i].id == "Zalvazo.bombardier-vulture")
                {
                    // Each unlock is removed while its ID is still registered, and the value
                    // groups are unregistered only after that; the loop stops at the first
                    // matching mod.
                    if (MultiplayerUnlocks.CreatureUnlockList.Contains(SandboxUnlockID.Bombadier))
                    {
                        MultiplayerUnlocks.CreatureUnlockList.Remove(SandboxUnlockID.Bombadier);
                    }
                    if (MultiplayerUnlocks.CreatureUnlockList.Contains(SandboxUnlockID.SeedBoom))
                    {
                        MultiplayerUnlocks.CreatureUnlockList.Remove(SandboxUnlockID.SeedBoom);
                    }
                    if (MultiplayerUnlocks.CreatureUnlockList.Contains(SandboxUnlockID.BoomMask))
                    {
                        MultiplayerUnlocks.CreatureUnlockList.Remove(SandboxUnlockID.BoomMask);
                    }

                    CreatureTemplateType.UnregisterValues();
                    SandboxUnlockID.UnregisterValues();
                    break;
                }
            }
        };

        Content.Register(new BombadierCritob());
        Content.Register(new SeedBoomFisob());
        Content.Register(new BoomMaskFisob());
    }

    public void OnDisable()
    {
        logger = null;
    }
}
