/*
 * Keeps the level's workers and active enemies, reached through the static Instance set in Awake.
 * AddWorkerTarget hands a target to the nearest free worker of the required type; a target with no
 * such worker goes into a waiting list that Update retries every frame. RemoveWorkerTarget takes a
 * target out of that list and from every worker. Zone queries and distances use only x and y.
 */
using System.Collections.Generic;
using System.Linq;
using Interactable;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Keeps the level's available workers and active enemies and hands work targets to free
    /// workers, keeping a target waiting until a worker of its type is free.
    /// </summary>
    public class CUnitController : MonoBehaviour
    {
        public static CUnitController Instance { get; private set; }

        public Transform Door;
        public ResourcesDropPoint BaseResourceDropPoint;

        /// <summary>
        /// Each worker is held at most once, since RegisterWorker skips duplicates.
        /// </summary>
        private readonly List<IWorker> _workers = new List<IWorker>();
        private readonly List<IWorkerTarget> _waitingTargets = new List<IWorkerTarget>();

        public List<IEnemy> ActiveEnemies { get; } = new List<IEnemy>();

        public Point DoorPoint => CWaypoints.Instance.GetNearPoint(Door.position);

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            // Instance is cleared only if it still points here, so a newer controller that
            // registered itself is kept.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void Update()
        {
            // Loops over a copy because targets that are given are removed from the list inside
            // the loop.
            foreach (IWorkerTarget target in _waitingTargets.ToArray())
            {
                if (GiveTarget(target))
                {
                    _waitingTargets.Remove(target);
                }
            }
        }

        /// <summary>
        /// The first drop point outside a blocked building that takes every resource of the bag,
        /// else the base drop point.
        /// </summary>
        public ResourcesDropPoint GetResourceDropPoint(ResourceList bag)
        {
            // Drop points are tried in FindObjectsOfType order; one whose parent YankeeBuilding is
            // blocked is skipped, and one without such a parent counts as not blocked. An empty
            // bag matches the first non-base point, since All over no keys is true.
            return FindObjectsOfType<ResourcesDropPoint>().FirstOrDefault(d =>
                       d != BaseResourceDropPoint && bag.Keys.All(d.AcceptedResources.Contains) &&
                       d.GetComponentInParent<YankeeBuilding>()?.IsBlocked != true)
                   ?? BaseResourceDropPoint;
        }

        public List<T> GetWorkersInZoneWithInterface<T>(Vector3 center, float radius)
        {
            return _workers.Where(w => w is T && DistanceXY(w.transform.position, center) <= radius).Cast<T>().ToList();
        }

        public List<IEnemy> GetEnemiesInAZone(Vector3 center, float radius)
        {
            return ActiveEnemies.FindAll(e => DistanceXY(e.CharacterController.transform.position, center) <= radius);
        }

        public IWorker GetWorkerByType(E_PEOPLE_TYPE type) => _workers.Find(w => w.WorkerType == type);

        /// <summary>
        /// Takes the first matching worker in registration order, not the nearest as GiveTarget
        /// does.
        /// </summary>
        public IWorker GetFreeWorkerByType(E_PEOPLE_TYPE type) =>
            _workers.Find(w => w.WorkerType == type && ((AbstractWorker)w).IsFree());

        /// <summary>
        /// Returns a copy, so callers can change the list without touching the registry.
        /// </summary>
        public List<IWorker> GetWorkers() => new List<IWorker>(_workers);

        public List<IWorker> GetWorkers(E_PEOPLE_TYPE type) => _workers.FindAll(w => w.WorkerType == type);

        public void RegisterWorker(IWorker worker)
        {
            if (!_workers.Contains(worker))
            {
                _workers.Add(worker);
            }
        }

        public void UnregisterWorker(IWorker worker)
        {
            _workers.Remove(worker);
        }

        /// <summary>
        /// Gives the target to the nearest free worker of its required type, or keeps it waiting.
        /// </summary>
        public void AddWorkerTarget(IWorkerTarget target)
        {
            if (!GiveTarget(target))
            {
                _waitingTargets.Add(target);
            }
        }

        public void RemoveWorkerTarget(IWorkerTarget target)
        {
            // A target may already have been given, so it is both dropped from the waiting list
            // and removed from each worker.
            _waitingTargets.Remove(target);
            foreach (IWorker worker in _workers.ToArray())
            {
                ((AbstractWorker)worker).RemoveTarget(target);
            }
        }

        public void AddActiveEnemy(IEnemy enemy)
        {
            if (!ActiveEnemies.Contains(enemy))
            {
                ActiveEnemies.Add(enemy);
            }
        }

        public void RemoveActiveEnemy(IEnemy enemy)
        {
            ActiveEnemies.Remove(enemy);
        }

        /// <summary>
        /// True when a way leads from the door point to the point with no danger on it.
        /// </summary>
        public bool IsPointReachable(Point point)
        {
            // With the default ignoreEnemies, only point objects with a positive DangerWeight
            // count as danger, and the door point and the target point themselves are not checked.
            return CWaypoints.Instance.GetPath(DoorPoint, point).Count > 0 &&
                   CWaypoints.Instance.GetRoadDangerousPoint(DoorPoint, point) == null;
        }

        private bool GiveTarget(IWorkerTarget target)
        {
            // An interactable names its worker type; any other target is cast to IEnemy and uses
            // its Config.CanBeTargetedBy.
            E_PEOPLE_TYPE type = target is InteractableObject interactable
                ? interactable.RequiredWorkerType
                : ((IEnemy)target).Config.CanBeTargetedBy;
            Vector3 position = target.gameObject.transform.position;
            // Free workers at XY distances 3 and 5 give the one at 3; ties keep registration
            // order, since OrderBy is stable.
            var worker = (AbstractWorker)_workers
                .Where(w => w.WorkerType == type && ((AbstractWorker)w).IsFree())
                .OrderBy(w => DistanceXY(w.transform.position, position))
                .FirstOrDefault();
            // Returning false lets the caller queue the target or keep it waiting.
            if (worker == null)
            {
                return false;
            }

            worker.AddTarget(target);
            return true;
        }

        private static float DistanceXY(Vector3 a, Vector3 b)
        {
            // Only x and y count, so objects at different depths are as far apart as their flat
            // positions.
            return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
        }
    }
}
