using System;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public class WeatherController : MonoBehaviour
    {
        public UnityEvent<WeatherTypes> OnWeatherChange => throw new NotImplementedException();
        public WeatherTypes ActiveWeather => throw new NotImplementedException();
    }
}
