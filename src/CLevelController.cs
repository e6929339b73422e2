using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Interactable;

namespace game
{
    public class CLevelController : MonoBehaviour
    {
        public static CLevelController Instance => throw new NotImplementedException();
        public CUnitController GetUnitController() => throw new NotImplementedException();
        public CBubble Bubble => throw new NotImplementedException();
        public GameObject DefaultCheckMark => throw new NotImplementedException();
        public ResourceList Resources => throw new NotImplementedException();
        public WeatherController WeatherController => throw new NotImplementedException();
        public CBonusesController BonusesController => throw new NotImplementedException();
        public InteractableObject StunInteractablePrefab => throw new NotImplementedException();
        public InteractableObject StonedInteractablePrefab => throw new NotImplementedException();
        public InteractableObject FrozenInteractablePrefab => throw new NotImplementedException();
        public InteractableObject SandInteractablePrefab => throw new NotImplementedException();
        public UnityEvent OnLevelStarted => throw new NotImplementedException();
        public UnityEvent OnLevelFinished => throw new NotImplementedException();
        public UnityEvent OnRoadDangerChange => throw new NotImplementedException();
        public UnityEvent OnResourceCountChange => throw new NotImplementedException();
        public EnemyEvent OnEnemyDefeated => throw new NotImplementedException();
        public bool PayPrice(ResourceList price) => throw new NotImplementedException();
        public void AddResources(ResourceList resources)
        {
            throw new NotImplementedException();
        }
        public bool EnoughResources(ResourceList resources) => throw new NotImplementedException();
        public GameObject GetResourceCell(Sprite resource) => throw new NotImplementedException();
        public IEnumerable<InteractableObject> QueryInteractableObjectsByTag(string tag) => throw new NotImplementedException();
    }
}
