// A stand-in for the Unity engine's UI, not the engine: only what the scripts and examples/Play call.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}

public class Image : Component
{
    public Sprite sprite;
}
