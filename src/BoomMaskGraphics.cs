namespace bombardier;

/// <summary>
/// The type of the maskGraphics fields of BoomMask and BombadierGraphics; nothing reads them yet.
/// </summary>
sealed class BoomMaskGraphics
{
}
