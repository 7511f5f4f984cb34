namespace bombardier;

/// <summary>
/// The mod's registered enum values, made on first use: the Bombadier creature type and the SeedBoom and
/// BoomMask object types.
/// </summary>
static class CreatureTemplateType
{
    public static CreatureTemplate.Type Bombadier = new(nameof(Bombadier), true);
    public static AbstractPhysicalObject.AbstractObjectType SeedBoom = new(nameof(SeedBoom), true);
    public static AbstractPhysicalObject.AbstractObjectType BoomMask = new(nameof(BoomMask), true);

    public static void UnregisterValues()
    {
        Unregister(ref Bombadier);
        Unregister(ref SeedBoom);
        Unregister(ref BoomMask);
    }

    /// <summary>
    /// Takes the value out of its enum's registered values and clears the field that held it.
    /// </summary>
    internal static void Unregister<T>(ref T value) where T : ExtEnum<T>
    {
        value?.Unregister();
        value = null;
    }
}

/// <summary>
/// The mod's sandbox unlocks, made on first use.
/// </summary>
static class SandboxUnlockID
{
    public static MultiplayerUnlocks.SandboxUnlockID Bombadier = new(nameof(Bombadier), true);
    public static MultiplayerUnlocks.SandboxUnlockID SeedBoom = new(nameof(SeedBoom), true);
    public static MultiplayerUnlocks.SandboxUnlockID BoomMask = new(nameof(BoomMask), true);

    public static void UnregisterValues()
    {
        CreatureTemplateType.Unregister(ref Bombadier);
        CreatureTemplateType.Unregister(ref SeedBoom);
        CreatureTemplateType.Unregister(ref BoomMask);
    }
}
