// Engine UI stand-in, not the engine's UI.
namespace UnityEngine.UI;

public class Slider : Component
{
    float current;

    public float value
    {
        get => current;
        set => current = System.Math.Clamp(value, 0, 1);
    }
}

public class Text : Component
{
    public string text;
}

public class Image : Component
{
}
