/*
 * Plays a timed weather schedule: Update adds each frame's time to a clock and applies every due
 * entry of the paired ChangeTimes and Weathers lists, setting ActiveWeather and announcing it
 * through OnWeatherChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    /// <summary>
    /// The level's weather: at ChangeTimes[i] seconds after its start the weather becomes Weathers[i].
    /// </summary>
    public class WeatherController : MonoBehaviour
    {
        public List<float> ChangeTimes = new List<float>();
        public List<WeatherTypes> Weathers = new List<WeatherTypes>();

        private float _time;
        private int _next;

        public UnityEvent<WeatherTypes> OnWeatherChange { get; } = new UnityEvent<WeatherTypes>();
        public WeatherTypes ActiveWeather { get; private set; }

        private void Update()
        {
            _time += Time.deltaTime;
            // A while, not an if, so one long frame applies every overdue change in list order;
            // times should ascend, since an early time waits behind a later one before it.
            while (_next < ChangeTimes.Count && _time >= ChangeTimes[_next])
            {
                ActiveWeather = Weathers[_next++];
                OnWeatherChange.Invoke(ActiveWeather);
            }
        }
    }
}
