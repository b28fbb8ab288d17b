// Enemy indexes its effect slots by these values, so they run 0..N-1 without gaps.
public enum EffectType
{
    SLOW,
    BURN
}
