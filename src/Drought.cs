/*
 * Lengthens the cooldown state of a parent Field object while a drought is active. Start finds the
 * Field above its parent, records that field's cooldown WorkTime, and subscribes to its own state
 * events and to weather changes. It then hides itself. Drought weather shows it and resets it to
 * its init state. Entering any of its states adds CooldownIncreaseTime to the field's cooldown.
 * Finishing all states, or any other weather while it is shown, restores the recorded value.
 */
using Interactable;
using UnityEngine;

namespace game
{
    public class Drought : MonoBehaviour
    {
        public float CooldownIncreaseTime = 10f;

        InteractableObject _field;
        InteractableObject _interactableObject;
        float _initialCooldownTime;
        bool _firstStart = true;

        void Start()
        {
            // The search starts at the parent, so this object's own InteractableObject is skipped.
            _field = transform.parent.GetComponentInParent<InteractableObject>();
            if (_field == null || !_field.gameObject.CompareTag("Field"))
            {
                Debug.LogError("Drought component failed to find parent Field object.");
                return;
            }

            _interactableObject = GetComponent<InteractableObject>();
            _initialCooldownTime = _field.StatesApi.GetStateByName("cooldown").WorkTime;
            _interactableObject.StatesApi.OnNewCurrentState.AddListener(_ => Activate());
            _interactableObject.StatesApi.OnAllStatesFinished.AddListener(Deactivate);

            CLevelController.Instance.WeatherController.OnWeatherChange.AddListener(OnWeatherChange);

            // The object is hidden only after the weather listener is registered. That listener
            // stays on the weather controller, so a later drought can reactivate the object.
            if (_firstStart)
            {
                _firstStart = false;
                gameObject.SetActive(false);
            }
        }

        void OnWeatherChange(WeatherTypes weatherType)
        {
            if (weatherType == WeatherTypes.DROUGHT)
            {
                gameObject.SetActive(true);
                _interactableObject.StatesApi.SetStateByName("init");
            }
            else if (gameObject.activeSelf)
            {
                // The cooldown is restored and the running interaction cancelled before the object
                // is hidden.
                Deactivate();
                _interactableObject.CancelInteraction();
                gameObject.SetActive(false);
            }
        }

        public void Activate()
        {
            _field.StatesApi.GetStateByName("cooldown").WorkTime = _initialCooldownTime + CooldownIncreaseTime;
        }

        public void Deactivate()
        {
            _field.StatesApi.GetStateByName("cooldown").WorkTime = _initialCooldownTime;
        }
    }
}
