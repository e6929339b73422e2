/*
 * Fires the first time the level's weather controller reports a change to WeatherType; changes to
 * other weather are ignored.
 */
namespace game
{
    public class WeatherEventTrigger : GameEventTrigger
    {
        public WeatherTypes WeatherType;

        public override void Init()
        {
            CLevelController.Instance.WeatherController.OnWeatherChange.AddListener(weatherType =>
            {
                if (weatherType == WeatherType)
                {
                    Trigger();
                }
            });
        }
    }
}
