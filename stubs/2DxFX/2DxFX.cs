// Stand-in for the 2DxFX sprite effect add-on: renderer effects as plain components holding the
// fields the scripts set (nothing is drawn here). Enabling or disabling one switches the effect.

/// <summary>Greys the sprite; _EffectAmount 0 leaves the colours, 1 is fully grey.</summary>
public class _2dxFX_GrayScale : UnityEngine.MonoBehaviour
{
    public float _EffectAmount = 1f;
}

/// <summary>A shine passing over the sprite while enabled.</summary>
public class _2dxFX_Shiny_Reflect : UnityEngine.MonoBehaviour { }

/// <summary>A hologram glow around the sprite while enabled.</summary>
public class _2dxFX_Hologram3 : UnityEngine.MonoBehaviour { }

/// <summary>Frosts the sprite; _Value2 0 leaves it, 1 is frozen.</summary>
public class _2dxFX_Frozen : UnityEngine.MonoBehaviour
{
    public float _Value2;
}
