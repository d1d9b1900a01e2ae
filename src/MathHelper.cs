/// <summary>
/// Float helpers for Extensions.
/// </summary>
public static class MathHelper
{
    /// <summary>
    /// Not clamped: an amount of 1.5 goes past value2.
    /// </summary>
    public static float Lerp(float value1, float value2, float amount)
    {
        return value1 + (value2 - value1) * amount;
    }
}
