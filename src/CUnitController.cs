using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class CUnitController : MonoBehaviour
    {
        public static CUnitController Instance => throw new NotImplementedException();
        public Point DoorPoint => throw new NotImplementedException();
        public ResourcesDropPoint BaseResourceDropPoint => throw new NotImplementedException();
        public ResourcesDropPoint GetResourceDropPoint(ResourceList bag) => throw new NotImplementedException();
        public List<T> GetWorkersInZoneWithInterface<T>(Vector3 center, float radius) => throw new NotImplementedException();
        public List<IEnemy> GetEnemiesInAZone(Vector3 center, float radius) => throw new NotImplementedException();
        public IWorker GetWorkerByType(E_PEOPLE_TYPE type) => throw new NotImplementedException();
        public IWorker GetFreeWorkerByType(E_PEOPLE_TYPE type) => throw new NotImplementedException();
        public List<IWorker> GetWorkers() => throw new NotImplementedException();
        public List<IWorker> GetWorkers(E_PEOPLE_TYPE type) => throw new NotImplementedException();
        public void RegisterWorker(IWorker worker)
        {
            throw new NotImplementedException();
        }
        public void UnregisterWorker(IWorker worker)
        {
            throw new NotImplementedException();
        }
        public void AddWorkerTarget(IWorkerTarget target)
        {
            throw new NotImplementedException();
        }
        public void RemoveWorkerTarget(IWorkerTarget target)
        {
            throw new NotImplementedException();
        }
        public void AddActiveEnemy(IEnemy enemy)
        {
            throw new NotImplementedException();
        }
        public void RemoveActiveEnemy(IEnemy enemy)
        {
            throw new NotImplementedException();
        }
        public bool IsPointReachable(Point point) => throw new NotImplementedException();
    }
}
