/*
 * Names the weather kinds: none or drought.
 */
namespace game
{
    public enum WeatherTypes { NONE, DROUGHT }
}
