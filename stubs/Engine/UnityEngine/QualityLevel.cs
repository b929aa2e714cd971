// Stand-in for UnityEngine's (legacy) QualityLevel enum: the graphics quality presets a setting can name.
namespace UnityEngine
{
    public enum QualityLevel
    {
        Fastest = 0,
        Fast = 1,
        Simple = 2,
        Good = 3,
        Beautiful = 4,
        Fantastic = 5
    }
}
